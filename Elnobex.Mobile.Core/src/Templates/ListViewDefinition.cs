/*
 * Turns a list description into a configured Xamarin.Forms ListView. ApplyDefinitionToView sets
 * list-level options and installs DataTemplates whose factories build a group header cell and an
 * item cell whenever the list asks for one. An item cell is a StackLayout around a horizontal
 * content row built from the item's view definitions. It can also carry a tick icon for
 * multi-select, a drawn separator and a side action menu. Tap, long-tap and button commands bind
 * against the ListView's BindingContext as it stands when each cell is built, while button command
 * parameters bind to the row's own context.
 */
using ContextMenu;
using Elnobex.Mobile.Core.Effects;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public class ListViewDefinition : ViewDefinition
    {
        /// <summary>
        /// Both template definitions start non-null, so the factories can read them without null
        /// checks unless a caller replaces them with null.
        /// </summary>
        public ListViewDefinition()
        {
            GroupHeaderTemplateDefinition = new ListViewGroupHeaderTemplateDefinition();
            ItemTemplateDefinition = new ListViewItemTemplateDefinition();
        }

        public string SourceBindingPath { get; set; }

        public bool HasUnevenRows { get; set; }

        public Color BackgroundColor { get; set; }

        public SeparatorVisibility SeparatorVisibility { get; set; }

        public Color SeparatorColor { get; set; }

        public string SeparatorColorBindingPath { get; set; }

        public double? SeparatorHeightRequest { get; set; }

        public ListViewGroupHeaderTemplateDefinition GroupHeaderTemplateDefinition { get; set; }

        public ListViewItemTemplateDefinition ItemTemplateDefinition { get; set; }

        /// <summary>
        /// When true, the ItemSelected handler clears the selection straight away.
        /// </summary>
        public bool DisableSelectedItemHighlightColor { get; set; } = false;

        /// <summary>
        /// Takes effect only together with the item template's TapAndHoldCommandBindingPath.
        /// </summary>
        public bool MultiSelect { get; set; } = false;

        public bool DisableSelection { get; set; } = false;

        public override View ToView(Action<ViewDefinition, View> onCreatedCallback = null)
        {
            View listView = new ListView();

            ApplyDefinitionToView(listView, onCreatedCallback);

            if (onCreatedCallback != null)
            {
                onCreatedCallback(this, listView);
            }

            return listView;
        }

        public override void ApplyDefinitionToView(View view, Action<ViewDefinition, View> onCreatedCallback = null)
        {
            base.ApplyDefinitionToView(view, onCreatedCallback);

            var listView = (ListView)view;

            listView.BackgroundColor = BackgroundColor;

            listView.SetBinding(ListView.ItemsSourceProperty, SourceBindingPath);

            listView.HasUnevenRows = HasUnevenRows;
            listView.SeparatorVisibility = SeparatorVisibility;
            // DisableSelection switches selection off entirely. Otherwise only single selection is
            // offered.
            listView.SelectionMode = DisableSelection ? ListViewSelectionMode.None : ListViewSelectionMode.Single;

            // Grouping is switched on only when the header definition has at least one view
            // definition. A null header definition makes the comparison false.
            if (GroupHeaderTemplateDefinition?.ViewDefinitions.Count > 0)
            {
                listView.IsGroupingEnabled = true;
                listView.GroupHeaderTemplate = new DataTemplate(() => SetupListViewGroupHeaderTemplate(GroupHeaderTemplateDefinition));
            }

            // The factory captures listView. Each new cell therefore reads the list's
            // BindingContext at the moment it is built, not when this template is installed.
            listView.ItemTemplate = new DataTemplate(() => SetupListViewItemTemplate(listView));
        }

        /// <summary>
        /// Builds one group header cell. The header is a StackLayout with the style class and
        /// background colour applied, then one Label for each LabelDefinition; other definition
        /// types are skipped. For collapsible groups it adds a tap that runs the group's
        /// ToggleCollapseCommand, and chevrons placed after the labels.
        /// </summary>
        public ViewCell SetupListViewGroupHeaderTemplate(ListViewGroupHeaderTemplateDefinition groupHeaderTemplateDefinition)
        {
            StackLayout stackLayout = new StackLayout();

            ApplyStyleClassToView(groupHeaderTemplateDefinition.StyleClass, stackLayout);

            if (groupHeaderTemplateDefinition.Collapsible)
            {
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                // nameof only yields the property name for the binding path, so the generic
                // arguments used here do not matter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Views.CollapsibleGroup<object, object>.ToggleCollapseCommand)));
                stackLayout.GestureRecognizers.Add(tapGestureRecognizer);
            }

            // Same colour precedence as for labels: a fixed colour, then a "Color." constant, then
            // a binding path.
            if (groupHeaderTemplateDefinition.BackgroundColor != Color.Default)
            {
                stackLayout.BackgroundColor = groupHeaderTemplateDefinition.BackgroundColor;
            }
            else if (!string.IsNullOrEmpty(groupHeaderTemplateDefinition.BackgroundColorBindingPath))
            {
                if (groupHeaderTemplateDefinition.BackgroundColorBindingPath.StartsWith("Color.", false, CultureInfo.InvariantCulture))
                {
                    ColorTypeConverter converter = new ColorTypeConverter();
                    stackLayout.BackgroundColor = (Color)converter.ConvertFromInvariantString(groupHeaderTemplateDefinition.BackgroundColorBindingPath);
                }
                else
                {
                    stackLayout.SetBinding(VisualElement.BackgroundColorProperty, groupHeaderTemplateDefinition.BackgroundColorBindingPath);
                }
            }

            foreach (ViewDefinition viewDefinition in groupHeaderTemplateDefinition.ViewDefinitions)
            {
                if (viewDefinition is LabelDefinition labelDefinition)
                {
                    Label label = (Label)labelDefinition.ToView();
                    stackLayout.Children.Add(label);
                }
            }

            if (groupHeaderTemplateDefinition.Collapsible)
            {
                AddCollapsibleImage(stackLayout);
            }

            return new ViewCell { View = stackLayout };
        }

        /// <summary>
        /// Builds one item cell. The outer stackLayout carries the style, background and tap
        /// effects, and it holds contentStackLayout, the horizontal row with padding, margin, item
        /// views and the optional tick. When a separator is drawn, the outer layout is wrapped once
        /// more. The result is a SideActionBarCell when a side menu is configured, otherwise a
        /// plain ViewCell.
        /// </summary>
        public ViewCell SetupListViewItemTemplate(ListView listView)
        {
            ListViewItemTemplateDefinition itemTemplateDefinition = ItemTemplateDefinition;

            StackLayout stackLayout = new StackLayout();

            ApplyStyleClassToView(itemTemplateDefinition.StyleClass, stackLayout);

            SetItemTemplateDefinitionBackgroundColour(itemTemplateDefinition, stackLayout);

            if (!string.IsNullOrWhiteSpace(itemTemplateDefinition.TapAndHoldCommandBindingPath) ||
                !string.IsNullOrWhiteSpace(itemTemplateDefinition.TapCommandBindingPath))
            {
                // A single TapEffect is added when either the tap or the long-tap path is set. The
                // long-tap command itself is wired only in the multi-select step below.
                stackLayout.Effects.Add(new TapEffect());
            }

            if (!string.IsNullOrWhiteSpace(itemTemplateDefinition.TapCommandBindingPath))
            {
                // The tap command path is resolved against the list's BindingContext. The
                // parameter path is ".", the same path the button command parameters use below.
                TapEffect.SetTapCommandBindingPath(stackLayout, itemTemplateDefinition.TapCommandBindingPath, listView.BindingContext);
                TapEffect.SetTapCommandParameter(stackLayout, ".");
            }

            StackLayout contentStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };

            if (itemTemplateDefinition.Padding != null)
            {
                contentStackLayout.Padding = itemTemplateDefinition.Padding.Value;
            }

            if (itemTemplateDefinition.Margin != null)
            {
                contentStackLayout.Margin = itemTemplateDefinition.Margin.Value;
            }

            AddViewDefinitions(itemTemplateDefinition.ViewDefinitions, contentStackLayout, listView.BindingContext);

            // This runs after the item views are added, so the tick icon ends up as the last
            // element of the row.
            SetItemTemplateDefinitionMultiSelectOption(listView, itemTemplateDefinition, stackLayout, contentStackLayout);

            stackLayout.Children.Add(contentStackLayout);

            if (SeparatorVisibility != SeparatorVisibility.None)
            {
                // The returned layout may be a new wrapper that holds the row plus the separator.
                // Everything below uses the returned value.
                stackLayout = SetItemTemplateDefinitionLineSeparator(listView, stackLayout);
            }

            listView.ItemSelected += (sender, args) =>
            {
                // With highlighting disabled, the selection is cleared right after it happens, so
                // no row stays marked.
                if (DisableSelectedItemHighlightColor)
                {
                    listView.SelectedItem = null;
                }
            };

            if (itemTemplateDefinition.SideMenuEnabled)
            {
                // A side menu needs both the flag and at least one side menu definition. If either
                // is missing, the plain ViewCell below is returned.
                if (itemTemplateDefinition.SideMenuViewDefinitions?.Count > 0)
                {
                    SideActionBarCell sideActionBarCell = new SideActionBarCell
                    {
                        IsAutoCloseEnabled = true
                    };

                    sideActionBarCell.Content = new ContentView
                    {
                        Content = stackLayout
                    };

                    // The content's width follows the ListView's Width.
                    sideActionBarCell.Content.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: listView));

                    // The context menu content is built from the side menu definitions through
                    // SetupListViewContextMenuTemplate.
                    sideActionBarCell.ContextTemplate = new DataTemplate(() => SetupListViewContextMenuTemplate(itemTemplateDefinition.SideMenuViewDefinitions, listView));

                    return sideActionBarCell;
                }
            }

            return new ViewCell { View = stackLayout };
        }

        /// <summary>
        /// Adds the long-tap command and a tick icon to a row. It returns without changes unless
        /// MultiSelect is on and a long-tap path is given. The tick's visibility binds to the row
        /// item's "Selected" value.
        /// </summary>
        private void SetItemTemplateDefinitionMultiSelectOption(ListView listView, ListViewItemTemplateDefinition itemTemplateDefinition, StackLayout stackLayout, StackLayout contentStackLayout)
        {
            if (!MultiSelect || string.IsNullOrWhiteSpace(itemTemplateDefinition.TapAndHoldCommandBindingPath))
            {
                return;
            }

            TapEffect.SetLongTapCommandBindingPath(stackLayout, itemTemplateDefinition.TapAndHoldCommandBindingPath, listView.BindingContext);
            TapEffect.SetLongTapCommandParameter(stackLayout, ".");

            View tickIcon = new ImageDefinition
            {
                AutomationId = "TickIcon",
                Source = "icon_selected.png",
                WidthRequest = 20,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                IsVisibleBindingPath = "Selected"
            }.ToView();

            StackLayout stackLayoutTick = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, WidthRequest = 20 };

            stackLayoutTick.Children.Add(tickIcon);

            contentStackLayout.Children.Add(stackLayoutTick);
        }

        private void SetItemTemplateDefinitionBackgroundColour(ListViewItemTemplateDefinition itemTemplateDefinition, StackLayout stackLayout)
        {
            if (itemTemplateDefinition.BackgroundColor != Color.Default)
            {
                stackLayout.BackgroundColor = itemTemplateDefinition.BackgroundColor;
            }
            else if (!string.IsNullOrEmpty(itemTemplateDefinition.BackgroundColorBindingPath))
            {
                if (itemTemplateDefinition.BackgroundColorBindingPath.StartsWith("Color.", false, CultureInfo.InvariantCulture))
                {
                    ColorTypeConverter converter = new ColorTypeConverter();
                    stackLayout.BackgroundColor = (Color)converter.ConvertFromInvariantString(itemTemplateDefinition.BackgroundColorBindingPath);
                }
                else
                {
                    stackLayout.SetBinding(VisualElement.BackgroundColorProperty, itemTemplateDefinition.BackgroundColorBindingPath);
                }
            }
        }

        /// <summary>
        /// If SeparatorHeightRequest is set, each row gets its own BoxView with the "Divider" style
        /// class below the row, and the list's native separator is turned off. For example, a value
        /// of 2 gives a BoxView with a height request of 2 under every row. Without a height
        /// request, only the native separator's colour is set.
        /// </summary>
        private StackLayout SetItemTemplateDefinitionLineSeparator(ListView listView, StackLayout stackLayout)
        {
            if (SeparatorHeightRequest != null)
            {
                View separator = new BoxView
                {
                    StyleClass = new List<string> { "Divider" },
                    HeightRequest = SeparatorHeightRequest.Value
                };

                if (SeparatorColor != Color.Default)
                {
                    separator.BackgroundColor = SeparatorColor;
                }
                else if (!string.IsNullOrEmpty(SeparatorColorBindingPath))
                {
                    if (SeparatorColorBindingPath.StartsWith("Color.", false, CultureInfo.InvariantCulture))
                    {
                        ColorTypeConverter converter = new ColorTypeConverter();
                        separator.BackgroundColor = (Color)converter.ConvertFromInvariantString(SeparatorColorBindingPath);
                    }
                    else
                    {
                        separator.SetBinding(VisualElement.BackgroundColorProperty, SeparatorColorBindingPath);
                    }
                }

                // Spacing, padding and margin of zero keep the separator flush against the row
                // above it.
                StackLayout mainStackLayout = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 0 };

                mainStackLayout.Padding = new Thickness(0);
                mainStackLayout.Margin = new Thickness(0);

                mainStackLayout.Children.Add(stackLayout);
                mainStackLayout.Children.Add(separator);

                stackLayout = mainStackLayout;

                listView.SeparatorVisibility = SeparatorVisibility.None;
            }
            else
            {
                SetListViewSeparatorColour(listView);
            }

            return stackLayout;
        }

        /// <summary>
        /// Applies the colour to the ListView's own separator, using the same fixed-colour,
        /// "Color." constant, then binding order as elsewhere.
        /// </summary>
        private void SetListViewSeparatorColour(ListView listView)
        {
            if (SeparatorColor != Color.Default)
            {
                listView.SeparatorColor = SeparatorColor;
            }
            else if (!string.IsNullOrEmpty(SeparatorColorBindingPath))
            {
                if (SeparatorColorBindingPath.StartsWith("Color.", false, CultureInfo.InvariantCulture))
                {
                    ColorTypeConverter converter = new ColorTypeConverter();
                    listView.SeparatorColor = (Color)converter.ConvertFromInvariantString(SeparatorColorBindingPath);
                }
                else
                {
                    listView.SetBinding(ListView.SeparatorColorProperty, SeparatorColorBindingPath);
                }
            }
        }

        /// <summary>
        /// Builds each definition in order. The callback lets buttons bind their commands to the
        /// list-level context instead of the row item.
        /// </summary>
        private void AddViewDefinitions(List<ViewDefinition> viewDefinitions, StackLayout layout, object bindingContext)
        {
            foreach (ViewDefinition viewDefinition in viewDefinitions)
            {
                View view = viewDefinition.ToView((d, v) => SetBindingContextForButtons(d, v, bindingContext));
                layout.Children.Add(view);
            }
        }

        /// <summary>
        /// Acts only on a Button built from a ButtonDefinition that has a command path. The command
        /// binds to that path on bindingContext, the list's context. The parameter binds to ".",
        /// the button's own context, so the command receives the row's item.
        /// </summary>
        private void SetBindingContextForButtons(ViewDefinition viewDefinition, View view, object bindingContext)
        {
            if (!(viewDefinition is ButtonDefinition buttonDefinition))
                return;

            if (!(view is Button button))
                return;

            if (string.IsNullOrWhiteSpace(buttonDefinition.CommandBindingPath))
                return;

            button.SetBinding(Button.CommandParameterProperty, new Binding("."));
            button.SetBinding(Button.CommandProperty, new Binding(buttonDefinition.CommandBindingPath, source: bindingContext));
        }


        /// <summary>
        /// The context menu views are laid out in a horizontal row with no spacing, and their
        /// buttons get the same command wiring as the item views.
        /// </summary>
        public StackLayout SetupListViewContextMenuTemplate(List<ViewDefinition> viewDefinitions, ListView listView)
        {
            StackLayout stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 0
            };

            AddViewDefinitions(viewDefinitions, stackLayout, listView.BindingContext);

            return stackLayout;
        }

        /// <summary>
        /// Adds two chevrons at the end of a group header. The down arrow is visible while the
        /// group's "Expanded" value is true, and the up arrow while "Collapsed" is true. Grey
        /// images are the default when the application resource
        /// "ListGroupHeaderUseGreyChevronImages" is absent.
        /// </summary>
        private void AddCollapsibleImage(StackLayout stackLayout)
        {
            bool displayGreyChevrons = true;
            if (Elnobex.Mobile.IocContainer.IoC.ServiceLocator.Resolve<IApplication>().Resources.TryGetValue("ListGroupHeaderUseGreyChevronImages", out object listGroupHeaderUseGreyChevronImages))
            {
                // If the resource value does not parse as a bool, TryParse sets
                // displayGreyChevrons to false, so the plain arrows are used.
                bool.TryParse(listGroupHeaderUseGreyChevronImages.ToString(), out displayGreyChevrons);
            }

            // The images are embedded resources, loaded from the assembly of this object's runtime
            // type.
            ImageSource downImageSource = displayGreyChevrons ? ImageSource.FromResource("Elnobex.Mobile.Core.Resources.down_arrow_grey.png", GetType().Assembly) : ImageSource.FromResource("Elnobex.Mobile.Core.Resources.down_arrow.png", GetType().Assembly);
            ImageSource upImageSource = displayGreyChevrons ? ImageSource.FromResource("Elnobex.Mobile.Core.Resources.up_arrow_grey.png", GetType().Assembly) : ImageSource.FromResource("Elnobex.Mobile.Core.Resources.up_arrow.png", GetType().Assembly);

            // Scale 1.3 and the right margin of -15 enlarge the chevron and push it towards the
            // header's right edge.
            Image expandedImage = new Image
            {
                Source = downImageSource,
                HeightRequest = 50,
                WidthRequest = 50,
                Scale = 1.3,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, -15, 0)
            };

            expandedImage.SetBinding(VisualElement.IsVisibleProperty, "Expanded");

            Image collapsedImage = new Image
            {
                Source = upImageSource,
                HeightRequest = 50,
                WidthRequest = 50,
                Scale = 1.3,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, -15, 0)
            };

            collapsedImage.SetBinding(VisualElement.IsVisibleProperty, "Collapsed");

            stackLayout.Children.Add(expandedImage);
            stackLayout.Children.Add(collapsedImage);
        }
    }
}
