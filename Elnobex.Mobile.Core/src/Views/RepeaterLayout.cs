/*
 * Exposes ItemsSource and ItemTemplate as bindable properties of the layout itself and forwards
 * every change to the attached BindableLayout properties, which build one child per item from the
 * template.
 */
using System.Collections;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Views
{
    /// <summary>
    /// A stack layout with one child made from ItemTemplate for each item of ItemsSource.
    /// </summary>
    public class RepeaterLayout : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterLayout),
            propertyChanged: (bindable, oldValue, newValue) => BindableLayout.SetItemsSource(bindable, (IEnumerable)newValue));

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterLayout),
            propertyChanged: (bindable, oldValue, newValue) => BindableLayout.SetItemTemplate(bindable, (DataTemplate)newValue));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }
    }
}
