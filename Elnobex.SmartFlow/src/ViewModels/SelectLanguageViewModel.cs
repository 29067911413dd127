/*
 * Lists the locales the localisation service supports; tapping one switches the app to that locale
 * and starts the workflow.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.SmartFlow.Helpers;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class SelectLanguageViewModel : StepViewModelBase
    {
        private readonly IWorkflowStartup _workflowStartup;
        private readonly ILocalisation _localisation;
        
        public SelectLanguageViewModel(Step step, ViewModelParameter parms, IWorkflowStartup workflowStartup, ILocalisation localisation) : base(step, parms)
        {
            _workflowStartup = workflowStartup;
            _localisation = localisation;

            Title = Strings.Language;
            Languages = new ObservableCollection<LocaleInfo>(_localisation.SupportedLocales);
            RowTappedCommand = new Command<LocaleInfo>(row => ExecuteRowTappedCommand(row));
        }

        public ObservableCollection<LocaleInfo> Languages { get; set; }

        public ICommand RowTappedCommand { get; }

        /// <summary>
        /// The row's Name must be a culture name that CultureInfo accepts, such as "fr-FR", or the
        /// constructor throws CultureNotFoundException. The locale is applied before the workflow
        /// is started.
        /// </summary>
        private void ExecuteRowTappedCommand(LocaleInfo language)
        {
            var locale = new System.Globalization.CultureInfo(language.Name);
            _localisation.SetLocale(locale);
            _workflowStartup.Start();
        }
    }
}
