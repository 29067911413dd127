/*
 * Hosts the web view for a sign-in or sign-out flow and replaces the navigation bar's back button
 * with its own Back toolbar item that forwards to the view model's OnBackButtonPressed. The item's
 * visibility follows the view model's IsBusy flag. When busy, the item is removed. When not busy,
 * it is added if the view model is a WebViewViewModelBase whose CanShowBackButton is true. The
 * handler is attached when the binding context changes and detached in CleanUp.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms;
using Elnobex.Mobile.SSO.Resources;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.SSO.Pages
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SsoWebViewPage : ContentPageBase
  {
    public WebView EmbeddedWebView => PageWebView;

    /// <summary>
    /// One instance is created and reused, so the Contains and Remove checks below match the exact
    /// item that was added.
    /// </summary>
    private readonly ToolbarItem _backToolbarItem;

    public SsoWebViewPage()
    {
      InitializeComponent();

      PreparePage();

      _backToolbarItem = new ToolbarItem
      {
        Text = Strings.Back,
        Command = new Command(() => ViewModel?.OnBackButtonPressed()),
        Priority = 0,
        Order = ToolbarItemOrder.Primary
      };
    }

    private void PreparePage()
    {
      NavigationPage.SetHasBackButton(this, false);
      NavigationPage.SetBackButtonTitle(this, "");
    }

    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();

      if (ViewModel == null)
      {
        return;
      }

      ViewModel.PropertyChanged += OnPropertyChanged;
    }

    private void AddBackButtonIfRequired()
    {
      WebViewViewModelBase backButtonViewModel = ViewModel as WebViewViewModelBase;
      if (backButtonViewModel == null)
      {
        return;
      }

      // The Contains check keeps the item from being added twice when IsBusy turns false
      // repeatedly.
      if (backButtonViewModel.CanShowBackButton && !ToolbarItems.Contains(_backToolbarItem))
      {
        ToolbarItems.Add(_backToolbarItem);
      }
    }

    private void RemoveBackButtonIfRequired()
    {
      if (ToolbarItems.Contains(_backToolbarItem))
      {
        ToolbarItems.Remove(_backToolbarItem);
      }
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      // Only IsBusy changes affect the toolbar, and all other property notifications are ignored.
      if (!propertyChangedEventArgs.PropertyName.Equals("IsBusy"))
      {
        return;
      }

      // A missing view model counts as not busy, and AddBackButtonIfRequired then returns early
      // because its cast yields null.
      if (ViewModel?.IsBusy ?? false)
      {
        RemoveBackButtonIfRequired();
      }
      else
      {
        AddBackButtonIfRequired();
      }
    }

    public override void CleanUp()
    {
      if (ViewModel != null)
      {
        // Detaching stops the view model from calling back into this page after cleanup.
        ViewModel.PropertyChanged -= OnPropertyChanged;
      }

      base.CleanUp();
    }
  }
}
