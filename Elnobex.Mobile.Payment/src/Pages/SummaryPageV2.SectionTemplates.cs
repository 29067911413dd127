using System.Collections.Generic;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.Pages
{
	/// <summary>
	/// Page to display the work checkout summary
	/// </summary>
	public partial class SummaryPageV2 : ContentPage
	{
		/// <summary>
		/// Creates the row template of the delivered products list
		/// </summary>
		private static DataTemplate CreateDeliveredProductsTemplate()
		{
			// The factory runs once per row the list realizes, so every row gets its own grid and
			// labels; nothing is shared between rows.
			return new DataTemplate(() =>
			{
				var layout = new Grid();
				layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
				layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				// The fixed 100-unit price column keeps prices right-aligned at the same edge in
				// every row, whatever the description length.
				layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

				var quantity = new Label { Margin = new Thickness(8, 0, 0, 0) };
				// Bindings are by property name string, so renaming Qty, Description or Price on
				// the item type silently leaves the label empty.
				quantity.SetBinding(Label.TextProperty, "Qty");
				layout.Children.Add(quantity, 0, 0);

				var description = new Label { Margin = new Thickness(8, 0, 8, 0) };
				description.SetBinding(Label.TextProperty, "Description");
				layout.Children.Add(description, 1, 0);

				var price = new Label { HorizontalTextAlignment = TextAlignment.End };
				price.SetBinding(Label.TextProperty, "Price");
				layout.Children.Add(price, 2, 0);

				// The grid is wrapped so the "ListItemLayout" style class applies to the row
				// container.
				var stackLayout = new StackLayout { StyleClass = new List<string>(new[] { "ListItemLayout" }) };
				stackLayout.Children.Add(layout);

				return stackLayout;
			});
		}

		/// <summary>
		/// Creates the row template of the additional charges list
		/// </summary>
		private static DataTemplate CreateAdditionalChargesTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new Grid();
				layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				// The same 100-unit width as the items list keeps section prices aligned with item
				// prices.
				layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

				var code = new Label { Margin = new Thickness(8, 0, 8, 0) };
				code.SetBinding(Label.TextProperty, "Description");
				layout.Children.Add(code, 0, 0);

				var price = new Label { HorizontalTextAlignment = TextAlignment.End };
				price.SetBinding(Label.TextProperty, "Price");
				layout.Children.Add(price, 1, 0);

				var stackLayout = new StackLayout { StyleClass = new List<string>(new[] { "ListItemLayout" }) };
				stackLayout.Children.Add(layout);

				return stackLayout;
			});
		}

		/// <summary>
		/// Creates the row template of the tax overview items list
		/// </summary>
		private static DataTemplate CreateTaxOverviewItemsTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new Grid();
				layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				// This layout is identical to the additional charges template, so a change to one
				// should likely be made to both.
				layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

				var code = new Label { Margin = new Thickness(8, 0, 8, 0) };
				code.SetBinding(Label.TextProperty, "Description");
				layout.Children.Add(code, 0, 0);

				var price = new Label { HorizontalTextAlignment = TextAlignment.End };
				price.SetBinding(Label.TextProperty, "Price");
				layout.Children.Add(price, 1, 0);

				var stackLayout = new StackLayout { StyleClass = new List<string>(new[] { "ListItemLayout" }) };
				stackLayout.Children.Add(layout);

				return stackLayout;
			});
		}
	}
}
