/*
 * Fills named layouts on a page or content view with views built from template definitions. Each
 * LayoutDefinition names a layout by its x:Name and lists templates. The factory builds one view
 * per template, an optional visibility binding is attached, and the view is appended to the
 * layout's children in list order. A missing layout is logged and a null template is skipped, so
 * one bad definition does not stop the rest.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Logging;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class TemplateInserter : ITemplateInserter
    {
        private readonly ILogger _logger;

        private readonly ITemplateFactory _templateFactory;

        public TemplateInserter(ILogger logger, ITemplateFactory templateFactory)
        {
            _logger = logger;
            _templateFactory = templateFactory;
        }

        public void InsertTemplates(Page page, List<LayoutDefinition> layoutDefinitions)
        {
            // A null or empty list does nothing. Each definition is handled on its own, so a
            // missing layout only skips its own templates.
            if (layoutDefinitions == null || !layoutDefinitions.Any())
            {
                return;
            }

            foreach (var layoutDefinition in layoutDefinitions)
            {
                InsertTemplates(page, layoutDefinition);
            }
        }

        public void InsertTemplates(Page page, LayoutDefinition layoutDefinition)
        {
            _logger.LogMessage(LogLevel.Debug, $"Inserting templates in layout {layoutDefinition.LayoutName} on page {page.GetType().Name}");

            // The layout is looked up by its x:Name. When it is absent the lookup yields null,
            // which is logged as an error, and no templates are inserted for that layout.
            var layout = page.FindByName<Layout<View>>(layoutDefinition.LayoutName);
            if (layout == null)
            {
                _logger.LogMessage(LogLevel.Error, $"Layout {layoutDefinition.LayoutName} was not found.");
                return;
            }

            InsertTemplatesIntoLayout(layoutDefinition.Templates, layout);
        }

        public void InsertTemplates(ContentView contentView, List<LayoutDefinition> layoutDefinitions)
        {
            if (layoutDefinitions == null || !layoutDefinitions.Any())
            {
                return;
            }

            foreach (var layoutDefinition in layoutDefinitions)
            {
                InsertTemplates(contentView, layoutDefinition);
            }
        }

        public void InsertTemplates(ContentView contentView, LayoutDefinition layoutDefinition)
        {
            _logger.LogMessage(LogLevel.Debug, $"Inserting templates in layout {layoutDefinition.LayoutName} on contentView {contentView.GetType().Name}");

            var layout = contentView.FindByName<Layout<View>>(layoutDefinition.LayoutName);
            if (layout == null)
            {
                _logger.LogMessage(LogLevel.Error, $"Layout {layoutDefinition.LayoutName} was not found.");
                return;
            }

            InsertTemplatesIntoLayout(layoutDefinition.Templates, layout);
        }

        private void InsertTemplatesIntoLayout(IEnumerable<ContentDefinition> templates, IViewContainer<View> layout)
        {
            foreach (var templateDefinition in templates)
            {
                InsertTemplateIntoLayout(templateDefinition, layout);
            }
        }

        private void InsertTemplateIntoLayout(ContentDefinition templateDefinition, IViewContainer<View> layout)
        {
            var template = _templateFactory.CreateTemplate(templateDefinition);
            // A null template is dropped without logging. Built views get their visibility binding
            // before being appended after any children already in the layout.
            if (template != null)
            {
                SetVisibleBinding(templateDefinition, template);

                layout.Children.Add(template);
            }
        }

        private void SetVisibleBinding(ContentDefinition templateDefinition, View templateView)
        {
            if (!string.IsNullOrWhiteSpace(templateDefinition.IsVisibleBindingPath))
            {
                IValueConverter converter = null;
                if (!string.IsNullOrWhiteSpace(templateDefinition.IsVisibleConverter))
                {
                    // The converter is found by class name in Elnobex.Mobile.Core.Converters, so a
                    // value X resolves to Elnobex.Mobile.Core.Converters.X. Without an assembly
                    // name, Type.GetType searches only the calling assembly and the core library.
                    // An unknown name, or a type that is not an IValueConverter, leaves the
                    // binding without a converter.
                    var convertorType = System.Type.GetType($"Elnobex.Mobile.Core.Converters.{templateDefinition.IsVisibleConverter}");
                    converter = convertorType != null ? System.Activator.CreateInstance(convertorType) as IValueConverter : null;
                }

                templateView.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, templateDefinition.IsVisibleBindingPath, BindingMode.Default, converter);
            }
        }
    }
}
