using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    /// <summary>
    /// Valid source types as defined by the TMC API.
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// Numbering starts at 1 as set by the API, so 0 is not a valid source type.
        /// </summary>
        SmartPod = 1,
        Mdt = 2,
        WebPortal = 3,
        Store = 4,
        Staged = 5,
        InCab = 6
	}
}
