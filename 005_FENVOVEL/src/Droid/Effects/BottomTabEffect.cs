/*
 * Android side of the bottom tab effect; attaching and detaching it change nothing.
 */
using FENVOVEL.Effects;
using Microsoft.Maui.Controls.Platform;

namespace FENVOVEL.Droid.Effects;

public class BottomTabEffect : PlatformEffect
{
    protected override void OnAttached()
    {
    }

    protected override void OnDetached()
    {
    }
}
