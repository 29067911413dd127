// Stand-in for Plugin.InputKit: a grid of selectable items (one button per item, laid out in
// ColumnNumber columns), single choice for buttons and radio buttons, several for check boxes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public enum SelectionType
    {
        Button,
        RadioButton,
        CheckBox
    }

    public class SelectionView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IList), typeof(SelectionView),
            propertyChanged: (b, o, n) => ((SelectionView)b).Rebuild());

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(SelectionView), defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectionView)b).OnSelectedItemChanged());

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(SelectionView), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectionView)b).OnSelectedIndexChanged());

        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(
            nameof(SelectedItems), typeof(IList), typeof(SelectionView), defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectionView)b).UpdateButtons());

        public static readonly BindableProperty SelectedIndexesProperty = BindableProperty.Create(
            nameof(SelectedIndexes), typeof(IEnumerable<int>), typeof(SelectionView), defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectionView)b).UpdateButtons());

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(
            nameof(Color), typeof(Color), typeof(SelectionView), Color.Default,
            propertyChanged: (b, o, n) => ((SelectionView)b).UpdateButtons());

        int _columnNumber = 1;

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public IList SelectedItems
        {
            get => (IList)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public IEnumerable<int> SelectedIndexes
        {
            get => (IEnumerable<int>)GetValue(SelectedIndexesProperty);
            set => SetValue(SelectedIndexesProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public SelectionType SelectionType { get; set; }

        public int ColumnNumber
        {
            get => _columnNumber;
            set
            {
                _columnNumber = value;
                Rebuild();
            }
        }

        void Rebuild()
        {
            Children.Clear();
            if (ItemsSource == null)
                return;

            var columns = _columnNumber > 0 ? _columnNumber : 1;
            for (var i = 0; i < ItemsSource.Count; i++)
            {
                var index = i;
                // Every selection type is drawn as a plain Button coloured when selected, whereas
                // InputKit shows its own radio button and check box controls for those types.
                var button = new Button { Text = ItemsSource[i]?.ToString() };
                button.Clicked += (s, e) => Select(index);
                Children.Add(button, i % columns, i / columns);
            }
            UpdateButtons();
        }

        void Select(int index)
        {
            if (SelectionType == SelectionType.CheckBox)
            {
                var indexes = (SelectedIndexes ?? Enumerable.Empty<int>()).ToList();
                if (!indexes.Remove(index))
                    indexes.Add(index);
                indexes.Sort();
                SelectedIndexes = indexes;
                SelectedItems = indexes.Select(i => ItemsSource[i]).ToList();
            }
            else
            {
                SelectedIndex = index;
            }
        }

        void OnSelectedIndexChanged()
        {
            var index = SelectedIndex;
            SelectedItem = ItemsSource != null && index >= 0 && index < ItemsSource.Count ? ItemsSource[index] : null;
            UpdateButtons();
        }

        void OnSelectedItemChanged()
        {
            SelectedIndex = ItemsSource?.IndexOf(SelectedItem) ?? -1;
            UpdateButtons();
        }

        bool IsSelected(int index)
        {
            return SelectionType == SelectionType.CheckBox
                ? SelectedIndexes?.Contains(index) == true
                : SelectedIndex == index;
        }

        void UpdateButtons()
        {
            var buttons = Children.OfType<Button>().ToList();
            for (var i = 0; i < buttons.Count; i++)
            {
                buttons[i].BackgroundColor = IsSelected(i) ? Color : Color.Default;
            }
        }
    }
}
