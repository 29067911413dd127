/*
 * Generic base behavior that remembers the element it is attached to and keeps its own
 * BindingContext equal to that element's. Attaching stores the element, copies any existing
 * context and subscribes to context changes; detaching unsubscribes and clears both.
 */
using System;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Behaviours
{
    public abstract class BehaviorBase<T>
    : Behavior<T> where T : BindableObject
    {
        public T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);

            AssociatedObject = bindable;

            if (bindable.BindingContext != null)
            {
                BindingContext = bindable.BindingContext;
            }

            bindable.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);

            bindable.BindingContextChanged -= OnBindingContextChanged;

            AssociatedObject = null;
            BindingContext = null;
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // After detach AssociatedObject is null, so a late call sets the behavior's context to
            // null instead of throwing.
            BindingContext = AssociatedObject?.BindingContext;
        }
    }
}
