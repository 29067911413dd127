/*
 * Adapts the Calvarex vehicle SDK to the app's IVehiclePlatform. It starts and stops the SDK,
 * connects the SDK's VehicleClient with itself as the callback, and turns driver-card topic
 * messages into DriverCard callbacks. Init must run first, because it stores the options and
 * callbacks that the connection callbacks and HandleVehicleMessage read. Connect and Stop also
 * send start and stop actions to VehiclePlatformService, which runs the reconnect loop.
 * Initialized and connected state is read from the SDK singletons rather than kept here.
 */
using System;

using Android.App;
using Android.Content;

using Com.Calvarex.Sdk.Lib.Android.Common;
using Com.Calvarex.Sdk.Lib.Android.Version;
using Com.Calvarex.Sdk.Lib.Android.Vehicle;
using Com.Calvarex.Sdk.Lib.Vehicle;

using Elnobex.SmartFlow.VehiclePlatform;

using System.Diagnostics.CodeAnalysis;

namespace Elnobex.SmartFlow.Droid.VehiclePlatform.Calvarex
{
    /// <summary>
    /// Calvarex adapter. Extends Java.Lang.Object so it can be passed to the SDK as the vehicle
    /// client callback.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CalvarexVehiclePlatform : Java.Lang.Object, IVehiclePlatform, IVehicleClientCallback
    {
        public static Context AppContext => Android.App.Application.Context;

        private const string EnableQuickLaunchAction = "tomtom.intent.action.SET_QUICKLAUNCHBUTTON";
        private const string DisableQuickLaunchAction = "tomtom.intent.action.CLEAR_QUICKLAUNCHBUTTON";
        /// <summary>
        /// Topic numbers the client registers for: slot 1 maps to the first and slot 2 to the
        /// second.
        /// </summary>
        private const int DriverCardPosition1Topic = 1019;
        private const int DriverCardPosition2Topic = 1020;

        public bool IsInitialized => SDKInitializer.Instance.IsInitialized;
        public bool IsConnected => VehicleClient.Instance.IsConnected;

        public string Version => SdkVersionUtils.GetPlatformVersion(AppContext).VersionCode + " (SDK " +
            SdkVersionUtils.GetLibVersion(AppContext).VersionCode + ")";

        private VehiclePlatformCallbacks _vehiclePlatformCallbacks;
        private VehiclePlatformOptions _vehiclePlatformOptions;

        public void EnableQuickLaunch(bool enable)
        {
            // Broadcasts a set or clear request for quick-launch button 0; only the set request
            // carries the launcher intent URI for the app's main activity.
            var intent = new Intent(enable ? EnableQuickLaunchAction : DisableQuickLaunchAction);
            if (enable)
            {
                intent.PutExtra("intent_uri", "#Intent;action=android.intent.action.MAIN;category=android.intent.category.LAUNCHER;component=com.Elnobex.SmartFlow/.MainActivity;end");
            }
            intent.PutExtra("button", 0);
            AppContext.SendBroadcast(intent);
        }

        public void SimulateDriverCard(DriverCard driverCard)
        {
            // Slot 1 uses the first topic and any other slot the second; the message then takes
            // the same path as one from the vehicle.
            var topic = driverCard.Slot == 1 ? DriverCardPosition1Topic : DriverCardPosition2Topic;
            HandleVehicleMessage(new VehicleMessage(topic, driverCard.CardId, ValidState.Valid));
        }

        public void Init(VehiclePlatformOptions vehiclePlatformOptions, VehiclePlatformCallbacks vehiclePlatformCallbacks)
        {
            // A second Init while the SDK is initialized keeps the first options and callbacks.
            if (IsInitialized)
            {
                return;
            }

            _vehiclePlatformOptions = vehiclePlatformOptions;
            _vehiclePlatformCallbacks = vehiclePlatformCallbacks;

            SDKInitializer.Instance.Init(AppContext);

            _vehiclePlatformCallbacks.OnInitialized?.Invoke();
        }

        public void Stop()
        {
            if (!IsInitialized)
            {
                return;
            }

            // Monitoring is stopped before the SDK is terminated, so the service's loop stops
            // calling Connect.
            SendIntent(VehiclePlatformService.ActionStopMonitoring);

            SDKInitializer.Instance.Terminate();

            _vehiclePlatformCallbacks.OnStopped?.Invoke();
        }

        public void Connect()
        {
            if (IsConnected)
            {
                return;
            }

            VehicleClient.Instance.Connect(this, AppContext);
            // Starting monitoring lets VehiclePlatformService retry Connect while the link is
            // down.
            SendIntent(VehiclePlatformService.ActionStartMonitoring);
        }

        public void Disconnect()
        {
            if (!IsConnected)
            {
                return;
            }

            VehicleClient.Instance.Disconnect();
        }

        public void HandleVehicleMessage(IVehicleMessage vehicleMessage)
        {
            // Messages not marked valid are dropped, and topics other than the two card slots are
            // ignored.
            if (vehicleMessage.ValidState != ValidState.Valid)
            {
                return;
            }

            switch (vehicleMessage.Topic)
            {
                case DriverCardPosition1Topic:
                    _vehiclePlatformCallbacks.OnDriverCardChanged?.Invoke(
                        new DriverCard
                        {
                            CardId = GetDriverCardId(vehicleMessage),
                            Slot = 1,
                        });
                    break;
                case DriverCardPosition2Topic:
                    _vehiclePlatformCallbacks.OnDriverCardChanged?.Invoke(
                        new DriverCard
                        {
                            CardId = GetDriverCardId(vehicleMessage),
                            Slot = 2,
                        });
                    break;
            }
        }

        private string GetDriverCardId(IVehicleMessage vehicleMessage)
        {
            var valueAsString = vehicleMessage.ValueAsString;
            // Values of 15 characters or fewer give no card. E.g. "xxDB123456789012yy" (18
            // characters) has "DB" at index 2, leaves 16 characters and yields "DB123456789012".
            if (string.IsNullOrWhiteSpace(valueAsString) || valueAsString.Length <= 15)
            {
                return string.Empty;
            }

            var cardIdStart = valueAsString.IndexOf("DB", StringComparison.InvariantCulture);
            // Takes 14 characters starting at "DB". If fewer than 14 characters are left after the
            // match, the value is treated as having no card.
            return cardIdStart <= -1 || valueAsString.Length - cardIdStart < 14 ? string.Empty : valueAsString.Substring(cardIdStart, 14);
        }

        public void OnVehicleClientConnected()
        {
            // Card topics are registered only when the options ask for them, and they are
            // unregistered on disconnect under the same flag.
            if (_vehiclePlatformOptions.RegisterForDriverCardChanges)
            {
                VehicleClient.Instance.RegisterForTopics(
                    new int[]
                    {
                        DriverCardPosition1Topic,
                        DriverCardPosition2Topic,
                    });
            }

            _vehiclePlatformCallbacks.OnConnected?.Invoke();
        }

        public void OnVehicleClientDisconnected()
        {
            if (_vehiclePlatformOptions.RegisterForDriverCardChanges)
            {
                VehicleClient.Instance.UnregisterFromTopic(DriverCardPosition1Topic);
                VehicleClient.Instance.UnregisterFromTopic(DriverCardPosition2Topic);
            }
            _vehiclePlatformCallbacks.OnDisconnected?.Invoke();
        }

        public void OnError(IVehicleError vehicleError)
        {
            // SDK errors reach the caller as a VehiclePlatformException carrying the error code
            // and message.
            _vehiclePlatformCallbacks.OnError?.Invoke(
                new Exceptions.VehiclePlatformException($"{vehicleError.ErrorCode} {vehicleError.ErrorMessage}"));
        }

        private static void SendIntent(string action)
        {
            var intent = new Intent(AppContext, typeof(VehiclePlatformService)).SetAction(action);

            // Android 8.0 and later require StartForegroundService for this start; the service
            // answers by calling StartForeground in OnCreate.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                AppContext.StartForegroundService(intent);
            }
            else
            {
                AppContext.StartService(intent);
            }
        }
    }
}
