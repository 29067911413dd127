/*
 * Unit checks for the payment module's rules, run without the host: the clause form validator, the
 * completion handler chain, the currency formatter and the recognition of Worldpay result URLs.
 * The completion tests give the chain a ScriptedPaymentFlow, which answers each modal page from a
 * queue and records the pages in order. A test can therefore script going back and forth, then
 * check the steps taken and what was cleared from the model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment;
using Elnobex.Mobile.Payment.Factories;
using Elnobex.Mobile.Payment.Helpers;
using Elnobex.Mobile.Payment.Model;
using Elnobex.Mobile.Payment.Validators;
using Elnobex.Tests.Tracking;
using Xunit;

namespace Elnobex.Tests.Payment
{
    public class PaymentRulesTests
    {
        /// <summary>
        /// A null clause fails whatever the text; Required needs text that is not blank, so a
        /// single space fails; Optional and Disabled pass with no text.
        /// </summary>
        [Theory]
        [InlineData(null, null, false)]
        [InlineData(FreeFormText.Required, " ", false)]
        [InlineData(FreeFormText.Required, "Short by a fiver", true)]
        [InlineData(FreeFormText.Optional, null, true)]
        [InlineData(FreeFormText.Disabled, null, true)]
        public void UnderOverPaymentClauseForm_IsCompleteOnlyWithAClauseAndAnyRequiredText(FreeFormText? textRequired, string reason, bool expected)
        {
            // A row with a null textRequired stands for no clause chosen at all.
            var clause = textRequired == null ? null : new ClauseCode { Code = "C01", TextRequired = textRequired.Value };

            Assert.Equal(expected, new UnderOverPaymentClauseFormValidator().Validate(clause, reason));
        }

        [Fact]
        public async Task CompletionChain_DecliningTheWalletPageGoesBackToTheClause_ThenCloses()
        {
            // £100 paid against £126 with discrepancy clauses and reference capture on makes the
            // chain show the clause page and then the wallet page. The old reference and clause
            // are set so the test can see them cleared.
            var flow = new ScriptedPaymentFlow(new PaymentModel
            {
                ReceiptData = new ReceiptDataModel { TotalToPay = 126m },
                CashPayment = new CashPayment { Amount = 100m, PaymentReferenceNumber = "W-OLD" },
                PaymentClause = new PaymentClause { ClauseCode = "OLD" },
                ClausePaymentDiscrepancies = true,
                CapturePaymentReference = true
            });
            flow.ModalAnswers.Enqueue(true);   // clause
            flow.ModalAnswers.Enqueue(false);  // wallet: back
            flow.ModalAnswers.Enqueue(true);   // clause again
            flow.ModalAnswers.Enqueue(true);   // wallet

            // Create builds the handler chain over the flow, with the logger taken from the
            // tracking tests' namespace.
            await new PaymentCompletionHandlerFactory(flow, new TestLogger()).Create().CompletePaymentAsync();

            // Each Answer records its step before dequeuing, and CompleteFlow adds complete last.
            // A fifth page would throw on the empty queue, so the chain has to stop after the
            // second wallet answer.
            Assert.Equal(new[] { "clause", "wallet", "clause", "wallet", "complete" }, flow.Steps);
            // The scripted pages set nothing, so these values are null only because the chain
            // cleared them when the wallet page was declined.
            Assert.Null(flow.PaymentModel.CashPayment.PaymentReferenceNumber);
            Assert.Null(flow.PaymentModel.PaymentClause);
        }

        [Fact]
        public async Task CompletionChain_CannotPayClauseSkipsTheUnderpaymentClause()
        {
            // Nothing paid but a cannot-pay code set: no modal page may be shown, because
            // ModalAnswers is empty and any page would throw on Dequeue, even though reference
            // capture is on.
            var flow = new ScriptedPaymentFlow(new PaymentModel
            {
                ReceiptData = new ReceiptDataModel { TotalToPay = 126m },
                PartialPayAmount = 0m,
                CannotPayClauseCode = "C03",
                ClausePaymentDiscrepancies = true,
                CapturePaymentReference = true
            });

            await new PaymentCompletionHandlerFactory(flow, new TestLogger()).Create().CompletePaymentAsync();

            Assert.Equal(new[] { "complete" }, flow.Steps);
        }

        /// <summary>
        /// The culture's symbol is used only for the culture's own currency: GBP in en-GB gives £,
        /// EUR in en-GB falls back to the code, EUR in de-DE puts € after the amount with German
        /// separators, and the neutral en culture gives the code.
        /// </summary>
        [Theory]
        [InlineData("GBP", "en-GB", "£1,234.50")]
        [InlineData("EUR", "en-GB", "EUR 1,234.50")]
        [InlineData("EUR", "de-DE", "1.234,50 €")]
        [InlineData("GBP", "en", "GBP 1,234.50")]
        public void CurrencyFormatter_UsesTheCultureSymbolOnlyForItsOwnCurrency(string currency, string culture, string expected)
        {
            var formatted = new CurrencyFormatter().FormatCurrency(1234.5m, currency, new CultureInfo(culture));

            // Non-breaking spaces that some cultures place between the number and the symbol
            // become plain spaces, so the expected strings can use ordinary ones.
            Assert.Equal(expected, formatted.Replace('\u00a0', ' '));
        }

        /// <summary>
        /// The type comes from the callback path, and matching ignores case, as the upper-case
        /// cancel row shows; a URL on the payment server itself is NotResult.
        /// </summary>
        [Theory]
        [InlineData("https://mobilepaymentsapp/success?orderKey=CP1&paymentStatus=AUTHORISED", WorldpayResultUrlType.Success)]
        [InlineData("https://mobilepaymentsapp/pending?orderKey=CP1", WorldpayResultUrlType.Pending)]
        [InlineData("HTTPS://MOBILEPAYMENTSAPP/CANCEL", WorldpayResultUrlType.Cancelled)]
        [InlineData("https://mobilepaymentsapp/failure?orderKey=CP1&paymentStatus=REFUSED", WorldpayResultUrlType.Failed)]
        [InlineData("https://mobilepaymentsapp/error", WorldpayResultUrlType.Error)]
        [InlineData("http://127.0.0.1:5080/worldpay/payment/CP1/pay", WorldpayResultUrlType.NotResult)]
        public void ResultUrl_IsRecognisedByItsCallbackAddress(string url, WorldpayResultUrlType expected)
        {
            Assert.Equal(expected, new WorldpayUrlHelper().GetWorldpayResultUrlType(url));
        }

        /// <summary>
        /// Answers the completion handlers' modal pages from a script and records what they showed.
        /// </summary>
        private class ScriptedPaymentFlow : IPaymentFlow
        {
            public ScriptedPaymentFlow(PaymentModel paymentModel) => PaymentModel = paymentModel;

            /// <summary>
            /// One answer is consumed for each modal page, in order, and an empty queue makes
            /// Dequeue throw.
            /// </summary>
            public Queue<bool> ModalAnswers { get; } = new Queue<bool>();
            public List<string> Steps { get; } = new List<string>();
            public AppState AppState { get; } = new AppState();
            public PaymentModel PaymentModel { get; }

            public Task<bool> DisplayUnderOverPaymentAsModalAsync() => Answer("clause");
            public Task<bool> DisplayRecordWalletPageAsModalAsync() => Answer("wallet");
            public void CompleteFlow() => Steps.Add("complete");

            private Task<bool> Answer(string step)
            {
                Steps.Add(step);
                return Task.FromResult(ModalAnswers.Dequeue());
            }

            /// <summary>
            /// Members the completion chain is not expected to call throw NotSupportedException, so
            /// a test fails if the chain reaches any of them.
            /// </summary>
            public Task StartOrResumePaymentFlowAsync(string dataId, Action onComplete) => throw new NotSupportedException();
            public Task DisplayCashPaymentPageAsync() => throw new NotSupportedException();
            public Task DisplayCardSelectionPageAsync() => throw new NotSupportedException();
            public Task DisplayCardPaymentPageAsync(int? previousCardPaymentTokenIdToUse = null) => throw new NotSupportedException();
            public Task DisplayChequePaymentPageAsync() => throw new NotSupportedException();
            public Task DisplayCannotPayPageAsync() => throw new NotSupportedException();
            public Task DisplayCompletePageAsync() => throw new NotSupportedException();
            public Task DisplayErrorPageAsync(Action onComplete) => throw new NotSupportedException();
            public Task DisplayDataProcessingAgreementPage() => throw new NotSupportedException();
            public void SavePaymentModel() => throw new NotSupportedException();
            public void ResetCardPaymentAppState() => throw new NotSupportedException();
            public void CompleteCurrentPageWithResult() => throw new NotSupportedException();
        }
    }
}
