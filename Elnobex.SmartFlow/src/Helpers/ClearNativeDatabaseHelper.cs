/*
 * Deletes the AppState document by key. It then purges every stored document of the notification,
 * SSO token state, reason code, order and inactivity state types from the Couchbase data service.
 */
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.IocContainer;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Elnobex.SmartFlow.Data.State;
using Elnobex.Mobile.Core.InactivityService;
using Elnobex.Mobile.Core.Notifications;
using Elnobex.Mobile.SSO.Model;

namespace Elnobex.SmartFlow.Helpers
{
    public static class ClearNativeDatabaseHelper
    {
        public static void ClearNonPersistentData()
        {
            var ds = IoC.ServiceLocator.Resolve<ICouchbaseDataService>();

            ds.Delete(EntityBase<AppState>.KeyForId("AppState"));
            ds.PurgeAll<Notification>();
            ds.PurgeAll<SsoAuthTokensState>();
            ds.PurgeAll<ReasonCode>();
            ds.PurgeAll<Order>();
            ds.PurgeAll<InactivityState>();
        }
    }
}
