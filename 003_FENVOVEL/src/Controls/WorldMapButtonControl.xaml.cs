/*
 * Shows a world map button that takes its WorldMapButtonData from the binding context and, when
 * tapped, queues that data's command to run on the main thread.
 */
using System;
using FENVOVEL.Models.DataTemplate;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WorldMapButtonControl : ContentView
	{
		public WorldMapButtonControl()
		{
			InitializeComponent();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			// A binding context of any other type sets WorldMapData to null.
			WorldMapData = BindingContext as WorldMapButtonData;
		}

		WorldMapButtonData worldMapData;
		WorldMapButtonData WorldMapData
		{
			get
			{
				return this.worldMapData;
			}
			set
			{
				// Equal data raises no property change.
				if (Equals(worldMapData, value))
					return;

				worldMapData = value;
				OnPropertyChanged();
			}
		}

		void Tapped(object sender, EventArgs e)
		{
			if (WorldMapData.Command != null)
			{
				// The command runs later on the UI thread with a null parameter.
				Device.BeginInvokeOnMainThread(() => WorldMapData.Command.Execute(null));
			}
		}
	}
}
