using System;
using System.Globalization;
using Elnobex.Mobile.Core.Behaviours;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    /// <inheritdoc />
    public class EditorDefinition : ViewDefinition
    {
        /// <summary>
        /// Gets or sets the text color binding path.
        /// </summary>
        public string TextColorBindingPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        public Color TextColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the background color binding path.
        /// </summary>
        public string BackgroundColorBindingPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public Color BackgroundColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the font attributes.
        /// </summary>
        public FontAttributes FontAttributes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the auto size.
        /// </summary>
        public EditorAutoSizeOption AutoSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        public double FontSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        public string FontFamily
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the maximum length.
        /// </summary>
        public int MaxLength
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is spell check enabled.
        /// </summary>
        public bool IsSpellCheckEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the place holder.
        /// </summary>
        public string PlaceHolder
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color of the place holder.
        /// </summary>
        public Color PlaceHolderColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the color of the place holder binding.
        /// </summary>
        public string PlaceHolderColorBindingPath
        {
            get;
            set;
        }

        /// <inheritdoc />
        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            // The editor is fully configured before the callback runs, so the callback sees final
            // values and can override any of them.
            var view = new Editor();
            ApplyDefinitionToView(view, onCreatedCallback);

            onCreatedCallback?.Invoke(this, view);

            return view;
        }

        /// <inheritdoc />
        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            // Base properties are applied first; every setting below overwrites whatever the base
            // set on the same property.
            base.ApplyDefinitionToView(view, onCreatedCallback);
            var editor = (Editor) view;

            SetEditorText(editor);
            ApplyTextColour(editor);
            ApplyBackgroundColour(editor);

            // Zero means unset and leaves the platform font size; Math.Abs lets a negative value
            // through to the editor.
            if (Math.Abs(FontSize) > 0)
            {
                editor.FontSize = FontSize;
            }

            if (!string.IsNullOrEmpty(FontFamily))
            {
                editor.FontFamily = FontFamily;
            }

            if (FontAttributes != FontAttributes.None)
            {
                editor.FontAttributes = FontAttributes;
            }

            if (!string.IsNullOrEmpty(PlaceHolder))
            {
                editor.Placeholder = PlaceHolder;
            }

            ApplyPlaceHolderColour(editor);

            // An unset or non-positive MaxLength becomes 255, so an editor built here is never
            // unlimited.
            editor.MaxLength = MaxLength > 0 ? MaxLength : 255;
            // AutoSize and spell check are always copied, so their enum and bool defaults replace
            // the editor's own defaults.
            editor.AutoSize = AutoSize;
            editor.IsSpellCheckEnabled = IsSpellCheckEnabled;
        }

        private void SetEditorText(Editor editor)
        {
            // A binding path takes precedence over literal Text; Text is assigned even when null
            // or empty, clearing the editor.
            if (!string.IsNullOrEmpty(TextBindingPath))
            {
                editor.SetBinding(Editor.TextProperty, TextBindingPath);
            }
            else
            {
                editor.Text = Text;
            }
        }

        private void ApplyTextColour(Editor editor)
        {
            // A literal colour other than Color.Default wins over the binding path, so the path is
            // only read when no colour is set.
            if (TextColor != Color.Default)
            {
                editor.TextColor = TextColor;
            }
            else if (!string.IsNullOrEmpty(TextColorBindingPath))
            {
                // A path starting "Color." is parsed once as a colour name, such as "Color.Red",
                // instead of being bound. The prefix check is case-sensitive, so "color.Red"
                // becomes a binding path.
                if (TextColorBindingPath.StartsWith("Color.", false, CultureInfo.InvariantCulture))
                {
                    var converter = new ColorTypeConverter();
                    editor.TextColor = (Color) converter.ConvertFromInvariantString(TextColorBindingPath);
                }
                else
                {
                    editor.SetBinding(Editor.TextColorProperty, TextColorBindingPath);
                }
            }
        }

        /// <summary>
        /// Same precedence as the text colour: literal colour, then a "Color." constant, then a
        /// binding.
        /// </summary>
        private void ApplyBackgroundColour(Editor editor)
        {
            if (BackgroundColor != Color.Default)
            {
                editor.BackgroundColor = BackgroundColor;
            }
            else if (!string.IsNullOrEmpty(BackgroundColorBindingPath))
            {
                if (BackgroundColorBindingPath.StartsWith("Color.", false, CultureInfo.InvariantCulture))
                {
                    var converter = new ColorTypeConverter();
                    editor.BackgroundColor = (Color) converter.ConvertFromInvariantString(BackgroundColorBindingPath);
                }
                else
                {
                    editor.SetBinding(VisualElement.BackgroundColorProperty, BackgroundColorBindingPath);
                }
            }
        }

        /// <summary>
        /// Same precedence as the text colour, applied to the placeholder colour.
        /// </summary>
        private void ApplyPlaceHolderColour(Editor editor)
        {
            if (PlaceHolderColor != Color.Default)
            {
                editor.PlaceholderColor = PlaceHolderColor;
            }
            else if (!string.IsNullOrEmpty(PlaceHolderColorBindingPath))
            {
                if (PlaceHolderColorBindingPath.StartsWith("Color.", false, CultureInfo.InvariantCulture))
                {
                    var converter = new ColorTypeConverter();
                    editor.PlaceholderColor = (Color) converter.ConvertFromInvariantString(PlaceHolderColorBindingPath);
                }
                else
                {
                    editor.SetBinding(Editor.PlaceholderColorProperty, PlaceHolderColorBindingPath);
                }
            }
        }
    }
}
