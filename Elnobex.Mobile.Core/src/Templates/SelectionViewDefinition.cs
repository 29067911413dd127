/*
 * Describes an InputKit SelectionView, a set of selectable items laid out in columns, and builds
 * it. ToView creates the control, applies the definition, and then reports it through the optional
 * callback. ApplyDefinitionToView sets the items, four two-way selection bindings, the column
 * layout, the background and foreground colours, and finally the selection type. Colour precedence
 * differs between the two: the background prefers its binding path, while the foreground prefers
 * its literal value and falls back to an application resource.
 */
using System;
using Plugin.InputKit.Shared.Controls;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class SelectionViewDefinition : ViewDefinition
    {
        public System.Collections.IList ItemsSource { get; set; }
        public string ItemsSourceBindingPath { get; set; }

        public SelectionType SelectionType { get; set; }

        public string SelectedItemsBindingPath { get; set; }
        public string SelectedIndexesBindingPath { get; set; }
        public string SelectedItemBindingPath { get; set; }
        public string SelectedIndexBindingPath { get; set; }
        public int ColumnNumber { get; set; }
        public int ColumnSpacing { get; set; }
        public int RowSpacing { get; set; }
        public Color BackgroundColor { get; set; }
        public string BackgroundColorBindingPath { get; set; }
        public Color Color { get; set; }
        public string ColorBindingPath { get; set; }

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var selectionView = new SelectionView();

            ApplyDefinitionToView(selectionView);

            onCreatedCallback?.Invoke(this, selectionView);

            return selectionView;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var selectionView = view as SelectionView;

            // A view of any other type is ignored without error, and the base settings are not
            // applied to it either.
            if (selectionView == null)
            {
                return;
            }

            base.ApplyDefinitionToView(selectionView, onCreatedCallback);

            SetItemsSourceProperty(selectionView);
            SetSelectedItemsProperty(selectionView);
            SetSelectedIndexesProperty(selectionView);
            SetSelectedItemProperty(selectionView);
            SetSelectedIndexProperty(selectionView);
            SetGridProperties(selectionView);
            SetBackgroundColorProperty(selectionView);
            SetColorProperty(selectionView);

            selectionView.SelectionType = SelectionType;
        }

        /// <summary>
        /// Each selection binding is two-way and is attached only when its path is non-blank, so
        /// several selection forms can be bound at once.
        /// </summary>
        private void SetSelectedItemsProperty(SelectionView selectionView)
        {
            if (!string.IsNullOrWhiteSpace(SelectedItemsBindingPath))
            {
                selectionView.SetBinding(SelectionView.SelectedItemsProperty, SelectedItemsBindingPath,
                    BindingMode.TwoWay);
            }
        }

        private void SetSelectedIndexesProperty(SelectionView selectionView)
        {
            if (!string.IsNullOrWhiteSpace(SelectedIndexesBindingPath))
            {
                selectionView.SetBinding(SelectionView.SelectedIndexesProperty, SelectedIndexesBindingPath,
                    BindingMode.TwoWay);
            }
        }

        private void SetSelectedItemProperty(SelectionView selectionView)
        {
            if (!string.IsNullOrWhiteSpace(SelectedItemBindingPath))
            {
                selectionView.SetBinding(SelectionView.SelectedItemProperty, SelectedItemBindingPath,
                    BindingMode.TwoWay);
            }
        }

        private void SetSelectedIndexProperty(SelectionView selectionView)
        {
            if (!string.IsNullOrWhiteSpace(SelectedIndexBindingPath))
            {
                selectionView.SetBinding(SelectionView.SelectedIndexProperty, SelectedIndexBindingPath,
                    BindingMode.TwoWay);
            }
        }

        private void SetGridProperties(SelectionView selectionView)
        {
            // Zero columns become one, e.g. an unset ColumnNumber lays the items out in a single
            // column. The spacing values are copied as given.
            selectionView.ColumnNumber = ColumnNumber == 0 ? 1 : ColumnNumber;
            selectionView.ColumnSpacing = ColumnSpacing;
            selectionView.RowSpacing = RowSpacing;
        }

        private void SetItemsSourceProperty(SelectionView selectionView)
        {
            if (!string.IsNullOrWhiteSpace(ItemsSourceBindingPath))
            {
                selectionView.SetBinding(SelectionView.ItemsSourceProperty, ItemsSourceBindingPath);
            }
            else
            {
                // With no path and no list, the control's items are left unchanged.
                if (ItemsSource == null)
                {
                    return;
                }

                selectionView.ItemsSource = ItemsSource;
            }
        }

        private void SetColorProperty(SelectionView selectionView)
        {
            // Here the literal colour wins over the path, the reverse of the background order
            // below.
            if (Color != Color.Default)
            {
                selectionView.Color = Color;
            }
            else if (!string.IsNullOrWhiteSpace(ColorBindingPath))
            {
                // A path without the Color. prefix is never bound: the method returns and the
                // control keeps its current colour. A prefixed path is converted as a colour name,
                // e.g. Color.Blue.
                if (!ColorBindingPath.StartsWith("Color.", false, System.Globalization.CultureInfo.InvariantCulture))
                {
                    return;
                }

                var converter = new ColorTypeConverter();
                selectionView.Color =
                    (Color)converter.ConvertFromInvariantString(ColorBindingPath);
            }
            else
            {
                // When neither is set, the colour comes from the application's ColourPrimary
                // resource. Application.Current must therefore exist, and that entry must hold a
                // Color for the cast to succeed.
                selectionView.Color = (Color)Application.Current.Resources["ColourPrimary"];
            }
        }

        private void SetBackgroundColorProperty(SelectionView selectionView)
        {
            if (!string.IsNullOrWhiteSpace(BackgroundColorBindingPath))
            {
                // A Color.-prefixed path is converted to a fixed colour; any other path is bound.
                if (BackgroundColorBindingPath.StartsWith("Color.", false,
                    System.Globalization.CultureInfo.InvariantCulture))
                {
                    var converter = new ColorTypeConverter();
                    selectionView.BackgroundColor =
                        (Color)converter.ConvertFromInvariantString(BackgroundColorBindingPath);
                }
                else
                {
                    selectionView.SetBinding(SelectionView.BackgroundColorProperty, BackgroundColorBindingPath);
                }
            }
            else
            {
                // Color.Default counts as unset and leaves the control's background alone.
                if (BackgroundColor == Color.Default)
                {
                    return;
                }

                selectionView.BackgroundColor = BackgroundColor;
            }
        }
    }
}
