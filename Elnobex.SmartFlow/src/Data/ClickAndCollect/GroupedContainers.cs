/*
 * A keyed, list-based group of containers that supplies its count text.
 */
using System.Collections.Generic;

namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class GroupedContainers : List<Container>
    {
        public string Key { get; set; }

        public string ContainerCount
        {
            get
            {
                // Only a count of exactly one uses the singular text; zero and larger counts use
                // the plural text with the count.
                return Count == 1 ?  Strings.ContainerCountSingular : string.Format(Strings.ContainerCountPlural, Count);
            }
        }
    }
}
