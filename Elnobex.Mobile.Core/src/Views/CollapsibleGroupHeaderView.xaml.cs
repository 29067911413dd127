/*
 * Shows a bindable title as a group header and, when the whole view is tapped, runs a bound
 * command to toggle the group. The constructor attaches the tap recognizer, which forwards to that
 * command. The alignment property pushes each new value straight into the label declared in the
 * XAML.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollapsibleGroupHeaderView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            nameof(Title),
            typeof(string),
            typeof(CollapsibleGroupHeaderView),
            string.Empty,
            BindingMode.OneWay);

        public static readonly BindableProperty OnToggleExpandCollapseCommandProperty = BindableProperty.Create(
            nameof(OnToggleExpandCollapseCommand),
            typeof(ICommand),
            typeof(CollapsibleGroupHeaderView),
            default(ICommand),
            BindingMode.OneWay);

        /// <summary>
        /// The change callback runs only when the value actually changes, so the label keeps its
        /// own XAML alignment until a value other than Start is set.
        /// </summary>
        public static readonly BindableProperty TextAlignmentProperty = BindableProperty.Create(
            nameof(TextAlignment),
            typeof(TextAlignment),
            typeof(CollapsibleGroupHeaderView),
            TextAlignment.Start,
            BindingMode.TwoWay,
            propertyChanged: OnTextAlignmentChanged);

        public CollapsibleGroupHeaderView()
        {
            // Must run first so that CollapsibleGroupHeaderLabel exists before the alignment
            // callback can reach it.
            InitializeComponent();
            // The recognizer is on the whole view, so a tap anywhere on the header counts, not
            // just on the label.
            GestureRecognizers.Add(new TapGestureRecognizer
                                   {
                                       Command = new Command(OnTapCommand)
                                   });
        }

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public ICommand OnToggleExpandCollapseCommand
        {
            get => (ICommand) GetValue(OnToggleExpandCollapseCommandProperty);
            set => SetValue(OnToggleExpandCollapseCommandProperty, value);
        }

        public TextAlignment TextAlignment
        {
            get => (TextAlignment) GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }

        private static void OnTextAlignmentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CollapsibleGroupHeaderView) bindable).CollapsibleGroupHeaderLabel.HorizontalTextAlignment = (TextAlignment) newValue;
        }

        private void OnTapCommand()
        {
            // The command is read once into a local, so the null check, CanExecute and Execute all
            // use the same instance; with no command bound, a tap does nothing.
            var expandCollapseCommand = OnToggleExpandCollapseCommand;
            if (expandCollapseCommand != null && expandCollapseCommand.CanExecute(null))
            {
                expandCollapseCommand.Execute(null);
            }
        }
    }
}
