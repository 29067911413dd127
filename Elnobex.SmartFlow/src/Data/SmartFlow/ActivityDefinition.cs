/*
 * Stores an activity definition as a Realm object so it can be kept locally. The object is filled
 * by copying from the response object of the same name. The entry method is stored as text in
 * EntryMethodAsString and exposed through an enum property that Realm ignores, which parses that
 * text on every read. Vehicle profile names and drop-down entries are wrapped in RealmString2
 * items because the lists hold those objects rather than plain strings.
 */
using System;
using System.Collections.Generic;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using Realms;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    [Obsolete("Moved to Couchbase")]
    [Preserve(AllMembers = true)]
    public class ActivityDefinition : RealmObject
    {
        [Preserve]
        public int Id { get; set; }

        [Preserve]
        public string Name { get; set; }

        [Preserve]
        public string Description { get; set; }

        [Preserve]
        public bool AppliesToAllVehicles { get; set; }

        [Preserve]
        public IList<RealmString2> VehicleProfiles { get; }

        [Preserve]
        public bool Mandatory { get; set; }

        /// <summary>
        /// Realm does not persist this property. Reading it parses the stored string, so an empty
        /// or unrecognised string reads back as the enum's default value.
        /// </summary>
        [Ignored]
        public EntryMethod EntryMethod
        {
            get { return GetEntryMethod(EntryMethodAsString); }
            set { EntryMethodAsString = value.ToString(); }
        }

        [Preserve]
        public string EntryMethodAsString { get; private set; }

        [Preserve]
        public FailOrPass FailOrPass { get; set; }

        [Preserve]
        public IList<RealmString2> DropDownListItems { get; }

        [Preserve]
        public short? DisplayDateOffsetInYears { get; set; }

        [Preserve]
        public byte? ImageSource { get; set; }

        /// <summary>
        /// Realm creates instances through this parameterless constructor.
        /// </summary>
        [Preserve]
        public ActivityDefinition()
        {
        }

        public ActivityDefinition(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.ActivityDefinition activityDefinition)
            : this()
        {
            if (activityDefinition == null)
            {
                // A null source leaves every property at its default and both lists empty.
                return;
            }

            Id = activityDefinition.Id;
            
            Name = activityDefinition.Name;
            Description = activityDefinition.Description;
            AppliesToAllVehicles = activityDefinition.AppliesToAllVehicles;
    
            // The lists are get-only and are filled with Add. A null source list leaves the
            // matching list empty instead of throwing.
            if (activityDefinition.VehicleProfiles != null)
            {
                foreach (var profile in activityDefinition.VehicleProfiles)
                {
                    VehicleProfiles.Add(new RealmString2 { Value = profile });
                }
            }

            Mandatory = activityDefinition.Mandatory;
            // The source value is matched to this enum by its name. A name with no matching member
            // stores the default value.
            EntryMethod = GetEntryMethod(activityDefinition.EntryMethod.ToString());
            FailOrPass = new FailOrPass(activityDefinition.FailOrPass);
            
            if (activityDefinition.DropDownListItems != null)
            {
                foreach (var d in activityDefinition.DropDownListItems)
                {
                    DropDownListItems.Add(new RealmString2 { Value = d });
                }
            }

            DisplayDateOffsetInYears = activityDefinition.DisplayDateOffsetInYears;
            ImageSource = activityDefinition.ImageSource;
        }

        /// <summary>
        /// The result of TryParse is ignored. On failure entryMethod keeps the enum's default.
        /// Matching is case-sensitive because ignoreCase is false, so a name that differs only in
        /// letter case fails.
        /// </summary>
        private EntryMethod GetEntryMethod(string stringValue)
        {
            Enum.TryParse(stringValue, false, out EntryMethod entryMethod);
            return entryMethod;
        }
    }
}
