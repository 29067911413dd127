using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.SmartFlow.Data.ClickAndCollect.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    /// <summary>
    /// A customer order stored as a Couchbase entity, with its containers, contacts and task
    /// results.
    /// </summary>
    public class Order : EntityBase<Order>
    {
        /// <summary>
        /// Default ctor.
        /// </summary>
        public Order()
        {
            // Lists start empty so callers can add to them without null checks, though
            // deserialized data may still set them to null.
            Number = string.Empty;
            CustomerName = string.Empty;
            Containers = new List<Container>();
            ContactNumbers = new List<ContactNumber>();
            Tasks = new List<TaskResult>();
        }

        #region data

        public string Number { get; set; }

        public string SourceId { get; set; }

        public string CustomerName { get; set; }

        /// <summary>
        /// Signatory who signs for the order
        /// </summary>
        public string Signatory { get; set; }

        /// <summary>
        /// Signature image to store/transmit
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// Contact number
        /// </summary>
        public List<ContactNumber> ContactNumbers { get; set; }

        /// <summary>
        /// First line of the address
        /// </summary>
        public string AddressLine1 { get; set; }

        /// <summary>
        /// Second line of the address
        /// </summary>
        public string AddressLine2 { get; set; }

        /// <summary>
        /// Third line of the address
        /// </summary>
        public string AddressLine3 { get; set; }

        /// <summary>
        /// The district venue
        /// </summary>
        public string County { get; set; }

        /// <summary>
        /// The postcode
        /// </summary>
        public string PostCode { get; set; }

        /// <summary>
        /// The name of the country
        /// </summary>
        public string Country { get; set; }

        /// <summary>
        /// The date and time requested for collection of the order
        /// </summary>
        public string Requested { get; set; }

        /// <summary>
        /// String describing the collection window.
        /// This should display in a user friendly manner, e.g. "Wednesday 20 June 2018 - 8:30AM to 10:30AM"
        /// </summary>
        public string CollectionWindow { get; set; }

        /// <summary>
        /// The time offset in Minutes between STANDARD_OFFSET and the timezone of the collection point.
        /// This can be negative.
        /// E.g. if the collection point is in a location observing STANDARD_OFFSET the value should be 0.
        /// BST in the UK would be -60 (reflecting BST = STANDARD_OFFSET - 60 minutes).
        /// </summary>
        public int CollectionDateTimeOffsetInMinutes { get; set; }

        /// <summary>
        /// The day and time that the order will collect
        /// This date and time are in the timezone of the collection point
        /// When being transmitted this should be converted to a DateTimeOffset reflecting the STANDARD_OFFSET timezone
        /// Combined with the CollectionDateTimeOffsetInMinutes the app can calculate the actual UTC collection
        /// date and time
        /// </summary>
        public DateTimeOffset PlannedStartDate { get; set; }

        /// <summary>
        /// Status of the order
        /// </summary>
        public int StatusId { get; set; }

        /// <summary>
        /// Containers in the order
        /// </summary>
        public List<Container> Containers { get; set; }

        /// <summary>
        /// Tasks to be peformed
        /// </summary>
        public List<TaskResult> Tasks { get; set; }

        /// <summary>
        /// Which user is this assigned to
        /// </summary>
        public string AssignedToUser { get; set; }

        public bool AgeCheckFailed { get; set; }

        #endregion

        #region JsonIgnore

        [JsonIgnore]
        public string ContainerCountText
        {
            get
            {
                // Zero containers uses the plural text, e.g. "0 containers", as only exactly one
                // takes the singular.
                int num = (Containers?.Count ?? 0);
                return num == 1 ? Strings.ContainerCountSingular : string.Format(Strings.ContainerCountPlural, num);
            }
        }

        [JsonIgnore]
        public double TotalItemCount
        {
            get
            {
                // Sums planned quantities, not ordered ones, so items reduced in planning count at
                // their planned amount.
                return Containers?.SelectMany(x => x.Items)?.Sum(x => x.PlannedQuantity) ?? 0;
            }
        }

        [JsonIgnore]
        public OrderStatus Status
        {
            // Any integer is accepted, so a stored value with no matching enum member still casts
            // without error.
            get { return (OrderStatus)StatusId; }
            set { StatusId = (int)value; }
        }

        /// <summary>
        /// Stored as an int alongside StatusId, with PreviousOrderStatus as the typed view that is
        /// not serialized.
        /// </summary>
        public int PreviousStatusId { get; set; }

        [JsonIgnore]
        public OrderStatus PreviousOrderStatus
        {
            get => (OrderStatus)PreviousStatusId;
            set => PreviousStatusId = (int)value;
        }

        [JsonIgnore]
        public bool HasRestrictedContainers
        {
            get
            {
                try
                {
                    // A null container list throws here and is caught, reading as no restricted
                    // containers.
                    return Containers.Any(x => x.Restricted);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        [JsonIgnore]
        public bool HasRequested
        {
            get { return !string.IsNullOrWhiteSpace(Requested); }
        }

        [JsonIgnore]
        public bool AllContainersActioned
        {
            // True for an order with no containers; throws if Containers is null.
            get { return Containers.All(x => x.Status != ContainerStatus.Ready); }
        }

        [JsonIgnore]
        public bool AllItemsAreRestricted
        {
            // True when there are no items at all, so an empty order counts as all restricted.
            get { return Containers.SelectMany(x => x.Items).All(x => x.Restricted); }
        }

        [JsonIgnore]
        public string ContainerText
        {
            get
            {
                try
                {
                    // Any failure, such as a null container list or a bad format string, yields an
                    // empty string.
                    return string.Format(Strings.OrderDetailText, Containers.Count);
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Resetting to None also clears every item's clauses, so the order goes back to unactioned
        /// without leftover quantities.
        /// </summary>
        public void SetAllContainersToStatus(ContainerStatus status)
        {
            foreach (var container in Containers)
            {
                container.Status = status;

                // Other statuses keep existing clauses untouched.
                if (status == ContainerStatus.Ready)
                {
                    foreach (var item in container.Items)
                    {
                        item.Clauses.Clear();
                    }
                }
            }
        }

        [JsonIgnore]
        public string OrderTitle
        {
            get { return Strings.Order + " " + Number; }
        }

        [JsonIgnore]
        public bool HasCustomerName
        {
            get { return !string.IsNullOrWhiteSpace(CustomerName); }
        }

        #endregion
    }
}
