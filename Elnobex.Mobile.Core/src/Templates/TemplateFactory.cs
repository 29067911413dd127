/*
 * Maps template ids to ContentView types and builds configured templates from them. An id must be
 * registered with RegisterTemplate before CreateTemplate can use it. CreateTemplate creates an
 * instance of the registered type. Then, for each view definition, it finds the element the
 * definition names inside the template and applies the definition's settings to that element.
 * Missing ids and missing named elements are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using Elnobex.Mobile.Logging;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class TemplateFactory : ITemplateFactory
    {
        private readonly ILogger _logger;
        private readonly Dictionary<string, Type> _registry;

        public TemplateFactory(ILogger logger)
        {
            _logger = logger;
            _registry = new Dictionary<string, Type>();
        }

        public void RegisterTemplate<T>(string templateId) where T : ContentView
        {
            var type = typeof(T);
            _logger.LogMessage(LogLevel.Information, $"RegisterTemplate Id={templateId} Type={type.Name}");

            // The registration message is logged before this check, so a duplicate produces two
            // log entries: the registration and the error that is thrown. The first registration
            // stays in place.
            if (_registry.ContainsKey(templateId))
            {
                var ex = new InvalidOperationException($"Template id {templateId} is already registered");
                _logger.LogException(LogLevel.Error, ex);
                throw ex;
            }

            _registry.Add(templateId, type);
        }

        public View CreateTemplate(ContentDefinition definition)
        {
            _logger.LogMessage(LogLevel.Information, $"Creating template with id {definition.TemplateId}");

            var contentView = GetTemplateView(definition);

            // An unregistered id yields null, and a null Views list returns the bare template.
            if (contentView != null && definition.Views != null)
            {
                foreach (var viewDefinition in definition.Views)
                {
                    SetupView(contentView, viewDefinition);
                }
            }

            return contentView;
        }

        private ContentView GetTemplateView(ContentDefinition definition)
        {
            if (!_registry.ContainsKey(definition.TemplateId))
            {
                _logger.LogMessage(LogLevel.Error, $"Template Id {definition.TemplateId} not registered.");
                return null;
            }

            // The registered type needs a public parameterless constructor.
            return (ContentView)Activator.CreateInstance(_registry[definition.TemplateId]);
        }

        private void SetupView(ContentView contentView, ViewDefinition viewDefinition)
        {
            // ToView builds a throwaway view that serves only to name its type in the not-found
            // message; it is never added to the template. The definition is then applied to the
            // existing named element, so that element must have the type the definition's
            // ApplyDefinitionToView expects.
            var viewForBinding = GetViewForBinding(viewDefinition.ToView(), contentView, viewDefinition.ViewName);

            if (viewForBinding != null)
            {
                viewDefinition.ApplyDefinitionToView(viewForBinding);
            }
        }

        private T GetViewForBinding<T>(T sampleView, ContentView contentView, string name) where T : View
        {
            // A definition without a ViewName is skipped, and nothing is logged.
            if (name == null)
            {
                return null;
            }

            var foundView = contentView.FindByName<T>(name);

            if (foundView is null)
            {
                _logger.LogMessage(LogLevel.Error, $"{sampleView.GetType().Name} {name} not found.");
            }

            return foundView;
        }
    }
}
