using Android.OS;

namespace Elnobex.Mobile.RMQService.Android
{
    /// <summary>
    /// Binder class that holds the instance of <see cref="AndroidRmqService"/>
    /// Reference - https://developer.xamarin.com/guides/android/application_fundamentals/services/part_2_-_the_binder_interface/
    /// </summary>
    public class RmqServiceBinder : Binder
    {
        /// <summary>
        /// Set once at construction; clients reach the running service through this after binding.
        /// </summary>
        public AndroidRmqService Service { get; }

        /// <summary>
        /// Created by the service when it is bound, wrapping itself for the connecting client.
        /// </summary>
        public RmqServiceBinder(AndroidRmqService service)
        {
            Service = service;
        }
    }
}
