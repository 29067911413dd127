/*
 * Routing effect whose attached properties carry a tap command, a long-tap command and a parameter
 * for each onto any view. The static getters read those properties from a view; the binding-path
 * setters bind a command property to a path on an explicitly given source object.
 */
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Effects
{
    /// <summary>
    /// This effect is attached to buttons and non-button views to register for OnTap and 
    /// OnLongTap events.
    /// </summary>
    public class TapEffect : RoutingEffect
    {
        /// <summary>
        /// The effect is resolved by this group-qualified name, so a platform effect must be
        /// exported under the same name.
        /// </summary>
        public TapEffect() : base("Effects.TapEffect")
        {
        }

        /// <summary>
        /// Each attached property defaults to null, so an unset command reads back as null from its
        /// getter.
        /// </summary>
        public static readonly BindableProperty LongTapCommandProperty =
            BindableProperty.CreateAttached("LongTapCommand", typeof(System.Windows.Input.ICommand), typeof(TapEffect), default(System.Windows.Input.ICommand));

        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.CreateAttached("TapCommand", typeof(System.Windows.Input.ICommand), typeof(TapEffect), default(System.Windows.Input.ICommand));

        public static readonly BindableProperty LongTapCommandParameterProperty =
            BindableProperty.CreateAttached("LongTapCommandParameter", typeof(object), typeof(TapEffect), default(object));

        public static readonly BindableProperty TapCommandParameterProperty =
            BindableProperty.CreateAttached("TapCommandParameter", typeof(object), typeof(TapEffect), default(object));

        public static System.Windows.Input.ICommand GetLongTapCommand(BindableObject view)
        {
            return (System.Windows.Input.ICommand)view.GetValue(LongTapCommandProperty);
        }

        public static void SetLongTapCommandBindingPath(BindableObject view, string bindingPath, object bindingContext)
        {
            // The bindingContext argument becomes the Binding's Source, so the path is resolved
            // against that object rather than the view's own BindingContext.
            view.SetBinding(LongTapCommandProperty, new Binding(bindingPath, BindingMode.Default, null, null, null, bindingContext));
        }

        public static System.Windows.Input.ICommand GetTapCommand(BindableObject view)
        {
            return (System.Windows.Input.ICommand)view.GetValue(TapCommandProperty);
        }

        public static void SetTapCommandBindingPath(BindableObject view, string bindingPath, object bindingContext)
        {
            // Same as the long-tap variant: the path is evaluated on the supplied source object,
            // and the resulting value must be an ICommand for the getter's cast to succeed.
            view.SetBinding(TapCommandProperty, new Binding(bindingPath, BindingMode.Default, null, null, null, bindingContext));
        }

        public static object GetLongTapCommandParameter(BindableObject view)
        {
            return view.GetValue(LongTapCommandParameterProperty);
        }

        public static void SetLongTapCommandParameter(BindableObject view, object value)
        {
            view.SetBinding(LongTapCommandParameterProperty, ".", BindingMode.Default, null);
        }

        public static object GetTapCommandParameter(BindableObject view)
        {
            return view.GetValue(TapCommandParameterProperty);
        }

        public static void SetTapCommandParameter(BindableObject view, object value)
        {
            view.SetBinding(TapCommandParameterProperty, ".", BindingMode.Default, null);
        }
    }
}
