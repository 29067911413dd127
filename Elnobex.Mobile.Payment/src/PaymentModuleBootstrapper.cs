using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Payment.Resources;

namespace Elnobex.Mobile.Payment
{
    [ExcludeFromCodeCoverage]
    public class PaymentModuleBootstrapper
    {
        public void RegisterStringResources()
        {
            // "PaymentModule" is the key the pages look their strings up under.
            new LocalisationRegister().RegisterResource("PaymentModule", typeof(Strings));
        }
    }
}
