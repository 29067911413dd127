/*
 * Message payload holding two-way driver messages and journey update notices. Newtonsoft matches
 * the lowercase and mixed-case property names to JSON keys case-insensitively when reading.
 */
using System;
using System.Collections.Generic;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public class Message
    {
        public List<TwoWayMessage> messages { get; set; }
        public List<JourneyUpdate> journeyUpdates { get; set; }
    }

    public class TwoWayMessage
    {
        public string driverId { get; set; }
        public string vehicleID { get; set; }
        public string ID { get; set; }
        /// <summary>
        /// Typed as object, so it holds whatever arrives: a JObject or JArray for structured JSON,
        /// or a primitive such as a string or long.
        /// </summary>
        public object destinationID { get; set; }
        /// <summary>
        /// sentTime is not nullable, so a missing value becomes DateTime.MinValue.
        /// </summary>
        public DateTime sentTime { get; set; }
        public string messageText { get; set; }
        public string replyToID { get; set; }
        public bool readReceiptRequired { get; set; }
        public string subject { get; set; }
        public string userName { get; set; }
        public string threadId { get; set; }
        public bool isRead { get; set; }
    }

    public class JourneyUpdate
    {
        /// <summary>
        /// Names the journey and the update that applies to it.
        /// </summary>
        public int journeyID { get; set; }
        public int updateID { get; set; }
    }
}
