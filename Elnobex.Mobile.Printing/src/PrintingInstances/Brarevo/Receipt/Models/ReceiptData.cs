/*
 * Holds everything one receipt prints: the depot and site blocks, title, reference, timestamp,
 * grouped items and optional signature data.
 */
using System;
using System.Collections.Generic;

namespace Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt.Models
{
    public class ReceiptData
    {
        public string ReceiptTitle { get; set; }
        public string ReceiptReference { get; set; }
        public DateTime ReceiptDateTime { get; set; }
        public Site Depot { get; set; }
        public Site Site { get; set; }
        public List<LineItemsGroup> LineItemGroups { get; set; }
        /// <summary>
        /// When blank or whitespace, no signature page is built.
        /// </summary>
        public string SignatureImageBase64 { get; set; }
        public string Signatory { get; set; }
    }
}
