/*
 * Abstract base for declarative view descriptions. Subclasses create a view in ToView, and
 * ApplyDefinitionToView copies the shared layout, sizing, style-class, enabled and visibility
 * settings onto it. Each setting is applied only when it differs from its unset value, so the view
 * keeps its own defaults wherever the definition says nothing. SetBinding and
 * ApplyStyleClassToView are helpers that subclasses reuse for their own properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Core.Converters;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public abstract class ViewDefinition
    {
        public string ViewName { get; set; }

        public abstract View ToView(Action<ViewDefinition, View> onCreatedCallback = null);

        public string Text { get; set; }

        public string TextBindingPath { get; set; }

        public string IsEnabledBindingPath { get; set; }

        public string IsVisibleBindingPath { get; set; }

        public string IsVisibleConverter { get; set; }

        public string AutomationId { get; set; }

        public Thickness? Margin { get; set; }

        public double WidthRequest { get; set; }

        public double HeightRequest { get; set; }

        public LayoutOptions HorizontalOptions { get; set; }

        public LayoutOptions VerticalOptions { get; set; }

        public int Row { get; set; }

        public int Column { get; set; }

        public string StyleClass { get; set; }

        public virtual void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            // this is a fix for the fact that setting horizontal alignment on an entry caused issues on android with the keyboard popping up
            // and the cursor only flashing and not letting the user place clicking into the field. Setting this fixes that issue so we only
            // set this if their is an alignment on the definition otherwise we at least know it is the default
            if (!(view is Entry))
            {
                // An unset LayoutOptions holds the struct default, which equals
                // LayoutOptions.Start, so Start is read as "not given". A definition asking for
                // Start therefore leaves the view's current value in place.
                if (!HorizontalOptions.Equals(LayoutOptions.Start))
                {
                    view.HorizontalOptions = HorizontalOptions;
                }

                if (!VerticalOptions.Equals(LayoutOptions.Start))
                {
                    view.VerticalOptions = VerticalOptions;
                }
            }

            // Margin is nullable so that an explicit zero margin can still be applied.
            if (Margin.HasValue)
            {
                view.Margin = Margin.Value;
            }

            // Zero or negative sizes count as unset and leave the view's own size request.
            if (WidthRequest > 0)
            {
                view.WidthRequest = WidthRequest;
            }

            if (HeightRequest > 0)
            {
                view.HeightRequest = HeightRequest;
            }

            if (!string.IsNullOrWhiteSpace(AutomationId))
            {
                view.AutomationId = AutomationId;
            }

            ApplyStyleClassToView(StyleClass, view);
            
            SetBinding(view, VisualElement.IsEnabledProperty, IsEnabledBindingPath);

            // Uses the same converter lookup as TemplateInserter: a class name in
            // Elnobex.Mobile.Core.Converters, created through its parameterless constructor. An
            // unknown or non-converter type binds without a converter.
            if (!string.IsNullOrWhiteSpace(IsVisibleBindingPath))
            {
                IValueConverter converter = null;
                if (!string.IsNullOrWhiteSpace(IsVisibleConverter))
                {
                    var convertorType = System.Type.GetType($"Elnobex.Mobile.Core.Converters.{IsVisibleConverter}");
                    converter = convertorType != null ? System.Activator.CreateInstance(convertorType) as IValueConverter : null;
                }
                SetBinding(view, VisualElement.IsVisibleProperty, IsVisibleBindingPath, valueConverter: converter);
            }
        }

        /// <summary>
        /// Returns whether a binding was attached. A blank path attaches nothing, so callers can
        /// pass unset paths without checking them first.
        /// </summary>
        protected bool SetBinding(View view, BindableProperty targetProperty, string path, BindingMode bindingMode = BindingMode.Default, IValueConverter valueConverter = null)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return false;
            }

            view.SetBinding(targetProperty, path, bindingMode, valueConverter);

            return true;
        }

        protected void ApplyStyleClassToView(string styleClass, View view)
        {
            if (!string.IsNullOrWhiteSpace(styleClass))
            {
                // Spaces are stripped and blank entries dropped, so " a, b,,c " becomes a, b and
                // c. Spaces inside a name are removed as well, so "big text" becomes bigtext.
                var classStyles = styleClass.Replace(" ", "").Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                if (classStyles.Any())
                {
                    // New classes are appended to any the view already has rather than replacing
                    // them, and a fresh list is assigned each time.
                    if (view.StyleClass?.Any() ?? false)
                    {
                        view.StyleClass = new List<string>(view.StyleClass.Concat(classStyles));
                    }
                    else
                    {
                        view.StyleClass = new List<string>(classStyles);
                    }
                }
            }
        }
    }
}
