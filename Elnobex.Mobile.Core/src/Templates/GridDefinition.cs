using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    /// <inheritdoc />
    public class GridDefinition : ViewDefinition
    {
        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
        public Color BackgroundColor { get; set; }
        public string BackgroundColorBindingPath { get; set; }

        /// <summary>
        /// Gets or sets the row spacing.
        /// </summary>
        public double? RowSpacing { get; set; }
        /// <summary>
        /// Gets or sets the column spacing.
        /// </summary>
        public double? ColumnSpacing { get; set; }
        /// <summary>
        /// Gets or sets the padding.
        /// </summary>
        public Thickness? Padding { get; set; }

        /// <summary>
        /// Gets or sets the row definitions.
        /// </summary>
        public List<RowDefinition> RowDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the column definitions.
        /// </summary>
        public List<ColumnDefinition> ColumnDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the view definitions.
        /// </summary>
        public List<ViewDefinition> ViewDefinitions { get; set; }

        /// <inheritdoc />
        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var grid = new Grid();
            ApplyDefinitionToView(grid, onCreatedCallback);

            onCreatedCallback?.Invoke(this, grid);

            return grid;
        }

        /// <inheritdoc />
        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            // Spacing, padding and row or column layouts are applied before the base, so base
            // settings for the same properties overwrite them.
            var grid = (Grid)view;

            if (RowSpacing != null)
            {
                grid.RowSpacing = RowSpacing.Value;
            }

            if (ColumnSpacing != null)
            {
                grid.ColumnSpacing = ColumnSpacing.Value;
            }

            if (Padding != null)
            {
                grid.Padding = Padding.Value;
            }
            // A literal background colour wins over the path; a "Color." path is parsed as a
            // constant, otherwise bound.
            if (BackgroundColor != Color.Default)
            {
                grid.BackgroundColor = BackgroundColor;
            }
            else if (!string.IsNullOrEmpty(BackgroundColorBindingPath))
            {
                if (BackgroundColorBindingPath.StartsWith("Color.", false, CultureInfo.InvariantCulture))
                {
                    var converter = new ColorTypeConverter();
                    grid.BackgroundColor = (Color)converter.ConvertFromInvariantString(BackgroundColorBindingPath);
                }
                else
                {
                    grid.SetBinding(VisualElement.BackgroundColorProperty, BackgroundColorBindingPath);
                }
            }

            // RowDefinitions, ColumnDefinitions and ViewDefinitions must be non-null; an empty
            // list leaves the grid's current definitions.
            if (ColumnDefinitions.Count > 0)
            {
                var columnDefinitionCollection = new ColumnDefinitionCollection();

                foreach (var col in ColumnDefinitions)
                {
                    // A column with default values is one star, i.e. an equal share of the
                    // remaining width.
                    columnDefinitionCollection.Add(new Xamarin.Forms.ColumnDefinition()
                    {
                        Width = new GridLength(col.Width, col.GridUnitType)
                    });
                }

                grid.ColumnDefinitions = columnDefinitionCollection;
            }

            if (RowDefinitions.Count > 0)
            {
                var rowDefinitionCollection = new RowDefinitionCollection();

                foreach (var row in RowDefinitions)
                {
                    rowDefinitionCollection.Add(new Xamarin.Forms.RowDefinition()
                    {
                        Height = new GridLength(row.Height, row.GridUnitType)
                    });
                }

                grid.RowDefinitions = rowDefinitionCollection;
            }

            base.ApplyDefinitionToView(view, onCreatedCallback);

            //Force to fill whole space
            grid.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.VerticalOptions = LayoutOptions.FillAndExpand;

            // Children are added in list order at their own Column and Row; a later child at the
            // same cell draws on top.
            foreach (var childViewDefinition in ViewDefinitions)
            {
                var childView = childViewDefinition.ToView(onCreatedCallback);
                grid.Children.Add(childView, childViewDefinition.Column, childViewDefinition.Row);
            }
        }
    }

    /// <summary>
    /// Describes a grid column.
    /// </summary>
    public class ColumnDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnDefinition"/> class.
        /// </summary>
        public ColumnDefinition()
        {
            // One star by default, so columns without explicit values split the width evenly.
            Width = 1;
            GridUnitType = GridUnitType.Star;
        }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the type of the grid unit.
        /// </summary>
        public GridUnitType GridUnitType { get; set; }
    }
}
