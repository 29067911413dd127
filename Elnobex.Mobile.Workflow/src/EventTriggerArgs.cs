/*
 * Workflow arguments extended with the event data of a trigger.
 */
namespace Elnobex.Mobile.Workflow
{
    public class EventTriggerArgs : WorkflowArgs
    {
        public object EventData { get; set; }
    }
}
