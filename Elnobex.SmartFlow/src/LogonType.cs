/*
 * Maps logon type names, matched case-insensitively, to the names of the login flows that handle
 * them. IsValid rejects null, empty or unknown names, and GetLogonFlow returns null for those; for
 * example, "DriverPin" is lower-cased to "driverpin" and maps to "LoginByDriverIdFlow".
 */
using System;
using System.Collections.Generic;

namespace Elnobex.SmartFlow
{
    public static class LogonType
    {
        public const string ClickAndCollect = "clickandcollect";
        public const string DriverPin = "driverpin";
        public const string HaulierPin = "haulierpin";
        public const string Username = "username";
        public const string DriverCard = "drivercard"; 

        private const string LoginByHaulierPinFlow = "LoginByHaulierPinFlow";
        private const string LoginByDriverIdFlow = "LoginByDriverIdFlow";
        private const string LoginCncFlow = "LoginCncFlow";
        private const string LoginByTmcUsernameFlow = "LoginByTmcUsernameFlow";
        private const string LoginByDriverCardFlow = "LoginByDriverCardFlow";


        /// <summary>
        /// Keys are lower-case, which is why lookups lower the input with the invariant culture.
        /// </summary>
        private static readonly Dictionary<string, string> LogonFlows = new Dictionary<string, string>
        {
            { ClickAndCollect, LoginCncFlow},
            { DriverPin, LoginByDriverIdFlow},
            { HaulierPin, LoginByHaulierPinFlow},
            { Username, LoginByTmcUsernameFlow},
            { DriverCard, LoginByDriverCardFlow}
        };

        public static bool IsValid(string logonType)
        {
            return !string.IsNullOrEmpty(logonType) && LogonFlows.ContainsKey(logonType.ToLowerInvariant());
        }

        public static string GetLogonFlow(string logonType)
        {
            return (IsValid(logonType)) ? LogonFlows[logonType.ToLowerInvariant()] : null;
        }
    }
}
