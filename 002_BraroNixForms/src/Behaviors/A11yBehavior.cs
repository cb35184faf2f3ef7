/*
 * Attaches to one view and writes that view's semantic description, hint and heading level from
 * three bindable properties. The behavior copies the view's binding context and follows later
 * changes to it, so bindings on Role, Description and HintText resolve against the view's data. A
 * change to any of the three properties reruns Apply, and attaching runs it once.
 */
using BraroNix.Forms.Enums;

namespace BraroNix.Forms.Behaviors
{
    /// <summary>
    /// Gives the view its screen-reader text: the description, the hint, and its role
    /// (a header is a heading, the other roles are named in the description).
    /// </summary>
    public class A11yBehavior : Behavior<View>
    {
        public static readonly BindableProperty RoleProperty = BindableProperty.Create(nameof(Role), typeof(A11yRole), typeof(A11yBehavior), A11yRole.None, propertyChanged: OnChanged);
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(A11yBehavior), null, propertyChanged: OnChanged);
        public static readonly BindableProperty HintTextProperty = BindableProperty.Create(nameof(HintText), typeof(string), typeof(A11yBehavior), null, propertyChanged: OnChanged);

        /// <summary>
        /// Set only while attached; Apply does nothing without it, so values set before attaching
        /// take effect in OnAttachedTo.
        /// </summary>
        private View _view;

        public A11yRole Role
        {
            get => (A11yRole)GetValue(RoleProperty);
            set => SetValue(RoleProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public string HintText
        {
            get => (string)GetValue(HintTextProperty);
            set => SetValue(HintTextProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            _view = bindable;
            // A behavior gets no binding context from its view by itself, so it is copied here and
            // again on every change.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            Apply();
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // Unhooking stops the view's event from keeping a reference to this behavior after it
            // is detached.
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            _view = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = _view?.BindingContext;

        private static void OnChanged(BindableObject bindable, object oldValue, object newValue) => ((A11yBehavior)bindable).Apply();

        private void Apply()
        {
            if (_view == null)
            {
                return;
            }

            // None and Header add no word, and Header is shown through the heading level instead.
            // For example, Description "Send" with Role Button gives "Send, Button", and with no
            // Description the result is just "Button".
            var role = Role is A11yRole.None or A11yRole.Header ? null : Role.ToString();
            SemanticProperties.SetDescription(_view, string.Join(", ", new[] { Description, role }.Where(x => !string.IsNullOrEmpty(x))));
            SemanticProperties.SetHint(_view, HintText);
            // Every role except Header sets the level to None, so moving away from Header clears
            // the heading.
            SemanticProperties.SetHeadingLevel(_view, Role == A11yRole.Header ? SemanticHeadingLevel.Level1 : SemanticHeadingLevel.None);
        }
    }
}
