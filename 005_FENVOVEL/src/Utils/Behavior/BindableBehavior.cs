using Microsoft.Maui.Controls;
using System;

namespace FENVOVEL.Utils.Behavior
{
    /// <summary>
    /// Makes a Behavior bindable to ViewModel properties
    /// </summary>
    /// <example>
    /// Class AutoCompleteBehavior : BindableBehavior<Editor>
    /// {}
    /// </example>
    /// <typeparam name="T">Type of control where the Behavior will be applied to</typeparam>
    public class BindableBehavior<T> : Behavior<T> where T : BindableObject
    {
        public T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);

            // Kept so the behaviour can pick up later binding context changes of the control.
            AssociatedObject = bindable;

            if (bindable.BindingContext != null)
            {
                // Copied at attach time because the control may already have a context before the
                // event is subscribed.
                BindingContext = bindable.BindingContext;
            }

            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            // Unsubscribing stops the control from keeping this behaviour alive after it is
            // detached.
            bindable.BindingContextChanged -= OnBindingContextChanged;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Keeps the behaviour's bindings resolving against the same context as the control.
            BindingContext = AssociatedObject.BindingContext;
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }
    }
}
