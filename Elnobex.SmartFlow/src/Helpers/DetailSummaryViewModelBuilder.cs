/*
 * Builds the view model for one consignment detail summary. Callers set a Detail, Consignment and
 * SiteVisit, plus optional clause codes and image transformations, through the chained With
 * methods, then call Build. Build checks the required inputs and works out button visibility from
 * the detail's quantities, the consignment type and the overage preferences. The constructor reads
 * those preferences once for the active host system. Inputs live in fields, so values from an
 * earlier chain stay in place for a later Build unless they are replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FFImageLoading.Work;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Exceptions;
using Elnobex.SmartFlow.ViewModels;
using ClauseCode = Elnobex.SmartFlow.Data.Tmc.ClauseCode;

namespace Elnobex.SmartFlow.Helpers
{
    public class DetailSummaryViewModelBuilder : IDetailSummaryViewModelBuilder
    {
        /// <summary>
        /// Read once at construction, so a builder created before the active system changes keeps
        /// the old system's values.
        /// </summary>
        private readonly bool _consignmentCollectionAllowOverage;
        private readonly bool _consignmentDeliveryAllowOverage;
        private SiteVisit _siteVisit;
        private Consignment _consignment;
        private Detail _detail;
        private IList<ClauseCode> _clauseCodes;
        private IList<ITransformation> _imageTransformations;

        public DetailSummaryViewModelBuilder(IPreferencesWrapper preferencesWrapper, IHostSystemProvider hostSystemProvider)
        {
            var systemId = hostSystemProvider.GetActiveSystem()?.Id;
            _consignmentCollectionAllowOverage = preferencesWrapper.Get("Consignment.Collection.AllowOverage", false, systemId);
            _consignmentDeliveryAllowOverage = preferencesWrapper.Get("Consignment.Delivery.AllowOverage", false, systemId);
        }

        public DetailSummaryViewModelBuilder WithConsignmentDetail(Detail detail)
        {
            _detail = detail;
            return this;
        }

        public DetailSummaryViewModelBuilder WithSiteVisit(SiteVisit siteVisit)
        {
            _siteVisit = siteVisit;
            return this;
        }

        public DetailSummaryViewModelBuilder WithConsignment(Consignment consignment)
        {
            _consignment = consignment;
            return this;
        }

        public DetailSummaryViewModelBuilder WithClauseCodes(IList<ClauseCode> clauseCodes)
        {
            _clauseCodes = clauseCodes;
            return this;
        }

        public DetailSummaryViewModelBuilder WithImageTransformations(IList<ITransformation> transformations)
        {
            _imageTransformations = transformations;
            return this;
        }

        public DetailSummaryViewModel Build()
        {
            if (_detail == null)
            {
                throw new DetailSummaryViewModelBuilderException("You must supply Detail.");
            }

            if (_consignment == null)
            {
                throw new DetailSummaryViewModelBuilderException("You must supply Consignment.");
            }

            if (_siteVisit == null)
            {
                throw new DetailSummaryViewModelBuilderException("You must supply SiteVisit.");
            }

            var detailSummaryViewModel = new DetailSummaryViewModel
            {
                Detail = _detail,
                EnterAcceptedQtyButtonIsVisible =
                    _consignment.Type != null && IsEnterAcceptedQtyButtonVisible(),
                IncreaseAcceptedQtyButtonIsVisible =
                    _consignment.Type != null && IsIncreaseAcceptedQtyButtonVisible(),
                RejectedQtyButtonIsVisible = _detail?.IsOutstanding ?? false,
                ImageSource = "icon_status_square.svg",
                ImageTransformations = _imageTransformations?.ToList(),
                Clauses = new ObservableCollection<DetailClause>(_detail?.Clauses ?? new List<DetailClause>())
            };

            return detailSummaryViewModel;
        }

        /// <summary>
        /// Overage needs both the preference for this consignment type and at least one supplied
        /// clause code flagged Overage; with no clause codes it is false.
        /// </summary>
        private bool IsOverageAllowed(bool overageAllowed)
        {
            if (!overageAllowed)
            {
                return false;
            }

            return _clauseCodes?.Any(x => x.Overage) ?? false;
        }

        /// <summary>
        /// Shown while the detail is outstanding, or when the accepted quantity is positive and
        /// within planned minus rejected. For example, Planned 10 and Rejected 3 allow Actual 1 to
        /// 7, while Actual 8 or 0 hides the button.
        /// </summary>
        private bool IsEnterAcceptedQtyButtonVisible()
        {
            return _detail.IsOutstanding || (_detail.ActualQty > 0 && _detail.ActualQty <= (_detail.PlannedQty - _detail.RejectedQty));
        }

        private bool IsIncreaseAcceptedQtyButtonVisible()
        {
            bool isOverageAllowed;
            // Type matching ignores case, so "d" and "D" both select the delivery preference; any
            // other type hides the button.
            switch (_consignment.Type.ToUpperInvariant())
            {
                case "D":
                    isOverageAllowed = IsOverageAllowed(_consignmentDeliveryAllowOverage);
                    break;
                case "C":
                    isOverageAllowed = IsOverageAllowed(_consignmentCollectionAllowOverage);
                    break;
                default:
                    return false;
            }

            // Increasing is offered only once the detail is no longer outstanding and overage
            // applies.
            return !_detail.IsOutstanding & isOverageAllowed;
        }
    }
}
