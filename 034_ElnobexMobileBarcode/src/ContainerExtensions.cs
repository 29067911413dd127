using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Barcode.Input;
using Elnobex.Mobile.IocContainer.IoC;
using Xamarin.Forms;

namespace Elnobex.Mobile.Barcode
{
    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        public static void AddDefaultBarcodeBindings(this IContainer container)
        {
            // The platform scanner comes from the Xamarin.Forms DependencyService. It is fetched on
            // first resolve, as it resolves its own dependencies through ServiceLocator.
            container.BindToSingleton(() => DependencyService.Get<IBarcodeScanner>());
        }
    }
}
