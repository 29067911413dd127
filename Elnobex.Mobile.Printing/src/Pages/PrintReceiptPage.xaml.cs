/*
 * Page code-behind that binds a receipt view model and, from a menu action sheet, runs its
 * pair-printer command, using IsBusy to block overlapping menu taps.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Printing.ViewModels;
using Elnobex.Mobile.Printing.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// ReSharper disable once CheckNamespace

namespace Elnobex.Mobile.Printing.Pages
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrintReceiptPage
    {
        public PrintReceiptPage(PrintReceiptViewModel viewModel)
        {
            // Set before InitializeComponent so the XAML bindings resolve against this view model
            // as the page is built.
            BindingContext = viewModel;
            InitializeComponent();
        }

        private async void Menu_Clicked_Popup(object sender, EventArgs e)
        {
            // Returns quietly if the context is not this view model or a menu is already open.
            if (!(BindingContext is PrintReceiptViewModel viewModel) || viewModel.IsBusy)
            {
                return;
            }

            viewModel.IsBusy = true;
            var action = await DisplayActionSheet(
                Strings.Menu,
                Strings.Cancel,
                null,
                Strings.TitleBluetoothPrinter);
           
            // Null means the sheet was dismissed without a choice, and the busy flag must still be
            // cleared.
            if (action == null)
            {
                viewModel.IsBusy = false;
                return;
            }

            if (action.Equals(Strings.TitleBluetoothPrinter, StringComparison.InvariantCultureIgnoreCase))
            {
                viewModel.PairPrinterCommand.Execute(null);
            }

            viewModel.IsBusy = false;
        }
    }
}
