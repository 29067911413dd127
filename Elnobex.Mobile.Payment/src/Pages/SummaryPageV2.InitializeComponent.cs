/*
 * Builds the payment summary page in code as one scrolling column: a site description, a column
 * header, list panels for delivered and collected items and packaging, additional charges and tax,
 * subtotal rows, rounding and footnote rows, then a totals grid, payment method buttons and a
 * complete button. All changing values, visibility and commands are bindings resolved against the
 * page's binding context, which is not set here. Each list panel gets its row template from a
 * loader built with the chain of enclosing elements, innermost first, ending with the page.
 */
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Payment.Converters;
using Elnobex.Mobile.Payment.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
    public partial class SummaryPageV2 : ContentPage
    {
        public SummaryPageV2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The ancestors array lists the containers from innermost to outermost, so list panels can
        /// extend it with their own elements.
        /// </summary>
        private void InitializeComponent()
        {
            var scrollView = new ScrollView { StyleId = "SummaryScrollView" };
            var mainStackLayout = new StackLayout { StyleClass = StyleClassOf("MainStackLayout") };
            var mainLayout = new StackLayout { StyleClass = StyleClassOf("MainLayout") };
            var ancestors = new object[] { mainLayout, mainStackLayout, scrollView, this };

            SummaryScrollView = scrollView;
            Title = Localise("SiteSummary");

            var sitePanel = new StackLayout { StyleClass = StyleClassOf("Panel") };
            sitePanel.Children.Add(new Label { Text = Localise("SiteSummaryBodyCopy") });
            mainLayout.Children.Add(sitePanel);

            var headerPanel = new StackLayout { StyleClass = StyleClassOf("ListViewPanel") };
            var headerItem = new StackLayout { StyleClass = StyleClassOf("ListItemLayout") };
            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            headerGrid.Children.Add(new Label { Text = Localise("Qty"), StyleClass = StyleClassOf("LabelH5") }, 0, 0);
            headerGrid.Children.Add(new Label { Text = Localise("Description"), StyleClass = StyleClassOf("LabelH5"), Margin = new Thickness(8, 0, 8, 0) }, 1, 0);
            headerGrid.Children.Add(new Label { Text = Localise("Price"), StyleClass = StyleClassOf("LabelH5"), HorizontalTextAlignment = TextAlignment.End }, 2, 0);
            headerItem.Children.Add(headerGrid);
            headerPanel.Children.Add(headerItem);
            mainLayout.Children.Add(headerPanel);

            mainLayout.Children.Add(CreateListPanel("DeliveredProducts", "DeliveredItems", ancestors,
                parents => new DeliveredProductsTemplateLoader { parentValues = parents, root = this }.LoadDataTemplate));
            mainLayout.Children.Add(CreateListPanel("DeliveredBomItems", "DeliveredPackaging", ancestors,
                parents => new DeliveredBomItemsTemplateLoader { parentValues = parents, root = this }.LoadDataTemplate));
            mainLayout.Children.Add(CreateListPanel("CollectedProducts", "CollectedItems", ancestors,
                parents => new CollectedProductsTemplateLoader { parentValues = parents, root = this }.LoadDataTemplate));
            mainLayout.Children.Add(CreateListPanel("CollectedBomItems", "CollectedPackaging", ancestors,
                parents => new CollectedBomItemsTemplateLoader { parentValues = parents, root = this }.LoadDataTemplate));

            var deliveryTotalPanel = new StackLayout { StyleClass = StyleClassOf("ListViewPanel"), Padding = new Thickness(0, 0, 0, 16) };
            deliveryTotalPanel.SetBinding(VisualElement.IsVisibleProperty, "ShowDeliveryTotal");
            deliveryTotalPanel.Children.Add(CreateSubtotalRow("DeliveryTotal"));
            mainLayout.Children.Add(deliveryTotalPanel);

            var additionalChargesPanel = CreateListPanel("AdditionalCharges", "AdditionalCharges", ancestors,
                parents => new AdditionalChargesTemplateLoader { parentValues = parents, root = this }.LoadDataTemplate);
            additionalChargesPanel.Children.Add(CreateSubtotalRow("AdditionalChargesSubtotal"));
            mainLayout.Children.Add(additionalChargesPanel);

            var taxOverviewPanel = CreateListPanel("TaxOverviewItems", "TaxOverview", ancestors,
                parents => new TaxOverviewItemsTemplateLoader { parentValues = parents, root = this }.LoadDataTemplate);
            taxOverviewPanel.Children.Add(CreateSubtotalRow("TaxOverviewSubtotal"));
            mainLayout.Children.Add(taxOverviewPanel);

            var footerPanel = new StackLayout { StyleClass = StyleClassOf("ListViewPanel"), Padding = new Thickness(0, 0, 0, 16) };
            var roundingItem = new StackLayout { StyleClass = StyleClassOf("ListItemLayout") };
            roundingItem.SetBinding(VisualElement.IsVisibleProperty, "ShowRoundingAmount");
            var roundingGrid = new Grid();
            roundingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            roundingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            roundingGrid.Children.Add(new Label { Text = Localise("Rounding"), Margin = new Thickness(8, 0, 8, 0) }, 0, 0);
            var roundingAmount = new Label { HorizontalTextAlignment = TextAlignment.End };
            roundingAmount.SetBinding(Label.TextProperty, "RoundingAmount");
            roundingGrid.Children.Add(roundingAmount, 1, 0);
            roundingItem.Children.Add(roundingGrid);
            footerPanel.Children.Add(roundingItem);

            var footnoteItem = new StackLayout { StyleClass = StyleClassOf("ListItemLayout") };
            footnoteItem.SetBinding(VisualElement.IsVisibleProperty, "ShowFreeOfChargeFootnote");
            footnoteItem.Children.Add(new Label { Text = Localise("FreeOfChargeFootnote"), Margin = new Thickness(8, 0, 0, 0) });
            footerPanel.Children.Add(footnoteItem);
            mainLayout.Children.Add(footerPanel);

            mainStackLayout.Children.Add(mainLayout);

            var paymentPanel = new StackLayout { StyleClass = StyleClassOf("Panel") };

            var totalsGrid = new Grid { Margin = new Thickness(0, 16, 0, 0) };
            totalsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            totalsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            totalsGrid.Children.Add(CreateTotalsCaption("Total"), 0, 0);
            totalsGrid.Children.Add(CreateTotalsValue("Total"), 1, 0);

            var cashPaidCaption = CreateTotalsCaption("CashPaid");
            cashPaidCaption.SetBinding(VisualElement.IsVisibleProperty, "DisplayCashPaid");
            totalsGrid.Children.Add(cashPaidCaption, 0, 1);
            var cashPaidValue = CreateTotalsValue("CashPaid");
            cashPaidValue.SetBinding(VisualElement.IsVisibleProperty, "DisplayCashPaid");
            totalsGrid.Children.Add(cashPaidValue, 1, 1);

            var chequePaidCaption = CreateTotalsCaption("ChequePaid");
            chequePaidCaption.SetBinding(VisualElement.IsVisibleProperty, "DisplayChequePaid");
            totalsGrid.Children.Add(chequePaidCaption, 0, 2);
            var chequePaidValue = CreateTotalsValue("ChequePaid");
            chequePaidValue.SetBinding(VisualElement.IsVisibleProperty, "DisplayChequePaid");
            totalsGrid.Children.Add(chequePaidValue, 1, 2);

            totalsGrid.Children.Add(CreateTotalsCaption("BalanceDue"), 0, 3);
            totalsGrid.Children.Add(CreateTotalsValue("BalanceDue"), 1, 3);
            paymentPanel.Children.Add(totalsGrid);

            paymentPanel.Children.Add(new Label { Text = Localise("PaymentMethodText"), HorizontalTextAlignment = TextAlignment.End });

            var paymentButtons = new FlexLayout
            {
                Direction = FlexDirection.Row,
                Wrap = FlexWrap.Wrap,
                JustifyContent = FlexJustify.End,
                AlignItems = FlexAlignItems.Center,
                AlignContent = FlexAlignContent.Stretch
            };

            var cashButton = new Button { Text = Localise("PaymentMethodCash"), StyleClass = StyleClassOf("PrimaryButton") };
            cashButton.SetBinding(Button.CommandProperty, "CashPaymentCommand");
            cashButton.SetBinding(VisualElement.IsVisibleProperty, "IsCashPaymentAllowed");
            paymentButtons.Children.Add(cashButton);

            var cardButton = new Button { Text = Localise("PaymentMethodCard"), StyleClass = StyleClassOf("PrimaryButton") };
            cardButton.SetBinding(Button.CommandProperty, "CardPaymentCommand");
            cardButton.SetBinding(VisualElement.IsVisibleProperty, "IsCardPaymentAllowed");
            cardButton.SetBinding(VisualElement.IsEnabledProperty, "CardPaymentButtonEnabled");
            cardButton.Margin = new Thickness(4, 0, 0, 0);
            paymentButtons.Children.Add(cardButton);

            var chequeButton = new Button { Text = Localise("PaymentMethodCheque"), StyleClass = StyleClassOf("PrimaryButton") };
            chequeButton.SetBinding(Button.CommandProperty, "ChequePaymentCommand");
            chequeButton.SetBinding(VisualElement.IsVisibleProperty, "IsChequePaymentAllowed");
            chequeButton.Margin = new Thickness(4, 0, 0, 0);
            paymentButtons.Children.Add(chequeButton);

            var cannotPayButton = new Button { Text = Localise("PaymentMethodCannotPay"), StyleClass = StyleClassOf("WarningButton") };
            cannotPayButton.SetBinding(Button.CommandProperty, "CannotPayCommand");
            cannotPayButton.SetBinding(VisualElement.IsVisibleProperty, "IsCannotPayAllowed");
            cannotPayButton.Margin = new Thickness(4, 0, 0, 0);
            paymentButtons.Children.Add(cannotPayButton);

            paymentPanel.Children.Add(paymentButtons);

            var completeButton = new Button { Text = Localise("Complete"), StyleClass = StyleClassOf("PrimaryButton") };
            completeButton.SetBinding(Button.CommandProperty, "CompleteFlowCommand");
            completeButton.SetBinding(VisualElement.IsEnabledProperty, "CompleteButtonEnabled");
            paymentPanel.Children.Add(completeButton);

            mainStackLayout.Children.Add(paymentPanel);

            scrollView.Content = mainStackLayout;
            Content = scrollView;
        }

        private static StackLayout CreateListPanel(string itemsPath, string headingKey, object[] ancestors, Func<object[], Func<object>> createLoader)
        {
            var panel = new StackLayout { StyleClass = StyleClassOf("ListViewPanel"), Padding = new Thickness(0, 0, 0, 16) };
            // The panel's visibility is bound to the same items path as its list, converted to a
            // bool, so the heading shows or hides together with the list.
            panel.SetBinding(VisualElement.IsVisibleProperty, new Binding(itemsPath, converter: new ListPopulatedToBoolConverter()));

            var heading = new StackLayout { StyleClass = StyleClassOf("ListItemLayout") };
            heading.Children.Add(new Label { StyleClass = StyleClassOf("LabelH5"), Text = Localise(headingKey) });
            panel.Children.Add(heading);

            var list = new StackLayout();
            list.SetBinding(BindableLayout.ItemsSourceProperty, itemsPath);
            var template = new DataTemplate();
            var parents = new List<object> { template, list, panel };
            // Adding the shared ancestors after the template, list and panel makes the array run
            // from the template outward to the page before the loader receives it.
            parents.AddRange(ancestors);
            ((IDataTemplate)template).LoadTemplate = createLoader(parents.ToArray());
            // The bindable layout creates one child from this template for each element of the
            // collection bound at the items path.
            BindableLayout.SetItemTemplate(list, template);
            panel.Children.Add(list);

            return panel;
        }

        private static StackLayout CreateSubtotalRow(string amountPath)
        {
            var row = new StackLayout { StyleClass = StyleClassOf("ListItemLayout") };
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            grid.Children.Add(new Label { Text = Localise("Subtotal"), StyleClass = StyleClassOf("LabelH5") }, 0, 0);
            var amount = new Label
            {
                StyleClass = StyleClassOf("LabelH5"),
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(8, 0, 0, 0)
            };
            // The same row serves the delivery, additional charges and tax subtotals; only this
            // binding path differs.
            amount.SetBinding(Label.TextProperty, amountPath);
            grid.Children.Add(amount, 1, 0);
            row.Children.Add(grid);
            return row;
        }

        private static Label CreateTotalsCaption(string key)
        {
            return new Label
            {
                Text = Localise(key),
                StyleClass = StyleClassOf("LabelH5"),
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 0, 8, 0),
                VerticalTextAlignment = TextAlignment.Center
            };
        }

        private static Label CreateTotalsValue(string path)
        {
            // Centered vertically to line up with its caption in the same grid row.
            var label = new Label { VerticalTextAlignment = TextAlignment.Center };
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        private static IList<string> StyleClassOf(string name)
        {
            // Each call returns a new list, so no two elements share a StyleClass collection.
            return new List<string> { name };
        }

        private static string Localise(string text)
        {
            var extension = new StringResourceExtension { Text = text, ResourceKey = "PaymentModule" };
            // The extension is evaluated directly with no service provider, and its result is
            // stored as a plain string rather than a binding.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
