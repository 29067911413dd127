/*
 * Binds one consignment detail row to an image whose tint follows the detail's status. The four
 * colour strings are supplied by whoever builds the row. ImageTransformations chooses one of them
 * each time it is read.
 */
using FFImageLoading.Work;
using System.Collections.Generic;
using Elnobex.SmartFlow.Data.SmartFlow;
using FFImageLoading.Transformations;

namespace Elnobex.SmartFlow.ViewModels
{
    public class ConsignmentDetailsListViewModel
    {
        public string ImageSource { get; set; }
        public string CompleteColour { get; set; }
        public string FullyRejectedColour { get; set; }
        public string OutstandingColour { get; set; }
        public string PartiallyRejectedColour { get; set; }
        public ConsignmentDetailStatus Status { get; set; }
        public Detail Detail { get; set; }

        public List<ITransformation> ImageTransformations
        {
            get
            {
                string hexColour;

                // Any status other than FullyRejected, PartiallyRejected and Complete falls back
                // to the outstanding colour.
                switch (Status)
                {
                    case ConsignmentDetailStatus.FullyRejected:
                        hexColour = FullyRejectedColour;
                        break;
                    case ConsignmentDetailStatus.PartiallyRejected:
                        hexColour = PartiallyRejectedColour;
                        break;
                    case ConsignmentDetailStatus.Complete:
                        hexColour = CompleteColour;
                        break;
                    default:
                        hexColour = OutstandingColour;
                        break;
                }

                // A new list is built on every read, so changing Status and reading the property
                // again yields the new tint.
                var tintTransformation = new TintTransformation { EnableSolidColor = true, HexColor = hexColour };

                return new List<ITransformation> { tintTransformation };
            }
        }
    }
}
