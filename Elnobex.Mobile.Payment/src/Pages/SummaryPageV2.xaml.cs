/*
 * Payment summary page bound to its view model, which refreshes from the payment model on every
 * appearance before the scroll view is laid out again.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Payment.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
  [ExcludeFromCodeCoverage]
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SummaryPageV2
  {
    private readonly SummaryViewModelV2 _summaryViewModel;

    public SummaryPageV2(SummaryViewModelV2 summaryViewModel)
    {
      BindingContext = _summaryViewModel = summaryViewModel;
      InitializeComponent();
    }

    protected override void OnAppearing()
    {
      _summaryViewModel.UpdateFromPaymentModel();
      // Runs after the view model update so the scroll view measures the refreshed content again.
      SummaryScrollView.ForceLayout();
      base.OnAppearing();
    }
  }
}
