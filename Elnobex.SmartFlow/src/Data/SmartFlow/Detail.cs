/*
 * Holds one consignment line or container on the device. The constructor copies the service
 * response detail, and the user's work is kept in ActualQty, RejectedQty, OverageQty,
 * BarcodeScanned and Clauses. Computed members derive the unaccounted, accepted and rejected
 * quantities from those values and the clean clauses. Status combines them into FullyRejected,
 * PartiallyRejected, Complete or Outstanding, in that order of precedence. GetRequestObject and
 * its clause helper build the PodPocDetail for the proof request, and Reset clears the work using
 * the owning Consignment's confirmation mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.SmartFlow.Helpers;
using Elnobex.Mobile.IocContainer;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public class Detail
    {
        public Detail()
        {
        }

        /// <summary>
        /// A null detail leaves all properties at their defaults.
        /// </summary>
        public Detail(TMCRWSRequestMeta.Core.ResponseObjects.Detail detail)
        {
            if (detail != null)
            {
                DetailRef = detail.DetailRef;
                CustomerDetailRef = detail.CustomerDetailRef;
                PlannedQty = detail.PlannedQty;
                Barcode = detail.Barcode;
                QtyPrecision = detail.QtyPrecision;
                Info1 = detail.Info1;
                Info2 = detail.Info2;
                Info3 = detail.Info3;
                Info4 = detail.Info4;
                Category = detail.Category;
                PlannedVolume = detail.PlannedVolume;
                PlannedWeight = detail.PlannedWeight;
                ProductTypeDescription = detail.ProductTypeDescription;
                LocationBarcode = detail.LocationBarcode;
                ParentRef = detail.ParentRef;
                Id = detail.Id;
                HighValue = detail.HighValue;
                DetailSequence = detail.DetailSequence;
                CaseSize = detail.CaseSize;
                CustomerContainerId = detail.CustomerContainerId;
                LoadedWeight = detail.LoadedWeight;
            }
        }

        public string DetailRef { get; set; }

        public string CustomerDetailRef { get; set; }

        public float PlannedQty { get; set; }

        public string Barcode { get; set; }

        public int QtyPrecision { get; set; }

        public string Info1 { get; set; }

        public string Info2 { get; set; }

        public string Info3 { get; set; }

        public string Info4 { get; set; }

        public string Category { get; set; }

        public decimal? PlannedVolume { get; set; }

        public decimal? PlannedWeight { get; set; }

        public string ProductTypeDescription { get; set; }

        public string LocationBarcode { get; set; }

        public string ParentRef { get; set; }

        public int Id { get; set; }

        public bool? HighValue { get; set; }

        public short? DetailSequence { get; set; }

        public int CaseSize { get; set; }

        public string CustomerContainerId { get; set; }

        public decimal? LoadedWeight { get; set; }


        /// <summary>
        /// BarcodeScanned, Clauses and the actual, rejected and overage quantities are set on the
        /// device rather than copied from the response, and Reset restores them.
        /// </summary>
        public bool BarcodeScanned { get; set; }

        public List<DetailClause> Clauses { get; set; }

        public float ActualQty { get; set; }
        public float RejectedQty { get; set; }
        public float OverageQty { get; set; }

        /// <summary>
        /// Each Str member formats with QtyPrecision decimals, so 3 with precision 1 shows as
        /// "3.0".
        /// </summary>
        [JsonIgnore] public string PlannedQtyStr => PlannedQty.ToString($"F{QtyPrecision}");

        [JsonIgnore] public string ActualQtyStr => ActualQty.ToString($"F{QtyPrecision}");

        [JsonIgnore] public string RejectedQtyStr => RejectedQty.ToString($"F{QtyPrecision}");

        [JsonIgnore] public string OverageQtyStr => OverageQty.ToString($"F{QtyPrecision}");

        /// <summary>
        /// Only the references, id, category, planned quantity, precision, scan flag and clauses go
        /// into the request. The actual, rejected and overage quantities are not part of it.
        /// </summary>
        public PodPocDetail GetRequestObject()
        {
            return new PodPocDetail()
            {
                DetailRef = DetailRef,
                CustomerDetailRef = CustomerDetailRef,
                BarcodeScanned = BarcodeScanned,
                Id = Id,
                Category = Category,
                PlannedQty = PlannedQty,
                QtyPrecision = QtyPrecision,
                Clauses = GetConsignmentDetailClauseRequestObjects()
            };
        }

        public IList<PodPocDetailClause> GetConsignmentDetailClauseRequestObjects()
        {
            // Null when there are no clauses; otherwise one request object per clause.
            IList<PodPocDetailClause> requestClauses = null;

            if (Clauses != null && Clauses.Count > 0)
            {
                requestClauses = new List<PodPocDetailClause>(1);

                foreach (var clause in Clauses)
                {
                    requestClauses.Add(clause.GetRequestObject());
                }
            }

            return requestClauses;
        }

        public void Reset(Consignment consignment)
        {
            Clauses = null;
            BarcodeScanned = false;
            // Same rule as the Consignment constructor: Exception or None restore PlannedQty, and
            // any other mode restores 0.
            ActualQty = consignment.ConfirmationMode == ConfirmationMode.None ||
                        consignment.ConfirmationMode == ConfirmationMode.Exception
                ? PlannedQty
                : 0;

            RejectedQty = 0;
            OverageQty = 0;
        }

        [JsonIgnore]
        public string NameText
        {
            get
            {
                var preferencesHelper = IoC.ServiceLocator.Resolve<IPreferencesWrapper>();
                var hostSystemProvider = IoC.ServiceLocator.Resolve<IHostSystemProvider>();

                // The preference names the field to show and is matched case-insensitively. An
                // unknown name, or a chosen field that is blank, falls back to DetailRef. For
                // example, "CustomerDetailRef" with an empty CustomerDetailRef shows DetailRef.
                var fieldToShow = preferencesHelper.Get("ConsignmentDetail.NameField", "", hostSystemProvider.GetActiveSystem()?.Id);
                string result = string.Empty;
                switch(fieldToShow.ToLowerInvariant())
                {
                    case "customerdetailref":
                        result = this.CustomerDetailRef;
                        break;
                    case "consdetailinfo1":
                        result = this.Info1;
                        break;
                    case "consdetailinfo2":
                        result = this.Info2;
                        break;
                    case "consdetailinfo3":
                        result = this.Info3;
                        break;
                    case "consdetailinfo4":
                        result = this.Info4;
                        break;
                }

                if (!string.IsNullOrWhiteSpace(result))
                {
                    return result;
                }

                return this.DetailRef;
            }
        }

        [JsonIgnore]
        public string InfoText
        {
            get
            {
                var stringBuilder = new StringBuilder();

                // Only non-empty Info fields are added, one per line; whitespace-only values still
                // count as non-empty.
                if(!string.IsNullOrEmpty(Info1))
                {
                    stringBuilder.AppendLine(Info1);
                }

                if(!string.IsNullOrEmpty(Info2))
                {
                    stringBuilder.AppendLine(Info2);
                }

                if(!string.IsNullOrEmpty(Info3))
                {
                    stringBuilder.AppendLine(Info3);
                }

                if(!string.IsNullOrEmpty(Info4))
                {
                    stringBuilder.AppendLine(Info4);
                }

                if (stringBuilder.Length > 0)
                {
                    // Removes the line break after the last field, so Info1 "A" and Info3 "B" give
                    // "A", a newline, then "B".
                    stringBuilder.Length -= Environment.NewLine.Length;
                }

                return stringBuilder.ToString();
            }
        }

        [JsonIgnore]
        public bool IsComplete => !IsOutstanding;

        /// <summary>
        /// Outstanding while some planned quantity is neither actual nor rejected.
        /// </summary>
        [JsonIgnore]
        public bool IsOutstanding => QuantityUnaccountedFor > 0;

        /// <summary>
        /// Needs the whole planned quantity claused and an accepted quantity of zero, so clean
        /// clauses that add back accepted quantity prevent it.
        /// </summary>
        [JsonIgnore]
        public bool IsFullyRejected => IsCompletelyClaused && Math.Abs(GetAcceptedQty) < float.Epsilon;

        [JsonIgnore]
        public bool IsPartiallyRejected => !IsFullyRejected && HasClauseQty;

        [JsonIgnore]
        public float QuantityUnaccountedFor
        {
            get
            {
                // Rounding to QtyPrecision makes a tiny float remainder count as 0, and negatives
                // are floored to 0. For example, planned 10, actual 6 and rejected 3 give 1, which
                // is outstanding. Actual 8 and rejected 3 give -1, reported as 0, which is
                // complete.
                var result = (float) Math.Round(PlannedQty - (ActualQty + RejectedQty), QtyPrecision);
                return result < 0 ? 0 : result;
            }
        }

        /// <summary>
        /// Requires some rejection, rejection covering at least the planned quantity, and no
        /// overage.
        /// </summary>
        [JsonIgnore]
        public bool IsCompletelyClaused => RejectedQty > 0 && RejectedQty >= PlannedQty && Math.Abs(OverageQty) < float.Epsilon;

        [JsonIgnore]
        public float GetAcceptedQty
        {
            get
            {
                // Clean clause quantity counts as accepted: it is added here and subtracted in
                // GetRejectedQty. For example, actual 0, rejected 10 and clean clauses totalling 2
                // give accepted 2 and rejected 8, which makes the detail partially rather than
                // fully rejected.
                var result = ActualQty + GetTotalCleanClauseQty;
                return result < 0 ? 0 : result;
            }
        }

        [JsonIgnore] public string GetAcceptedQtyStr => GetAcceptedQty.ToString($"F{QtyPrecision}");

        [JsonIgnore]
        public float GetRejectedQty
        {
            get
            {
                var result = RejectedQty - GetTotalCleanClauseQty;
                return result < 0 ? 0 : result;
            }
        }

        [JsonIgnore] public string GetRejectedQtyStr => GetRejectedQty.ToString($"F{QtyPrecision}");

        /// <summary>
        /// Sums Qty over clauses that are clean and not overage; 0 when Clauses is null or empty.
        /// </summary>
        [JsonIgnore]
        public float GetTotalCleanClauseQty => Clauses == null || !Clauses.Any()
            ? 0
            : Clauses.Where(clause => !clause.Overage && clause.Clean)
                .Sum(clause => clause.Qty);

        [JsonIgnore] public bool HasClauseQty => RejectedQty > 0 || OverageQty > 0;

        /// <summary>
        /// Checks run in order, so a fully rejected detail is never reported as partially rejected
        /// or complete. Unlike the other computed members, it carries no JsonIgnore.
        /// </summary>
        public ConsignmentDetailStatus Status
        {
            get
            {
                if (IsFullyRejected)
                {
                    return ConsignmentDetailStatus.FullyRejected;
                }

                if (IsPartiallyRejected)
                {
                    return ConsignmentDetailStatus.PartiallyRejected;
                }

                if (IsComplete)
                {
                    return ConsignmentDetailStatus.Complete;
                }

                return ConsignmentDetailStatus.Outstanding;
            }
        }
    }
}
