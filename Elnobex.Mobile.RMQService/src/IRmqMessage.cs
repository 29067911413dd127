/*
 * Describes one queued HTTP request: its target, body, method, priority and order flags, and
 * validator class name. It also has the check that decides whether a response counts as success.
 * Content is read-only here.
 */
using System;
using System.Net.Http;

namespace Elnobex.Mobile.RMQService
{
    public interface IRmqMessage
    {
        string Id { get; set; }
        string Key { get; set; }
        string GroupId { get; set; }
        string Url { get; set; }
        byte[] Content { get; }
        DateTimeOffset DateTimeOffset { get; set; }
        HttpMethod Method { get; set; }
        int Priority { get; set; }
        bool RespectOrder { get; set; }
        string SuccessValidatorClassName { get; set; }
        string EventName { get; set; }
        bool IsSuccessful(HttpResponseMessage httpResponseMessage);
    }
}
