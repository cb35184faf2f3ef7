/*
 * Gives the native view behind a Forms element an Android accessibility role of heading, button or
 * link, chosen from the element's Accessibility trait. OnAttached uses Control when there is one
 * and otherwise the Container. AddAccessibilityTraits then switches on the trait; any other trait
 * value changes nothing. For links it also appends the labelled-by text to the content
 * description. If the element has gesture recognizers or is input transparent, it also hooks the
 * native Click, so activating the view runs the first TapGestureRecognizer's command.
 * _clickAttached records that hook, so OnDetached removes it from Control or Container, in the
 * same order of choice as OnAttached.
 */
using System;
using System.Linq;
using Android.Views;
using FENVOVEL.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;
using ViewCompat = AndroidX.Core.View.ViewCompat;

namespace FENVOVEL.Droid.Effects
{
    public class AccessibilityTraitEffect : PlatformEffect
    {
        /// <summary>
        /// Set only after CheckForGestureRecognizers subscribes Control_Click. It is reset on every
        /// attach and detach.
        /// </summary>
        private bool _clickAttached = false;

        protected override void OnAttached()
        {
            _clickAttached = false;
            if (Control != null)
            {
                AddAccessibilityTraits(Control);

            }
            else if (Container != null)
            {
                var control = (View)Container;

                if (control != null)
                {
                    AddAccessibilityTraits(control);
                }
            }
        }

        protected override void OnDetached()
        {
            try
            {
                // This checks Control first and Container second, the same choice OnAttached made,
                // so the handler is removed from the view it was added to.
                if (_clickAttached && Control != null)
                {
                    Control.Click -= Control_Click;
                }
                else if (_clickAttached && Container != null)
                {
                    Container.Click -= Control_Click;
                }

                _clickAttached = false;
            }
            catch (ObjectDisposedException)
            {
                // ignore if object is already disposed
            }
        }

        private void AddAccessibilityTraits(View control)
        {
            Accessibility.AccessibilityTrait traits = Accessibility.GetAccessibilityTraits(Element);

            switch (traits)
            {
                case Accessibility.AccessibilityTrait.Header:
                {
                    // The compat call sets the heading flag on all versions. On API 28 and above
                    // the framework property is also set directly.
                    ViewCompat.SetAccessibilityHeading(control, true);
                    if ((int)Android.OS.Build.VERSION.SdkInt >= 28) // Android 9.0, Pie (API 28)
                    {
                        control.AccessibilityHeading = true;
                    }

                    break;
                }
                case Accessibility.AccessibilityTrait.Button:
                {
                    // The delegate reports the class name android.widget.Button, so screen readers
                    // announce the view as a button.
                    control.SetAccessibilityDelegate(new ButtonA11yDelegate());
                    control.ImportantForAccessibility = ImportantForAccessibility.Yes;
                    control.Focusable = true;
                    break;
                }
                case Accessibility.AccessibilityTrait.Link:
                {
                    control.Clickable = true;
                    control.ImportantForAccessibility = ImportantForAccessibility.Yes;
                    control.Focusable = true;

                    // Voiceover and possibly talkback announces the heardby label and then the contentdesc, which would announce the same content twice.
                    // So we add the label text to the contentdesc to announce normally.

                    StackLayout stackLayout = Element as StackLayout;

                    // Example: no existing description and a labelled-by Label with text "Terms"
                    // give "Terms, Link". If the element is not a StackLayout, the description is
                    // left unchanged.
                    if (stackLayout != null)
                    {
                        var linkText = ", Link";
                        var contentDesc = control.ContentDescription;
                        contentDesc += (stackLayout.GetValue(AutomationProperties.LabeledByProperty) as Label)?.Text;
                        control.ContentDescription = contentDesc + linkText;
                    }

                    CheckForGestureRecognizers(control);
                    break;
                }
            }
        }

        private void CheckForGestureRecognizers(View control)
        {
            var element = Element as Xamarin.Forms.View;

            if (element != null)
            {
                // GestureRecognizers holds IGestureRecognizer items, so every recognizer's type
                // implements that interface and this filter keeps all of them.
                var tapGestureRecognizers = element.GestureRecognizers.Where(x => x.GetType().GetInterfaces().Contains(typeof(IGestureRecognizer)));

                // Forms does not pass touches to an InputTransparent element. In that case, and
                // whenever any recognizer exists, the native click is wired up.
                if (tapGestureRecognizers.Any() || element.InputTransparent)
                {
                    if (element.InputTransparent || element.GestureRecognizers.Any(x => x.GetType().GetInterfaces().Contains(typeof(IGestureRecognizer))))
                    {
                        control.Click += Control_Click;
                        _clickAttached = true;
                    }
                }
            }
        }

        private void Control_Click(object sender, EventArgs e)
        {
            HandleClick();
        }

        /// <summary>
        /// Only the first TapGestureRecognizer is used. The method returns after it even when its
        /// Command is null, so later tap recognizers never run.
        /// </summary>
        private void HandleClick()
        {
            var element = Element as Xamarin.Forms.View;

            if (element != null)
            {
                var tapGestureRecognizers = element.GestureRecognizers.Where(x => x.GetType().GetInterfaces().Contains(typeof(IGestureRecognizer)));

                foreach (var gesture in tapGestureRecognizers)
                {
                    if (gesture is TapGestureRecognizer tapGestureRecognizer)
                    {
                        var command = tapGestureRecognizer.Command;
                        if (command == null)
                        {
                            return;
                        }

                        // The recognizer's CommandParameter is passed as it is, and CanExecute is
                        // not checked.
                        command.Execute(tapGestureRecognizer.CommandParameter);
                        return;
                    }
                }
            }
        }
    }
}
