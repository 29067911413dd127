/*
 * A named group of content definitions. Templates starts as an empty list, so callers can add to
 * it without a null check.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Core.Templates
{
    public class LayoutDefinition
    {
        public LayoutDefinition()
        {
            Templates = new List<ContentDefinition>();
        }

        public string LayoutName { get; set; }

        public List<ContentDefinition> Templates { get; set; }
    }
}
