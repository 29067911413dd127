/*
 * Holds settings for a list view group header: whether groups can collapse, a style class, a
 * background colour given directly or by binding path, and the view definitions to show.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class ListViewGroupHeaderTemplateDefinition
    {
        public ListViewGroupHeaderTemplateDefinition()
        {
            ViewDefinitions = new List<ViewDefinition>();
        }

        public bool Collapsible { get; set; }
        public string StyleClass { get; set; }

        public Color BackgroundColor { get; set; }
        public string BackgroundColorBindingPath { get; set; }

        public List<ViewDefinition> ViewDefinitions { get; set; }
    }
}
