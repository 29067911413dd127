/*
 * A step that completes itself with the Default result immediately after starting.
 */
namespace Elnobex.Mobile.Workflow
{
    public class CommandStep : Step
    {
        public override async void Start()
        {
            base.Start();
            await CompleteStep();
        }
    }
}
