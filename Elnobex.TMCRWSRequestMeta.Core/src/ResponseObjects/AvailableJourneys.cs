/*
 * Wraps a response's list of Journey objects; the list stays null unless something assigns it.
 */
using System.Collections.Generic;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public class AvailableJourneys
    {
        public IList<Journey> Journeys { get; set; }
    }
}
