/*
 * Shows the completion screen for a CompleteViewModel, setting the binding context before
 * InitializeComponent so XAML bindings resolve against it.
 */
using Elnobex.Mobile.Payment.ViewModels;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ExcludeFromCodeCoverage]
    public partial class CompletePage
    {
        public CompletePage(CompleteViewModel completeViewModel)
        {
            BindingContext = completeViewModel;
            InitializeComponent();
        }
    }
}
