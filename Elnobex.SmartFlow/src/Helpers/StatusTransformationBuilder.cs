/*
 * Builds FFImageLoading tint transformations for a detail's status icon.
 * WithConsignmentDetailStatus stores the status on the builder and returns the same builder, so
 * calls can be chained; Build then reads the stored status to make a single solid tint. The status
 * stays set until it is set again, so a reused builder keeps the last status it was given.
 */
using System.Collections.Generic;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Helpers
{
    /// <summary>
    /// Tints the status icon of a consignment detail in the colour of its status, as the grouped
    /// detail list does.
    /// </summary>
    public class StatusTransformationBuilder : IStatusTransformationBuilder
    {
        private const string CompleteHexColour = "#77dd77";
        private const string FullyRejectedHexColour = "#ff0000";
        private const string OutstandingHexColour = "#d3d3d3";
        private const string PartiallyRejectedHexColour = "#ffff00";

        /// <summary>
        /// Starts as Outstanding, so calling Build without setting a status gives the outstanding
        /// colour.
        /// </summary>
        private ConsignmentDetailStatus _status = ConsignmentDetailStatus.Outstanding;

        public IStatusTransformationBuilder WithConsignmentDetailStatus(ConsignmentDetailStatus status)
        {
            _status = status;
            return this;
        }

        public List<ITransformation> Build()
        {
            // A new list is made on each call, holding exactly one transformation.
            return new List<ITransformation>
            {
                new TintTransformation
                {
                    // The tint colour is chosen from the status that is stored when Build runs,
                    // not when the builder was made.
                    EnableSolidColor = true,
                    HexColor = GetHexColour(_status)
                }
            };
        }

        private static string GetHexColour(ConsignmentDetailStatus status)
        {
            switch (status)
            {
                case ConsignmentDetailStatus.Complete:
                    return CompleteHexColour;
                case ConsignmentDetailStatus.FullyRejected:
                    return FullyRejectedHexColour;
                case ConsignmentDetailStatus.PartiallyRejected:
                    return PartiallyRejectedHexColour;
                // Outstanding, and any status not listed above, falls back to the outstanding
                // colour.
                default:
                    return OutstandingHexColour;
            }
        }
    }
}
