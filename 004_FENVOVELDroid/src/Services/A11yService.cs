/*
 * Implements the app's accessibility service for Android through the system AccessibilityManager,
 * which is taken from the current activity. Each action first checks touch exploration, which is
 * on while a screen reader such as TalkBack runs, and does nothing when it is off. Speak announces
 * text through the window's decor view. NotifyForNewPage sends a window-state-changed event.
 * ChangeA11YFocus descends through layouts to the first child still in the accessibility tree,
 * resolves that child's native view from its renderer and sends a view-focused event for it. Text
 * scaling is reported as off, and its change handler is ignored.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views.Accessibility;
using FENVOVEL.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace FENVOVEL.Droid.Services
{
    public class A11yService : IA11yService
    {
        /// <summary>
        /// The initializer runs when the service is constructed, so an activity must be current at
        /// that moment.
        /// </summary>
        private readonly AccessibilityManager _accessibilityManager = (AccessibilityManager)Xamarin.Essentials.Platform.CurrentActivity.GetSystemService(Context.AccessibilityService);

        public bool IsInVoiceOverMode()
        {
            return _accessibilityManager.IsTouchExplorationEnabled;
        }

        public void Speak(string text)
        {
            if (IsInVoiceOverMode() && !string.IsNullOrEmpty(text))
            {
                Xamarin.Essentials.Platform.CurrentActivity.Window?.DecorView?.AnnounceForAccessibility(text);
            }
        }

        public void NotifyForNewPage()
        {
            if (IsInVoiceOverMode())
            {
                var accessibilityEvent = AccessibilityEvent.Obtain();
                accessibilityEvent.EventType = EventTypes.WindowStateChanged;
                _accessibilityManager.SendAccessibilityEvent(accessibilityEvent);
            }
        }

        public void ChangeA11YFocus(View xfView)
        {
            if (!IsInVoiceOverMode() || xfView == null)
            {
                return;
            }

            if (xfView is Layout<View> container)
            {
                SetFocusOnFirstChild(container);
                return;
            }

            var firstNativeChild = Xamarin.Forms.Platform.Android.Platform.GetRenderer(xfView)?.View ?? Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(xfView, Xamarin.Essentials.Platform.CurrentActivity.ApplicationContext).View;
            SetFocusOnFoundChild(firstNativeChild);
        }

        private void SetFocusOnFirstChild(Layout<View> container)
        {
            if (container != null && container.Children?.Count > 0)
            {
                // A child whose IsInAccessibleTree is unset counts as accessible. Only children
                // explicitly set to false are skipped.
                var FirstA11yXfChild = container.Children.FirstOrDefault(v => AutomationProperties.GetIsInAccessibleTree(v) ?? true);

                if (FirstA11yXfChild == null)
                {
                    return;
                }

                // The search goes depth-first: a Grid whose first accessible child is a
                // StackLayout leads to that StackLayout's own first accessible child.
                if (FirstA11yXfChild is Layout<View> layout)
                {
                    SetFocusOnFirstChild(layout);
                    return;
                }

                // The existing renderer's native view is used when there is one. Otherwise a new
                // renderer is created with the application context.
                var firstNativeChild = Xamarin.Forms.Platform.Android.Platform.GetRenderer(FirstA11yXfChild)?.View ?? Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(FirstA11yXfChild, Xamarin.Essentials.Platform.CurrentActivity.ApplicationContext).View;
                SetFocusOnFoundChild(firstNativeChild);
            }
        }

        private void SetFocusOnFoundChild(Android.Views.View firstNativeChild)
        {
            if (firstNativeChild != null)
            {
                // The view is marked important for accessibility before the focus event is sent,
                // so accessibility services do not skip it.
                firstNativeChild.ImportantForAccessibility = Android.Views.ImportantForAccessibility.Yes;
                var firstNativeChildAccessibilityEvent = AccessibilityEvent.Obtain();
                firstNativeChildAccessibilityEvent.EventType = EventTypes.ViewAccessibilityFocused;
                firstNativeChildAccessibilityEvent.EventTime = DateTimeOffset.Now.ToUnixTimeSeconds();
                firstNativeChildAccessibilityEvent.SetSource(firstNativeChild);
                firstNativeChildAccessibilityEvent.FullScreen = false;
                _accessibilityManager.SendAccessibilityEvent(firstNativeChildAccessibilityEvent);
            }
        }

        /// <summary>
        /// obj must be a Forms View, or the cast throws. A null obj reaches ChangeA11YFocus and is
        /// ignored there.
        /// </summary>
        public void SetFocus(object obj)
        {
            ChangeA11YFocus((View)obj);
        }

        public bool IsTextScaled
        {
            get
            {
                return false;
            }
        }

        public void TextScaledChangeHandler(Action<bool> textScaledChangeHandler)
        {
        }
    }
}
