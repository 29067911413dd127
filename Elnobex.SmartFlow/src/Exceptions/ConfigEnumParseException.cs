/*
 * Marks a configuration value that could not be read as an enum, naming the config key, the raw
 * value and the enum type in its message.
 */
using System;
using System.Runtime.Serialization;

namespace Elnobex.SmartFlow.Exceptions
{
    [Serializable]
    public class ConfigEnumParseException : Exception
    {
        /// <summary>
        /// enumType must not be null, because its Name is read while the message is built.
        /// </summary>
        public ConfigEnumParseException(string configKey, string configValue, Type enumType) : base(
            $"Failed to parse '{configValue}' as '{enumType.Name}' from '{configKey}' config.")
        {
        }

        protected ConfigEnumParseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
