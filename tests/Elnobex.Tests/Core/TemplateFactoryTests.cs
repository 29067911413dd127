/*
 * Checks that the template factory creates the template registered under an id and fills the
 * template's named views from the definition. The Title label gets fixed text. The Body stack
 * layout gets horizontal orientation and two children built from nested definitions: a label bound
 * to Name and a button with fixed text. An unregistered id gives null instead of a template.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer.IoC;
using Xamarin.Forms;
using Xunit;

namespace Elnobex.Tests.Core
{
    [Collection("Core")]
    public class TemplateFactoryTests
    {
        public TemplateFactoryTests(CoreApp core)
        {
        }

        [Fact]
        public void CreateTemplateFillsTheTemplatesNamedViewsWithTheViewsTheDefinitionDescribes()
        {
            var templateFactory = ServiceLocator.Resolve<ITemplateFactory>();
            var definition = new ContentDefinition
            {
                TemplateId = TitleTemplate.Id,
                Views = new List<ViewDefinition>
                {
                    new LabelDefinition { ViewName = "Title", Text = "Bay" },
                    new StackLayoutDefinition
                    {
                        ViewName = "Body",
                        Orientation = StackOrientation.Horizontal,
                        ViewDefinitions = new List<ViewDefinition>
                        {
                            new LabelDefinition { TextBindingPath = "Name" },
                            new ButtonDefinition { Text = "Open", CommandBindingPath = "OpenCommand" }
                        }
                    }
                }
            };

            var template = (TitleTemplate)templateFactory.CreateTemplate(definition);
            // An anonymous object is enough for the Name binding path, and setting it after
            // creation shows that the label's binding is live.
            template.BindingContext = new { Name = "Bay 4" };

            Assert.Equal("Bay", template.Title.Text);
            Assert.Equal(StackOrientation.Horizontal, template.Body.Orientation);
            // Children keep the order of ViewDefinitions: index 0 is the bound label and index 1
            // is the button.
            Assert.Equal("Bay 4", ((Label)template.Body.Children[0]).Text);
            Assert.Equal("Open", ((Button)template.Body.Children[1]).Text);
            Assert.Equal(2, template.Body.Children.Count);
            // No template is registered under this id, so CreateTemplate returns null rather than
            // throwing.
            Assert.Null(templateFactory.CreateTemplate(new ContentDefinition { TemplateId = "NotRegistered" }));
        }
    }
}
