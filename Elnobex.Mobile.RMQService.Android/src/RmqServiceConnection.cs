/*
 * Hands the bound service's instance to the IRmqService implementation so its background start and
 * stop calls reach the running service, and clears it on disconnect.
 */
using Android.Content;
using Android.OS;
using Elnobex.Mobile.IocContainer;

namespace Elnobex.Mobile.RMQService.Android
{
    /// <summary>
    /// Service connection class to retrieve instance of <see cref="AndroidRmqService"/>
    /// Reference - https://developer.xamarin.com/guides/android/application_fundamentals/services/part_2_-_the_binder_interface/
    /// </summary>
    public class RmqServiceConnection : Java.Lang.Object, IServiceConnection
    {
        private readonly RmqServiceAndroidImp _rmqService;

        public RmqServiceConnection()
        {
            // Throws InvalidCastException if IoC resolves any IRmqService other than
            // RmqServiceAndroidImp.
            _rmqService = (RmqServiceAndroidImp)IoC.ServiceLocator.Resolve<IRmqService>();
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            // Assumes the service returned a RmqServiceBinder; any other binder type throws here.
            var rmqServiceBinder = (RmqServiceBinder)service;
            _rmqService.Service = rmqServiceBinder.Service;
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            // With Service null, start and stop calls skip the service through their
            // null-conditional calls.
            _rmqService.Service = null;
        }
    }
}
