using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Logging;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    /// <summary>
    /// Builds buttons from their definitions and appends them to the page's layout named
    /// ButtonLayout. A page without that layout is logged as an error and gets no buttons.
    /// </summary>
    public class ButtonInserter : IButtonInserter
    {
        private const string ButtonLayoutName = "ButtonLayout";

        private readonly ILogger _logger;

        public ButtonInserter(ILogger logger)
        {
            _logger = logger;
        }

        public void InsertButtons(Page page, IEnumerable<ButtonDefinition> definitions, LayoutOptions buttonsVerticalLayoutOptions)
        {
            if (definitions == null || !definitions.Any())
            {
                return;
            }

            var layout = page.FindByName<Layout<View>>(ButtonLayoutName);
            if (layout == null)
            {
                _logger.LogMessage(LogLevel.Error, $"Layout {ButtonLayoutName} was not found on page {page.GetType().Name}.");
                return;
            }

            // Start is treated as "not set", as in ViewDefinition, so the layout keeps its own
            // placement.
            if (!buttonsVerticalLayoutOptions.Equals(LayoutOptions.Start))
            {
                layout.VerticalOptions = buttonsVerticalLayoutOptions;
            }

            foreach (var definition in definitions)
            {
                layout.Children.Add(definition.ToView());
            }
        }
    }
}
