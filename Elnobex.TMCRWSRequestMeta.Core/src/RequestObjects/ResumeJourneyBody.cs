/*
 * Resume request in which resumeDateTime keeps its lowercase C# name, so references to it must
 * match that name.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class ResumeJourneyBody
    {
        public JourneyActivateDevice Device { get; set; }
        public DateTime resumeDateTime { get; set; }
    }
}
