/*
 * Planned timing of a consignment, held as one window.
 */
namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class PlannedTime
    {
        public Window Window { get; set; }
    }
}
