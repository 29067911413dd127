/*
 * Maps view-model types to page types and builds pages from a view-model instance. Each view-model
 * type is registered once. GetPage then instantiates the mapped page and applies the optional page
 * definition's templates and buttons through the injected inserters. It may add a notification
 * toolbar item and finally sets the view model as the page's binding context. Template
 * registration is passed straight through to the template factory.
 */
using System;
using System.Collections.Generic;
using Elnobex.Mobile.Core.Notifications;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.Logging;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core
{
    using Templates;

    public class PageFactory : IPageFactory
    {
        /// <summary>
        /// Keyed by view-model type with the page type as value, so there is one page type per
        /// view-model type.
        /// </summary>
        private readonly Dictionary<Type, Type> _registry;
        private readonly ILogger _logger;
        private readonly INotificationService _notificationService;
        private readonly ITemplateFactory _templateFactory;
        private readonly ITemplateInserter _templateInserter;
        private readonly IButtonInserter _buttonInserter;

        public PageFactory(ILogger logger, INotificationService notificationService, ITemplateFactory templateFactory, ITemplateInserter templateInserter, IButtonInserter buttonInserter)
        {
            _logger = logger;
            _notificationService = notificationService;
            _templateInserter = templateInserter;
            _templateFactory = templateFactory;
            _buttonInserter = buttonInserter;
            _registry = new Dictionary<Type, Type>();
        }

        public void RegisterView<TVm, TV>()
            where TVm : ViewModelBase
            where TV : Page
        {
            var vmType = typeof(TVm);
            var viewType = typeof(TV);
            _logger.LogMessage(LogLevel.Debug,
                "RegisterView<TVm,TV> TVm=" + vmType.Name + ", TV=" + viewType.Name);
            // A second registration for the same view-model type is logged and throws, rather than
            // replacing the first mapping.
            if (_registry.ContainsKey(vmType))
            {
                var ex = new InvalidOperationException("GetPage<T> ViewModelType is already registered. " + vmType.Name);
                _logger.LogException(LogLevel.Error, ex);
                throw ex;
            }
            _registry.Add(vmType, viewType);
        }

        public void RegisterTemplate<T>(string templateId) where T : ContentView
        {
            _templateFactory.RegisterTemplate<T>(templateId);
        }

        public Page GetPage<T>(T viewModel) where T : ViewModelBase
        {
            return GetPage(viewModel, null);
        }

        public Page GetPage<T>(T viewModel, PageDefinition pageDefinition) where T : ViewModelBase
        {
            // The runtime type is used, not T, so a view model passed as a base type still finds
            // the page registered for its concrete type.
            var vmType = viewModel.GetType();
            _logger.LogMessage(LogLevel.Debug,
                "GetPage<T> viewModel=" + vmType.Name);
            if (!_registry.ContainsKey(vmType))
            {
                var ex = new InvalidOperationException("GetPage<T> ViewModelType not registered. " + vmType.Name);
                _logger.LogException(LogLevel.Error, ex);
                throw ex;
            }
            // Activator.CreateInstance needs a public parameterless constructor on the registered
            // page type, and the cast fails if that type is not a Page.
            var page = (Page)Activator.CreateInstance(_registry[vmType]);
            // This is assigned even when null, so a reused view model drops any definition left
            // from an earlier GetPage call.
            viewModel.PageDefinition = pageDefinition;
            if (pageDefinition != null)
            {
                InsertTemplates(page, pageDefinition.Layouts);
                InsertButtons(page, pageDefinition.Buttons, pageDefinition.ButtonsVerticalLayoutOptions);
            }

            AddNotificationAlert(page);
            page.BindingContext = viewModel;
            return page;
        }

        private void AddNotificationAlert(Page page)
        {
            // No toolbar item is added until the notification service reports itself initialised
            // and at least one notification exists.
            if (_notificationService.Initialized)
            {
                if (_notificationService.CheckNotificationsExist())
                {
                    _notificationService.AddNotificationToolbarItem(page);
                }
            }
        }

        private void InsertTemplates(Page page, List<LayoutDefinition> layoutDefinitions)
        {
            _templateInserter.InsertTemplates(page, layoutDefinitions);
        }

        private void InsertButtons(Page page, List<ButtonDefinition> buttons, LayoutOptions buttonsVerticalLayoutOptions)
        {
            _buttonInserter.InsertButtons(page, buttons, buttonsVerticalLayoutOptions);
        }
    }
}
