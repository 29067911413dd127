/*
 * Reduces a sequence of sites to a sequence of strings.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Communication.ResponseObjects;

namespace Elnobex.SmartFlow.Data.Mappers
{
    public interface ISiteMapper
    {
        IEnumerable<string> Map(IEnumerable<Site> sites);
    }  
}
