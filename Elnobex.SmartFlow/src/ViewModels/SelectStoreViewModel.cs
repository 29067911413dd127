/*
 * Lets the user pick one of their sites and reports the choice through a command supplied by the
 * caller. Confirming pops the page and passes the chosen site's Id. Leaving the page without
 * confirming passes null instead.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Communication.ResponseObjects;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace Elnobex.SmartFlow.ViewModels
{
    public class SelectStoreViewModel : ViewModelBase
    {
        public ICommand ConfirmCommand { get; }

        private ICommand StoreSelectedCommand { get; }

        private bool _storeSelected;
        
        private bool _storeConfirmed;

        private int _userSitesSelectedIndex = -1;

        public SelectStoreViewModel(ViewModelParameter parms, List<Site> userSites, ICommand storeSelectedCommand) : base(parms)
        {
            Title = Strings.SelectYourStore;
            UserSites = userSites;
            StoreSelectedCommand = storeSelectedCommand;
            ConfirmCommand = new Command(async () => await OnConfirmCommandAsync());
        }

        public List<Site> UserSites { get; }

        /// <summary>
        /// -1 means no row is chosen; any other index marks a store as selected.
        /// </summary>
        public int UserSitesSelectedIndex
        {
            get => _userSitesSelectedIndex;
            set
            {
                SetProperty(ref _userSitesSelectedIndex, value);
                IsStoreSelected = value >= 0;
            }
        }

        public bool IsStoreSelected
        {
            get => _storeSelected;
            set => SetProperty(ref _storeSelected, value);
        }

        private async Task OnConfirmCommandAsync()
        {
            // Set before the pop, so that OnDisappearing, run as the page leaves, finds it set and
            // does not also report null.
            _storeConfirmed = true;

            // The Id is read before popping; this relies on a selection of 0 or more.
            var selectedSiteId = UserSites[UserSitesSelectedIndex].Id;

            await NavigationService.Pop();

            StoreSelectedCommand.Execute(selectedSiteId);
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            if (!_storeConfirmed)
            {
                //The page was left without confirming a store (e.g. via the back button), so report that no store was selected
                StoreSelectedCommand.Execute(null);
            }
        }
    }
}
