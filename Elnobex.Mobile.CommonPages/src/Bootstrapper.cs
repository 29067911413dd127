using Elnobex.Mobile.CommonPages.Pages;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Localisation;

namespace Elnobex.Mobile.CommonPages
{
    /// <summary>
    /// Maps the common step view models to their pages and registers the module's strings under
    /// the "CommonPages" key that its pages look them up by.
    /// </summary>
    public class Bootstrapper : IBootstrapper
    {
        public void RegisterPages(IPageFactory pageFactory)
        {
            pageFactory.RegisterView<EmptyPageViewModel, EmptyPage>();
            pageFactory.RegisterView<TextPageViewModel, TextPage>();
            pageFactory.RegisterView<NotesPageViewModel, NotesPage>();
            pageFactory.RegisterView<QuestionPageViewModel, QuestionPage>();
            pageFactory.RegisterView<PinValidationViewModel, PinValidationPage>();
            pageFactory.RegisterView<BarcodeEntryViewModel, BarcodeEntryPage>();
            pageFactory.RegisterView<BarcodeValidationPageViewModel, BarcodeValidationPage>();
            pageFactory.RegisterView<SignaturePageViewModel, SignaturePage>();
            pageFactory.RegisterView<ImageCaptureViewModel, ImageCapturePage>();
            // Both list view models show on the generic collection page, whose list comes from
            // the step's templates.
            pageFactory.RegisterView<CollectionViewModel, CollectionViewPage>();
            pageFactory.RegisterView<ListViewModel, CollectionViewPage>();
        }

        public void RegisterTemplates(IPageFactory pageFactory)
        {
        }

        public void RegisterResources(ILocalisationRegister register)
        {
            register.RegisterResource("CommonPages", typeof(Resources.Strings));
        }
    }
}
