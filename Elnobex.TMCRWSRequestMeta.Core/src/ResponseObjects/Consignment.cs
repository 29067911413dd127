/*
 * Consignment within a site visit, as read from journey responses. It carries references, planned
 * weight and volume, an earliest and latest time, details and containers, and confirmation and
 * signature settings. It also holds task overrides for before, during and after the consignment.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class Consignment
    {
        public string OrderRef { get; set; }
        public string CustomerOrderRef { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Details and Containers both use the Detail type.
        /// </summary>
        public List<Detail> Details { get; set; }
        /// <summary>
        /// Info1 to Info12 are free-text strings kept as received.
        /// </summary>
        public string Info1 { get; set; }
        public string Info2 { get; set; }
        public string Info3 { get; set; }
        public string Info4 { get; set; }
        public string Info5 { get; set; }
        public string Info6 { get; set; }
        public string Info7 { get; set; }
        public string Info8 { get; set; }
        public string Info9 { get; set; }
        public string Info10 { get; set; }
        public string Info11 { get; set; }
        public string Info12 { get; set; }
        /// <summary>
        /// Internal, so Newtonsoft's default contract skips it. It is neither read from nor written
        /// to JSON.
        /// </summary>
        internal int ConsignmentHeaderId { get; set; }
        /// <summary>
        /// Nullable, so a consignment without these times keeps null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? EarliestDateTime { get; set; }
        public DateTime? LatestDateTime { get; set; }
        /// <summary>
        /// Planned weight is in kilograms and volume in cubic metres. Each is null when not given.
        /// </summary>
        public decimal? PlannedWeightInKgs { get; set; }
        public decimal? PlannedVolumeInCubicMetres { get; set; }
        public string ContractName { get; set; }
        public bool LoadAtFirstSite { get; set; }
        public string ConfirmationMode { get; set; }
        public string DocumentId { get; set; }
        public string OriginSiteId { get; set; }
        public string FinalDestinationSiteId { get; set; }
        /// <summary>
        /// Nullable, so an absent value stays null instead of taking the enum's zero value.
        /// </summary>
        public SignatureCapture? SignatureCapture { get; set; }
        public List<Detail> Containers { get; set; }
        public string ContainerConfirmationMode { get; set; }
        public string PreDeliveryItemCheckText { get; set; }
        public bool ConsignmentPreview { get; set; }
        /// <summary>
        /// TotalCost arrives as a string, not as a number.
        /// </summary>
        public string TotalCost { get; set; }
        public string ContractId { get; set; }
        public bool? ImageCapture { get; set; }
        /// <summary>
        /// These three lists hold task overrides for during, before and after the consignment.
        /// </summary>
        public List<TaskOverride> OnConsignmentTaskOverrides { get; set; }
        public List<TaskOverride> PreConsignmentTaskOverrides { get; set; }
        public List<TaskOverride> PostConsignmentTaskOverrides { get; set; }
    }
}
