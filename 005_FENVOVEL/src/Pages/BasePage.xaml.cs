using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Platform;
using Microsoft.Maui;
using Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Graphics;
using System.Runtime.CompilerServices;
using FENVOVEL.ViewModels;
using FENVOVEL.Controls;

namespace FENVOVEL.Pages;

public partial class BasePage : ContentPage
{
	public BasePage()
	{
		InitializeComponent();
		if (DeviceInfo.Platform == DevicePlatform.iOS)
		{
			// On iOS we don't want a back button title on the next page. Instead we want the default back arrow.
			SetValue(Microsoft.Maui.Controls.NavigationPage.BackButtonTitleProperty, string.Empty);
		}
	}

	protected override void OnNavigatedTo(NavigatedToEventArgs args)
	{
		base.OnNavigatedTo(args);
#if ANDROID
		// Full screen is the default when the binding context is not a BaseViewModel.
		var requestFullScreen = true;
		if (BindingContext is BaseViewModel baseViewModel)
		{
			requestFullScreen = baseViewModel.RequestFullScreen;
		}

		// The status bar style is reapplied on every navigation so each page sets its own full
		// screen choice.
		if(Platform.CurrentActivity is MainActivity mainActivity)
		{
			mainActivity?.SetStatusbarStyle(requestFullScreen);
		}
#endif
	}

	/// <summary>
	/// Ensure public property Page is accessible by child classes
	/// </summary>
	public View? Page
	{
		get { return PageContent.Content; }
		set { PageContent.Content = value; }
	}

	protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
	{
		base.OnPropertyChanged(propertyName);

		// Forwards safe area changes to derived pages as a Thickness through the virtual hook
		// below.
		if (propertyName == "SafeAreaInsets")
		{
			var insets = On<iOS>().SafeAreaInsets();
			OnSafeAreaInsetsChanged(insets);
		}
	}

	/// <summary>
	/// Empty by default; derived pages override it to adjust their layout to the insets.
	/// </summary>
	protected virtual void OnSafeAreaInsetsChanged(Thickness insets)
	{
	}
}
