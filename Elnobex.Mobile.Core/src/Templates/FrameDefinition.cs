using System;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    /// <inheritdoc />
    public class FrameDefinition : ViewDefinition
    {
        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        public string BorderColor { get; set; }
        /// <summary>
        /// Gets or sets the border bind color.
        /// </summary>
        public string BorderColorBindingPath { get; set; }

        /// <summary>
        /// Gets or sets the corner radius.
        /// </summary>
        public float? CornerRadius { get; set; }
        /// <summary>
        /// Gets or sets the corner radius binding path.
        /// </summary>
        public string CornerRadiusBindingPath { get; set; }

        /// <summary>
        /// Gets or sets whether this instance has shadow.
        /// </summary>
        public bool? HasShadow { get; set; }
        /// <summary>
        /// Gets or sets the has shadow binding path.
        /// </summary>
        public string HasShadowBindingPath { get; set; }

        /// <summary>
        /// Gets or sets the padding.
        /// </summary>
        public Thickness? Padding { get; set; }
        /// <summary>
        /// Gets or sets the padding binding path.
        /// </summary>
        public string PaddingBindingPath { get; set; }

        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        public ViewDefinition Content { get; set; }

        /// <inheritdoc />
        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var frame = new Frame();
            // The frame and its content are fully built before the callback runs for the frame
            // itself.
            ApplyDefinitionToView(frame, onCreatedCallback);

            onCreatedCallback?.Invoke(this, frame);

            return frame;
        }

        /// <inheritdoc />
        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);

            var frame = (Frame) view;

            // For each frame property a non-empty binding path wins and the literal value is only
            // used when no binding was set. This assumes SetBinding returns false when it sets no
            // binding.
            if (!SetBinding(frame, Frame.BorderColorProperty, BorderColorBindingPath, BindingMode.Default, null))
            {
                // BorderColor is a colour string parsed with the invariant converter;
                // whitespace-only means unset.
                if (!string.IsNullOrWhiteSpace(BorderColor))
                {
                    var converter = new ColorTypeConverter();
                    frame.BorderColor = (Color)converter.ConvertFromInvariantString(BorderColor);
                }
            }

            if (!SetBinding(frame, Frame.CornerRadiusProperty, CornerRadiusBindingPath, BindingMode.Default, null)) 
            {
                // Null leaves the frame's own corner radius, shadow or padding default untouched.
                if (CornerRadius != null)
                {
                    frame.CornerRadius = CornerRadius.Value;
                }
            }
            
            if (!SetBinding(frame, Frame.HasShadowProperty, HasShadowBindingPath, BindingMode.Default, null)) 
            {
                if (HasShadow != null) 
                {
                    frame.HasShadow = HasShadow.Value;
                }
            }
            
            if (!SetBinding(frame, Layout.PaddingProperty, PaddingBindingPath, BindingMode.Default, null))
            {
                if (Padding != null)
                {
                    frame.Padding = Padding.Value;
                }
            }

            if (Content != null)
            {
                // The content is built with the same callback, so it fires for the child before it
                // fires for this frame.
                frame.Content = Content.ToView(onCreatedCallback);
            }
        }
    }
}
