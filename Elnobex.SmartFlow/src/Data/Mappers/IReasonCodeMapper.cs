/*
 * Maps micro service reason code responses into the app's ReasonCode sequence.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.SmartFlow.Data.ClickAndCollect;

namespace Elnobex.SmartFlow.Data.Mappers
{
    public interface IReasonCodeMapper
    {
        IEnumerable<ReasonCode> Map(IEnumerable<GetReasonCodeResponse> reasonCodeList);
    }
}
