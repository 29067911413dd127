/*
 * Describes a Label and builds it the same way as the other view definitions: base settings first,
 * then text, font, alignment and colours. Most properties are applied only when they differ from
 * their default, so a default value leaves whatever the Label or its style already has.
 * BackgroundColor is the exception and is always written.
 */
using Elnobex.Mobile.Core.Behaviours;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class LabelDefinition : ViewDefinition
    {
        public TextAlignment VerticalTextAlignment { get; set; }

        public TextAlignment HorizontalTextAlignment { get; set; }

        public Color BackgroundColor { get; set; }

        public bool HideIfEmpty { get; set; }

        public string TextColorBindingPath { get; set; }

        public Color TextColor { get; set; }

        public FontAttributes FontAttributes { get; set; }

        public double FontSize { get; set; }

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            Label label = new Label();
            ApplyDefinitionToView(label, onCreatedCallback);

            if (onCreatedCallback != null)
            {
                onCreatedCallback(this, label);
            }

            return label;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);
            Label label = (Label)view;

            if (HideIfEmpty)
            {
                // The label starts hidden. Whether it is shown later is left to the
                // HideEmptyLabelBehaviour attached next.
                label.IsVisible = false;

                HideEmptyLabelBehaviour behaviour = new HideEmptyLabelBehaviour();
                label.Behaviors.Add(behaviour);
            }

            // A binding path wins over the literal Text. With neither set, the label's Text is not
            // touched.
            if (!string.IsNullOrWhiteSpace(TextBindingPath))
            {
                label.SetBinding(Label.TextProperty, TextBindingPath);
            }
            else if (!string.IsNullOrWhiteSpace(Text))
            {
                label.Text = Text;
            }

            // None, Start and Color.Default in these checks act as "not set" and keep the label's
            // existing value.
            if (FontAttributes != FontAttributes.None)
            {
                label.FontAttributes = FontAttributes;
            }

            // Any non-zero size, even a negative one, is applied. A size of 0 keeps the current
            // size.
            if (Math.Abs(FontSize) > 0)
            {
                label.FontSize = FontSize;
            }

            if (VerticalTextAlignment != TextAlignment.Start)
            {
                label.VerticalTextAlignment = VerticalTextAlignment;
            }

            if (HorizontalTextAlignment != TextAlignment.Start)
            {
                label.HorizontalTextAlignment = HorizontalTextAlignment;
            }

            label.BackgroundColor = BackgroundColor;

            // A fixed TextColor wins. Otherwise a path starting with the case-sensitive prefix
            // "Color.", such as "Color.Red", is parsed once by ColorTypeConverter as a constant
            // colour. Any other path becomes a live binding.
            if (TextColor != Color.Default)
            {
                label.TextColor = TextColor;
            }
            else if (!string.IsNullOrEmpty(TextColorBindingPath))
            {
                if (TextColorBindingPath.StartsWith("Color.", false, CultureInfo.InvariantCulture))
                {
                    ColorTypeConverter converter = new ColorTypeConverter();
                    label.TextColor = (Color)converter.ConvertFromInvariantString(TextColorBindingPath);
                }
                else
                {
                    label.SetBinding(Label.TextColorProperty, TextColorBindingPath);
                }
            }
        }

    }
}
