/*
 * Checks that the page factory builds the page registered for a view model, binds the page to that
 * view model, and lays out the definition's templates and buttons. The definition puts a title
 * template into the layout named Header, with a label bound to Title. It also adds one button
 * bound to CompleteStepCommand. The test reads the page's named layouts back to confirm that the
 * step's title and the button's command arrived through binding.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.CommonPages.Pages;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Workflow;
using Xamarin.Forms;
using Xunit;

namespace Elnobex.Tests.Core
{
    [Collection("Core")]
    public class PageFactoryTests
    {
        private readonly CoreApp _core;

        public PageFactoryTests(CoreApp core)
        {
            _core = core;
        }

        [Fact]
        public void GetPageGivesTheRegisteredPageBoundToItsViewModelWithTheDefinitionsTemplatesAndButtons()
        {
            // Declared outside the lambda so the values created inside it can be checked after it
            // returns.
            EmptyPageViewModel viewModel = null;
            Page page = null;
            var definition = new PageDefinition
            {
                Layouts = new List<LayoutDefinition>
                {
                    new LayoutDefinition
                    {
                        // LayoutName must match a named StackLayout on the page; the test later
                        // finds it with FindByName("Header").
                        LayoutName = "Header",
                        Templates = new List<ContentDefinition>
                        {
                            new ContentDefinition
                            {
                                // TemplateId picks the registered template type, and the cast to
                                // TitleTemplate below depends on it.
                                TemplateId = TitleTemplate.Id,
                                Views = new List<ViewDefinition> { new LabelDefinition { ViewName = "Title", TextBindingPath = "Title" } }
                            }
                        }
                    }
                },
                Buttons = new List<ButtonDefinition> { new ButtonDefinition { Text = "Continue", CommandBindingPath = "CompleteStepCommand" } }
            };

            UI.Run(() =>
            {
                // "Delivery notes" is the step title that the label's Title binding path is
                // expected to show.
                viewModel = new EmptyPageViewModel(new Step { Title = "Delivery notes" }, ServiceLocator.Resolve<ViewModelParameter>());
                page = _core.App.PageFactory.GetPage(viewModel, definition);
            });

            var emptyPage = Assert.IsType<EmptyPage>(page);
            Assert.Same(viewModel, emptyPage.BindingContext);
            // The cast fails if Header holds any other view, and Single fails unless exactly one
            // template was added.
            var header = (TitleTemplate)emptyPage.FindByName<StackLayout>("Header").Children.Single();
            Assert.Equal("Delivery notes", header.Title.Text);
            var button = (Button)emptyPage.FindByName<StackLayout>("ButtonLayout").Children.Single();
            Assert.Equal("Continue", button.Text);
            // Same instance, so the button's command binding resolved to the view model's own
            // command property.
            Assert.Same(viewModel.CompleteStepCommand, button.Command);
        }
    }
}
