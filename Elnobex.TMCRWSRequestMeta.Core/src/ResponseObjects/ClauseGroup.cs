/*
 * Clause group described by description, type and category strings, as listed in
 * ClauseCode.ClauseGroups.
 */
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class ClauseGroup
    {
        public string Description { get; set; }
        public string Type { get; set; }
        public string Category { get; set; }
    }
}
