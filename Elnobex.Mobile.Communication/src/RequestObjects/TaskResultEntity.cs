/*
 * Result of one task in a completed order: its name, pass flag, signatory and signature, and start
 * and end times that keep their offset.
 */
using System;

namespace Elnobex.Mobile.Communication.RequestObjects
{
    public class TaskResultEntity
    {
        public string TaskName { get; set; }
        public string Signatory { get; set; }
        public string Signature { get; set; }
        public bool Passed { get; set; }
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset End { get; set; }
    }
}
