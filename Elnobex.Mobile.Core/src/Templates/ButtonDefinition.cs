using System;
using Elnobex.Mobile.Core.UI;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    /// <summary>
    /// Describes a button. A text binding path wins over the fixed Text, and the command is bound
    /// from CommandBindingPath with the fixed CommandParameter.
    /// </summary>
    public class ButtonDefinition : ViewDefinition
    {
        public string CommandBindingPath { get; set; }

        public string CommandParameter { get; set; }

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var button = new EnhancedButton();

            ApplyDefinitionToView(button, onCreatedCallback);

            onCreatedCallback?.Invoke(this, button);

            return button;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);

            var button = (Button)view;

            if (!SetBinding(button, Button.TextProperty, TextBindingPath))
            {
                button.Text = Text;
            }

            SetBinding(button, Button.CommandProperty, CommandBindingPath);

            if (CommandParameter != null)
            {
                button.CommandParameter = CommandParameter;
            }
        }
    }
}
