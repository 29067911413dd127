namespace Elnobex.SmartFlow.Helpers
{
    public enum ClauseCodeFilterMethod
    {
        /// <summary>
        /// The default value, which would be returned if the script DIDNT specify a filter and all consignments with ClauseCodes
        /// would be selected.
        /// </summary>
        Any = 0,
        /// <summary>
        /// Include keeps consignments whose clause codes match the filter, and Exclude drops them.
        /// </summary>
        Include = 1,
        Exclude = 2

     }
}
