/*
 * Base for items-layout settings. Orientation defaults to vertical, and the snap settings stay
 * null until set, so subclasses can apply only the values given.
 */
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public abstract class ItemsLayoutDefinition
    {
        public abstract IItemsLayout ItemsLayout { get; }

        protected ItemsLayoutDefinition()
        {
            Orientation = ItemsLayoutOrientation.Vertical;
        }

        public ItemsLayoutOrientation Orientation { get; set; }

        public SnapPointsType? SnapPointsType { get; set; }

        public SnapPointsAlignment? SnapPointsAlignment { get; set; }
    }
}
