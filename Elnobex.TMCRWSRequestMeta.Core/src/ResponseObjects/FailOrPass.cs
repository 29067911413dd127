/*
 * Pass or fail settings for an activity. They say whether the option is visible, whether N/A is
 * allowed, which clause group applies on failure or pass, and whether passing is critical.
 */
using System.Diagnostics;
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class FailOrPass
    {
        public bool Visible { get; set; }

        // ReSharper disable once InconsistentNaming
        [JsonProperty("allowNA")]
        public bool AllowNa { get; set; }
        public string ClauseGroupForFailure { get; set; }
        public string ClauseGroupForPass { get; set; }

        // ReSharper disable once InconsistentNaming
        public bool PassCritical { get; set; }
    }
}
