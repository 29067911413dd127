/*
 * One reason code from the reason code API, with its type, group name, code, description and the
 * code of its parent.
 */
using System;

namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class GetReasonCodeResponse
    {
        public string Type { get; set; }
        public string GroupName { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string ParentCode { get; set; }
    }
}
