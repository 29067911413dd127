namespace Elnobex.SmartFlow.Helpers
{
    /// <summary>
    /// Used by workflows to look for a ClauseCode property, overriding or captured etc.
    /// Should be in same order as Script.js\Constants.ClauseCodeLevel which is used on scripting side.
    /// </summary>
    public enum ClauseCodeLevel
    {
        /// <summary>
        /// The default value, which would be returned if the script didnt specify a level and all levels available were searched.
        /// </summary>
        Any = 0,
        /// <summary>
        /// Values must stay in step with the scripting constants.
        /// </summary>
        Site = 1,
        Consignment = 2,
        ConsignmentDetail = 3
    }
}
