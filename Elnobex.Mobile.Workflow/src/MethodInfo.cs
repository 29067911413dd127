/*
 * Names a method by its declaring type and method name; this is not System.Reflection.MethodInfo.
 */
using System;

namespace Elnobex.Mobile.Workflow
{
    public class MethodInfo
    {
        public Type DeclaringType { get; set; }

        public string MethodName { get; set; }
    }
}
