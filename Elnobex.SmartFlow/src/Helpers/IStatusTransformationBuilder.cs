/*
 * Declares a fluent builder: the caller sets a consignment detail status and then calls Build to
 * get the image transformations for it.
 */
using System.Collections.Generic;
using FFImageLoading.Work;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IStatusTransformationBuilder
    {
        IStatusTransformationBuilder WithConsignmentDetailStatus(ConsignmentDetailStatus status);
        List<ITransformation> Build();
    }
}
