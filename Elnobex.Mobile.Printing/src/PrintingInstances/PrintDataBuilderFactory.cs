using System.Linq;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Printing.Exceptions;
using Elnobex.Mobile.Printing.Resources;

namespace Elnobex.Mobile.Printing.PrintingInstances
{
    /// <summary>
    /// Builders are registered under the lower-case instance names, so the name is matched
    /// without regard to case, e.g. "Brarevo" gives the "brarevo" builder.
    /// </summary>
    public class PrintDataBuilderFactory : IPrintDataBuilderFactory
    {
        private static readonly string[] Instances = { SupportedInstances.Torbenor, SupportedInstances.Brarevo };

        public IPrintDataBuilder GetPrintDataBuilder(string instanceName)
        {
            var name = instanceName?.ToLowerInvariant();
            if (!Instances.Contains(name))
            {
                throw new UnsupportedPrintingInstanceException(Strings.UnsupportedPrintingInstance);
            }

            return ServiceLocator.Resolve<IPrintDataBuilder>(name);
        }
    }
}
