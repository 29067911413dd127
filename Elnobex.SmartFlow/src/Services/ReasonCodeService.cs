/*
 * Fetches clause codes of the requested type from the microservice and maps them into reason
 * codes. The type string is passed through unchanged and nothing is cached, so each call makes a
 * fresh request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Elnobex.SmartFlow.Data.Mappers;

namespace Elnobex.SmartFlow.Services
{
    public class ReasonCodeService : IReasonCodeService
    {
        private readonly IMicroServiceClient _microServiceClient;
        private readonly IReasonCodeMapper _reasonCodeMapper;

        public ReasonCodeService(IMicroServiceClient microServiceClient, IReasonCodeMapper reasonCodeMapper)
        {
            _microServiceClient = microServiceClient;
            _reasonCodeMapper = reasonCodeMapper;
        }

        public async Task<IEnumerable<ReasonCode>> GetReasonCodesAsync(string reasonCodeType)
        {
            var clauseCodes = await _microServiceClient.GetClauseCodesAsync(reasonCodeType);

            return _reasonCodeMapper.Map(clauseCodes);
        }
    }
}
