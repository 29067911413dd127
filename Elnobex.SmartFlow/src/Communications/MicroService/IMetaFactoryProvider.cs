/*
 * Hands out the request meta factories for the reason code, consignment, mobile provisioning and
 * workflow APIs; the workflow factory is returned as a concrete class, the other three as
 * interfaces.
 */
using Elnobex.Mobile.Communication.Interfaces;
using Elnobex.Mobile.Communication.MetaFactories;

namespace Elnobex.SmartFlow.Communications.MicroService
{
    public interface IMetaFactoryProvider
    {
        IReasonCodeApiRequestMetaFactory GetReasonCodeApiRequestMetaFactory();
        IConsignmentApiRequestMetaFactory GetConsignmentApiRequestMetaFactory();

        IMobileProvisioningApiRequestMetaFactory GetMobileProvisioningApiRequestMetaFactory();
        WorkflowApiRequestMetaFactory GetWorkflowApiRequestMetaFactory();
    }
}
