/*
 * Wires the core services into the IoC container in one extension call. Each core interface is
 * mapped to an implementation type, a factory or an instance resolved up front. The orientation
 * and global-touch services come from the Xamarin.Forms DependencyService, so their platform
 * implementations must already be registered when this runs. PageFactory is bound alongside the
 * notification service, template factory and inserters that its constructor takes.
 */
using Elnobex.Mobile.Core.Alerts;
using Elnobex.Mobile.Core.DataService;
using Elnobex.Mobile.Core.GlobalTouchService;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.InactivityService;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Core.Notifications;
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.Core.Utils;
using Elnobex.Mobile.IocContainer.IoC;
using Xamarin.Forms;

using System.Diagnostics.CodeAnalysis;

using Plugin.Media;
using Plugin.Media.Abstractions;

namespace Elnobex.Mobile.Core
{
    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        public static void AddDefaultCoreBindings(this IContainer container)
        {
            // DependencyService.Get is called immediately, so the bound constant is whatever the
            // platform registration returns at this moment, or null if none exists.
            container.BindToConstant(DependencyService.Get<IOrientationService>());
            container.BindToConstant(DependencyService.Get<IGlobalTouchService>());

            container.BindToSingleton<INavigationService, NavigationService>();
            container.BindTo<IButtonInserter, ButtonInserter>();
            container.BindTo<ITemplateInserter, TemplateInserter>();
            container.BindToSingleton<ITemplateFactory, TemplateFactory>();
            // PageFactory's constructor needs the notification service, template factory and both
            // inserters, all of which are bound in this same method.
            container.BindToSingleton<IPageFactory, PageFactory>();

            container.BindTo<IAlertService, AlertService>();
            container.BindTo<ITimeout, Timeout>();

            container.BindToSingleton<IPreferencesWrapper, PreferencesWrapper>();
            container.BindToSingleton<ISecureStorageWrapper, SecureStorageWrapper>();

            container.BindToSingleton<IDateTimeProvider, DateTimeProvider>();

            // The media plugin is supplied as a delegate because CrossMedia.Current is a static
            // accessor, not a type the container can construct.
            container.BindToSingleton<IMedia>(() => CrossMedia.Current);

            container.BindToSingleton<IDataServiceProxy, DataServiceProxy>();
            container.BindToSingleton<IInactivityService, InactivityService.InactivityService>();

            container.BindTo<IAudioPlayer, AudioPlayer>();
            container.BindTo<IAppWrapper, AppWrapper>();
            container.BindTo<INotificationRepository, NotificationRepository>();
            container.BindToSingleton<INotificationService, NotificationService>();
        }
    }
}
