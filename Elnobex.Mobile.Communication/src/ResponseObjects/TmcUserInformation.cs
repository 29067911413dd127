/*
 * User details returned by the TMC identity and authentication calls: the user name, first, last
 * and full names, and the user's sites.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class TmcUserInformation
    {
        public string Username { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Fullname { get; set; }
        public IList<Site> Sites { get; set; }
    }
}
