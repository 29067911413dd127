/*
 * Maps order statuses to display colours and to localised status text, and turns a priority status
 * into an order status. Colours are looked up by resource name through the app passed in, so they
 * follow the app's resources. Statuses without a match fall back to grey, to unknown text, or to
 * New.
 */
using Elnobex.SmartFlow.Data.ClickAndCollect.Enums;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Data.Mappers
{
    public static class OrderStatusMapper
    {
        /// <summary>
        /// InProgress, PickingStarted and CollectionReady share the primary colour, while New and
        /// any unmatched status both get grey, so those two cannot be told apart by colour.
        /// </summary>
        public static Color MapToColour(ISmartflowApp app, OrderStatus orderStatus)
        {
            switch (orderStatus)
            {
                case OrderStatus.New:
                    return app.GetColourResource("ColourGrey5");
                case OrderStatus.CollectionRequest:
                    return app.GetColourResource("ColourOrange");
                case OrderStatus.CollectionRequestEscalated:
                    return app.GetColourResource("ColourRed1");
                case OrderStatus.InProgress:
                case OrderStatus.PickingStarted:
                case OrderStatus.CollectionReady:
                    return app.GetColourResource("ColourPrimary");
                default:
                    return app.GetColourResource("ColourGrey5");
            }
        }

        /// <summary>
        /// PickingStarted is shown with the collection-started text and New with the outstanding
        /// text; any value not listed gives the unknown-status text.
        /// </summary>
        public static string MapToStringResource(OrderStatus orderStatus)
        {
            switch (orderStatus)
            {
                case OrderStatus.CollectionReady:
                    return Strings.OrderStatusCollectionReady;
                case OrderStatus.CollectionRequest:
                    return Strings.OrderStatusCollectionRequest;
                case OrderStatus.CollectionRequestEscalated:
                    return Strings.OrderStatusCollectionRequestEscalated;
                case OrderStatus.PickingStarted:
                    return Strings.OrderStatusCollectionStarted;
                case OrderStatus.New:
                    return Strings.OrderStatusOutstanding;
                case OrderStatus.InProgress:
                    return Strings.OrderStatusCollectionInProgress;
                default:
                    return Strings.OrderStatusUnknown;
            }
        }

        /// <summary>
        /// The five named priority statuses map to order statuses of the same name; any other value
        /// is treated as New.
        /// </summary>
        public static OrderStatus MapFromPriorityOrderStatus(PriorityOrderStatus priorityOrderStatus)
        {
            switch (priorityOrderStatus)
            {
                case PriorityOrderStatus.CollectionRequestEscalated:
                    return OrderStatus.CollectionRequestEscalated;
                case PriorityOrderStatus.CollectionRequest:
                    return OrderStatus.CollectionRequest;
                case PriorityOrderStatus.PickingStarted:
                    return OrderStatus.PickingStarted;
                case PriorityOrderStatus.CollectionReady:
                    return OrderStatus.CollectionReady;
                case PriorityOrderStatus.New:
                    return OrderStatus.New;
                default:
                    return OrderStatus.New;
            }
        }    
    }
}
