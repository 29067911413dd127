/*
 * Registers the payment module's services on the IoC container, mapping each interface to its
 * implementation. The payment flow and the HTTP client wrapper are bound with BindToSingleton, and
 * every other service uses BindTo.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using Elnobex.Mobile.Payment.Helpers;
using Elnobex.Mobile.Payment.Http;
using Elnobex.Mobile.Payment.Pages;
using Elnobex.Mobile.Payment.PaymentFlows;
using Elnobex.Mobile.Payment.Services;
using Elnobex.Mobile.Payment.Validators;
using Elnobex.Mobile.Payment.ViewModels;
using Elnobex.Mobile.Payment.ViewModels.Support;

namespace Elnobex.Mobile.Payment
{
    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        /// <summary>
        /// Registers the payment module's services. The IPaymentDataProvider comes from the
        /// platform project, which binds it after this call.
        /// </summary>
        public static void AddDefaultPaymentBindings(this IocContainer.IoC.IContainer container)
        {
            // One flow per run: every page and view model shares the same payment state.
            container.BindToSingleton<IPaymentFlow, PaymentFlow>();
            // NavigationService has no fields and reads Application.Current.MainPage on each call,
            // so every resolved instance navigates the same page.
            container.BindTo<INavigationService, NavigationService>();
            container.BindTo<IPageFactory, PageFactory>();
            container.BindTo<IViewModelFactory, ViewModelFactory>();

            container.BindTo<ICardPaymentService, CardPaymentService>();
            container.BindTo<IConnectionHelper, ConnectionHelper>();
            container.BindTo<ICurrencyFormatter, CurrencyFormatter>();
            container.BindTo<IDateTimeProvider, DateTimeProvider>();
            container.BindTo<IWorldpayUrlHelper, WorldpayUrlHelper>();
            // Any code that resolves IFormValidator gets the under/overpayment clause validator.
            container.BindTo<IFormValidator, UnderOverPaymentClauseFormValidator>();
            // The wrapper is bound through a factory lambda because its HttpClient is created here
            // and not resolved from the container.
            container.BindToSingleton<IHttpClientWrapper>(() => new HttpClientWrapper(new HttpClient()));
            container.BindTo<IRwsRequestMetaFactoryProvider, RwsRequestMetaFactoryProvider>();

            container.BindTo<IWorldpayCardPaymentInitialization, WorldpayCardPaymentInitialization>();
            container.BindTo<IWorldpayCardPaymentResultUrlValidation, WorldpayCardPaymentResultUrlValidation>();
        }
    }
}
