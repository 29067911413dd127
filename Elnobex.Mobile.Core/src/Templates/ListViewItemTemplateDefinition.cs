/*
 * Holds settings for one list view row: a background colour as a value or a binding path, optional
 * padding and margin, the row's view definitions, tap and tap-and-hold command paths, and an
 * optional side menu built from its own list of view definitions.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class ListViewItemTemplateDefinition
    {
        public string BackgroundColorBindingPath { get; set; }
        public Color BackgroundColor { get; set; }

        public Thickness? Padding { get; set; }

        public Thickness? Margin { get; set; }

        public List<ViewDefinition> ViewDefinitions { get; set; }
        public string TapCommandBindingPath { get; set; }

        public string TapAndHoldCommandBindingPath { get; set; }

        public bool SideMenuEnabled { get; set; }
        public List<ViewDefinition> SideMenuViewDefinitions { get; set; }

        public ListViewItemTemplateDefinition()
        {
            ViewDefinitions = new List<ViewDefinition>();
            SideMenuViewDefinitions = new List<ViewDefinition>();
        }

        public string StyleClass { get; set; }
    }
}
