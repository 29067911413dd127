/*
 * Limits an Entry to MaxLength characters and, when UseDecimal is on, inserts the current
 * culture's decimal separator once the typed text reaches the position left before the decimal
 * places. It handles TextChanged, keeps the last text it produced in _value, and writes that text
 * back into the Entry. Each write back raises TextChanged again, and comparing NewTextValue with
 * _value turns that second pass into a no-op. Truncating to MaxLength also raises TextChanged
 * again, and that pass then formats the shortened text.
 */
using Elnobex.Mobile.Localisation;
using System;
using System.Text;
using Xamarin.Forms;
using Elnobex.Mobile.IocContainer;

namespace Elnobex.Mobile.Core.Behaviours
{
    public class StringMaskBehaviour : Behavior<Entry>
    {
        public static readonly BindableProperty UseDecimalProperty = BindableProperty.Create("UseDecimal", typeof(bool), typeof(StringMaskBehaviour), false);
        public static readonly BindableProperty DecimalPlaceProperty = BindableProperty.Create("DecimalPlace", typeof(int), typeof(StringMaskBehaviour), 0);
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create("MaxLength", typeof(int), typeof(EntryMaxLengthBehaviour), 10);

        private readonly ILocalise _localise;
        /// <summary>
        /// Last text this behaviour produced; it starts null and becomes an empty string on the
        /// first change, so it is never null when compared below.
        /// </summary>
        private string _value;

        public StringMaskBehaviour()
        {
            // Resolved from the service locator when the behaviour is constructed, so ILocalise
            // has to be resolvable at that point.
            _localise = IoC.ServiceLocator.Resolve<ILocalise>();
        }

        public bool UseDecimal
        {
            get { return (bool)GetValue(UseDecimalProperty); }
            set { SetValue(UseDecimalProperty, value); }
        }

        public int DecimalPlace
        {
            get { return (int)GetValue(DecimalPlaceProperty); }
            set { SetValue(DecimalPlaceProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>
        /// Number of characters before the decimal places; MaxLength 10 and DecimalPlace 2 give 8,
        /// and DecimalPlace 0 makes it equal MaxLength, which turns insertion off.
        /// </summary>
        private int DecimalRequiredAtPosition => MaxLength - DecimalPlace;

        public Entry AssociatedObject { get; private set; }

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

        public void Bindable_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            if (_value == null)
            {
                _value = "";
            }

            var entry = (Entry)sender;
            var entryText = entry.Text;

            // Over-long text is cut and nothing else happens in this pass; the formatting runs in
            // the pass raised by this assignment.
            if (!string.IsNullOrEmpty(entryText) && entryText.Length > MaxLength)
            {
                entry.Text = entryText.Substring(0, MaxLength);
            }
            else if (!string.IsNullOrEmpty(entryText))
            {
                // If e is null, NewTextValue is null and differs from _value, so the text is
                // treated as an edit.
                var editing = (e?.NewTextValue != _value);
                if (editing)
                {
                    if (UseDecimal)
                    {
                        FormatDecimalValueForString(entry.Text);
                        // The write back raises TextChanged with NewTextValue equal to _value, so
                        // the next pass sees no edit and stops.
                        entry.Text = _value;
                    }
                }
            }
        }

        private void FormatDecimalValueForString(string text)
        {
            var decimalSeparator = _localise.GetCurrentCultureInfo().NumberFormat.NumberDecimalSeparator;

            // Insertion needs no separator yet, a non-zero DecimalPlace and text exactly one short
            // of DecimalRequiredAtPosition. Example: with MaxLength 10 and DecimalPlace 2, typing
            // 1234567 gives _value 1234567 plus the separator, eight characters, which leaves room
            // for two decimal digits.
            if (!text.Contains(decimalSeparator) && DecimalRequiredAtPosition != MaxLength && text.Length == (DecimalRequiredAtPosition - 1) )
            {
                // A _value of this text and the separator means the separator added here was
                // deleted. One more is dropped, so deleting it also removes the character before it
                // instead of adding the separator back.
                if (_value == text + decimalSeparator)
                {
                    // Example: _value was 1234567 plus the separator and the separator was
                    // deleted, so text is 1234567 and _value becomes 123456.
                    _value = text.Substring(0, text.Length - 1);
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(text);
                    sb.Append(decimalSeparator);
                    _value = sb.ToString();
                }
            }
            else
            {
                // Any other text, including text that already holds a separator, is kept exactly
                // as typed.
                _value = text;
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
