/*
 * Converts the central service's response objects for vehicle profiles, task definitions, task
 * locations, activity definitions, fail-or-pass sections and clause codes into the app's own data
 * types. Each Map overload builds a new local object and copies values field by field, and each
 * returns a fresh default object when given null. The task definition path nests:
 * Map(TaskDefinition) maps its nine locations through Map(TaskLocation) and each activity through
 * Map(ActivityDefinition), which in turn maps its FailOrPass section. Enum values cross between
 * the two models by numeric cast. The class holds no state, so the overloads can be called in any
 * order.
 */
using System.Collections.Generic;
using Elnobex.SmartFlow.Data.Tmc;
using TmcCentralResponseObjects = Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;

namespace Elnobex.SmartFlow.Data.Mappers
{
    // ReSharper disable once InconsistentNaming
    internal class TmcDataMapper : ITmcDataMapper
    {
        /// <summary>
        /// A null profile gives an empty profile instead of null, so callers never get null back.
        /// </summary>
        public VehicleProfile Map(TmcCentralResponseObjects.VehicleProfile profile)
        {
            // The result is created before the null check so that both the null branch and the
            // copy path return a new local object; setting its properties later does not change
            // the response object.
            var locallyStoredVehicleProfile = new VehicleProfile();

            if (profile == null)
            {
                return locallyStoredVehicleProfile;
            }

            // Properties are copied one at a time, so a property added to either type is not
            // carried across until a matching line is added here.
            locallyStoredVehicleProfile.Name = profile.Name;
            locallyStoredVehicleProfile.IsTrailer = profile.IsTrailer;
            locallyStoredVehicleProfile.MaxAxleLoadInKg = profile.MaxAxleLoadInKg;
            locallyStoredVehicleProfile.WeightInKg = profile.WeightInKg;
            locallyStoredVehicleProfile.MaxLadenWeightInKg = profile.MaxLadenWeightInKg;
            locallyStoredVehicleProfile.PayloadUom = profile.PayloadUom;
            locallyStoredVehicleProfile.PayloadValue = profile.PayloadValue;
            locallyStoredVehicleProfile.IsSecureDoors = profile.IsSecureDoors;
            locallyStoredVehicleProfile.HeightInMetres = profile.HeightInMetres;
            locallyStoredVehicleProfile.WidthInMetres = profile.WidthInMetres;
            locallyStoredVehicleProfile.LengthInMetres = profile.LengthInMetres;
            // HazmatType is copied as it stands, with no conversion between the two models.
            locallyStoredVehicleProfile.HazmatType = profile.HazmatType;
            // The speed limit stays null when the profile has no Copilot section.
            locallyStoredVehicleProfile.VehicleMaxSpeedLimit = profile.Copilot?.VehicleMaxSpeedLimit;

            return locallyStoredVehicleProfile;
        }

        /// <summary>
        /// A null definition gives an empty definition, and each nested location is mapped the same
        /// way, so every location is set even when the source leaves it null.
        /// </summary>
        public TaskDefinition Map(TmcCentralResponseObjects.TaskDefinition taskDefinition)
        {
            var locallyStoredTaskDefinition = new TaskDefinition();

            if (taskDefinition == null)
            {
                return locallyStoredTaskDefinition;
            }

            locallyStoredTaskDefinition.TimeClassification = taskDefinition.TimeClassification;
            // Each of the nine locations goes through Map(TaskLocation), which gives a new
            // TaskLocation for null; for example, a definition with only OnSite set still comes
            // back with eight default locations besides the mapped one.
            locallyStoredTaskDefinition.StartOfShift = Map(taskDefinition.StartOfShift);
            locallyStoredTaskDefinition.OnShiftNonJourney = Map(taskDefinition.OnShiftNonJourney);
            locallyStoredTaskDefinition.StartOfJourney = Map(taskDefinition.StartOfJourney);
            locallyStoredTaskDefinition.BetweenSites = Map(taskDefinition.BetweenSites);
            locallyStoredTaskDefinition.OnSite = Map(taskDefinition.OnSite);
            locallyStoredTaskDefinition.EndOfJourney = Map(taskDefinition.EndOfJourney);
            locallyStoredTaskDefinition.EndOfShift = Map(taskDefinition.EndOfShift);
            locallyStoredTaskDefinition.StartOfVehicleUsage = Map(taskDefinition.StartOfVehicleUsage);
            locallyStoredTaskDefinition.OnConsignment = Map(taskDefinition.OnConsignment);
            // From here on the values are copied directly, with no nested mapping.
            locallyStoredTaskDefinition.RecordAgainstVehicle = taskDefinition.RecordAgainstVehicle;
            locallyStoredTaskDefinition.VehicleCheck = taskDefinition.VehicleCheck;
            locallyStoredTaskDefinition.CaptureSignature = taskDefinition.CaptureSignature;
            locallyStoredTaskDefinition.IncludeInOnSiteSummary = taskDefinition.IncludeInOnSiteSummary;
            locallyStoredTaskDefinition.VehicleCheckExpiryTimeInHours = taskDefinition.VehicleCheckExpiryTimeInHours;
            locallyStoredTaskDefinition.VehicleCheckDriverDependant = taskDefinition.VehicleCheckDriverDependant;
            locallyStoredTaskDefinition.Id = taskDefinition.Id;
            locallyStoredTaskDefinition.Name = taskDefinition.Name;
            locallyStoredTaskDefinition.CombineActivities = taskDefinition.CombineActivities;

            // When the source has no activities the list stays as the default, rather than
            // becoming an empty list.
            if (taskDefinition.Activities != null)
            {
                // A new list is built and filled through Map(ActivityDefinition), so the result
                // shares no list with the response; an empty source list gives an empty list,
                // unlike a null one.
                locallyStoredTaskDefinition.Activities = new List<ActivityDefinition>();
                foreach (var activity in taskDefinition.Activities)
                {
                    // Activities keep their source order, and a null entry becomes an empty
                    // ActivityDefinition instead of null.
                    locallyStoredTaskDefinition.Activities.Add(Map(activity));
                }
            }
            return locallyStoredTaskDefinition;
        }

        /// <summary>
        /// The cast carries the completion value across by its number, so both enums must keep the
        /// same numbering.
        /// </summary>
        public TaskLocation Map(TmcCentralResponseObjects.TaskLocation taskLocation) =>
            taskLocation == null
                ? new TaskLocation()
                : new TaskLocation
                  {
                      Completion = (SmartFlow.CompletionType)taskLocation.Completion,
                      Sequence = taskLocation.Sequence
                  };

        /// <summary>
        /// A null activity gives an empty activity, never null.
        /// </summary>
        public ActivityDefinition Map(TmcCentralResponseObjects.ActivityDefinition activityDefinition)
        {
            var locallyStoredActivityDefinition = new ActivityDefinition();

            if (activityDefinition == null)
            {
                return locallyStoredActivityDefinition;
            }

            locallyStoredActivityDefinition.Id = activityDefinition.Id;
            locallyStoredActivityDefinition.Name = activityDefinition.Name;
            locallyStoredActivityDefinition.Description = activityDefinition.Description;
            locallyStoredActivityDefinition.AppliesToAllVehicles = activityDefinition.AppliesToAllVehicles;
            locallyStoredActivityDefinition.Mandatory = activityDefinition.Mandatory;
            // Like the completion cast, this converts by number, so the two EntryMethod enums must
            // keep matching values; a number with no named member still converts and keeps its
            // value.
            locallyStoredActivityDefinition.EntryMethod = (Data.SmartFlow.EntryMethod)activityDefinition.EntryMethod;
            // The section goes through its own overload, so FailOrPass is never null in the
            // result.
            locallyStoredActivityDefinition.FailOrPass = Map(activityDefinition.FailOrPass);
            locallyStoredActivityDefinition.DisplayDateOffsetInYears = activityDefinition.DisplayDateOffsetInYears;
            locallyStoredActivityDefinition.ImageSource = activityDefinition.ImageSource;
            
            // Profiles and drop-down items are copied into new lists only when the source has
            // them.
            if (activityDefinition.VehicleProfiles != null)
            {
                // Copying into a new list means later edits to the local list leave the response
                // untouched; an empty source gives an empty list, while a null one leaves the
                // property at its default.
                locallyStoredActivityDefinition.VehicleProfiles = new List<string>();
                foreach (var vehicleProfile in activityDefinition.VehicleProfiles)
                {
                    locallyStoredActivityDefinition.VehicleProfiles.Add(vehicleProfile);
                }
            }

            if (activityDefinition.DropDownListItems != null)
            {
                // Same pattern as the profiles: entries are copied in order into a new list only
                // when the source list exists.
                locallyStoredActivityDefinition.DropDownListItems = new List<string>();
                foreach (var listItem in activityDefinition.DropDownListItems)
                {
                    locallyStoredActivityDefinition.DropDownListItems.Add(listItem);
                }
            }

            return locallyStoredActivityDefinition;
        }

        /// <summary>
        /// A null section gives an empty section, never null.
        /// </summary>
        public FailOrPass Map(TmcCentralResponseObjects.FailOrPass failOrPass)
        {
            // Same pattern as the other overloads: a new object is returned with defaults when the
            // source is null.
            var locallyStoredFailOrPass = new FailOrPass();

            if (failOrPass == null)
            {
                return locallyStoredFailOrPass;
            }

            locallyStoredFailOrPass.Visible = failOrPass.Visible;
            locallyStoredFailOrPass.AllowNa = failOrPass.AllowNa;
            locallyStoredFailOrPass.ClauseGroupForFailure = failOrPass.ClauseGroupForFailure;
            locallyStoredFailOrPass.ClauseGroupForPass = failOrPass.ClauseGroupForPass;
            locallyStoredFailOrPass.PassCritical = failOrPass.PassCritical;
            return locallyStoredFailOrPass;
        }
        
        /// <summary>
        /// Text fields become empty strings and the lists become empty lists, so readers need no
        /// null checks; a null code still gives a bare new clause code.
        /// </summary>
        public ClauseCode Map(TmcCentralResponseObjects.ClauseCode clauseCode)
        {
            // The null check runs before the object below is built, so the empty strings and empty
            // lists set there are not applied in this case; the fields keep whatever the
            // ClauseCode type gives them by default.
            if (clauseCode == null)
            {
                return new ClauseCode();
            }

            // Null text becomes an empty string, so a code of null gives "" while a description of
            // "abc" stays "abc". The three lists start empty so the loops below only need to
            // append. TextRequired and ImageRequired are cast by number into Requirement, so both
            // enums must keep matching values.
            var locallyStoredClauseCode =
                new ClauseCode
                {
                    Code = clauseCode.Code ?? string.Empty,
                    Description = clauseCode.Description ?? string.Empty,
                    SiteLevel = clauseCode.SiteLevel,
                    ConsignmentLevel = clauseCode.ConsignmentLevel,
                    ConsignmentDetailLevel = clauseCode.ConsignmentDetailLevel,
                    WarningText = clauseCode.WarningText ?? string.Empty,
                    SubClauses = new List<SubClause>(),
                    TextRequired = (Requirement)clauseCode.TextRequired,
                    TextPrompt = clauseCode.TextPrompt ?? string.Empty,
                    ImageRequired = (Requirement)clauseCode.ImageRequired,
                    Overage = clauseCode.Overage,
                    Groups = new List<string>(),
                    ClauseGroups = new List<ClauseGroup>(),
                    Clean = clauseCode.Clean,
                    Revisitable = clauseCode.Revisitable,
                    MakeVisibleToDriver = clauseCode.MakeVisibleToDriver,
                    DefaultBestBeforeDateOffsetInDays = clauseCode.DefaultBestBeforeDateOffsetInDays
                };

            // Only code and description are copied for each sub clause.
            if (clauseCode.SubClauses != null)
            {
                // Each sub clause becomes a new SubClause object rather than a shared reference.
                foreach (var subClause in clauseCode.SubClauses)
                {
                    locallyStoredClauseCode.SubClauses.Add(
                        new SubClause
                        {
                            Code = subClause.Code,
                            Description = subClause.Description
                        });
                }
            }

            if (clauseCode.Groups != null)
            {
                // Group names are strings and are appended in source order.
                foreach (var group in clauseCode.Groups)
                {
                    locallyStoredClauseCode.Groups.Add(group);
                }
            }

            if (clauseCode.ClauseGroups != null)
            {
                // Each clause group is rebuilt from its Description, Type and Category only.
                foreach (var clauseGroup in clauseCode.ClauseGroups)
                {
                    locallyStoredClauseCode.ClauseGroups.Add(
                        new ClauseGroup
                        {
                            Description = clauseGroup.Description,
                            Type = clauseGroup.Type,
                            Category = clauseGroup.Category
                        });
                }
            }

            // Any list that was null in the source is still an empty list here; for example,
            // Groups null gives a list with zero entries.
            return locallyStoredClauseCode;
        }
    }
}
