/*
 * Keeps the view's binding context as a CountrySummary and, when the favorite handler fires, runs
 * that summary's FavoriteCommand with the summary itself as parameter.
 */
using FENVOVEL.Models.Data;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CountryControl : ContentView
	{
		private CountrySummary _countrySummary;

		public CountryControl()
		{
			InitializeComponent();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// A binding context of any other type becomes null here, so a later tap does nothing.
			CountrySummary = BindingContext as CountrySummary;
		}

		private CountrySummary CountrySummary
		{
			get { return _countrySummary; }
			set
			{
				if (Equals(_countrySummary, value))
				{
					return;
				}

				_countrySummary = value;
				OnPropertyChanged(nameof(CountrySummary));
			}
		}

		private void TappedFavorite(object sender, EventArgs e)
		{
			// Execution is skipped when there is no summary, no command, or CanExecute refuses.
			if (CountrySummary?.FavoriteCommand != null && CountrySummary.FavoriteCommand.CanExecute(CountrySummary)
				)
			{
				CountrySummary.FavoriteCommand.Execute(CountrySummary);
			}
		}
	}
}
