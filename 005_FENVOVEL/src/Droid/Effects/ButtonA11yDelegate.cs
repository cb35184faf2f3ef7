/*
 * Accessibility delegate that keeps the host view's default node info but reports its class as an
 * Android Button, so accessibility services treat the view as a button.
 */
using View = Android.Views.View;
using Android.Views.Accessibility;

namespace FENVOVEL.Droid.Effects;

public class ButtonA11yDelegate : View.AccessibilityDelegate
{
    public override void OnInitializeAccessibilityNodeInfo(View host, AccessibilityNodeInfo info)
    {
        base.OnInitializeAccessibilityNodeInfo(host, info);
        info.ClassName = "android.widget.Button";
    }
}
