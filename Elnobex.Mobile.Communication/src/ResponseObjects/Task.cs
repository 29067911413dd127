/*
 * Task result in a consignment response: its name, pass flag, signatory and signature, with start
 * and end each given as a UTC time plus an offset in minutes.
 */
using System;

namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class Task
    {
        public string TaskName { get; set; }
        public DateTime StartDateTimeInUtc { get; set; }
        public int StartDateTimeOffsetInMinutes { get; set; }
        public DateTime EndDateTimeInUtc { get; set; }
        public int EndDateTimeOffsetInMinutes { get; set; }
        public bool Passed { get; set; }
        public string Signatory { get; set; }
        public string Signature { get; set; }
    }
}
