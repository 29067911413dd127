/*
 * Bindable data for one bulk-delivery site: the visit, its first consignment and detail, a product
 * info text, and the next visit in the journey. Two signature result containers are created in the
 * constructor. Initialise fills the delivery fields from the visit and then finds the following
 * visit in the journey's list.
 */
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Workflows
{
    public class BulkDeliverySiteFlowData : ObservableBase
    {
        private SiteVisit _deliverySiteVisit;
        private Consignment _deliveryConsignment;
        private Detail _deliveryDetail;
        private string _productInfo;
        private SiteVisit _nextSiteVisit;

        public BulkDeliverySiteFlowData()
        {
            DischargeSignatureResult = new SignaturePageViewModel.SignatureResultContainer();
            CompleteDeliverySignatureResult = new SignaturePageViewModel.SignatureResultContainer();
        }

        public SiteVisit DeliverySiteVisit
        {
            get => _deliverySiteVisit;
            set => SetProperty(ref _deliverySiteVisit, value);
        }
        public Consignment DeliveryConsignment
        {
            get => _deliveryConsignment;
            set => SetProperty(ref _deliveryConsignment, value);
        }
        public Detail DeliveryDetail
        {
            get => _deliveryDetail;
            set => SetProperty(ref _deliveryDetail, value);
        }
        public string ProductInfo
        {
            get => _productInfo;
            set => SetProperty(ref _productInfo, value);
        }

        public SignaturePageViewModel.SignatureResultContainer DischargeSignatureResult { get; set; }

        public SignaturePageViewModel.SignatureResultContainer CompleteDeliverySignatureResult { get; set; }

        public SiteVisit NextSiteVisit
        {
            get => _nextSiteVisit;
            set => SetProperty(ref _nextSiteVisit, value);
        }

        public void Initialise(Journey journey, SiteVisit siteVisit)
        {
            DeliverySiteVisit = siteVisit;
            // With null or empty consignments, DeliveryConsignment, DeliveryDetail and ProductInfo
            // keep values from an earlier Initialise call. Details must hold at least one entry,
            // or the indexer below throws.
            if (siteVisit.Consignments != null && siteVisit.Consignments.Count > 0)
            {
                DeliveryConsignment = siteVisit.Consignments[0];
                DeliveryDetail = DeliveryConsignment.Details[0];
                // Joins the three info lines with CRLF; a null line becomes empty.
                ProductInfo = DeliveryDetail.Info1 + "\r\n" + DeliveryDetail.Info2 + "\r\n" + DeliveryDetail.Info3;
            }

            SetNextVisit(journey, siteVisit);
        }

        private void SetNextVisit(Journey journey, SiteVisit siteVisit)
        {
            // IndexOf returns -1 when the visit is not in the list. With visits at indexes 0 to 2,
            // a visit at index 1 sets NextSiteVisit to index 2, while one at index 2, the last, or
            // a missing visit leaves NextSiteVisit unchanged rather than null.
            var siteVisitIndex = journey.SiteVisits.IndexOf(siteVisit);
            if (siteVisitIndex >= 0 && (siteVisitIndex + 1) < journey.SiteVisits.Count)
            {
                NextSiteVisit = journey.SiteVisits[siteVisitIndex + 1];
            }
        }
    }
}
