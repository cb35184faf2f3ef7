/*
 * Makes accessibility services describe the host view as a standard Android button by replacing
 * the class name in its node info after the base fills it.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.Accessibility;

namespace FENVOVEL.Droid.Effects
{
    public class ButtonA11yDelegate : View.AccessibilityDelegate
    {
        public override void OnInitializeAccessibilityNodeInfo(View? host, AccessibilityNodeInfo? info)
        {
            base.OnInitializeAccessibilityNodeInfo(host, info);

            info!.ClassName = "android.widget.Button";
        }
    }
}
