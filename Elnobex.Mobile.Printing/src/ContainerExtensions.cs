/*
 * Registers the printing module's services with the IoC container: the flow, navigation and page
 * factory, the Bluetooth and platform services, the CPCL helpers, and the delivery note and
 * receipt builders. Most services are bound to concrete classes. Platform-specific ones are
 * fetched through Xamarin.Forms DependencyService inside factory lambdas, so nothing is fetched
 * until the container calls the lambda.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Printing.PrintingInstances;
using Elnobex.Mobile.Printing.PrintingInstances.Torbenor;
using Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote;
using Elnobex.Mobile.Printing.PrintingInstances.Brarevo;
using Elnobex.Mobile.Printing.PrintingInstances.Brarevo.Receipt;
using Elnobex.Mobile.Printing.Services;
using Elnobex.Mobile.Printing.Zebra;
using Plugin.BluetoothLE;
using Xamarin.Forms;

namespace Elnobex.Mobile.Printing
{
    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        public static void AddDefaultPrintingBindings(this IocContainer.IoC.IContainer container)
        {
            container.BindTo<INavigationService, NavigationService>();
            container.BindTo<IPrintingFlow, PrintingFlow>();
            container.BindTo<Pages.IPageFactory, Pages.PageFactory>();

            // CrossBleAdapter.Current is the BLE plugin's default adapter for the device,
            // registered through BindToSingleton.
            container.BindToSingleton<IAdapter>(() => CrossBleAdapter.Current);
            // DependencyFetchTarget.NewInstance makes DependencyService build a new platform
            // socket on every fetch instead of returning its shared global instance, and the
            // binding is BindTo rather than BindToSingleton.
            container.BindTo<IBluetoothSocket>(() => DependencyService.Get<IBluetoothSocket>(DependencyFetchTarget.NewInstance));
            container.BindToSingleton<IBluetoothService>(() => DependencyService.Get<IBluetoothService>());
            container.BindToSingleton<IPrintingService>(() => DependencyService.Get<IPrintingService>());

            container.BindTo<ICpclTableHelper, CpclTableHelper>();
            container.BindTo<ICpclColumnHelper, CpclColumnHelper>();
            container.BindTo<ICpclPrintLinesHelper, CpclPrintLinesHelper>();
            container.BindTo<ICpclBitmapHelper, CpclBitmapHelper>();
            container.BindTo<ICpclCommandHelper, CpclCommandHelper>();

            container.BindToSingleton<IBitmapLoader>(() => DependencyService.Get<IBitmapLoader>());

            // The Torbenor and Brarevo builders are also registered below by key, so the factory
            // can select one by the same names.
            container.BindTo<IDeliveryNoteCpclBuilder, DeliveryNoteCpclBuilder>();
            container.BindTo<IReceiptCpclBuilder, ReceiptCpclBuilder>();

            // The factory is registered alongside the keyed IPrintDataBuilder bindings below.
            container.BindTo<IPrintDataBuilderFactory, PrintDataBuilderFactory>();
            // The keys "torbenor" and "brarevo" are the names used to resolve these builders;
            // renaming a key breaks resolution by that name.
            container.BindTo<IPrintDataBuilder, TorbenorPrintDataBuilder>("torbenor");
            container.BindTo<IPrintDataBuilder, BrarevoPrintDataBuilder>("brarevo");
        }
    }
}
