/*
 * Supplies one small loader class for each list on the receipt-style summary page. Every loader is
 * paired with a template-building method of the same partial class, and it returns newly built
 * content from that method. The subclasses differ only in which of those methods they call. The
 * shared base class does the building, so adding a list means adding one subclass and its template
 * method.
 */
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.Pages
{
    /// <summary>
    /// The row loaders InitializeComponent gives each list of the summary. Item lists show
    /// quantity, description and price; charge and tax lists show description and price.
    /// </summary>
    public partial class SummaryPageV2
    {
        private abstract class TemplateLoader
        {
            public object[] parentValues;
            public SummaryPageV2 root;

            /// <summary>
            /// A new DataTemplate is built on every call and CreateContent is run on it, so each
            /// call returns a separate view instance.
            /// </summary>
            public object LoadDataTemplate()
            {
                return CreateTemplate().CreateContent();
            }

            /// <summary>
            /// These nested classes have no outer instance to call through, so the
            /// Create...Template methods they use must be static members that SummaryPageV2 can
            /// reach.
            /// </summary>
            protected abstract DataTemplate CreateTemplate();
        }

        private class DeliveredProductsTemplateLoader : TemplateLoader
        {
            protected override DataTemplate CreateTemplate() => CreateDeliveredProductsTemplate();
        }

        private class DeliveredBomItemsTemplateLoader : TemplateLoader
        {
            protected override DataTemplate CreateTemplate() => CreateDeliveredBomItemsTemplate();
        }

        private class CollectedProductsTemplateLoader : TemplateLoader
        {
            protected override DataTemplate CreateTemplate() => CreateCollectedProductsTemplate();
        }

        private class CollectedBomItemsTemplateLoader : TemplateLoader
        {
            protected override DataTemplate CreateTemplate() => CreateCollectedBomItemsTemplate();
        }

        private class AdditionalChargesTemplateLoader : TemplateLoader
        {
            protected override DataTemplate CreateTemplate() => CreateAdditionalChargesTemplate();
        }

        private class TaxOverviewItemsTemplateLoader : TemplateLoader
        {
            protected override DataTemplate CreateTemplate() => CreateTaxOverviewItemsTemplate();
        }
    }
}
