/*
 * Picks a vehicle platform for the current device and host system, runs its lifecycle, and mirrors
 * the state and driver cards it reports back. Init reads the active system id and matches the
 * device model against per-type preference lists. It then gets an implementation from the factory
 * and hands it options read from preferences, plus a callbacks object wired to the private On*
 * methods. Each state callback records the new VehiclePlatformState and raises
 * VehiclePlatformStateChanged, and OnInitialized also reads the version and calls Connect. Driver
 * card reports replace the card in the same slot and raise DriverCardChanged with the list sorted
 * by slot.
 */
using Elnobex.Mobile.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Exceptions;
using Elnobex.SmartFlow.Helpers;

namespace Elnobex.SmartFlow.VehiclePlatform
{
    /// <summary>
    /// Chooses a vehicle platform from the device model through per-system preferences, and mirrors
    /// its state and inserted driver cards.
    /// </summary>
    public class VehiclePlatformController : IVehiclePlatformController
    {
        #region Fields

        /// <summary>
        /// Builds the IVehiclePlatform implementation for the type chosen in Init.
        /// </summary>
        private readonly IVehiclePlatformFactory _vehiclePlatformFactory;

        /// <summary>
        /// Source of the per-system settings: device model lists, connection check intervals and
        /// the driver card registration flag.
        /// </summary>
        private readonly IPreferencesWrapper _preferencesWrapper;

        private readonly IHostSystemProvider _hostSystemProvider;

        private readonly IDeviceInfo _deviceInfo;

        private readonly ILogger _logger;

        /// <summary>
        /// Set only by Init, once a type other than None is found; SimulateDriverCard and
        /// EnableQuickLaunch both handle it being null.
        /// </summary>
        private IVehiclePlatform _vehiclePlatform;

        #endregion

        #region Constructors and Destructors

        public VehiclePlatformController(IVehiclePlatformFactory vehiclePlatformFactory, 
            IPreferencesWrapper preferencesWrapper, 
            IHostSystemProvider hostSystemProvider,
            IDeviceInfo deviceInfo, 
            ILogger logger)
        {
            _vehiclePlatformFactory = vehiclePlatformFactory;
            _preferencesWrapper = preferencesWrapper;
            _hostSystemProvider = hostSystemProvider;
            _deviceInfo = deviceInfo;
            _logger = logger;

            // Unknown makes IsInitialized false, so the first Init call goes ahead.
            VehiclePlatformState = VehiclePlatformState.Unknown;
            DriverCards = new List<DriverCard>();
            VehiclePlatformVersion = string.Empty;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised from OnDriverCardChanged with this controller as sender and the updated list in
        /// DriverCardChangedEventArgs.
        /// </summary>
        public event EventHandler DriverCardChanged;

        /// <summary>
        /// Raised on every state callback after VehiclePlatformState has been updated, so the args
        /// and the property agree.
        /// </summary>
        public event EventHandler VehiclePlatformStateChanged;

        #endregion

        #region Public Members: Methods

        public void Init()
        {
            try
            {
                _logger.LogMessage(LogLevel.Info, nameof(Init));

                // Calling it again while initialized or connected does nothing; after Stop it
                // starts over.
                if (IsInitialized)
                    return;

                // Read once and used for both the type lookup and the options, so both come from
                // the same system.
                var activeSystemId = _hostSystemProvider.ActiveSystemId;

                VehiclePlatformType = GetVehiclePlatformTypeForDevice(activeSystemId);

                // Devices with no configured model are left without a platform, so Stop, Connect
                // and Disconnect would then throw.
                if (VehiclePlatformType == VehiclePlatformType.None)
                    return;

                _vehiclePlatform = _vehiclePlatformFactory.GetVehiclePlatform(VehiclePlatformType);

                VehiclePlatformOptions = GetVehiclePlatformOptions(activeSystemId);

                VehiclePlatformCallbacks vehiclePlatformCallbacks = GetVehiclePlatformCallbacks();

                // The platform reports back through the callbacks; OnInitialized in turn calls
                // Connect.
                _vehiclePlatform.Init(VehiclePlatformOptions, vehiclePlatformCallbacks);
            }
            catch (Exception e)
            {
                // Init failures are logged and not thrown, unlike the other lifecycle methods.
                OnInitializeError(e);
            }
        }

        private void OnInitializeError(Exception e)
        {
            // Wraps the cause so the logged exception carries both this message and the original
            // as inner exception.
            OnError(new VehiclePlatformException("Unable to initialize Vehicle Platform", e));
        }

        public void Stop()
        {
            try
            {
                _logger.LogMessage(LogLevel.Info, nameof(Stop));

                // The Stopped state is set only when the platform invokes OnStopped, not here.
                _vehiclePlatform.Stop();
            }
            catch (Exception e)
            {
                // Unlike Init, failures reach the caller, wrapped with the original as inner
                // exception.
                throw new VehiclePlatformException("Unable to stop Vehicle Platform", e);
            }
        }

        public void Connect()
        {
            try
            {
                _logger.LogMessage(LogLevel.Info, nameof(Connect));

                // Connected is recorded only when the platform invokes OnConnected, so IsConnected
                // stays false until then.
                _vehiclePlatform.Connect();
            }
            catch (Exception e)
            {
                // When reached through OnInitialized, this exception is thrown back into the
                // platform's callback invocation.
                throw new VehiclePlatformException("Unable to connect to the Vehicle Platform", e);
            }
        }

        public void Disconnect()
        {
            try
            {
                _logger.LogMessage(LogLevel.Info, nameof(Disconnect));

                _vehiclePlatform.Disconnect();
            }
            catch (Exception e)
            {
                throw new VehiclePlatformException("Unable to disconnect from the Vehicle Platform", e);
            }
        }

        #endregion

        #region Public Members: Properties

        /// <summary>
        /// Any state other than Unknown or Stopped counts, Disconnected included.
        /// </summary>
        public bool IsInitialized => VehiclePlatformState != VehiclePlatformState.Unknown && VehiclePlatformState != VehiclePlatformState.Stopped;

        /// <summary>
        /// True only after the OnConnected callback; Disconnected counts as initialized but not
        /// connected.
        /// </summary>
        public bool IsConnected => VehiclePlatformState == VehiclePlatformState.Connected;

        public VehiclePlatformState VehiclePlatformState { get; private set; }

        public VehiclePlatformType VehiclePlatformType { get; private set; }

        /// <summary>
        /// After any card report, holds at most one card per slot in ascending slot order.
        /// </summary>
        public List<DriverCard> DriverCards { get; private set; }

        /// <summary>
        /// Empty until OnInitialized copies the platform's Version.
        /// </summary>
        public string VehiclePlatformVersion { get; private set; }

        /// <summary>
        /// Sends the card through the platform so that it comes back via the OnDriverCardChanged
        /// callback. With no platform, the callback runs directly, so DriverCards and
        /// DriverCardChanged still update.
        /// </summary>
        public void SimulateDriverCard(DriverCard driverCard)
        {
            // Null when the slot is empty, in which case any card is passed on.
            DriverCard current = DriverCards.FirstOrDefault(x => x.Slot == driverCard.Slot);

            // Inserting the same card again in the same slot does nothing.
            if (current != null && driverCard.CardId.Equals(current.CardId))
            {
                return;
            }

            if (_vehiclePlatform != null)
                _vehiclePlatform.SimulateDriverCard(driverCard);
            else
                OnDriverCardChanged(driverCard);
        }

        public void EnableQuickLaunch(bool enable)
        {
            // Does nothing when Init chose no platform.
            _vehiclePlatform?.EnableQuickLaunch(enable);
        }
        #endregion

        /// <summary>
        /// Null until Init finds a platform; set before the platform's own Init is called.
        /// </summary>
        public VehiclePlatformOptions VehiclePlatformOptions { get; private set; }

        #region Private Members: Methods

        /// <summary>
        /// The state change is raised before Connect, so handlers see Initialized before any
        /// Connected.
        /// </summary>
        private void OnInitialized()
        {
            OnVehiclePlatformStateChanged(VehiclePlatformState.Initialized);
            VehiclePlatformVersion = _vehiclePlatform.Version;
            _logger.LogMessage(LogLevel.Info, nameof(OnInitialized) + " VehiclePlatformVersion=" + VehiclePlatformVersion);
            // Connection starts by itself as soon as the platform reports it is initialized.
            Connect();
        }

        private void OnConnected()
        {
            OnVehiclePlatformStateChanged(VehiclePlatformState.Connected);
        }

        private void OnDisconnected()
        {
            OnVehiclePlatformStateChanged(VehiclePlatformState.Disconnected);
        }

        /// <summary>
        /// Only logs: VehiclePlatformState is left as it was after a platform error.
        /// </summary>
        private void OnError(Exception e)
        {
            _logger.LogException(LogLevel.Error, e);            
        }

        private void OnStopped()
        {
            OnVehiclePlatformStateChanged(VehiclePlatformState.Stopped);
        }

        private void OnDriverCardChanged(DriverCard driverCard)
        {
            _logger.LogMessage(LogLevel.Info, $"{nameof(OnDriverCardChanged)} slot={driverCard.Slot}, cardId={driverCard.CardId}");

            // A new list replaces the old one, so a list already passed to handlers is not changed
            // afterwards; one card per slot.
            this.DriverCards = this.DriverCards.Where(x => x.Slot != driverCard.Slot).ToList();

            // Adding to the freshly filtered list keeps one entry per slot. Example: cards in
            // slots 2 and 1 plus a report for slot 2 leave the slot 1 card and the new slot 2
            // card.
            this.DriverCards.Add(driverCard);

            // Ascending by slot; subtraction is fine for small slot numbers.
            this.DriverCards.Sort(delegate(DriverCard a, DriverCard b) { return a.Slot - b.Slot; });

            // Handlers receive the same list object that the DriverCards property returns.
            DriverCardChanged?.Invoke(this, new DriverCardChangedEventArgs(DriverCards));
        }

        /// <summary>
        /// Besides the constructor, this is the only place VehiclePlatformState is assigned.
        /// </summary>
        private void OnVehiclePlatformStateChanged(VehiclePlatformState vehiclePlatformState)
        {
            _logger.LogMessage(LogLevel.Info, $"{nameof(OnVehiclePlatformStateChanged)} vehiclePlatformState={vehiclePlatformState}");

            // Assigned before the event so that handlers reading the property see the new state.
            VehiclePlatformState = vehiclePlatformState;

            VehiclePlatformStateChanged?.Invoke(this, new VehiclePlatformStateChangedEventArgs(vehiclePlatformState));
        }

        private VehiclePlatformOptions GetVehiclePlatformOptions(string activeSystemId)
        {
            // Both values are read under the active system id and fall back to the defaults shown
            // when that system has no entry.
            return new VehiclePlatformOptions()
            {
                ConnectionCheckIntervalsSeconds = _preferencesWrapper.Get<string>("VehiclePlatform.Connection.CheckIntervalsSeconds", "5,10,20,40,60", activeSystemId),
                RegisterForDriverCardChanges = _preferencesWrapper.Get<bool>("VehiclePlatform.RegisterForDriverCardChanges", true, activeSystemId)
            };
        }

        private VehiclePlatformType GetVehiclePlatformTypeForDevice(string activeSystemId)
        {
            // Compared as returned, with no trimming or case folding.
            var deviceInfoModel = _deviceInfo.Model();

            // GetValues yields members in ascending value order, which decides the winner when one
            // model is listed under two types.
            IEnumerable<VehiclePlatformType> vehiclePlatformTypes = Enum.GetValues(typeof(VehiclePlatformType)).Cast<VehiclePlatformType>();

            foreach (var vehiclePlatformType in vehiclePlatformTypes)
            {
                if (vehiclePlatformType == VehiclePlatformType.None)
                    continue;

                // The member name is part of the preference key, so renaming an enum member
                // changes which key is read.
                var platformName = Enum.GetName(typeof(VehiclePlatformType), vehiclePlatformType);

                // Example: type X reads key "VehiclePlatform.X.DeviceModels" with a
                // comma-separated model list.
                var key = $"VehiclePlatform.{platformName?.Trim() ?? string.Empty}.DeviceModels";

                // Entries are trimmed. Example: the preference "M1, M2" gives ["M1", "M2"], which
                // matches model "M2".
                List<string> deviceModels =
                            _preferencesWrapper.Get<string>(key,string.Empty, activeSystemId)
                            .Split(',')
                            .Select(p => p.Trim())
                            .ToList();

                // Exact, case-sensitive match; the first type in enum order that matches wins. An
                // empty preference gives one empty entry.
                if (deviceModels.Contains(deviceInfoModel))
                    return vehiclePlatformType;
            }

            _logger.LogMessage(LogLevel.Info, "No vehicle platform configured for device: " + deviceInfoModel);

            // Init treats None as no platform and returns early.
            return VehiclePlatformType.None;
        }

        private VehiclePlatformCallbacks GetVehiclePlatformCallbacks()
        {
            // The method groups are bound to this instance, so platform callbacks update this
            // controller's state and raise its events.
            return new VehiclePlatformCallbacks()
            {
                OnInitialized = OnInitialized,
                OnConnected = OnConnected,
                OnDisconnected = OnDisconnected,
                OnStopped =  OnStopped,
                OnError = OnError,
                OnDriverCardChanged = OnDriverCardChanged
            };
        }

        #endregion
    }
}
