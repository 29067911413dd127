/*
 * Plain data holder with a Type string and a Field string.
 */
using System;

namespace Elnobex.SmartFlow.Communications.MicroService
{
    public class ResponseError
    {
        public String Type { get; set; }
        public String  Field { get; set; }
    }
}
