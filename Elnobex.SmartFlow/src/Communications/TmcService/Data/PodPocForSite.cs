/*
 * Settable data for one site: Ata and Atd times, actual call sequence, consignments, signatory,
 * signature, a Clause and image strings. The lists are not initialised, so they start null.
 */
using System;
using System.Collections.Generic;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;

namespace Elnobex.SmartFlow.Communications.TmcService.Data
{
    public class PodPocForSite
    {
        public DateTime Ata { get; set; }

        public DateTime Atd { get; set; }

        public int ActualCallSequence { get; set; }

        public IList<PodPocConsignment> Consignments { get; set; }

        public string Signatory { get; set; }

        public string Signature { get; set; }

        public Clause Clause { get; set; }

        public IList<string> Images { get; set; }
    }
}
