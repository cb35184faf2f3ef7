/*
 * Reads and changes the enabled state of manifest components named by alias, through the
 * PackageManager of the application context.
 */
using Android.Content;
using Android.Content.PM;
using Application = Android.App.Application;

namespace FENVOVEL.Droid.Utils;

public static class PackageManagerHelper
{
    /// <summary>
    /// True only for an explicit Enabled setting; a component left at Default returns false even if
    /// its manifest enables it.
    /// </summary>
    public static bool IsAliasEnabled(string aliasName)
    {
        var componentState = Application.Context.PackageManager.GetComponentEnabledSetting(
            new ComponentName(Application.Context, aliasName));
        return componentState == ComponentEnabledState.Enabled;
    }

    public static ComponentEnabledState GetComponentEnabledState(string aliasName)
    {
        return Application.Context.PackageManager.GetComponentEnabledSetting(
            new ComponentName(Application.Context, aliasName));
    }

    /// <summary>
    /// When enabled is false, useDisabled chooses Disabled, and otherwise Default, which returns
    /// the component to its manifest state; DontKillApp keeps the process running after the change.
    /// </summary>
    public static void UpdateAlias(string aliasName, bool enabled, bool useDisabled = false)
    {
        Application.Context.PackageManager.SetComponentEnabledSetting(
            new ComponentName(Application.Context, aliasName),
            enabled
                ? ComponentEnabledState.Enabled
                : useDisabled
                    ? ComponentEnabledState.Disabled
                    : ComponentEnabledState.Default, ComponentEnableOption.DontKillApp);
    }
}
