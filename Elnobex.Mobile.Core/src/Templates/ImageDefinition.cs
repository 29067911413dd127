/*
 * Describes a Xamarin.Forms Image and builds it. ToView creates the Image, lets
 * ApplyDefinitionToView apply the base settings and these ones, then passes the result to the
 * optional callback.
 */
using System;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class ImageDefinition : ViewDefinition
    {
        public string Source { get; set; }

        public Aspect Aspect { get; set; }

        public bool IsAnimationPlaying { get; set; }

        public string IsAnimationPlayingBindingPath { get; set; }

        public Color BackgroundColor { get; set; }

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            Image image = new Image();
            ApplyDefinitionToView(image, onCreatedCallback);

            if (onCreatedCallback != null)
            {
                onCreatedCallback(this, image);
            }

            return image;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);
            Image image = (Image)view;

            // The fixed IsAnimationPlaying value is used only when SetBinding returns false for
            // IsAnimationPlayingBindingPath.
            if (!SetBinding(image, Image.IsAnimationPlayingProperty, IsAnimationPlayingBindingPath))
            {
                image.IsAnimationPlaying = IsAnimationPlaying;
            }

            // Source, Aspect and BackgroundColor are written every time, so unset values replace
            // the view's own. The string Source becomes an ImageSource through its implicit
            // conversion from string.
            image.Source = Source;
            image.Aspect = Aspect;
            image.BackgroundColor = BackgroundColor;
        }
    }
}
