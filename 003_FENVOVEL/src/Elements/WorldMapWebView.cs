/*
 * A web view that holds a bindable path string and a bindable command for country taps, and passes
 * zoom-reset requests on through an event raised by a public trigger method.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace FENVOVEL.Elements
{
	public class WorldMapWebView : WebView
	{
		public static readonly BindableProperty UriPathProperty = BindableProperty.Create(nameof(UriPath), typeof(string), typeof(WorldMapWebView));
		public static readonly BindableProperty CountryTappedCommandProperty = BindableProperty.Create(nameof(CountryTappedCommand), typeof(ICommand), typeof(WorldMapWebView));

		public event EventHandler ClearZoomLevel;

		public string UriPath
		{
			get => (string)GetValue(UriPathProperty);
			set
			{
				// Ordinal comparison, so paths that differ only in letter case count as different
				// and are stored.
				if (String.Equals(UriPath, value, StringComparison.Ordinal))
				{
					return;
				}

				SetValue(UriPathProperty, value);
				OnPropertyChanged();
			}
		}

		public ICommand CountryTappedCommand
		{
			get => (ICommand)GetValue(CountryTappedCommandProperty);
			set
			{
				if (Equals(CountryTappedCommand, value))
				{
					return;
				}

				SetValue(CountryTappedCommandProperty, value);
				OnPropertyChanged();
			}
		}

		public WorldMapWebView()
		{
			// Start-and-expand on both axes lets the view take spare layout space.
			VerticalOptions = LayoutOptions.StartAndExpand;
			HorizontalOptions = LayoutOptions.StartAndExpand;
		}

		public void TriggerClearZoomLevel(object sender, EventArgs e)
		{
			// With no subscribers this does nothing; sender and args are passed through unchanged.
			ClearZoomLevel?.Invoke(sender, e);
		}
	}
}
