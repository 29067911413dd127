/*
 * An acceptance line that pairs an item with a quantity and picks the colour that line is shown
 * in.
 */
using Elnobex.SmartFlow.Data.ClickAndCollect.Enums;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class AcceptanceItem
    {
        public Item Item { get; set; }
        public double Quantity { get; set; }

        /// <summary>
        /// Red when the item is claused or restricted, otherwise black; Item must be set, or
        /// reading this throws a NullReferenceException.
        /// </summary>
        public Color AcceptanceDisplayColour
        {
            get
            {
                if (!Item.IsClaused && !Item.Restricted)
                    return Color.Black;
                return Color.Red;
            }
        }
    }
}
