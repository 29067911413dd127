/*
 * Builds a tappable grid holding an SVG image above a label, each produced from its own nested
 * definition. The grid's command is bound by path, while its command parameter is a fixed string.
 */
using System;
using Elnobex.Mobile.Core.UI;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates.Svg
{
    public class SvgImageButtonDefinition : ViewDefinition
    {
        public string CommandBindingPath { get; set; }

        public string CommandParameter { get; set; }

        public SvgCachedImageDefinition ImageDefinition { get; set; }

        public LabelDefinition LabelDefinition { get; set; }

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var imageButton = new EnhancedGrid();

            ApplyDefinitionToView(imageButton, onCreatedCallback);

            onCreatedCallback?.Invoke(this, imageButton);

            return imageButton;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            // Views that are not an EnhancedGrid are left untouched, without any error.
            if (!(view is EnhancedGrid imageButton))
            {
                return;
            }

            base.ApplyDefinitionToView(view, onCreatedCallback);

            // When the path is null, neither the command binding nor the parameter is set.
            if (CommandBindingPath != null)
            {
                imageButton.SetBinding(EnhancedGrid.CommandProperty, CommandBindingPath);
                imageButton.CommandParameter = CommandParameter;
            }

            imageButton.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            imageButton.RowDefinitions.Add(new Xamarin.Forms.RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

            // Both nested definitions must be set. The image goes to column 0, row 0 and the label
            // to column 0, row 1.
            View image = ImageDefinition.ToView();

            View label = LabelDefinition.ToView();

            imageButton.Children.Add(image, 0, 0);
            imageButton.Children.Add(label, 0, 1);
        }
    }
}
