namespace Elnobex.Mobile.Core.Pages
{
    /// <summary>
    /// The user of this class determine the priority order of toolbar items.
    /// Lower values are higher priority.
    /// </summary>
    public static class ToolbarPriorities
    {
        public static readonly int NotificationPriority = 1;
        public static readonly int MenuPriority = 2;
    }
}
