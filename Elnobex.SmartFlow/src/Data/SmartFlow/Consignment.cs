/*
 * Holds one consignment on the device. The constructor copies a service response consignment into
 * mutable properties, chooses a confirmation mode and uses it to seed each detail's actual
 * quantity, and converts the task overrides through TaskHelper. While the user works, proof data
 * is filled in: clause, signature, signatory, end time, clause images and image files.
 * GetRequestObject turns the consignment, with its details and clauses, into a PodPocConsignment
 * request. Reset undoes that work, deleting the image files and resetting each Detail against this
 * consignment's ConfirmationMode. The JsonIgnore members are computed for display and proof rules
 * from per-system preferences and the resolved IConsignmentHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Device.IO;
using Elnobex.Mobile.IocContainer;
using Elnobex.SmartFlow.Helpers;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public class Consignment
    {
        /// <summary>
        /// Resolved in the parameterless constructor, which the response constructor chains to, so
        /// every instance has it. SignatureRequired and the icon tint depend on it.
        /// </summary>
        private readonly IConsignmentHelper _consignmentHelper;

        public Consignment()
        {
            _consignmentHelper = IoC.ServiceLocator.Resolve<IConsignmentHelper>();
        }

        /// <summary>
        /// A null response leaves every property at its default; only the helper is resolved, by
        /// the chained constructor.
        /// </summary>
        public Consignment(TMCRWSRequestMeta.Core.ResponseObjects.Consignment consignment) : this()
        {
            if (consignment is null)
            {
                return;
            }

            OrderRef = consignment.OrderRef;
            CustomerOrderRef = consignment.CustomerOrderRef;
            Type = consignment.Type;
            // Resolved before the details loop because each detail's starting ActualQty depends on
            // it.
            ConfirmationMode = DetermineConfirmationMode(consignment.ConfirmationMode);

            if (consignment.Details != null)
            {
                // Details stays null when the response has none, rather than becoming an empty
                // list. TotalPlannedQuantity, QtyPrecision and TotalDetails read it without a null
                // check.
                Details = new List<Detail>();
                foreach (var detail in consignment.Details)
                {
                    // For example, PlannedQty 5 gives ActualQty 5 under Exception or None, and 0
                    // under Positive. Detail.Reset applies the same rule later.
                    var mobileDetail = new Detail(detail)
                    {
                        ActualQty = ConfirmationMode == Data.SmartFlow.ConfirmationMode.None ||
                                    ConfirmationMode == Data.SmartFlow.ConfirmationMode
                                        .Exception //defaulting ActualQty with PlannedQty when confirmation mode is Exception or none
                            ? detail.PlannedQty
                            : 0
                    };

                    Details.Add(mobileDetail);
                }
            }

            Info1 = consignment.Info1;
            Info2 = consignment.Info2;
            Info3 = consignment.Info3;
            Info4 = consignment.Info4;
            Info5 = consignment.Info5;
            Info6 = consignment.Info6;
            Info7 = consignment.Info7;
            Info8 = consignment.Info8;
            Info9 = consignment.Info9;
            Info10 = consignment.Info10;
            Info11 = consignment.Info11;
            Info12 = consignment.Info12;
            EarliestDateTime = consignment.EarliestDateTime;
            LatestDateTime = consignment.LatestDateTime;
            PlannedWeightInKgs = consignment.PlannedWeightInKgs;
            PlannedVolumeInCubicMetres = consignment.PlannedVolumeInCubicMetres;
            ContractName = consignment.ContractName;
            LoadAtFirstSite = consignment.LoadAtFirstSite;
            DocumentId = consignment.DocumentId;
            OriginSiteId = consignment.OriginSiteId;
            FinalDestinationSiteId = consignment.FinalDestinationSiteId;
            // Casts the response value into the local nullable SignatureCapture enum.
            SignatureCapture = (SignatureCapture?) consignment.SignatureCapture;
            ImageCapture = consignment.ImageCapture;

            if (consignment.Containers != null)
            {
                // Containers are wrapped as Detail objects too, but no confirmation-mode default
                // is applied to them, so their ActualQty starts at 0.
                Containers = new List<Detail>();
                foreach (var container in consignment.Containers)
                {
                    var mobileContainer = new Detail(container);
                    Containers.Add(mobileContainer);
                }
            }

            ContainerConfirmationMode = consignment.ContainerConfirmationMode;
            PreDeliveryItemCheckText = consignment.PreDeliveryItemCheckText;
            ConsignmentPreview = consignment.ConsignmentPreview;
            TotalCost = consignment.TotalCost;
            ContractId = consignment.ContractId;

            // Each of the three override lists is converted separately through
            // TaskHelper.GetTaskOverrides.
            OnConsignmentTaskOverrides = TaskHelper.GetTaskOverrides(consignment.OnConsignmentTaskOverrides);
            PreConsignmentTaskOverrides = TaskHelper.GetTaskOverrides(consignment.PreConsignmentTaskOverrides);
            PostConsignmentTaskOverrides = TaskHelper.GetTaskOverrides(consignment.PostConsignmentTaskOverrides);
        }

        public string OrderRef { get; set; }
        public string CustomerOrderRef { get; set; }
        public string Type { get; set; }
        public List<Detail> Details { get; set; }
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
        internal int ConsignmentHeaderId { get; set; }
        public DateTime? EarliestDateTime { get; set; }
        public DateTime? LatestDateTime { get; set; }
        public decimal? PlannedWeightInKgs { get; set; }
        public decimal? PlannedVolumeInCubicMetres { get; set; }
        public string ContractName { get; set; }
        public bool LoadAtFirstSite { get; set; }
        public ConfirmationMode ConfirmationMode { get; set; }
        public string DocumentId { get; set; }
        public string OriginSiteId { get; set; }
        public string FinalDestinationSiteId { get; set; }
        public SignatureCapture? SignatureCapture { get; set; }
        public List<Detail> Containers { get; set; }
        public string ContainerConfirmationMode { get; set; }
        public string PreDeliveryItemCheckText { get; set; }
        public bool ConsignmentPreview { get; set; }
        public string TotalCost { get; set; }
        public string ContractId { get; set; }
        /// <summary>
        /// The response constructor does not set this, so it starts at the enum's default value;
        /// Reset sets it to Outstanding.
        /// </summary>
        public ConsignmentStatus Status { get; set; }
        public bool? ImageCapture { get; set; }


        public List<TaskOverride> OnConsignmentTaskOverrides { get; set; }
        public List<TaskOverride> PreConsignmentTaskOverrides { get; set; }
        public List<TaskOverride> PostConsignmentTaskOverrides { get; set; }

        /// <summary>
        /// EndTime, Clause, Signatory, Signature, ConsignmentDetailClauseImages and ImagePaths hold
        /// proof captured on the device. None of them comes from the response, and Reset clears all
        /// of them.
        /// </summary>
        public DateTime? EndTime { get; set; }
        public Clause Clause { get; set; }
        public string Signatory { get; set; }
        public string Signature { get; set; }

        public List<Image> ConsignmentDetailClauseImages { get; set; }

        /// <summary>
        /// File paths of captured images. Reset deletes each file before dropping the list.
        /// </summary>
        public List<string> ImagePaths { get; set; }


        /// <summary>
        /// FinalDestinationSiteId goes into the request property spelled FinalDesinationSiteId. A
        /// null Clause, no details or no clause images each become null in the request.
        /// </summary>
        public PodPocConsignment GetRequestObject()
        {
            return new PodPocConsignment()
            {
                OrderRef = OrderRef,
                CustomerOrderRef = CustomerOrderRef,
                Type = Type,
                ContractId = ContractId,
                DocumentId = DocumentId,
                Clause = Clause?.GetRequestObject(),
                EndTime = EndTime,
                FinalDesinationSiteId = FinalDestinationSiteId,
                OriginSiteId = OriginSiteId,
                Signatory = Signatory,
                Signature = Signature,
                Details = GetConsignmentDetailRequestObjects(),
                ConsignmentDetailClauseImages = GetConsignmentDetailClauseImageRequestObjects()
            };
        }

        [JsonIgnore]
        public bool ImageCaptureRequired
        {
            // An explicit ImageCapture from the response wins. Otherwise a per-system preference
            // decides, defaulting to false: Type "C" reads the collection key and any other type
            // reads the delivery key. With no active system, a null system id is passed to the
            // lookup.
            get
            {
                if (ImageCapture != null)
                {
                    return (bool) ImageCapture;
                }

                var preferencesHelper = IoC.ServiceLocator.Resolve<IPreferencesWrapper>();
                var hostSystemProvider = IoC.ServiceLocator.Resolve<IHostSystemProvider>();

                return preferencesHelper.Get(
                    Type == "C" ? "Consignment.Collection.Proof.CaptureImage" : "Consignment.Delivery.Proof.CaptureImage",
                    false,
                    hostSystemProvider.GetActiveSystem()?.Id);
            }
        }

        [JsonIgnore]
        public bool SignatureRequired => _consignmentHelper.IsSignatureCaptureRequired(this);

        /// <summary>
        /// True only when neither a signature nor an image is required.
        /// </summary>
        [JsonIgnore]
        public bool NoProofRequired => !SignatureRequired && !ImageCaptureRequired;

        [JsonIgnore]
        public Color StatusForegroundColour
        {
            get
            {
                // Outstanding, Partial and Complete get white text; every other status, Refused
                // included, gets black.
                switch (Status)
                {
                    case ConsignmentStatus.Outstanding:
                    case ConsignmentStatus.Partial:
                    case ConsignmentStatus.Complete:
                        return Color.White;
                    default:
                        return Color.Black;
                }
            }
        }

        /// <summary>
        /// Sums PlannedQty over all details as decimal. Details must not be null here, since Sum
        /// over null throws.
        /// </summary>
        [JsonIgnore] public decimal TotalPlannedQuantity => Details.Sum(x => (decimal)x.PlannedQty);

        /// <summary>
        /// For example, a total of 7.5 with QtyPrecision 2 formats as "7.50".
        /// </summary>
        [JsonIgnore] public string TotalPlannedQuantityStr => TotalPlannedQuantity.ToString($"F{QtyPrecision}");

        /// <summary>
        /// Takes the precision of the first detail whose QtyPrecision is positive, so details with
        /// 0, 2 and 3 give 2. It is 0 when none is positive.
        /// </summary>
        [JsonIgnore]
        public int QtyPrecision => !Details.Any(x => x.QtyPrecision > 0) ? 0 : Details.First(x => x.QtyPrecision > 0).QtyPrecision;

        [JsonIgnore] public int TotalDetails => Details.Count;

        /// <summary>
        /// Returns the consignment to its freshly loaded state so proof can be captured again.
        /// </summary>
        public void Reset()
        {
            Clause = null;
            EndTime = null;
            Signatory = null;
            Signature = null;
            ConsignmentDetailClauseImages = null;

            // Files are deleted while their paths are still known; once ImagePaths is nulled they
            // can no longer be found.
            if (ImagePaths?.Count > 0)
            {
                var fileHandler = IoC.ServiceLocator.Resolve<IFileHandler>();

                foreach (var imagePath in ImagePaths)
                {
                    fileHandler.DeleteFile(imagePath);
                }
            }

            ImagePaths = null;

            if (Details?.Count > 0)
            {
                foreach (var detail in Details)
                {
                    // Passing this lets each detail recompute ActualQty from this consignment's
                    // ConfirmationMode.
                    detail.Reset(this);
                }
            }

            Status = ConsignmentStatus.Outstanding;
        }

        public IList<PodPocDetail> GetConsignmentDetailRequestObjects()
        {
            // Stays null rather than an empty list when there are no details, and GetRequestObject
            // forwards that null.
            IList<PodPocDetail> requestDetails = null;

            if (Details != null && Details.Count > 0)
            {
                requestDetails = new List<PodPocDetail>(1);

                foreach (var detail in Details)
                {
                    requestDetails.Add(detail.GetRequestObject());
                }
            }

            return requestDetails;
        }

        public IList<PodPocClauseImage> GetConsignmentDetailClauseImageRequestObjects()
        {
            // Same pattern as GetConsignmentDetailRequestObjects: null when no clause images were
            // captured, otherwise one request object per image, in list order.
            IList<PodPocClauseImage> requestConsignmentDetailClauseImages = null;

            if (ConsignmentDetailClauseImages != null && ConsignmentDetailClauseImages.Count > 0)
            {
                requestConsignmentDetailClauseImages = new List<PodPocClauseImage>(1);

                foreach (var consignmentDetailClauseImage in ConsignmentDetailClauseImages)
                {
                    requestConsignmentDetailClauseImages.Add(consignmentDetailClauseImage.GetRequestObject());
                }
            }

            return requestConsignmentDetailClauseImages;
        }

        [JsonIgnore]
        public string ConsignmentTypeImageSource
        {
            get
            {
                // "C" and "D" pick the collection and delivery icons; any other type yields an
                // empty source.
                switch (Type)
                {
                    case "C":
                        return "icon_parcel_collection.svg";
                    case "D":
                        return "icon_parcel_delivery.svg";
                    default:
                        return string.Empty;
                }
            }
        }

        [JsonIgnore]
        public List<ITransformation> ConsignmentTypeImageTransformations
        {
            get
            {
                // Application.Current is cast to ISmartflowApp, so the running app must implement
                // it. The helper turns this consignment's status into a hex colour.
                var colourHexCode = _consignmentHelper.GetSvgImageColourHexCodeBasedOnStatus((ISmartflowApp) Xamarin.Forms.Application.Current, this);
                var tintTransformation = new TintTransformation {EnableSolidColor = true, HexColor = colourHexCode};
                // A new single-item list is built on every read.
                return new List<ITransformation>() {tintTransformation};
            }
        }

        [JsonIgnore]
        public bool IsRefused => Status == ConsignmentStatus.Refused;

        [JsonIgnore]
        public bool IsNotRefused => !IsRefused;

        /// <summary>
        /// Maps the response's text mode to the enum. Blank input falls back to the per-system
        /// preference "Consignment.ConfirmationMode", which defaults to "Exception". Blank,
        /// "exception" or "none" in any letter case then give Exception, and any other text gives
        /// Positive. For example, "NONE" yields Exception, while "positive" or an unknown word
        /// yields Positive. None itself is never returned here.
        /// </summary>
        private ConfirmationMode DetermineConfirmationMode(string confirmationMode)
        {
            if (string.IsNullOrWhiteSpace(confirmationMode))
            {
                var preferencesHelper = IoC.ServiceLocator.Resolve<IPreferencesWrapper>();
                var hostSystemProvider = IoC.ServiceLocator.Resolve<IHostSystemProvider>();

                confirmationMode = preferencesHelper.Get("Consignment.ConfirmationMode", "Exception",
                    hostSystemProvider.GetActiveSystem()?.Id);
            }

            if (string.IsNullOrWhiteSpace(confirmationMode) ||
                confirmationMode.ToLowerInvariant().Equals("exception") ||
                confirmationMode.ToLowerInvariant().Equals("none"))
            {
                return Data.SmartFlow.ConfirmationMode.Exception;
            }

            return Data.SmartFlow.ConfirmationMode.Positive;
        }
    }
}
