/*
 * Reduces a sequence of sites to a list of their ids.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Communication.ResponseObjects;

namespace Elnobex.SmartFlow.Data.Mappers
{
    public class SiteMapper : ISiteMapper
    {
        public IEnumerable<string> Map(IEnumerable<Site> sites) => sites.Select(s => s.Id).ToList();
    }
}
