/*
 * Pairs an event name, such as OnStarting in Step, with a replacement handler method.
 */
namespace Elnobex.Mobile.Workflow
{
    public class EventOverride
    {
        public string EventName { get; set; }
        public MethodInfo EventHandler { get; set; }
    }
}
