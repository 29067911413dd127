/*
 * A contact number paired with its type text.
 */
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class ContactNumber
    {
        public string Number { get; set; }
        public string Type { get; set; }
    }
}
