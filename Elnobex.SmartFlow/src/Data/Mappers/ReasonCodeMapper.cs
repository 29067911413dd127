/*
 * Converts reason code responses into the app's reason codes, copying the code and description of
 * each.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.SmartFlow.Data.ClickAndCollect;

namespace Elnobex.SmartFlow.Data.Mappers
{
    public class ReasonCodeMapper : IReasonCodeMapper
    {
        /// <summary>
        /// The result is built into a list at once, so the source is read a single time during this
        /// call; a null source throws ArgumentNullException from Select.
        /// </summary>
        public IEnumerable<ReasonCode> Map(IEnumerable<GetReasonCodeResponse> reasonCodeList) =>
            reasonCodeList.Select(MapToReasonCode).ToList();

        private static ReasonCode MapToReasonCode(GetReasonCodeResponse reasonCode) =>
            new ReasonCode
            {
                Code = reasonCode.Code,
                Description = reasonCode.Description
            };
    }
}
