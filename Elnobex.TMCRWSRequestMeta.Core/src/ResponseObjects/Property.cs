/*
 * Name-value string pair used for configuration lists in logon and add-device responses.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public class Property
    {
        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }
    }
}
