/*
 * A phone number and its type, listed under a contact.
 */
using System;

namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class Phone
    {
        public string Number { get; set; }
        public string Type { get; set; }
    }
}
