/*
 * Rejects an order status value, keeping it both in the message and in the OrderStatus property.
 */
using System;
using System.Runtime.Serialization;
using Elnobex.SmartFlow.Data.ClickAndCollect.Enums;

namespace Elnobex.SmartFlow.Exceptions
{
    [Serializable]
    public class OrderStatusException : Exception
    {
        /// <summary>
        /// The message uses the enum's ToString, which gives the member name, or the number when
        /// the value matches no defined member.
        /// </summary>
        public OrderStatusException(OrderStatus orderStatus) : base($"Invalid order status {orderStatus}")
        {
            OrderStatus = orderStatus;
        }

        protected OrderStatusException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public OrderStatus OrderStatus { get; }
    }
}
