/*
 * Builds a Xamarin.Forms Entry from plain settings. ToView creates the Entry, fills it through
 * ApplyDefinitionToView and only then calls the callback. ApplyDefinitionToView runs the base
 * settings first, then text, keyboard, input behaviours and placeholder. GetKeyboard translates
 * the local KeyboardType choice into a Xamarin.Forms keyboard.
 */
using System;
using System.Globalization;
using Elnobex.Mobile.Core.Behaviours;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    /// <inheritdoc />
    public class EntryDefinition : ViewDefinition
    {
        /// <summary>
        /// Mirrors the Xamarin.Forms keyboard kinds so a definition can name one without holding a
        /// Keyboard object; GetKeyboard does the mapping.
        /// </summary>
        public enum KeyboardType
        {
            Default,
            Plain,
            Chat,
            Email,
            Numeric,
            Telephone,
            Text,
            Url
        }

        /// <summary>
        /// Gets or sets the type of the keyboard.
        /// </summary>
        public KeyboardType Keyboard { get; set; }

        /// <summary>
        /// Gets or sets the maximum length.
        /// </summary>
        public int MaxLength
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use decimals].
        /// </summary>
        public bool UseDecimal { get; set; }
        /// <summary>
        /// Gets or sets the decimal place.
        /// </summary>
        public int DecimalPlace { get; set; }

        /// <summary>
        /// Gets or sets the place holder.
        /// </summary>
        public string PlaceHolder { get; set; }
        /// <summary>
        /// Gets or sets the place holder binding path.
        /// </summary>
        public string PlaceHolderBindingPath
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
            var view = new Entry();
            ApplyDefinitionToView(view, onCreatedCallback);

            // Runs after ApplyDefinitionToView, so the callback receives an entry whose text,
            // behaviours and placeholder are already set.
            onCreatedCallback?.Invoke(this, view);

            return view;
        }

        /// <inheritdoc />
        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);
            // The cast throws if the view is not an Entry.
            var entry = (Entry) view;

            // A binding path takes precedence over literal Text; if both are empty the entry's
            // existing text is left as it is.
            if (!string.IsNullOrEmpty(TextBindingPath))
            {
                entry.SetBinding(Entry.TextProperty, TextBindingPath);
            }
            else if (!string.IsNullOrEmpty(Text))
            {
                entry.Text = Text;
            }

            entry.Keyboard = GetKeyboard();
            // The two behaviours never both apply: with UseDecimal true no max-length behaviour is
            // added, and the mask needs DecimalPlace and MaxLength both above zero. For example,
            // UseDecimal true, DecimalPlace 0 and MaxLength 10 adds neither, so there is no length
            // limit. Each call adds new behaviour instances to the entry.
            if (MaxLength > 0 && !UseDecimal)
            {
                var maxLengthValidator = new EntryMaxLengthBehaviour{ MaxLength = MaxLength };
                entry.Behaviors.Add(maxLengthValidator);
            }

            if (UseDecimal && DecimalPlace > 0 && MaxLength > 0)
            {
                var stringMaskBehaviour = new StringMaskBehaviour{ UseDecimal = UseDecimal, DecimalPlace = DecimalPlace, MaxLength = MaxLength };
                entry.Behaviors.Add(stringMaskBehaviour);
            }

            // As with text, a placeholder binding path wins over the literal PlaceHolder.
            if (!string.IsNullOrEmpty(PlaceHolderBindingPath))
            {
                entry.SetBinding(Entry.PlaceholderProperty, PlaceHolderBindingPath);
            }
            else if (!string.IsNullOrEmpty(PlaceHolder))
            {
                entry.Placeholder = PlaceHolder;
            }
            // Any colour other than Color.Default wins. Otherwise a path starting with "Color."
            // (case-sensitive) is parsed as a literal colour, so "Color.Red" sets red directly.
            // Any other path becomes a binding.
            if (PlaceHolderColor != Color.Default)
            {
                entry.PlaceholderColor = PlaceHolderColor;
            }
            else if (!string.IsNullOrEmpty(PlaceHolderColorBindingPath))
            {
                if (PlaceHolderColorBindingPath.StartsWith("Color.", false, CultureInfo.InvariantCulture))
                {
                    var converter = new ColorTypeConverter();
                    entry.PlaceholderColor = (Color) converter.ConvertFromInvariantString(PlaceHolderColorBindingPath);
                }
                else
                {
                    entry.SetBinding(Entry.PlaceholderColorProperty, PlaceHolderColorBindingPath);
                }
            }
        }

        /// <summary>
        /// Any value without its own case, including Default, yields Keyboard.Default.
        /// </summary>
        private Keyboard GetKeyboard()
        {
            switch (Keyboard)
            {
                case KeyboardType.Plain: return Xamarin.Forms.Keyboard.Plain;
                case KeyboardType.Chat: return Xamarin.Forms.Keyboard.Chat;
                case KeyboardType.Email: return Xamarin.Forms.Keyboard.Email;
                case KeyboardType.Numeric: return Xamarin.Forms.Keyboard.Numeric;
                case KeyboardType.Telephone: return Xamarin.Forms.Keyboard.Telephone;
                case KeyboardType.Text: return Xamarin.Forms.Keyboard.Text;
                case KeyboardType.Url: return Xamarin.Forms.Keyboard.Url;
                default: return Xamarin.Forms.Keyboard.Default;
            }
        }
    }
}
