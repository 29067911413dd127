/*
 * Each of the four commands closes the popup first and then raises its event with the current
 * container, so handlers run after the menu is gone. The details command is always offered.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Elnobex.SmartFlow.Data.ClickAndCollect.Enums;
using Xamarin.Forms;
using Container = Elnobex.SmartFlow.Data.ClickAndCollect.Container;

namespace Elnobex.SmartFlow.ViewModels
{
    /// <summary>
    /// The popup of actions on one container of an order: accept it, mark it missing, put it back
    /// to ready, or see its details. Only the actions that change its status are offered.
    /// </summary>
    public class ActionContainerMenuViewModel : ViewModelBase
    {
        public ActionContainerMenuViewModel(ViewModelParameter parms, Order order, Container container) : base(parms)
        {
            Order = order;
            CurrentContainer = container;
            Title = container.ContainerTitle;

            // The event field is read when the command runs, not when the command is built, so
            // handlers subscribed after construction are still called.
            AcceptContainerCommand = new Command(async () => await CloseAndRaiseAsync(OnContainerAccepted));
            MissingContainerCommand = new Command(async () => await CloseAndRaiseAsync(OnContainerMissing));
            RevertContainerCommand = new Command(async () => await CloseAndRaiseAsync(OnContainerReady));
            ContainerDetailsCommand = new Command(async () => await CloseAndRaiseAsync(OnShowContainerDetails));
        }

        public event Action<Container> OnContainerReady;
        public event Action<Container> OnContainerAccepted;
        public event Action<Container> OnContainerMissing;
        public event Action<Container> OnShowContainerDetails;

        public Order Order { get; }

        public Container CurrentContainer { get; }

        /// <summary>
        /// Each status button hides when the container already has the status it would set: accept
        /// hides for Picked, missing for Missing and revert for Ready.
        /// </summary>
        public bool AcceptContainerButtonVisible => CurrentContainer.Status != ContainerStatus.Picked;

        public bool MissingContainerButtonVisible => CurrentContainer.Status != ContainerStatus.Missing;

        public bool RevertContainerButtonVisible => CurrentContainer.Status != ContainerStatus.Ready;

        public ICommand AcceptContainerCommand { get; }

        public ICommand MissingContainerCommand { get; }

        public ICommand RevertContainerCommand { get; }

        public ICommand ContainerDetailsCommand { get; }

        /// <summary>
        /// The awaited pop comes first, so a handler that opens another page does so with this
        /// popup already closed.
        /// </summary>
        private async Task CloseAndRaiseAsync(Action<Container> action)
        {
            await NavigationService.PopPopup();
            // With no subscribers, the null-conditional skips the call, but the popup has still
            // been closed.
            action?.Invoke(CurrentContainer);
        }
    }
}
