/*
 * A site with an id and a name, returned for a user.
 */
namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class Site
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

}
