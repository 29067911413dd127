/*
 * Contract for logging the driver off as an asynchronous operation whose bool result reports
 * whether it succeeded.
 */
using System.Threading.Tasks;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Data;
using Elnobex.Mobile.Device;
using Elnobex.Mobile.Communication.Interfaces;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Communications.Sso;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Workflow;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public interface ITmcLogoffLogic
    {
        Task<bool> DriverLogoffAsync();
    }
}
