/*
 * Bundles one detail with its image source, tint transformations, the visibility of three quantity
 * buttons and an observable list of clauses; every value is set by the caller and nothing is
 * computed here.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FFImageLoading.Work;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.ViewModels
{
    public class DetailSummaryViewModel
    {
        public Detail Detail { get; set; }
        public string ImageSource { get; set; }
        public List<ITransformation> ImageTransformations { get; set; }
        public bool EnterAcceptedQtyButtonIsVisible { get; set; }
        public bool IncreaseAcceptedQtyButtonIsVisible { get; set; }
        public bool RejectedQtyButtonIsVisible { get; set; }
        public ObservableCollection<DetailClause> Clauses { get; set; }
    }
}
