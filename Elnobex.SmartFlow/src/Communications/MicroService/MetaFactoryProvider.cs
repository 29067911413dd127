/*
 * Builds API request meta factories, each rooted at the base API URI of whichever service
 * connection the host system provider reports as active when the call is made. Nothing is cached:
 * every Get call creates a new factory, so a factory made before a host system switch keeps the
 * old base URI. Only the consignment factory also receives the date-time provider and the request
 * meta helper.
 */
using Elnobex.Mobile.Communication.Interfaces;
using Elnobex.Mobile.Communication.MetaFactories;
using Elnobex.SmartFlow.Helpers;

namespace Elnobex.SmartFlow.Communications.MicroService
{
    public class MetaFactoryProvider : IMetaFactoryProvider
    {
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly IDateTimeProvider _dateTimeProvider;
        private readonly IRequestMetaHelper _requestMetaHelper;

        public MetaFactoryProvider(IHostSystemProvider hostSystemProvider, IDateTimeProvider dateTimeProvider, IRequestMetaHelper requestMetaHelper)
        {
            _requestMetaHelper = requestMetaHelper;
            _hostSystemProvider = hostSystemProvider;
            _dateTimeProvider = dateTimeProvider;
        }

        public IReasonCodeApiRequestMetaFactory GetReasonCodeApiRequestMetaFactory()
        {
            return new ReasonCodeApiRequestMetaFactory(GetServiceConnectionBaseApiUri());
        }
        public IConsignmentApiRequestMetaFactory GetConsignmentApiRequestMetaFactory()
        {
            return new ConsignmentApiRequestMetaFactory(GetServiceConnectionBaseApiUri(), _dateTimeProvider, _requestMetaHelper);
        }
        public IMobileProvisioningApiRequestMetaFactory GetMobileProvisioningApiRequestMetaFactory()
        {
            return new MobileApiProvisioningRequestMetaFactory(GetServiceConnectionBaseApiUri());
        }

        public WorkflowApiRequestMetaFactory GetWorkflowApiRequestMetaFactory()
        {
            // Appends a fixed segment to the base, so a base of "X" becomes "X/mobileworkflowapi".
            return new WorkflowApiRequestMetaFactory($"{GetServiceConnectionBaseApiUri()}/mobileworkflowapi");
        }


        private string GetServiceConnectionBaseApiUri()
        {
            return _hostSystemProvider.ActiveServiceConnection.BaseAPIURI;
        }
    }
}
