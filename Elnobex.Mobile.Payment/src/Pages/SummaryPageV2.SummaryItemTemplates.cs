/*
 * Loads the page's XAML at runtime, picks up its scroll view by name, and builds item templates
 * for three summary lists. All three templates share one factory, which builds a three-column row
 * bound to the Qty, Description and Price properties of each item's binding context.
 */
#pragma warning disable
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
	public partial class SummaryPageV2 : ContentPage
	{
		/// <summary>
		/// Stays null until __InitComponentRuntime runs.
		/// </summary>
		private ScrollView SummaryScrollView;
		
		private void __InitComponentRuntime()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(
				this,
				typeof(SummaryPageV2)
			);
			
			// Must come after LoadFromXaml, because FindByName searches the name scope that
			// loading creates.
			SummaryScrollView = this.FindByName <global::Xamarin.Forms.ScrollView>("SummaryScrollView");
		}

		private static DataTemplate CreateDeliveredBomItemsTemplate()
		{
			// The template calls this factory for each item view it creates, so rows never share
			// controls.
			return new DataTemplate(CreateSummaryLineItem);
		}

		private static DataTemplate CreateCollectedProductsTemplate()
		{
			return new DataTemplate(CreateSummaryLineItem);
		}

		private static DataTemplate CreateCollectedBomItemsTemplate()
		{
			return new DataTemplate(CreateSummaryLineItem);
		}

		private static View CreateSummaryLineItem()
		{
			var grid = new Grid();
			// Quantity and price get fixed widths of 50 and 100 units, and the description takes
			// the remaining width.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

			var qtyLabel = new Label { Margin = new Thickness(8, 0, 0, 0) };
			Grid.SetColumn(qtyLabel, 0);
			qtyLabel.SetBinding(Label.TextProperty, "Qty");
			grid.Children.Add(qtyLabel);

			var descriptionLabel = new Label { Margin = new Thickness(8, 0, 8, 0) };
			Grid.SetColumn(descriptionLabel, 1);
			descriptionLabel.SetBinding(Label.TextProperty, "Description");
			grid.Children.Add(descriptionLabel);

			var priceLabel = new Label { HorizontalTextAlignment = TextAlignment.End };
			Grid.SetColumn(priceLabel, 2);
			priceLabel.SetBinding(Label.TextProperty, "Price");
			grid.Children.Add(priceLabel);

			// Wraps the grid so the "ListItemLayout" style class applies to the whole row.
			var layout = new StackLayout { StyleClass = new List<string> { "ListItemLayout" } };
			layout.Children.Add(grid);
			return layout;
		}
	}
}
