/*
 * Describes a Xamarin.Forms Picker and builds it. ToView creates the picker, applies the
 * definition, and then reports it through the optional callback. ApplyDefinitionToView runs the
 * base settings and then one helper per property. In most helpers a non-blank binding path wins
 * over the literal value. A literal equal to its default (Color.Default, FontAttributes.None, a
 * size of zero or less, or a null items list) is skipped, so the picker keeps its own value.
 */
using System;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class PickerDefinition : ViewDefinition
    {
        public string Title { get; set; }
        public string TitleBindingPath { get; set; }
        public Color TitleColour { get; set; }
        public string TitleColourBindingPath { get; set; }
        public System.Collections.IList ItemsSource { get; set; }
        public string ItemsSourceBindingPath { get; set; }
        public string ItemDisplayBinding { get; set; }
        public string SelectedIndexBindingPath { get; set; }
        public string SelectedItemBindingPath { get; set; }
        public Color TextColour { get; set; }
        public string TextColourBindingPath { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public string FontAttributesBindingPath { get; set; }
        public string FontFamily { get; set; }
        public string FontFamilyBindingPath { get; set; }
        public double FontSize { get; set; }
        public string FontSizeBindingPath { get; set; }

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var picker = new Picker();

            ApplyDefinitionToView(picker, onCreatedCallback);

            onCreatedCallback?.Invoke(this, picker);

            return picker;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);

            var picker = (Picker)view;

            SetTitle(picker);
            SetTitleColour(picker);
            SetItemsSource(picker);
            SetItemDisplayBinding(picker);
            SetSelectedIndex(picker);
            SetSelectedItem(picker);
            SetTextColour(picker);
            SetFontAttributes(picker);
            SetFontFamily(picker);
            SetFontSize(picker);
        }

        /// <summary>
        /// Title has no unset marker: with no path, the literal is assigned even when null, which
        /// clears any title already on the picker.
        /// </summary>
        private void SetTitle(Picker picker)
        {
            if (!string.IsNullOrWhiteSpace(TitleBindingPath))
            {
                picker.SetBinding(Picker.TitleProperty, TitleBindingPath);
            }
            else
            {
                picker.Title = Title;
            }
        }

        private void SetTitleColour(Picker picker)
        {
            if (!string.IsNullOrWhiteSpace(TitleColourBindingPath))
            {
                // A path that begins with Color. is treated as a colour name rather than a
                // binding, and ColorTypeConverter converts it once, e.g. Color.Red gives a red
                // title. The check is case-sensitive, so color.Red is bound as a property path
                // instead.
                if (TitleColourBindingPath.StartsWith("Color.", false, System.Globalization.CultureInfo.InvariantCulture))
                {
                    var converter = new ColorTypeConverter();
                    picker.TitleColor =
                        (Color)converter.ConvertFromInvariantString(TitleColourBindingPath);
                }
                else
                {
                    picker.SetBinding(Picker.TitleColorProperty, TitleColourBindingPath);
                }
            }
            else
            {
                // Color.Default stands for unset, so the picker keeps its existing title colour.
                if (TitleColour == Color.Default)
                {
                    return;
                }

                picker.TitleColor = TitleColour;
            }
        }

        private void SetItemsSource(Picker picker)
        {
            if (!string.IsNullOrWhiteSpace(ItemsSourceBindingPath))
            {
                picker.SetBinding(Picker.ItemsSourceProperty, ItemsSourceBindingPath);
            }
            else
            {
                // With neither a path nor a list, the picker's items are left untouched.
                if (ItemsSource == null)
                {
                    return;
                }

                picker.ItemsSource = ItemsSource;
            }
        }

        private void SetSelectedIndex(Picker picker)
        {
            if (!string.IsNullOrWhiteSpace(SelectedIndexBindingPath))
            {
                // Two-way, so the user's choice is written back to the source. Index and item may
                // both be bound, and they are applied in that order.
                picker.SetBinding(Picker.SelectedIndexProperty, SelectedIndexBindingPath, BindingMode.TwoWay);
            }
        }

        private void SetSelectedItem(Picker picker)
        {
            if (!string.IsNullOrWhiteSpace(SelectedItemBindingPath))
            {
                picker.SetBinding(Picker.SelectedItemProperty, SelectedItemBindingPath, BindingMode.TwoWay);
            }
        }

        private void SetTextColour(Picker picker)
        {
            if (!string.IsNullOrWhiteSpace(TextColourBindingPath))
            {
                // Unlike the title colour, a Color. prefix gets no special handling here; any
                // non-blank path is bound.
                picker.SetBinding(Picker.TextColorProperty, TextColourBindingPath);
            }
            else
            {
                if (TextColour == Color.Default)
                {
                    return;
                }

                picker.TextColor = TextColour;
            }
        }

        private void SetFontAttributes(Picker picker)
        {
            if (!string.IsNullOrWhiteSpace(FontAttributesBindingPath))
            {
                picker.SetBinding(Picker.FontAttributesProperty, FontAttributesBindingPath);
            }
            else
            {
                // None counts as unset, so a literal cannot force plain text over attributes the
                // picker already has.
                if (FontAttributes == FontAttributes.None)
                {
                    return;
                }

                picker.FontAttributes = FontAttributes;
            }
        }

        private void SetFontFamily(Picker picker)
        {
            if (!string.IsNullOrWhiteSpace(FontFamilyBindingPath))
            {
                picker.SetBinding(Picker.FontFamilyProperty, FontFamilyBindingPath);
            }
            else
            {
                // Assigned even when null, which resets the picker to no font family.
                picker.FontFamily = FontFamily;
            }
        }

        private void SetFontSize(Picker picker)
        {
            if (!string.IsNullOrWhiteSpace(FontSizeBindingPath))
            {
                picker.SetBinding(Picker.FontSizeProperty, FontSizeBindingPath);
            }
            else
            {
                // Zero or below counts as unset, e.g. the default 0 leaves the picker's own size.
                if (FontSize <= 0)
                {
                    return;
                }

                picker.FontSize = FontSize;
            }
        }

        private void SetItemDisplayBinding(Picker picker)
        {
            // ItemDisplayBinding is a path evaluated on each item, e.g. Name shows each item's
            // Name property. When it is blank, the picker shows each item's ToString text.
            if (string.IsNullOrWhiteSpace(ItemDisplayBinding))
            {
                return;
            }

            picker.ItemDisplayBinding = new Binding(ItemDisplayBinding);
        }
    }
}
