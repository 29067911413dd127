using Xamarin.Forms;

namespace Elnobex.SmartFlow.Helpers
{
    /// <summary>
    /// Places toolbar items: Priority sorts items within a toolbar, lowest first, and Order picks
    /// the toolbar.
    /// </summary>
    public static class ToolbarSortOrder
    {
        public enum Priority
        {
            Primary,
            Secondary
        }

        public static class Order
        {
            public const ToolbarItemOrder Primary = ToolbarItemOrder.Primary;
            public const ToolbarItemOrder Secondary = ToolbarItemOrder.Secondary;
        }
    }
}
