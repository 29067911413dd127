/*
 * Item restrictions, whose only flag is whether the item is age restricted.
 */
namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class Restrictions
    {
        public bool AgeRestricted { get; set; }
    }
}
