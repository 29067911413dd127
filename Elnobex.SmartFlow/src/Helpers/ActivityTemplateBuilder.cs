/*
 * Turns an activity's entry method into one or two view definitions appended to a given stack
 * layout, each bound to a property of ActivityResultContainer under the caller's binding-path
 * prefix. With the prefix "DataSource", a text entry binds to "DataSource.Text" and a number entry
 * to "DataSource.Number". Text entry and drop-down both write the Text property, yes/no writes a
 * selected index, and image capture writes the image path.
 */
using Elnobex.Mobile.Core.Templates;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Workflows;
using Plugin.InputKit.Shared.Controls;
using System.Collections.Generic;
using Xamarin.Forms;
using ActivityDefinition = Elnobex.SmartFlow.Data.Tmc.ActivityDefinition;

namespace Elnobex.SmartFlow.Helpers
{
    /// <summary>
    /// Adds the input views for an activity's entry method, binding each to a property under the
    /// given path.
    /// </summary>
    public class ActivityTemplateBuilder : IActivityTemplateBuilder
    {
        /// <summary>
        /// The binding path is a prefix; each created view appends "." and a result container
        /// property name to it.
        /// </summary>
        public void AddEntryMethodViewDefinitions(ActivityDefinition activity, StackLayoutDefinition stackLayoutDefinition, string activityResultBindingPath)
        {
            switch (activity.EntryMethod)
            {
                // The capture view stores the image file path in Image, not the image bytes.
                case EntryMethod.ImageCapture:
                    stackLayoutDefinition.ViewDefinitions.Add(CreateImageCaptureDefinition(activityResultBindingPath));
                    break;
                case EntryMethod.Text:
                    stackLayoutDefinition.ViewDefinitions.Add(CreateTextEntryDefinition(activityResultBindingPath));
                    break;
                case EntryMethod.MultilineTextEntry:
                    stackLayoutDefinition.ViewDefinitions.Add(CreateMultilineTextEntryDefinition(activityResultBindingPath));
                    break;
                case EntryMethod.Number:
                    stackLayoutDefinition.ViewDefinitions.Add(CreateNumberEntryDefinition(activityResultBindingPath));
                    break;
                case EntryMethod.YesNoSelection:
                    stackLayoutDefinition.ViewDefinitions.Add(CreateYesNoSelectionDefinition(activityResultBindingPath));
                    break;
                // Text and number share the view name "Entry", so both views go in the layout and
                // bind to different properties.
                case EntryMethod.TextAndNumber:
                    stackLayoutDefinition.ViewDefinitions.Add(CreateTextEntryDefinition(activityResultBindingPath));
                    stackLayoutDefinition.ViewDefinitions.Add(CreateNumberEntryDefinition(activityResultBindingPath));
                    break;
                case EntryMethod.DropDownList:
                    // DropDownListItems must not be null for drop-down activities; the choice is
                    // stored in the Text property.
                    stackLayoutDefinition.ViewDefinitions.Add(CreateDropDownListDefinition(activityResultBindingPath, activity.DropDownListItems.ToArray()));
                    // Entry methods not listed add no input view.
                    break;
            }
        }

        private ViewDefinition CreateImageCaptureDefinition(string activityResultBindingPath)
        {
            // Uses the same compression quality of 92 as the image capture step configuration.
            return new ImageCaptureDefinition
            {
                ImageCompressionQuality = 92,
                ImagePathBindingPath = $"{activityResultBindingPath}.{nameof(ActivityResultContainer.Image)}"
            };
        }

        private ViewDefinition CreateTextEntryDefinition(string activityResultBindingPath)
        {
            // Text is limited to 255 characters and entered with the text keyboard.
            return new EntryDefinition
            {
                ViewName = "Entry",
                TextBindingPath = $"{activityResultBindingPath}.{nameof(ActivityResultContainer.Text)}",
                MaxLength = 255,
                PlaceHolder = Strings.EnterText,
                Keyboard = EntryDefinition.KeyboardType.Text
            };
        }

        private ViewDefinition CreateNumberEntryDefinition(string activityResultBindingPath)
        {
            // The number is kept as text of at most 6 characters, such as "123456", and is parsed
            // into a decimal only later by ActivityResultBuilder.
            return new EntryDefinition
            {
                ViewName = "Entry",
                TextBindingPath = $"{activityResultBindingPath}.{nameof(ActivityResultContainer.Number)}",
                MaxLength = 6,
                PlaceHolder = Strings.EnterNumber,
                Keyboard = EntryDefinition.KeyboardType.Numeric
            };
        }

        private ViewDefinition CreateMultilineTextEntryDefinition(string activityResultBindingPath)
        {
            // Multiline text goes to MultilineText, a separate property from single-line Text,
            // with the same 255-character limit.
            return new EditorDefinition
            {
                ViewName = "Editor",
                AutomationId = "EditorAutomationId",
                FontSize = 20.0,
                HeightRequest = 200.0,
                PlaceHolder = Strings.EnterText,
                TextBindingPath = $"{activityResultBindingPath}.{nameof(ActivityResultContainer.MultilineText)}",
                MaxLength = 255
            };
        }

        private ViewDefinition CreateYesNoSelectionDefinition(string activityResultBindingPath)
        {
            // Yes is listed first, so index 0 means Yes and 1 means No; two columns put both radio
            // buttons on one row.
            return new SelectionViewDefinition
            {
                Margin = new Thickness(0, 10, 0, 0),
                ItemsSource = new List<string> { Strings.Yes, Strings.No },
                ColumnNumber = 2,
                ColumnSpacing = 10,
                RowSpacing = 10,
                SelectionType = SelectionType.RadioButton,
                SelectedIndexBindingPath = $"{activityResultBindingPath}.{nameof(ActivityResultContainer.YesNoSelectedButtonIndex)}"
            };
        }

        private ViewDefinition CreateDropDownListDefinition(string activityResultBindingPath, string[] items)
        {
            // The chosen item string is written to Text, the same property single-line text entry
            // uses.
            return new PickerDefinition
            {
                Title = Strings.PleaseSelect,
                ItemsSource = items,
                SelectedItemBindingPath = $"{activityResultBindingPath}.{nameof(ActivityResultContainer.Text)}"
            };
        }
    }
}
