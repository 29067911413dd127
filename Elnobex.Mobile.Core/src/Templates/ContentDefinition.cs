/*
 * Groups a template id, visibility binding settings and a list of view definitions, and the list
 * starts empty.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Core.Templates
{
    public class ContentDefinition
    {
        public ContentDefinition()
        {
            Views = new List<ViewDefinition>();
        }

        public string TemplateId { get; set; }
        public string IsVisibleBindingPath { get; set; }
        public string IsVisibleConverter { get; set; }

        public List<ViewDefinition> Views { get; set; }
    }
}
