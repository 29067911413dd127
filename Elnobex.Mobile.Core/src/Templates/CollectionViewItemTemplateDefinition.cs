/*
 * Holds the settings CollectionViewDefinition reads while building each item: the background,
 * spacing, child views, tap command paths and style class. Both lists start empty, so they can be
 * enumerated without null checks.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class CollectionViewItemTemplateDefinition
    {
        public CollectionViewItemTemplateDefinition()
        {
            ViewDefinitions = new List<ViewDefinition>();
            SideMenuViewDefinitions = new List<ViewDefinition>();
        }

        public string BackgroundColorBindingPath { get; set; }
        /// <summary>
        /// Left at Color.Default, it defers to BackgroundColorBindingPath.
        /// </summary>
        public Color BackgroundColor { get; set; }
        public Thickness? Padding { get; set; }
        public Thickness? Margin { get; set; }
        public List<ViewDefinition> ViewDefinitions { get; set; }
        public string TapCommandBindingPath { get; set; }
        public string TapAndHoldCommandBindingPath { get; set; }
        public List<ViewDefinition> SideMenuViewDefinitions { get; set; }
        public string StyleClass { get; set; }
    }
}
