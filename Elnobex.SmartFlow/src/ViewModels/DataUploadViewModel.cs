/*
 * Shows progress while the messages queued in _rmqService are sent, and moves on once the queue is
 * empty. On appearing, it records the queue length. An empty queue finishes at once; otherwise the
 * page subscribes to connectivity changes and, while online, to the service's count and error
 * events, then starts processing. Each count change turns the remaining count into a current item
 * number, a progress fraction and the sending text. A count of zero either logs the driver off or
 * completes the step, depending on the step config. Two admin commands push a login page; a
 * successful login either clears all queued messages or opens the queue manager.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService;
using Elnobex.Mobile.RMQService.Core;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Admin;
using Elnobex.SmartFlow.Helpers;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class DataUploadViewModel : StepViewModelBase
    {
        private readonly IRmqService _rmqService;
        private int _currentItem;
        private int _queueLength;
        private string _sendingMessage;
        private bool _isOnline;
        private double _uploadProgress;
        private string _uploadErrorMessage;
        private bool _hasUploadError;
        private readonly DataUploadViewModelConfig _pageConfig;
        private readonly Step _step;

        public DataUploadViewModel(Step step, ViewModelParameter parms, IRmqService rmqService)
            : base(step, parms)
        {
            Logger.LogMessage(LogLevel.Info, $"DataUploadViewModel.Constructor");

            Title = Strings.DataUpload;
            // _currentItem is one-based: 1 means the first message is being sent and nothing has
            // finished yet.
            _currentItem = 1;
            IsOnline = CrossConnectivity.Current.IsConnected;
            HasUploadError = false;
            UploadErrorMessage = string.Empty;
            _rmqService = rmqService;
            // A step without config gets the defaults, which log the driver off after upload; a
            // config of any other type makes this cast throw.
            _pageConfig = (DataUploadViewModelConfig)step.Config ?? new DataUploadViewModelConfig();
            _step = step;

            AdminLoginPageViewModel = IoC.ServiceLocator.Resolve<AdminLoginPageViewModel>();
            // This subscription is removed only in OnDataUploadProcessSuccess, not in
            // OnDisappearing, so the login result is still handled while the login page covers
            // this one.
            AdminLoginPageViewModel.LoginSuccessEvent += OnAdminLoginSuccess;
            AdminClearMessagesCommand = new Command(async () => await AdminLogonAsync());
            AdminManageQueueCommand = new Command(async () => await ExecuteAdminManageQueueCommandAsync());
        }

        public ICommand AdminClearMessagesCommand { get; }

        public ICommand AdminManageQueueCommand { get; set; }

        public bool IsOnline
        {
            get => _isOnline;
            set => SetProperty(ref _isOnline, value);
        }

        public bool HasUploadError
        {
            get => _hasUploadError;
            set => SetProperty(ref _hasUploadError, value);
        }

        public string SendingMessage
        {
            get => _sendingMessage;
            set => SetProperty(ref _sendingMessage, value);
        }

        public double UploadProgress
        {
            get => _uploadProgress;
            set => SetProperty(ref _uploadProgress, value);
        }

        public string UploadErrorMessage
        {
            get => _uploadErrorMessage;
            set => SetProperty(ref _uploadErrorMessage, value);
        }

        private AdminLoginPageViewModel AdminLoginPageViewModel { get; }

        public override async void OnAppearing()
        {
            Logger.LogMessage(LogLevel.Info, $"DataUploadViewModel.OnAppearing");

            // The total is captured once here; OnCountChangedEvent only raises it when the queue
            // grows.
            _queueLength = _rmqService.Count;

            if (_queueLength == 0)
            {
                // An empty queue skips base.OnAppearing and every subscription and finishes
                // straight away on the main thread.
                await Device.InvokeOnMainThreadAsync(OnDataUploadProcessSuccess);
            }
            else
            {
                base.OnAppearing();

                RestartRmqServiceIfRequired();
                SetSendingMessageText();
                SetUploadProgress();
                // Removing the handler before adding it keeps a single handler when the page
                // appears more than once.
                CrossConnectivity.Current.ConnectivityChanged -= OnConnectivityChanged;
                CrossConnectivity.Current.ConnectivityChanged += OnConnectivityChanged;
            }
        }

        public override void OnDisappearing()
        {
            Logger.LogMessage(LogLevel.Info, $"DataUploadViewModel.OnDisappearing");
            base.OnDisappearing();

            // Progress handlers are detached while another page covers this one; OnAppearing
            // attaches them again through RestartRmqServiceIfRequired.
            _rmqService.CountChangedEvent -= OnCountChangedEvent;
            _rmqService.UnexpectedResponseEvent -= OnUnexpectedResponseEvent;
            CrossConnectivity.Current.ConnectivityChanged -= OnConnectivityChanged;
        }

        private void OnUnexpectedResponseEvent(object sender, UnexpectedResponseEventArgs e)
        {
            Logger.LogMessage(LogLevel.Info, $"DataUploadViewModel.OnUnexpectedResponseEvent");

            // A non-success response is reported first, e.g. as "503 Service Unavailable";
            // otherwise any exception message is shown; otherwise the error is cleared.
            if (e.Response != null && !e.Response.IsSuccessStatusCode)
            {
                var response = e.Response;
                var message = e.Message;
                HasUploadError = true;
                UploadErrorMessage = $"{(int) response.StatusCode} {response.ReasonPhrase}";
                Logger.LogMessage(LogLevel.Error,
                    $"{(int) response.StatusCode} {response.ReasonPhrase} {message.Method} {message.Url}");
            }
            else if (e.Exception != null)
            {
                HasUploadError = true;
                UploadErrorMessage = e.Exception.Message;
            }
            else
            {
                HasUploadError = false;
                UploadErrorMessage = string.Empty;
            }
        }

        public async void OnCountChangedEvent(object sender, CountChangedEventArgs e)
        {
            Logger.LogMessage(LogLevel.Info, $"DataUploadViewModel.OnCountChangedEvent - _queueLength={_queueLength}, e.Count={e.Count}");
            // Any count change clears an earlier upload error.
            UploadErrorMessage = string.Empty;
            HasUploadError = false;

            // Messages queued after the page appeared enlarge the total, so the current item and
            // progress stay in range.
            if (_rmqService.Count > _queueLength)
            {
                _queueLength = _rmqService.Count;
            }

            // Example: with _queueLength 5 and e.Count 3 left, the current item is 3, progress is
            // (3-1)/5 = 0.4 and the text shows 3 of 5; e.Count 0 gives item 6, which caps progress
            // at 1 and leaves the text unchanged.
            _currentItem = _queueLength - e.Count + 1;
            SetUploadProgress();
            SetSendingMessageText();

            // A count of zero or below finishes on the main thread, as OnAppearing does for an
            // empty queue.
            if (e.Count <= 0)
            {
                await Device.InvokeOnMainThreadAsync(OnDataUploadProcessSuccess);
            }
        }

        public void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            Logger.LogMessage(LogLevel.Info, $"DataUploadViewModel.OnConnectivityChanged - IsOnline={e.IsConnected}");
            IsOnline = e.IsConnected;
            // Going online restarts processing; going offline only updates the flag, because
            // RestartRmqServiceIfRequired returns early.
            RestartRmqServiceIfRequired();
        }

        public void OnAdminLoginSuccess(object sender, EventArgs e)
        {
            Logger.LogMessage(LogLevel.Info, $"DataUploadViewModel.OnAdminLoginSuccess");

            // ClearAllMessages records which admin command opened the login page: the clear
            // command sets it to true and the manage command sets it to false.
            if (ClearAllMessages)
            {
                // The data is cleared through the IRmqData resolved from the container rather than
                // through _rmqService.
                IoC.ServiceLocator.Resolve<IRmqData>().Clear();
            }
            else
            {
                var messageQueueViewModel = IoC.ServiceLocator.Resolve<ManageMessageQueueViewModel>();
                var page = PageFactory.GetPage(messageQueueViewModel);
                NavigationService.Push(page);
            }
        }

        private async Task OnDataUploadProcessSuccess()
        {
            // Unsubscribed first so that a later admin login no longer acts on this page.
            AdminLoginPageViewModel.LoginSuccessEvent -= OnAdminLoginSuccess;

            try
            {
                // DriverLogOff is true both by the constructor default and in the fallback config,
                // so a step with no config logs off instead of completing.
                if (_pageConfig.DriverLogOff)
                {
                    await IoC.ServiceLocator.Resolve<ILogoffNavigator>().LogOffAsync();
                }
                else
                {
                    await _step.CompleteStep();
                }

            }
            catch (Exception exception)
            {
                // Failures are only logged, so the user stays on this page without an alert.
                Logger.LogException(LogLevel.Error, exception);
            }
        }

        private void SetSendingMessageText()
        {
            // Skipped once the current item passes the total, so the last "n of n" text stays on
            // screen.
            if (_currentItem <= _queueLength)
            {
                SendingMessage = string.Format(Strings.SendingMessage, _currentItem, _queueLength);
            }
        }

        private void SetUploadProgress()
        {
            var actualItem = _currentItem - 1;
            // Example: _queueLength 0 with _currentItem 1 gives actualItem 0, which is not below
            // 0, so progress is 1 and no division by zero occurs.
            UploadProgress = actualItem < _queueLength ? ((double)actualItem / _queueLength) : 1;
        }

        private void RestartRmqServiceIfRequired()
        {
            Logger.LogMessage(LogLevel.Info, $"DataUploadViewModel.RestartRmqServiceIfRequired - IsOnline={IsOnline}");

            // While offline, no handler is attached and Process is not called;
            // OnConnectivityChanged calls back here when the connection returns.
            if (!IsOnline) return;

            // Detaching before attaching keeps one subscription per handler however often this
            // runs; Process is called on every run.
            _rmqService.CountChangedEvent -= OnCountChangedEvent;
            _rmqService.CountChangedEvent += OnCountChangedEvent;

            _rmqService.UnexpectedResponseEvent -= OnUnexpectedResponseEvent;
            _rmqService.UnexpectedResponseEvent += OnUnexpectedResponseEvent;

            _rmqService.Process();
        }

        public bool ClearAllMessages { get; set; }

        private async Task AdminLogonAsync()
        {
            ClearAllMessages = true;
            var page = PageFactory.GetPage(AdminLoginPageViewModel);
            await NavigationService.Push(page);
        }

        private async Task ExecuteAdminManageQueueCommandAsync()
        {
            ClearAllMessages = false;
            var page = PageFactory.GetPage(AdminLoginPageViewModel);
            await NavigationService.Push(page);
        }

        /// <summary>
        /// Read once in the constructor; when the queue empties, DriverLogOff chooses between
        /// logging the driver off and completing the step.
        /// </summary>
        public class DataUploadViewModelConfig : Mobile.Workflow.StepConfig
        {
            public DataUploadViewModelConfig(bool driverLogOff = true)
            {
                DriverLogOff = driverLogOff;
            }

            public bool DriverLogOff { get; set; }
        }
    }
}
