/*
 * Stores one queued HTTP request as a Couchbase entity and decides whether its response counts as
 * success. Id and Key are implemented explicitly and forward to the base entity, so the interface
 * and the store see the same values. The byte content and the HTTP method are kept as strings for
 * JSON. The typed properties convert to and from those strings on each access.
 */
using System;
using System.Net.Http;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.RMQService.Core;
using Newtonsoft.Json;

namespace Elnobex.Mobile.RMQService.Core
{
    public class RmqMessage : EntityBase<RmqMessage>, IRmqMessage
    {
        string IRmqMessage.Id
        {
            get => base.Id;
            set => base.Id = value;
        }

        string IRmqMessage.Key
        {
            get => base.Key;
            set => base.Key = value;
        }

        public string GroupId { get; set; }
        public string Url { get; set; }

        /// <summary>
        /// Each read decodes a new array from the Base64 string. Null stays null in both
        /// directions.
        /// </summary>
        [JsonIgnore]
        public byte[] Content {
            get {
                if (ContentInBase64String == null) {
                    return null;
                }
                return Convert.FromBase64String(ContentInBase64String);
            }
            set {
                ContentInBase64String = value == null ? null : Convert.ToBase64String(value);
            }
        }

        public string ContentInBase64String { get; set; }

        public DateTimeOffset DateTimeOffset { get; set; }

        [JsonIgnore]
        public HttpMethod Method {
            get => new HttpMethod(HttpMethod);
            set => HttpMethod = value.ToString();
        }

        public string HttpMethod { get; set; }
        public int Priority { get; set; }
        public bool RespectOrder { get; set; }
        public string SuccessValidatorClassName { get; set; }
        public string EventName { get; set; }

        public bool IsSuccessful(HttpResponseMessage httpResponseMessage) {
            try {
                // Any failure here falls back to accepting 200 or 202. This includes a null or
                // unknown class name, or a throwing validator.
                var validator = (IRmqResponseMessageValidator) Activator.CreateInstance(System.Type.GetType(SuccessValidatorClassName));
                return validator.Validate(httpResponseMessage);
            } catch (Exception) {
                return httpResponseMessage.StatusCode == System.Net.HttpStatusCode.Accepted
                    || httpResponseMessage.StatusCode == System.Net.HttpStatusCode.OK;
            }
        }
    }
}
