/*
 * Carries the data and handler method of a trigger; FireAndForget defaults to false.
 */
namespace Elnobex.Mobile.Workflow
{
    public class EventTrigger
    {
        public object EventData { get; set; }
        
        public MethodInfo EventHandler { get; set; }

        public bool FireAndForget { get; set; } = false;
    }
}
