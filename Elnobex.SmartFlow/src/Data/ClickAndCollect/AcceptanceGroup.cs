/*
 * A titled, list-based group of acceptance items that carries its own background and header text
 * colours for display.
 */
using System.Collections.Generic;
using Couchbase.Lite;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class AcceptanceGroup : List<AcceptanceItem>
    {
        public string GroupTitle { get; set; }
        public Color GroupBackgroundColour { get; set; }
        public Color GroupHeaderTextColour { get; set; }
    }
}
