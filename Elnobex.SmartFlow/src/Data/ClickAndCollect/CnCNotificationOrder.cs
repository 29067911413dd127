/*
 * A stored record that links a consignment reference to a document id and a numeric notification
 * id.
 */
using Elnobex.Mobile.Core.Data.Couchbase;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class CnCNotificationOrder : EntityBase<CnCNotificationOrder>
    {
        /// <summary>
        /// The consignment reference becomes the Id, and the Key is the base type's Type value and
        /// that Id joined by "::", so each consignment gives one predictable key.
        /// </summary>
        public static CnCNotificationOrder Create(string consignmentReference)
        {
            var entity = new CnCNotificationOrder { Id = consignmentReference };
            entity.Key = $"{entity.Type}::{entity.Id}";
            return entity;
        }

        public string DocumentId { get; set; }
        public int NotificationId { get; set; }
    }
}
