using System;
using System.Text.RegularExpressions;
using Elnobex.SmartFlow.Communications.TmcService;

namespace Elnobex.SmartFlow.Helpers
{
    public class StatusCodeHelper : IStatusCodeHelper
    {
        /// <summary>
        /// A known code gives its StatusCode name as words with the code, e.g. 4006 gives
        /// "Journey active (4006)"; an unknown code gives the unexpected error text with the code.
        /// </summary>
        public string GetErrorMessage(int errorCode)
        {
            if (!Enum.IsDefined(typeof(StatusCode), errorCode))
            {
                return $"{Strings.UnexpectedError} ({errorCode})";
            }

            var name = ((StatusCode)errorCode).ToString();
            var words = Regex.Replace(name, "(?<=[a-z])(?=[A-Z])", " ").ToLowerInvariant();
            return $"{char.ToUpperInvariant(words[0])}{words.Substring(1)} ({errorCode})";
        }
    }
}
