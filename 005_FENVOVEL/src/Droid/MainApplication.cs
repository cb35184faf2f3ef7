/*
 * Android application class that starts the MAUI app by delegating app construction to
 * MauiProgram.CreateMauiApp.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;

namespace FENVOVEL.Droid;

[Application]
public class MainApplication : MauiApplication
{
        public MainApplication(IntPtr handle, JniHandleOwnership ownership)
                :base(handle, ownership)
        {
        }

    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
}
