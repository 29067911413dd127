/*
 * Describes an SVG image declaratively and turns it into an SvgCachedImage. Fixed values for
 * aspect, source and tint transformations are applied first. Any binding paths are then attached,
 * so bound values take over once the binding context supplies them. ToView creates the image,
 * applies the definition and then calls the caller's callback.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates.Svg
{
    public class SvgCachedImageDefinition : ViewDefinition
    {
        public Aspect Aspect { get; set; }

        public string AspectBindingPath { get; set; }

        public string Source { get; set; }

        public string SourceBindingPath { get; set; }

        public List<TransformationDefinition> Transformations { get; set; }

        public string TransformationsBindingPath { get; set; }

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var cachedImage = new SvgCachedImage();

            ApplyDefinitionToView(cachedImage, onCreatedCallback);

            // The callback runs after the definition has been applied, so it receives a fully
            // configured view.
            onCreatedCallback?.Invoke(this, cachedImage);

            return cachedImage;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);

            // The view must be an SvgCachedImage, because any other view makes this cast throw.
            var cachedImage = (SvgCachedImage)view;


            // FadeAnimationDuration needs to set to 0 to stop images reloading
            cachedImage.FadeAnimationDuration = 0;

            cachedImage.Aspect = Aspect;
            cachedImage.Source = Source;

            if (Transformations != null)
            {
                // Only tint definitions become image transformations. Other
                // TransformationDefinition types in the list are skipped.
                foreach (var transformation in Transformations)
                {
                    if (transformation is TintTransformationDefinition)
                    {
                        var tintTransformationDefinition = transformation as TintTransformationDefinition;

                        var tintTransformation = new TintTransformation()
                        {
                            EnableSolidColor = tintTransformationDefinition.EnableSolidColor,
                            HexColor = tintTransformationDefinition.HexColor
                        };

                        cachedImage.Transformations.Add(tintTransformation);
                    }
                }
            }

            // Each binding is attached only when its path is non-blank. An unset path keeps the
            // literal value assigned above.
            SetBinding(cachedImage, CachedImage.AspectProperty, AspectBindingPath);
            SetBinding(cachedImage, CachedImage.SourceProperty, SourceBindingPath);

            SetBinding(cachedImage, CachedImage.TransformationsProperty, TransformationsBindingPath);
        }
    }
}
