/*
 * Builds a horizontal row of two labels, a title followed by its content, from two label
 * definitions. Each child is created through its own ToView with the same callback, so both
 * children are reported before the row itself.
 */
using System;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class OneLineFrameDefinition : ViewDefinition
    {
        public LabelDefinition Title { get; set; }
        public LabelDefinition Content { get; set; }

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var horizontalStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

            ApplyDefinitionToView(horizontalStackLayout, onCreatedCallback);

            onCreatedCallback?.Invoke(this, horizontalStackLayout);

            return horizontalStackLayout;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);

            var horizontalStackLayout = (StackLayout)view;

            // Title and Content must both be set, since they are used without null checks. An
            // empty title style becomes InputLabel, and that value is written back into the Title
            // definition, so later builds from it see the same style.
            if (string.IsNullOrEmpty(Title.StyleClass))
            {
                Title.StyleClass = "InputLabel";
            }

            horizontalStackLayout.Children.Add(Title.ToView(onCreatedCallback));
            horizontalStackLayout.Children.Add(Content.ToView(onCreatedCallback));
        }
    }
}
