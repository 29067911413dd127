/*
 * Carries a template name and placeholder values. ToView builds no template; it returns a label
 * saying either that the name is missing or that the named template was not found.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class TemplateViewDefinition : ViewDefinition
    {
        public string TemplateName { get; set; }

        public Dictionary<string, string> PlaceHolders { get; set; }

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            return new Label {
                Text = TemplateName == null ? "TemplateName not defined." : $"Template {TemplateName} not found."
            };
        }
    }
}
