/*
 * Shows a primary toolbar button with the trailer icon and, on each click, builds a fresh trailer
 * area workflow. It reads the session's current trailer and tractor at click time and puts them
 * into one TrailerAreaFlowData. That single object becomes the data source of every step, so all
 * steps see the same instance, and the workflow is then pushed onto the app.
 */
using ImageSource = Xamarin.Forms.ImageSource;
using ToolbarItem = Xamarin.Forms.ToolbarItem;
using ToolbarItemOrder = Xamarin.Forms.ToolbarItemOrder;

namespace Elnobex.SmartFlow.Helpers
{
    /// <summary>
    /// A toolbar button for initialising the Trailer Area workflow.
    /// </summary>
    public class TrailerAreaToolbarItem : ToolbarItem
    {
        private readonly ISmartflowApp _smartflowApp;

        public TrailerAreaToolbarItem(ISmartflowApp smartflowApp)
        {
            _smartflowApp = smartflowApp;

            Priority = 0;
            Order = ToolbarItemOrder.Primary;
            IconImageSource = (ImageSource)"ic_trailer_white.png";
            AutomationId = "TrailerAreaToolbarItem";

            Clicked += TrailerAreaToolbarItem_Clicked;
        }

        private void TrailerAreaToolbarItem_Clicked(object sender, System.EventArgs e)
        {
            Mobile.Workflow.Workflow flow = new Workflows.WorkflowBuilder().BuildTrailerAreaFlow();
            TrailerAreaFlowData trailerAreaFlowData = new TrailerAreaFlowData(_smartflowApp.TmcUserSession.Trailer, _smartflowApp.TmcUserSession.Tractor);

            foreach (Mobile.Workflow.Step step in flow.Steps)
            {
                step.DataSource = trailerAreaFlowData;
            }

            _smartflowApp.PushWorkflow(flow, true);
        }
    }
}
