/*
 * Sub-clause code and description listed under a ClauseCode.
 */
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class SubClause
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
