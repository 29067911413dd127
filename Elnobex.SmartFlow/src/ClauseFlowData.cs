/*
 * Holds a clause code result container for a flow, created in the constructor so it starts
 * non-null.
 */
using Elnobex.Mobile.Core;
using Elnobex.SmartFlow.ViewModels;

namespace Elnobex.SmartFlow
{
    public class ClauseFlowData : ObservableBase
    {
        public ClauseCodeViewModel.ClauseCodeResultContainer ClauseCodeResult { get; set; }

        public ClauseFlowData()
        {
            ClauseCodeResult = new ClauseCodeViewModel.ClauseCodeResultContainer();
        }
    }
}
