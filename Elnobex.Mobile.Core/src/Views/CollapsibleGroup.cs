/*
 * A grouped list section that collapses by moving its items out of the visible collection and
 * expands by putting them back. The header data, toggle command and the Expanded and Collapsed
 * flags are exposed for binding. OnExpand lets the owner react once the items are restored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Elnobex.Mobile.Core.Views;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Views
{
    public class CollapsibleGroup<X, Y> : ObservableCollectionFast<X>
    {
        private List<X> _hiddenItems;
        private bool _expanded;

        public CollapsibleGroup(Y groupHeaderData)
        {
            // The backing field starts false, so this assignment raises change events for both
            // Expanded and Collapsed.
            Expanded = true;
            GroupHeaderData = groupHeaderData;
            ToggleCollapseCommand = new Command(ToggleCollapse);
        }

        public bool Expanded
        {
            get => _expanded;
            set
            {
                if (value != _expanded)
                {
                    _expanded = value;
                    base.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Expanded)));
                    base.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Collapsed)));
                }
            }
        }

        public bool Collapsed => !Expanded;

        public Y GroupHeaderData
        {
            get;
            set;
        }

        public ICommand ToggleCollapseCommand
        {
            private set;
            get;
        }

        public Action<CollapsibleGroup<X, Y>> OnExpand { get; set; }

        public void ToggleCollapse()
        {
            if (Expanded)
            {
                Collapse();
            }
            else
            {
                Expand();
            }
        }

        private void Collapse()
        {
            Expanded = false;
            // The items are copied before Clear, because while the group is collapsed this copy is
            // the only place they are held.
            _hiddenItems = new List<X>(this);
            Clear();
        }

        private void Expand()
        {
            Expanded = true;
            // _hiddenItems is only set once Collapse has run; Expanded may also be cleared directly.
            if (_hiddenItems != null)
            {
                AddRange(_hiddenItems);
                // Emptying the saved list stops a later Expand from re-adding the same items, for
                // instance after Expanded is set false directly without a Collapse.
                _hiddenItems.Clear();
            }
            // The callback runs after the items are back, so it sees the full group.
            OnExpand?.Invoke(this);
        }
    }
}
