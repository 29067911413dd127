/*
 * Starts AndroidRmqService and binds to it through one reused connection object, and on stop
 * unbinds, disposes that connection and stops the service. The connection field also acts as the
 * started flag, so StopService does nothing until StartService has run.
 */
using System.Diagnostics.CodeAnalysis;
using Android.App;
using Android.Content;
using Elnobex.Mobile.RMQService.Android;
using Elnobex.SmartFlow.RmqService;
using Xamarin.Forms;

[assembly: Dependency(typeof(Elnobex.SmartFlow.Droid.RmqService.RmqServiceController))]

namespace Elnobex.SmartFlow.Droid.RmqService
{
    [ExcludeFromCodeCoverage]
    public class RmqServiceController : IRmqServiceController
    {
        private RmqServiceConnection _rmqServiceConnection;

        public static Context AppContext => Android.App.Application.Context;

        public void StartService()
        {
            var intent = AndroidRmqService.GetStartIntent(AppContext);
            AppContext.StartService(intent);
            
            // The connection is created once and reused, so a second StartService binds the same
            // object again.
            if (_rmqServiceConnection == null)
            {
                _rmqServiceConnection = new RmqServiceConnection();
            }
            AppContext.BindService(intent, _rmqServiceConnection, Bind.AutoCreate);
        }

        public void StopService()
        {
            if (_rmqServiceConnection == null)
            {
                return;
            }
            
            AppContext.UnbindService(_rmqServiceConnection);
            _rmqServiceConnection.Dispose();
            // Clearing the field lets a later StartService create a fresh connection.
            _rmqServiceConnection = null;
  
            var intent = AndroidRmqService.GetStopIntent(AppContext);
            AppContext.StopService(intent);
        }
    }
}
