/*
 * Lets a grid act as a button. It has bindable Command and CommandParameter properties, and the
 * constructor adds a tap recognizer whose own command and parameter are bound to them, so setting
 * either property on the grid changes what a tap does.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.UI
{
    /// <summary>
    /// A grid that runs its command when tapped, so a group of views can act as one button.
    /// </summary>
    public class EnhancedGrid : Grid
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EnhancedGrid));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EnhancedGrid));

        public EnhancedGrid()
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            // The grid itself is the binding source, not its BindingContext, so the recognizer
            // follows the grid's own properties whatever context the grid inherits.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(nameof(CommandParameter), source: this));
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }
    }
}
