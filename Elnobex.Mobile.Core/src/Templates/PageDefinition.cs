/*
 * Holds a page layout: lists of layout and button definitions, both created empty, plus vertical
 * layout options for the buttons.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class PageDefinition
    {
        public PageDefinition()
        {
            Layouts = new List<LayoutDefinition>();
            Buttons = new List<ButtonDefinition>();
        }

        public List<LayoutDefinition> Layouts { get; set; }

        public List<ButtonDefinition> Buttons { get; set; }

        public LayoutOptions ButtonsVerticalLayoutOptions { get; set; }

    }
}
