/*
 * Describes an image capture control and builds it. ToView creates a Views.ImageCapture, applies
 * the base settings and this type's two settings through ApplyDefinitionToView, then hands the
 * finished view to the optional callback. ApplyDefinitionToView also works on an existing view,
 * but it casts that view, so anything other than an ImageCapture fails the cast.
 */
using System;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class ImageCaptureDefinition : ViewDefinition
    {
        public string ImagePathBindingPath { get; set; }

        public int ImageCompressionQuality { get; set; } = 100;

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            Views.ImageCapture imageCapture = new Views.ImageCapture();
            ApplyDefinitionToView(imageCapture, onCreatedCallback);

            if (onCreatedCallback != null)
            {
                onCreatedCallback(this, imageCapture);
            }

            return imageCapture;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);
            Views.ImageCapture imageCapture = (Views.ImageCapture)view;

            if (!string.IsNullOrWhiteSpace(ImagePathBindingPath))
            {
                imageCapture.SetBinding(Views.ImageCapture.ImagePathProperty, ImagePathBindingPath);
            }

            // Quality defaults to 100. A value of zero or below leaves the control's own quality
            // as it is.
            if (ImageCompressionQuality > 0)
            {
                imageCapture.ImageCompressionQuality = ImageCompressionQuality;
            }
        }
    }
}
