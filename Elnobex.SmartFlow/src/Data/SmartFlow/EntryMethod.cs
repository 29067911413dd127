/*
 * How an activity value is entered, from None (0) to TextAndNumber (7); as 0, None is the default
 * for an unset value.
 */
using Elnobex.SmartFlow.Helpers;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public enum EntryMethod
    {
        None = 0,
        Text = 1,
        Number = 2,
        DropDownList = 3,
        MultilineTextEntry = 4,
        ImageCapture = 5,
        YesNoSelection = 6,
        TextAndNumber = 7
    }
}
