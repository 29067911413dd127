/*
 * A grid row height setting. It defaults to a height of 1 star, one proportional share of the
 * space left over.
 */
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class RowDefinition
    {
        public RowDefinition()
        {
            Height = 1;
            GridUnitType = GridUnitType.Star;
        }

        public double Height { get; set; }

        public GridUnitType GridUnitType { get; set; }
    }
}
