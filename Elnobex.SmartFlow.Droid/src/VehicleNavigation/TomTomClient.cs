/*
 * Pushes a vehicle profile to the TomTom navigation app and turns the app's callback replies into
 * a Task<bool>. Init creates one shared instance, which builds the nav app client and registers
 * itself with the resolved INavigationService as the profile setter. SetVehicleProfileAsync stores
 * a new TaskCompletionSource in a field and runs the conversion on a worker thread. The result
 * comes later: OnInfo completes the task with true, and either OnError overload fails it. Because
 * the pending source is a single field, the callbacks always act on the most recent request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.VehicleNavigation;
using Android.Content;
using Com.Tomtom.Navapp;
using Java.Lang;
using Elnobex.SmartFlow.Data.Tmc;
using System.Diagnostics.CodeAnalysis;
using INavigationService = Elnobex.SmartFlow.VehicleNavigation.INavigationService;

namespace Elnobex.SmartFlow.Droid.VehicleNavigation
{ 
    [ExcludeFromCodeCoverage]
    public class TomTomClient: Java.Lang.Object, IErrorCallback, IVehicleProfileListener, IVehicleProfileSetter
    {
        /// <summary>
        /// Created once by Init; later Init calls return it and ignore their context.
        /// </summary>
        private static TomTomClient _instance;
        private readonly INavAppClient _navAppClient;
        private readonly ILogger _logger;
        /// <summary>
        /// The pending request that the callbacks complete; each SetVehicleProfileAsync call
        /// replaces it.
        /// </summary>
        private TaskCompletionSource<bool> _taskCompletionSource;

        private TomTomClient(Context context)
        {
            _logger = IoC.ServiceLocator.Resolve<ILogger>();
            // If the client factory or the registration throws, the failure is only logged and
            // _navAppClient may stay null, which Close tolerates through its null check.
            try
            {
                _navAppClient = NavAppClientFactory.Make(context, this);
                IoC.ServiceLocator.Resolve<INavigationService>().Register(this);
            }
            catch (System.Exception ex)
            {
                _logger.LogMessage(LogLevel.Warn, ex.Message);
            }           
        }

        public static TomTomClient Init(Context context)
        {
            return _instance ?? (_instance = new TomTomClient(context));
        }

        public void Close()
        {
            _navAppClient?.Close();
        }

        public Task<bool> SetVehicleProfileAsync(VehicleProfile vehicleProfile, CancellationToken cancellationToken)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            _taskCompletionSource = taskCompletionSource;
            // Cancelling the token cancels the returned task at once, while the worker checks the
            // token at only two points.
            cancellationToken.Register(() =>
            {
                taskCompletionSource.TrySetCanceled();
            });

            // Not awaited: errors inside SetVehicleProfile are caught there and set on the pending
            // source.
            Task.Run(() => SetVehicleProfile(vehicleProfile, cancellationToken));
            return taskCompletionSource.Task;            
        }

        private void SetVehicleProfile(VehicleProfile vehicleProfile, CancellationToken cancellationToken)
        {
            try
            {
                // Null values fall back to defaults: a missing IsTrailer gives "VAN" and a missing
                // measurement gives 0.
                var vehicleType = vehicleProfile.IsTrailer.GetValueOrDefault() ? "TRUCK" : "VAN";
                // Each value is scaled by 1000 and rounded to long, e.g. a height of 4.05 becomes
                // 4050.
                var height = Convert.ToInt64(vehicleProfile.HeightInMetres.GetValueOrDefault() * 1000d);
                var width = Convert.ToInt64(vehicleProfile.WidthInMetres.GetValueOrDefault() * 1000d); 
                var length = Convert.ToInt64(vehicleProfile.LengthInMetres.GetValueOrDefault() * 1000d);
                var axleLoad = Convert.ToInt64(vehicleProfile.MaxAxleLoadInKg.GetValueOrDefault() * 1000d);
                var ladenWeight = Convert.ToInt64(vehicleProfile.MaxLadenWeightInKg.GetValueOrDefault() * 1000d);
                // The speed limit is multiplied by 447, e.g. 50 gives 22350.
                var speedLimit = Convert.ToInt64(vehicleProfile.VehicleMaxSpeedLimit.GetValueOrDefault() * 447);
                // The nullable hazmat value is cast straight to the local HazmatType enum, and a
                // missing value uses the enum's zero value.
                var hazmat = (HazmatType)vehicleProfile.HazmatType.GetValueOrDefault();

                _logger.LogMessage(LogLevel.Info, $"{nameof(SetVehicleProfileAsync)} vehicleType={vehicleType} height={height}, width={width}, length={length}, axleLoad={axleLoad}, ladenWeight={ladenWeight}, speedLimit={speedLimit}, hazmat={hazmat}");

                var tomTomVehicleProfile = _navAppClient.MakeVehicleProfile();
                // A cancel during profile creation ends the work here; the token registration has
                // already cancelled the returned task.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                else
                {
                    _logger.LogMessage(LogLevel.Info, $"{nameof(SetVehicleProfileAsync)} created tomTomVehicleProfile");
                }

                tomTomVehicleProfile.SetAttributeString(
                    "VEHICLE_TYPE",
                    vehicleType);
                tomTomVehicleProfile.SetAttributeLong(
                    "VEHICLE_MEASURE_HEIGHT",
                    height);
                tomTomVehicleProfile.SetAttributeLong(
                    "VEHICLE_MEASURE_WIDTH",
                    width);
                tomTomVehicleProfile.SetAttributeLong(
                    "VEHICLE_MEASURE_LENGTH",
                    length);
                tomTomVehicleProfile.SetAttributeLong(
                    "VEHICLE_MEASURE_AXLE_WEIGHT",
                    axleLoad);
                tomTomVehicleProfile.SetAttributeLong(
                    "VEHICLE_MEASURE_WEIGHT",
                    ladenWeight);
                tomTomVehicleProfile.SetAttributeLong(
                    "PLANNING_SPEED_LIMIT",
                    speedLimit);
                
                // General sends one code. Explosives and the two corrosive types add an explosive
                // code, and flammable and toxic add a water-harm code. Any other value sends an
                // empty string.
                switch (hazmat)
            {
                case HazmatType.General:
                    tomTomVehicleProfile.SetAttributeString(
                        "VEHICLE_HAZMAT",
                        "EU_GENERAL");
                    break;
                case HazmatType.Explosives:
                case HazmatType.CorrosiveGasesInFlammable:
                case HazmatType.CorrosiveFlammableLiquids:
                    tomTomVehicleProfile.SetAttributeString(
                        "VEHICLE_HAZMAT",
                        "EU_GENERAL,EU_EXPLOSIVE");
                    break;
                case HazmatType.Flammable:
                case HazmatType.Toxic:
                    tomTomVehicleProfile.SetAttributeString(
                        "VEHICLE_HAZMAT",
                        "EU_GENERAL,EU_HARM_WATER");
                    break;
                default:
                    tomTomVehicleProfile.SetAttributeString(
                        "VEHICLE_HAZMAT",
                        string.Empty);
                    break;
            }

            // Passes this object as the listener, so the app answers through OnInfo or
            // OnError(VehicleProfileError).
            _navAppClient.Utils.SetVehicleProfile(tomTomVehicleProfile, this);
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }
            }
            catch(System.Exception ex)
            {
                // Failures in the conversion or in the SDK calls fault the pending task.
                _taskCompletionSource.SetException(ex);
            }

            // This callback will set the _taskCompletionSource result to true when the navigation app receives the VehicleProfile.
        }

        public void OnError(INavAppError navAppError)
        {
            // The nav app error text and its stack trace are joined with a space into one
            // exception message; TrySetException leaves an already completed request unchanged.
            _taskCompletionSource?.TrySetException(new NavigationAppException(navAppError.ErrorMessage + " " + navAppError.StackTraceString));
        }

        public void OnError(VehicleProfileError vehicleProfileError)
        {
            // Does nothing if no request is pending or the task is already complete.
            _taskCompletionSource?.TrySetException(new NavigationAppException($"VehicleProfileError {vehicleProfileError}"));
        }

        /// <summary>
        /// Reads back the attributes the app applied, logs them for comparison with the values
        /// sent, and completes the pending request with true.
        /// </summary>
        public void OnInfo(IVehicleProfile vehicleProfile)
        {
            var vehicleType = vehicleProfile.GetAttributeString("VEHICLE_TYPE");
            var height = vehicleProfile.GetAttributeLong("VEHICLE_MEASURE_HEIGHT");
            var width = vehicleProfile.GetAttributeLong("VEHICLE_MEASURE_WIDTH");
            var length = vehicleProfile.GetAttributeLong("VEHICLE_MEASURE_LENGTH");
            var axleLoad = vehicleProfile.GetAttributeLong("VEHICLE_MEASURE_AXLE_WEIGHT");
            var ladenWeight = vehicleProfile.GetAttributeLong("VEHICLE_MEASURE_WEIGHT");
            var speedLimit = vehicleProfile.GetAttributeLong("PLANNING_SPEED_LIMIT");
            var hazmat = vehicleProfile.GetAttributeString("VEHICLE_HAZMAT");

            _logger.LogMessage(LogLevel.Info, $"{nameof(OnInfo)} vehicleType={vehicleType}, height={height}, width={width}, length={length}, axleLoad={axleLoad}, ladenWeight={ladenWeight}, speedLimit={speedLimit}, hazmat={hazmat}");
            _taskCompletionSource.TrySetResult(true);
        }
    }
}
