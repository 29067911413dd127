/*
 * A content page that a caller can await until it closes. GetResultAsync waits on a thread-pool
 * task for a wait handle, which SetResult signals when the page disappears. It then returns the
 * view model's Completed flag.
 */
using System.Threading;
using System.Threading.Tasks;
using Elnobex.Mobile.Payment.ViewModels;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.Pages
{
    public class ContentPageWithResult : ContentPage
    {
        private EventWaitHandle _waitHandle;

        protected override void OnAppearing()
        {
            (BindingContext as ViewModelBase).Init();
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            SetResult();
            base.OnDisappearing();
        }

        public void SetResult()
        {
            // Has no effect unless GetResultAsync is currently waiting, because the handle exists
            // only inside that method.
            _waitHandle?.Set();
        }

        public async Task<bool> GetResultAsync()
        {
            var result = false;

            using (_waitHandle = new AutoResetEvent(false))
            {
                await Task.Run(() => _waitHandle.WaitOne()).ConfigureAwait(false);;

                // Yields false when the binding context is not a ViewModelBase.
                result = (BindingContext as ViewModelBase)?.Completed ?? false;
            }

            _waitHandle = null;

            return result;
        }
    }
}
