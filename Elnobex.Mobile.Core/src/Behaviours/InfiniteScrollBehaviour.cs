/*
 * Runs LoadMoreCommand when a ListView shows its last item, so more rows can be appended. On each
 * ItemAppearing it takes the final entry of ItemsSource, or of the final group when grouping is
 * on, compares it with the appearing item, and executes the command only when the two match and
 * CanExecute(null) is true. The behaviour copies the ListView's BindingContext onto itself so that
 * LoadMoreCommand and IsDisabled can be bound to the list's view model.
 */
using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Behaviours
{
    public class InfiniteScrollBehaviour : Behavior<ListView>
    {
        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create("LoadMoreCommand", typeof(ICommand), typeof(InfiniteScrollBehaviour));
        public static readonly BindableProperty IsDisabledProperty = BindableProperty.Create("IsDisabled", typeof(bool), typeof(InfiniteScrollBehaviour), false);

        public virtual ICommand LoadMoreCommand
        {
            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }

        public bool IsDisabled
        {
            get { return (bool)GetValue(IsDisabledProperty); }
            set { SetValue(IsDisabledProperty, value); }
        }

        public ListView AssociatedObject { get; private set; }

        protected override void OnAttachedTo(ListView bindable)
        {
            if (bindable is null)
            {
                throw new ArgumentNullException(nameof(bindable));
            }

            base.OnAttachedTo(bindable);

            AssociatedObject = bindable;
            bindable.BindingContextChanged += Bindable_BindingContextChanged;
            bindable.ItemAppearing += InfiniteListView_ItemAppearing;
        }

        private void Bindable_BindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Bindings set on the behaviour resolve against this context; a behaviour does not
            // take its element's BindingContext on its own.
            BindingContext = AssociatedObject.BindingContext;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            if (bindable is null)
            {
                throw new ArgumentNullException(nameof(bindable));
            }

            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= Bindable_BindingContextChanged;
            bindable.ItemAppearing -= InfiniteListView_ItemAppearing;
        }

        public void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // While IsDisabled is true every appearing item is ignored and the command never runs.
            if (IsDisabled)
            {
                return;
            }

            IList list;

            // With grouping, ItemsSource is treated as a list of groups, each itself an IList, and
            // only the last item of the last group counts as the end.
            if (((ListView)sender).IsGroupingEnabled)
            {
                IList groupingList = ((IList)AssociatedObject.ItemsSource);
                list = (IList)groupingList[groupingList.Count - 1];
            }
            else
            {
                list = ((IList)AssociatedObject.ItemsSource);
            }

            // A null or empty list has no last item, so nothing is loaded.
            if (list is null || list.Count == 0)
            {
                return;
            }

            // Both checks compare by type and by reference, so an equal but separate copy of the
            // last item does not trigger loading. Example: for items A, B and C, C appearing runs
            // the command, while A or B returns here.
            if (e.Item.GetType() != list[list.Count - 1].GetType() || e.Item != list[list.Count - 1])
            {
                return;
            }

            // The command gets null as its parameter; when CanExecute reports false the call is
            // skipped, not queued for later.
            if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(null))
            {
                LoadMoreCommand.Execute(null);
            }
        }
    }
}
