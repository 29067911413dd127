/*
 * Builds a Xamarin.Forms CollectionView from a declarative description. ToView creates the
 * control. ApplyDefinitionToView applies the base settings and then each collection property, and
 * where a property has both a binding path and a fixed value, the binding is tried first. The item
 * template is a DataTemplate whose factory calls SetupCollectionViewItemTemplate, which builds an
 * outer StackLayout holding tap effects and the background, around a horizontal row of the item's
 * views. Buttons inside an item have their command bound to the collection view's binding context,
 * while their parameter stays the item itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Elnobex.Mobile.Core.Effects;
using Xamarin.Forms;
using XF = Xamarin.Essentials;

namespace Elnobex.Mobile.Core.Templates
{
    public class CollectionViewDefinition : ViewDefinition
    {
        /// <summary>
        /// Created up front so SetupCollectionViewItemTemplate can read its members directly;
        /// EmptyViewDefinition and ItemsLayout stay null until assigned.
        /// </summary>
        public CollectionViewDefinition()
        {
            ItemTemplateDefinition = new CollectionViewItemTemplateDefinition();
        }

        /// <summary>
        /// Bound with no fixed fallback, so the items always come from this path on the collection
        /// view's binding context.
        /// </summary>
        public string SourceBindingPath { get; set; }
        public Color? BackgroundColor { get; set; }
        public string BackgroundColorBindingPath { get; set; }
        public CollectionViewItemTemplateDefinition ItemTemplateDefinition { get; set; }
        public ViewDefinition EmptyViewDefinition { get; set; }
        /// <summary>
        /// Besides setting the mode, a fixed value other than Multiple stops items from getting the
        /// long-press command and tick icon.
        /// </summary>
        public SelectionMode? SelectionMode { get; set; }
        public string SelectionModeBindingPath { get; set; }
        public ItemsLayoutDefinition ItemsLayout { get; set; }
        public string ItemsLayoutBindingPath { get; set; }

        /// <summary>
        /// The callback runs only after ApplyDefinitionToView, so it receives a fully configured
        /// control.
        /// </summary>
        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            var collectionView = new CollectionView();

            ApplyDefinitionToView(collectionView, onCreatedCallback);
            onCreatedCallback?.Invoke(this, collectionView);

            return collectionView;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);

            // Any other kind of view throws InvalidCastException here, after the base settings
            // have already been applied.
            var collectionView = (CollectionView) view;

            // The fixed colour is used only when SetBinding returns false, so a binding path takes
            // precedence over BackgroundColor.
            if (!SetBinding(collectionView, VisualElement.BackgroundColorProperty, BackgroundColorBindingPath, BindingMode.OneWay, null))
            {
                if (BackgroundColor != null)
                {
                    collectionView.BackgroundColor = BackgroundColor.Value;
                }
            }

            collectionView.SetBinding(ItemsView.ItemsSourceProperty, SourceBindingPath);

            if (!SetBinding(collectionView, SelectableItemsView.SelectionModeProperty, SelectionModeBindingPath, BindingMode.Default, null))
            {
                if (SelectionMode.HasValue)
                {
                    collectionView.SelectionMode = SelectionMode.Value;
                }
            }

            // The factory runs for each item view the control creates, so every item gets its own
            // fresh layout tree; collectionView is captured so items can reach its binding
            // context.
            collectionView.ItemTemplate = new DataTemplate(() => SetupCollectionViewItemTemplate(collectionView));

            // The && short-circuits: a binding is tried first, and the fixed layout from
            // ItemsLayout.ItemsLayout is used only if no binding was made and a definition exists.
            if (!SetBinding(collectionView, StructuredItemsView.ItemsLayoutProperty, ItemsLayoutBindingPath, BindingMode.Default, null) &&
                ItemsLayout != null)
            {
                collectionView.ItemsLayout = ItemsLayout.ItemsLayout;
            }

            if (EmptyViewDefinition != null)
            {
                // The empty view is built once, and onCreatedCallback also fires for it and its
                // children.
                collectionView.EmptyView = EmptyViewDefinition.ToView(onCreatedCallback);
            }
        }

        /// <summary>
        /// The result is the outer layout, carrying the style class, background and tap effects,
        /// which wraps a horizontal content row.
        /// </summary>
        public StackLayout SetupCollectionViewItemTemplate(CollectionView collectionView)
        {
            var itemTemplateDefinition = ItemTemplateDefinition;

            var stackLayout = new StackLayout();

            ApplyStyleClassToView(itemTemplateDefinition.StyleClass, stackLayout);

            SetItemTemplateDefinitionBackgroundColour(itemTemplateDefinition, stackLayout);

            // A single TapEffect serves both tap and long tap, so it is added when either path is
            // set.
            if (!string.IsNullOrWhiteSpace(itemTemplateDefinition.TapAndHoldCommandBindingPath) ||
                !string.IsNullOrWhiteSpace(itemTemplateDefinition.TapCommandBindingPath))
            {
                stackLayout.Effects.Add(new TapEffect());
            }

            if (!string.IsNullOrWhiteSpace(itemTemplateDefinition.TapCommandBindingPath))
            {
                // The command is resolved against the collection view's binding context, while the
                // "." parameter passes the item itself.
                TapEffect.SetTapCommandBindingPath(stackLayout, itemTemplateDefinition.TapCommandBindingPath, collectionView.BindingContext);
                TapEffect.SetTapCommandParameter(stackLayout, ".");
            }

            var contentStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Padding and margin go on the inner row, so the outer layout's background also fills
            // that spacing.
            if (itemTemplateDefinition.Padding != null)
            {
                contentStackLayout.Padding = (Thickness) itemTemplateDefinition.Padding;
            }

            if (itemTemplateDefinition.Margin != null)
            {
                contentStackLayout.Margin = (Thickness) itemTemplateDefinition.Margin;
            }

            // Children are added before the multi-select step so that the tick icon lands at the
            // end of the row.
            AddViewDefinitions(itemTemplateDefinition.ViewDefinitions, contentStackLayout, collectionView.BindingContext);

            SetItemTemplateDefinitionMultiSelectOption(collectionView, itemTemplateDefinition, stackLayout, contentStackLayout);

            stackLayout.Children.Add(contentStackLayout);

            return stackLayout;
        }
        /// <summary>
        /// Adds the long-press command and a tick icon on the right of the row. The icon's
        /// visibility binds to the item's Selected property, and its 20-unit wrapper keeps a
        /// fixed-width column.
        /// </summary>
        private void SetItemTemplateDefinitionMultiSelectOption(CollectionView collectionView, CollectionViewItemTemplateDefinition itemTemplateDefinition, StackLayout stackLayout, StackLayout contentStackLayout)
        {
            // Skipped when the mode is fixed to something other than Multiple, or when no
            // tap-and-hold path is set. A bound or unset mode with a tap-and-hold path gets the long-press and tick.
            if (string.IsNullOrWhiteSpace(itemTemplateDefinition.TapAndHoldCommandBindingPath) || (SelectionMode.HasValue && SelectionMode.Value != Xamarin.Forms.SelectionMode.Multiple))
                return;


            TapEffect.SetLongTapCommandBindingPath(stackLayout, itemTemplateDefinition.TapAndHoldCommandBindingPath, collectionView.BindingContext);
            TapEffect.SetLongTapCommandParameter(stackLayout, ".");

            var tickIcon = new ImageDefinition
            {
                AutomationId = "TickIcon",
                Source = "icon_selected.png",
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                IsVisibleBindingPath = "Selected"
            }.ToView();

            var tickIconLayout = new StackLayout {HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, WidthRequest = 20};
            tickIconLayout.Children.Add(tickIcon);

            contentStackLayout.Children.Add(tickIconLayout);
        }

        /// <summary>
        /// A fixed colour that is not Color.Default wins. Otherwise the path is used: "Color.Red"
        /// is parsed as a literal red, while any other text, such as "ItemColour", binds to that
        /// property of the item. The prefix check is case-sensitive, so "color.Red" is treated as a
        /// binding path.
        /// </summary>
        private void SetItemTemplateDefinitionBackgroundColour(CollectionViewItemTemplateDefinition itemTemplateDefinition, StackLayout stackLayout)
        {
            if (itemTemplateDefinition.BackgroundColor != Color.Default)
            {
                stackLayout.BackgroundColor = itemTemplateDefinition.BackgroundColor;
            }
            else if (!string.IsNullOrEmpty(itemTemplateDefinition.BackgroundColorBindingPath))
            {
                //This is a hack as Xamarin does not appear to support using an enum as the via the mobile Xaml
                if (itemTemplateDefinition.BackgroundColorBindingPath.StartsWith("Color.", false, CultureInfo.InvariantCulture))
                {
                    //Static colours defined via mobile xaml
                    var colourConverter = new ColorTypeConverter();
                    stackLayout.BackgroundColor = (Color) colourConverter.ConvertFromInvariantString(itemTemplateDefinition.BackgroundColorBindingPath);
                }
                else
                {
                    stackLayout.SetBinding(VisualElement.BackgroundColorProperty, itemTemplateDefinition.BackgroundColorBindingPath);
                }
            }
        }

        /// <summary>
        /// Each child gets its own creation callback so that buttons, including nested ones, are
        /// rewired to the captured binding context.
        /// </summary>
        private static void AddViewDefinitions(
            List<ViewDefinition> viewDefinitions,
            StackLayout layout,
            object bindingContext)
        {
            foreach (var viewDefinition in viewDefinitions)
            {
                layout.Children.Add(viewDefinition.ToView((definition, view) =>
                {
                    SetBindingContextForButtons(definition, view, bindingContext);
                }));
            }
        }

        private static void SetBindingContextForButtons(ViewDefinition viewDefinition, View view, object bindingContext)
        {
            //Note: Not great but required unless we allow user to set the BindingContext per item for "Buttons" that
            //      are on the collection view cell.
            //
            //      Currently the buttons inherit the binding context of the CollectionViewItemTemplate so we need
            //      to bind the CommandParameter to the item model and set the Command to the the collection view binding context.
            if (!(viewDefinition is ButtonDefinition buttonDefinition) || !(view is Button button))
                return;

            // Buttons without a command path keep the bindings they already have.
            if (string.IsNullOrWhiteSpace(buttonDefinition.CommandBindingPath))
                return;

            // "." binds to the cell's own binding context, which is the item model.
            button.SetBinding(Button.CommandParameterProperty, new Binding("."));

            button.SetBinding(
                Button.CommandProperty,
                new Binding(buttonDefinition.CommandBindingPath, source: bindingContext));
        }
    }
}
