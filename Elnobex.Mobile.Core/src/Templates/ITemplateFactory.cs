/*
 * Registers ContentView types under template ids and creates a View from a ContentDefinition.
 */
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public interface ITemplateFactory
    {
        void RegisterTemplate<T>(string templateId) where T : ContentView;
        View CreateTemplate(ContentDefinition definition);
    }
}
