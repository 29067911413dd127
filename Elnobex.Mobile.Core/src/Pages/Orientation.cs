namespace Elnobex.Mobile.Core.Pages
{
    public enum Orientation
    {
        /// <summary>
        /// As the first member, Unknown is the default value of an unset Orientation.
        /// </summary>
        Unknown,
        Portrait,
        Landscape,
        /// <summary>
        /// Not locked: the page turns with the device.
        /// </summary>
        FollowSystem
    }
}
