/*
 * Behavior for an Entry that trims its text to MaxLength each time the text changes, and copies
 * the Entry's BindingContext onto itself so MaxLength can be bound. OnAttachedTo stores the Entry
 * and subscribes to its TextChanged and BindingContextChanged events; OnDetachingFrom clears the
 * reference and removes both handlers.
 */
using System;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Behaviours
{
    /// <summary>
    /// This behaviours sets the maximum length of a text that an Entry control accepts.
    /// </summary>
    public class EntryMaxLengthBehaviour : Behavior<Entry>
    {
        /// <summary>
        /// The default limit is 10 characters when MaxLength is never set or bound.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create("MaxLength", typeof(int), typeof(EntryMaxLengthBehaviour), 10);

        public Entry AssociatedObject { get; private set; }

        /// <summary>
        /// Gets or sets a maximum length of the text of a parent entry.
        /// </summary>
        /// <value>The maximum length.</value>
        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        #region Overrides

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);

            AssociatedObject = bindable;
            bindable.BindingContextChanged += Bindable_BindingContextChanged;
            bindable.TextChanged += Bindable_TextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            base.OnDetachingFrom(bindable);

            AssociatedObject = null;
            bindable.BindingContextChanged -= Bindable_BindingContextChanged;
            bindable.TextChanged -= Bindable_TextChanged;
        }

        private void Bindable_BindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        private void Bindable_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            var entry = (Entry)sender;

            // With MaxLength 5, typing "abcdefg" sets Text to "abcde"; that assignment raises
            // TextChanged again, but the length now equals the limit, so the handler stops there.
            // Null or empty text is left alone.
            if (!string.IsNullOrEmpty(entry.Text) && entry.Text.Length > MaxLength)
            {
                entry.Text = entry.Text.Substring(0, MaxLength);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            BindingContext = AssociatedObject.BindingContext;
        }
        #endregion Overrides
    }
}
