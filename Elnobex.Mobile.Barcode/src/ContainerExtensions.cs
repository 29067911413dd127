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
            // The platform scanners come from the Xamarin.Forms DependencyService. They are fetched
            // on first resolve, as the hardware scanner resolves its own dependencies through
            // ServiceLocator.
            container.BindToSingleton(() => DependencyService.Get<IBarcodeScanner>());
            container.BindTo(() => DependencyService.Get<INativeCameraBarcodeScanner>());
        }
    }
}
