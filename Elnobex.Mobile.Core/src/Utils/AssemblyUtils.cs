using System;
using System.Reflection;

namespace Elnobex.Mobile.Core.Utils
{
    public static class AssemblyUtils
    {
        /// <summary>
        /// The version of the assembly that declares the type.
        /// </summary>
        public static Version GetVersion(Type type)
        {
            return type.GetTypeInfo().Assembly.GetName().Version;
        }
    }
}
