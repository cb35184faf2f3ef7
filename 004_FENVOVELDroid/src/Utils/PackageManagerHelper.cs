/*
 * Reads and sets whether a named component of this app package, such as an activity alias, is
 * enabled, using the application context's package manager.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace FENVOVEL.Droid.Utils
{
    public static class PackageManagerHelper
    {
        public static bool IsAliasEnabled(string aliasName)
        {
            // Only an explicit Enabled state counts. The Default state, meaning the manifest value
            // is in effect, returns false.
            return global::Android.App.Application.Context.PackageManager.GetComponentEnabledSetting(new ComponentName(global::Android.App.Application.Context, aliasName)) == ComponentEnabledState.Enabled;
        }

        public static ComponentEnabledState GetComponentEnabledState(string aliasName)
        {
            return global::Android.App.Application.Context.PackageManager.GetComponentEnabledSetting(new ComponentName(global::Android.App.Application.Context, aliasName));
        }

        public static void UpdateAlias(string aliasName, bool enabled, bool useDisabled = false)
        {
            // Passing enabled false resets the component to Default unless useDisabled forces
            // Disabled. DontKillApp keeps the app process running after the change.
            global::Android.App.Application.Context.PackageManager.SetComponentEnabledSetting(new ComponentName(global::Android.App.Application.Context, aliasName),
                enabled ? ComponentEnabledState.Enabled : (useDisabled ? ComponentEnabledState.Disabled : ComponentEnabledState.Default),
                ComponentEnableOption.DontKillApp);
        }
    }
}
