/*
 * Describes one activity. It holds the activity's identity and text, the vehicle profiles it
 * applies to, whether it is mandatory, how its value is entered, its pass/fail settings and
 * optional drop-down items.
 */
using System.Collections.Generic;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Data.Tmc
{
    public class ActivityDefinition
    {
        /// <summary>
        /// Both lists start empty, so callers can enumerate them without null checks. FailOrPass is
        /// not created and stays null.
        /// </summary>
        public ActivityDefinition()
        {
            VehicleProfiles = new List<string>();
            DropDownListItems = new List<string>();
        }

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
        public byte? ImageSource { get; set; }
    }
}
