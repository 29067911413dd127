/*
 * Describes a numeric picker control and builds it. ToView creates a NumberPicker, applies the
 * definition, and only then reports the finished control through the optional callback.
 * ApplyDefinitionToView first lets the base definition apply its shared settings. It then writes
 * corrected literal values and finally attaches bindings for the minimum, maximum, number and
 * precision.
 */
using System;
using Elnobex.Mobile.Core.Views;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class NumberPickerDefinition : ViewDefinition
    {
        public decimal MinValue { get; set; }
        public string MinValueBindingPath { get; set; }
        public decimal MaxValue { get; set; }
        public string MaxValueBindingPath { get; set; }
        public decimal Number { get; set; }
        public string NumberBindingPath { get; set; }
        public int Precision { get; set; }
        public string PrecisionBindingPath { get; set; }

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var inputNumberPicker = new NumberPicker();

            ApplyDefinitionToView(inputNumberPicker, onCreatedCallback);

            onCreatedCallback?.Invoke(this, inputNumberPicker);

            return inputNumberPicker;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);

            var inputNumberPicker = (NumberPicker)view;

            inputNumberPicker.MinValue = MinValue;
            // A maximum below the minimum is raised to it, e.g. Min 5 and Max 3 give MaxValue 5.
            inputNumberPicker.MaxValue = MaxValue >= MinValue ? MaxValue : MinValue;
            // The number is checked against the raw MaxValue, not the corrected one, and anything
            // outside the range falls back to the minimum, e.g. Min 0, Max 10, Number 12 gives 0.
            inputNumberPicker.Number = Number >= MinValue && Number <= MaxValue ? Number : MinValue;
            // A negative precision becomes 0.
            inputNumberPicker.Precision = Precision >= 0 ? Precision : 0;

            SetBinding(inputNumberPicker, NumberPicker.MinValueProperty, MinValueBindingPath);
            SetBinding(inputNumberPicker, NumberPicker.MaxValueProperty, MaxValueBindingPath);
            // Only the number binds two-way, so the value the user picks flows back to the source.
            SetBinding(inputNumberPicker, NumberPicker.NumberProperty, NumberBindingPath, BindingMode.TwoWay);
            SetBinding(inputNumberPicker, NumberPicker.PrecisionProperty, PrecisionBindingPath);
        }
    }
}
