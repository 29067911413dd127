/*
 * Lets the driver look up a vehicle by identifier through _tmcClient, shows its profile and
 * dimensions, and then either completes the workflow step or pops the page. A lookup first clears
 * the displayed details and rejects an empty identifier, an unknown vehicle or a trailer. On
 * success it stores the vehicle on the shared _app object. The constructor reads that object back,
 * so a vehicle chosen earlier is shown again when the page is rebuilt. Both commands keep IsBusy
 * set while they run and turn failures into alerts instead of letting them escape.
 */
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Helpers;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class ConfigureVehicleViewModel : Mobile.Workflow.StepViewModelBase
    {
        public const string Tractor = "Tractor";
        private readonly Step _step;
        private readonly ITmcClient _tmcClient;
        private readonly ISmartflowApp _app;

        private string _vehicleId;
        private string _vehicleProfile;
        private string _height;
        private string _width;
        private string _length;
        private string _weight;

        public ConfigureVehicleViewModel(Step step, ViewModelParameter parms, ITmcClient tmcClient, ISmartflowApp app) : base(step, parms)
        {
            Title = Strings.Vehicle;
            _step = step;
            _tmcClient = tmcClient;
            _app = app;

            // The lambdas are async void delegates, so each wrapped method catches its own
            // exceptions and clears IsBusy in a finally block.
            FindVehicleCommand = new Command(async () => await FindVehicleAsync());
            ConfigureVehicleCommand = new Command(async () => await ConfigureVehicleAsync());
            PopulateVehicleDetailsIfAvailable();
        }

        private void PopulateVehicleDetailsIfAvailable()
        {
            // With no vehicle chosen yet, the fields stay null and IsVehicleInformationAvailable
            // stays false.
            if (_app.Vehicle == null) return;
            VehicleId = _app.Vehicle.VehicleId;
            SetVehicleInformation(_app.Vehicle);
            // The flag is computed and has no setter, so its change notification must be raised by
            // hand once VehicleProfile has been set.
            OnPropertyChanged(nameof(IsVehicleInformationAvailable));
        }

        public string VehicleId
        {
            get => _vehicleId;
            set => SetProperty(ref _vehicleId, value);
        }

        public string VehicleProfile
        {
            get => _vehicleProfile;
            set => SetProperty(ref _vehicleProfile, value);
        }

        public string Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }

        public string Width
        {
            get => _width;
            set => SetProperty(ref _width, value);
        }

        public string Length
        {
            get => _length;
            set => SetProperty(ref _length, value);
        }

        public string Weight
        {
            get => _weight;
            set => SetProperty(ref _weight, value);
        }

        /// <summary>
        /// True only after SetVehicleInformation has assigned a non-blank profile name;
        /// ResetVehicleDetails makes it false again.
        /// </summary>
        public bool IsVehicleInformationAvailable => !string.IsNullOrWhiteSpace(VehicleProfile);

        public ICommand FindVehicleCommand { get; }

        private async Task FindVehicleAsync()
        {
            try
            {
                IsBusy = true;

                // An empty or whitespace identifier is rejected before the reset, so the details
                // already on screen stay; the finally block still clears IsBusy.
                if (string.IsNullOrWhiteSpace(VehicleId))
                {
                    await AlertService.DisplayOKAlert(Strings.FindVehicle, Strings.VehicleIdCannotBeNullOrEmpty);
                    return;
                }

                // Cleared before the remote call so that a missing vehicle, a trailer or an error
                // leaves no stale details; _app.Vehicle keeps the previous vehicle until a lookup
                // succeeds.
                ResetVehicleDetails();

                var resource = await _tmcClient.GetVehicleAsync(VehicleId);
                if (resource == null)
                {
                    await AlertService.DisplayOKAlert(Strings.FindVehicle, string.Format(Strings.VehicleDoesNotExist, VehicleId));
                    return;
                }

                // A null Profile or a null IsTrailer is treated as a tractor; only an explicit
                // true is rejected.
                if (resource.Profile?.IsTrailer != null && resource.Profile.IsTrailer.Value)
                {
                    await AlertService.DisplayOKAlert(Strings.FindVehicle, string.Format(Strings.VehicleIsNotATractor, VehicleId));
                    return;
                }

                var vehicle = new Vehicle(resource, VehicleId);
                SetVehicleInformation(vehicle);
                // Stored on the shared app only after every check has passed;
                // ConfigureVehicleAsync later calls SaveState.
                _app.Vehicle = vehicle;
            }
            catch (NoConnectionException exception)
            {
                // Lost connectivity gets a fixed message, an unsuccessful response shows the
                // exception's own message, and anything else gets a generic one.
                Logger.LogException(LogLevel.Error, exception);
                await AlertService.DisplayOKAlert(Strings.FindVehicle, Strings.ErrorNoNetworkConnectivity);
            }
            catch (UnsuccessfulResponseException exception)
            {
                Logger.LogException(LogLevel.Error, exception);
                await AlertService.DisplayOKAlert(Strings.FindVehicle, exception.Message);
            }
            catch (Exception exception)
            {
                Logger.LogException(LogLevel.Error, exception);
                await AlertService.DisplayOKAlert(Strings.FindVehicle, Strings.UnexpectedError);
            }
            finally
            {
                IsBusy = false;
                // Raised on every exit, including the early returns, so the view re-evaluates
                // visibility after the reset.
                OnPropertyChanged(nameof(IsVehicleInformationAvailable));
            }
        }

        private void SetVehicleInformation(Vehicle vehicle)
        {
            VehicleProfile = vehicle.VehicleProfileName;
            // A missing measurement shows "-"; otherwise the value gets a unit suffix, e.g.
            // HeightInMetres 4.1 gives "4.1m" and WeightInKg 44000 gives "44000kg".
            Height = vehicle.HeightInMetres.HasValue ? $"{vehicle.HeightInMetres}m" : "-";
            Length = vehicle.LengthInMetres.HasValue ? $"{vehicle.LengthInMetres}m" : "-";
            Width = vehicle.WidthInMetres.HasValue ? $"{vehicle.WidthInMetres}m" : "-";
            Weight = vehicle.WeightInKg.HasValue ? $"{vehicle.WeightInKg}kg" : "-";
        }

        private void ResetVehicleDetails()
        {
            VehicleProfile = null;
            Height = null;
            Width = null;
            Length = null;
            Weight = null;
            OnPropertyChanged(nameof(IsVehicleInformationAvailable));
        }

        public ICommand ConfigureVehicleCommand { get; }

        private async Task ConfigureVehicleAsync()
        {
            try
            {
                IsBusy = true;

                // When the step has no workflow there is no step to complete, so the page is
                // popped from the navigation stack; otherwise the step completes with the argument
                // "Default".
                if (_step.Workflow == null)
                {
                    Logger.LogMessage(LogLevel.Info, $"ConfigureVehicleAsync - Popped off the page from the Navigation stack.");
                    await NavigationService.Pop();
                }
                else
                {
                    Logger.LogMessage(LogLevel.Info, $"ConfigureVehicleAsync - Completed the workflow step.");
                    await _step.CompleteStep("Default");
                }

                // State is saved after navigation in both branches; if Pop or CompleteStep throws,
                // SaveState is skipped and only the alert is shown.
                _app.SaveState();
            }
            catch (Exception exception)
            {
                Logger.LogException(LogLevel.Error, exception);
                await AlertService.DisplayOKAlert(Strings.FindVehicle, Strings.UnexpectedError);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
