/*
 * A list of details that also carries a description for the group as a whole.
 */
using System.Collections.Generic;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.ViewModels
{
    public class DetailItemGroup : List<Detail>
    {
        public string GroupDescription { get; set; }
    }
}
