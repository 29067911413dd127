/*
 * Registers the module's Strings resource type with the localisation register under the name
 * "PrintingModule".
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Printing.Resources;

namespace Elnobex.Mobile.Printing
{
    [ExcludeFromCodeCoverage]
    public class PrintingModuleBootstrapper
    {
        // ReSharper disable once UnusedMember.Global
        public void RegisterStringResources()
        {
            new LocalisationRegister().RegisterResource("PrintingModule", typeof(Strings));
        }
    }
}
