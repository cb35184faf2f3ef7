using Microsoft.Extensions.Logging;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class DouaneBarTemplate : ContentView
	{
		public DouaneBarTemplate()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Only forwards to the base class; no extra work on a binding context change.
		/// </summary>
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
		}
	}

	
}
