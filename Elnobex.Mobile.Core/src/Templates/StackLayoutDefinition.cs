/*
 * Describes a StackLayout and builds it together with its children. ToView creates the layout,
 * applies the definition, and reports the layout through the optional callback only after every
 * child has been built and reported. ApplyDefinitionToView sets spacing, orientation and
 * background, then turns each child definition into a view, in list order.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class StackLayoutDefinition : ViewDefinition
    {
        public StackOrientation Orientation { get; set; }
        public double? Spacing { get; set; }
        public List<ViewDefinition> ViewDefinitions { get; set; }
        public Color BackgroundColor { get; set; }
        public string BackgroundColorBindingPath { get; set; }
        public string OrientationConverter { get; set; }

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var stackLayout = new StackLayout();

            ApplyDefinitionToView(stackLayout, onCreatedCallback);

            onCreatedCallback?.Invoke(this, stackLayout);

            return stackLayout;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);
            var stackLayout = (StackLayout)view;

            // A null spacing leaves the layout's default.
            if (Spacing != null)
            {
                stackLayout.Spacing = (double)Spacing;
            }

            stackLayout.Orientation = Orientation;

            // The converter is looked up by class name in the Converters namespace. Type.GetType
            // with a name that is not assembly-qualified searches only this assembly and the core
            // library. An unknown name, or a type that is not an IValueConverter, gives a null
            // converter. Orientation is then bound to the fixed path Orientation on the binding
            // context, with or without a converter.
            if (!string.IsNullOrWhiteSpace(OrientationConverter))
            {
                IValueConverter converter = null;
                var type = Type.GetType("Elnobex.Mobile.Core.Converters." + OrientationConverter);
                converter = type != null ? Activator.CreateInstance(type) as IValueConverter : null;

                stackLayout.SetBinding(StackLayout.OrientationProperty, "Orientation", converter: converter);
            }

            // The literal colour wins. A path is used only when the colour is Color.Default, and a
            // Color.-prefixed path is converted rather than bound.
            if (BackgroundColor != Color.Default)
            {
                stackLayout.BackgroundColor = BackgroundColor;
            }
            else if (!string.IsNullOrEmpty(BackgroundColorBindingPath))
            {
                if (BackgroundColorBindingPath.StartsWith("Color.", false,
                    System.Globalization.CultureInfo.InvariantCulture))
                {
                    var converter = new ColorTypeConverter();
                    stackLayout.BackgroundColor =
                        (Color)converter.ConvertFromInvariantString(BackgroundColorBindingPath);
                }
                else
                {
                    stackLayout.SetBinding(VisualElement.BackgroundColorProperty,
                        BackgroundColorBindingPath);
                }
            }

            // ViewDefinitions has no default value and must be set before the layout is built.
            foreach (var definition in ViewDefinitions)
            {
                stackLayout.Children.Add(definition.ToView(onCreatedCallback));
            }
        }
    }
}
