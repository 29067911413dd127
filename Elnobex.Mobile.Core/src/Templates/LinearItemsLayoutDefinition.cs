/*
 * Builds a LinearItemsLayout from the shared orientation and the optional spacing and snap
 * settings.
 */
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class LinearItemsLayoutDefinition : ItemsLayoutDefinition
    {
        public double? ItemSpacing { get; set; }

        /// <summary>
        /// Each read builds a new layout object. Nullable settings are copied only when set, so
        /// unset ones keep LinearItemsLayout's defaults.
        /// </summary>
        public override IItemsLayout ItemsLayout => GetItemsLayout();

        private LinearItemsLayout GetItemsLayout()
        {
            LinearItemsLayout linearItemsLayout = new LinearItemsLayout(Orientation);

            if (ItemSpacing != null)
            {
                linearItemsLayout.ItemSpacing = ItemSpacing.Value;
            }

            if (SnapPointsType != null)
            {
                linearItemsLayout.SnapPointsType = SnapPointsType.Value;
            }

            if (SnapPointsAlignment != null)
            {
                linearItemsLayout.SnapPointsAlignment = SnapPointsAlignment.Value;
            }

            return linearItemsLayout;
        }
    }
}
