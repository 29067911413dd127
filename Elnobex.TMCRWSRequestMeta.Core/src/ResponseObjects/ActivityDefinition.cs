/*
 * Definition of one activity within a task. It covers the vehicles it applies to, whether it is
 * mandatory, how it is entered, its pass or fail settings and any drop-down items.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class ActivityDefinition
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool AppliesToAllVehicles { get; set; }
        public List<string> VehicleProfiles { get; set; }
        public bool Mandatory { get; set; }
        public EntryMethod EntryMethod { get; set; }
        public FailOrPass FailOrPass { get; set; }
        public List<string> DropDownListItems { get; set; }
        public short? DisplayDateOffsetInYears { get; set; }
        /// <summary>
        /// This is a public field, not a property, and Newtonsoft still maps it because public
        /// fields are included by default.
        /// </summary>
        public byte? ImageSource;
    }
}
