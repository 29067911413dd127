/*
 * Keeps a decimal Number between MinValue and MaxValue at Precision decimal places and shows it in
 * an entry between minus and plus buttons. A change to any of the four bindable properties runs
 * Coerce. Coerce either writes back a corrected Number, which starts another change, or shows the
 * settled value. Typed text is parsed when the entry loses focus or is completed, and it goes
 * through the same path.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Views
{
    /// <summary>
    /// A number entry between minus and plus buttons. The number is kept between MinValue and
    /// MaxValue and rounded to Precision decimal places; the buttons step it by one.
    /// </summary>
    public class NumberPicker : ContentView
    {
        public static readonly BindableProperty MinValueProperty = BindableProperty.Create(
            nameof(MinValue), typeof(decimal), typeof(NumberPicker), decimal.MinValue,
            propertyChanged: (bindable, oldValue, newValue) => ((NumberPicker)bindable).Coerce());

        public static readonly BindableProperty MaxValueProperty = BindableProperty.Create(
            nameof(MaxValue), typeof(decimal), typeof(NumberPicker), decimal.MaxValue,
            propertyChanged: (bindable, oldValue, newValue) => ((NumberPicker)bindable).Coerce());

        public static readonly BindableProperty NumberProperty = BindableProperty.Create(
            nameof(Number), typeof(decimal), typeof(NumberPicker), 0m, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((NumberPicker)bindable).Coerce());

        public static readonly BindableProperty PrecisionProperty = BindableProperty.Create(
            nameof(Precision), typeof(int), typeof(NumberPicker), 0,
            propertyChanged: (bindable, oldValue, newValue) => ((NumberPicker)bindable).Coerce());

        private readonly Entry _entry;

        public NumberPicker()
        {
            _entry = new Entry { Keyboard = Keyboard.Numeric, HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center };
            _entry.Unfocused += (sender, args) => OnEntryCompleted();
            _entry.Completed += (sender, args) => OnEntryCompleted();

            var minusButton = new Button { Text = "-" };
            // Assigning Number goes through Coerce, so a step past a bound stops at it: with
            // MaxValue 5 and Number 5, plus gives 6, which is clamped back to 5.
            minusButton.Clicked += (sender, args) => Number -= 1;

            var plusButton = new Button { Text = "+" };
            plusButton.Clicked += (sender, args) => Number += 1;

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { minusButton, _entry, plusButton }
            };

            // Shows the default 0 at once, because Coerce only runs when a property changes.
            ShowNumber();
        }

        public decimal MinValue
        {
            get => (decimal)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public decimal MaxValue
        {
            get => (decimal)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public decimal Number
        {
            get => (decimal)GetValue(NumberProperty);
            set => SetValue(NumberProperty, value);
        }

        public int Precision
        {
            get => (int)GetValue(PrecisionProperty);
            set => SetValue(PrecisionProperty, value);
        }

        private void OnEntryCompleted()
        {
            // Parses with the current culture's separators, so in a culture that writes decimals
            // with a comma, "1,5" gives 1.5.
            if (decimal.TryParse(_entry.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var number))
            {
                Number = number;
            }

            // Text that is not a number is replaced by the number held.
            ShowNumber();
        }

        private void Coerce()
        {
            // Clamps, then rounds. An inverted range always yields MinValue, a negative Precision
            // counts as zero, and midpoints round to even. For example, with MinValue 0, MaxValue
            // 10 and Precision 1, the value 12.34 becomes 10 and 2.25 becomes 2.2.
            var number = Math.Round(Math.Min(Math.Max(Number, MinValue), Math.Max(MaxValue, MinValue)), Math.Max(Precision, 0));
            if (number != Number)
            {
                Number = number;
                // Setting Number re-enters Coerce, which finds the value settled and shows it, so
                // no ShowNumber call is needed here.
                return;
            }

            ShowNumber();
        }

        private void ShowNumber()
        {
            // The F format pads to Precision digits, so with Precision 2 the value 3 shows as
            // "3.00" in the current culture.
            _entry.Text = Number.ToString("F" + Math.Max(Precision, 0), CultureInfo.CurrentCulture);
        }
    }
}
