using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.ClickAndCollect;
using Xamarin.Forms;
using ReasonCode = Elnobex.SmartFlow.Data.ClickAndCollect.ReasonCode;

namespace Elnobex.SmartFlow.ViewModels
{
    /// <summary>
    /// Viewmodel that supports ItemRejectionPage
    /// </summary>
    public class ItemRejectPageViewModel : StepViewModelBase
    {
        
        /// <summary>
        /// Order rejection reasons.
        /// </summary>
        public List<ReasonCode> RejectionReasons { get; set; }

        /// <summary>
        /// The rejection reason.
        /// </summary>
        private ReasonCode _rejectionReason;

        /// <summary>
        /// The rejection quantity.
        /// </summary>
        private string _rejectionQuantity;

        /// <summary>
        /// Possible item count 0,1,2,3... depends on how many exists in a collection
        /// </summary>
        public List<string> ItemCount { get; set; }

        /// <summary>
        /// Represents the workflow step
        /// </summary>
        private readonly Step _step;

        /// <summary>
        /// The local data store
        /// </summary>
        private readonly ICouchbaseDataService _couchbaseDataService;

        /// <summary>
        /// Represents order flow data
        /// </summary>
        private OrderFlowData OrderFlowData { get; }

        /// <summary>
        /// The item.
        /// </summary>
        public Item Item { get; }

        /// <summary>
        /// The item clause.
        /// </summary>
        public ItemClause ItemClause { get; }

        /// <summary>
        /// The rejection reason.
        /// </summary>
        public ReasonCode RejectionReason
        {
            get => _rejectionReason;
            set
            {
                // The reject button is re-evaluated only when the value actually changes, since it
                // needs both a reason and a quantity.
                if (SetProperty(ref _rejectionReason, value))
                {
                    ((Command)OnClickRejectCommand).ChangeCanExecute();
                }
            }
        }

        /// <summary>
        /// The rejection quantity.
        /// </summary>
        public string RejectedQuantity
        {
            get => _rejectionQuantity;
            set
            {
                // Quantity is held as text because it is picked from ItemCount; a change
                // re-evaluates whether rejection can go ahead.
                if (SetProperty(ref _rejectionQuantity, value))
                {
                    ((Command)OnClickRejectCommand).ChangeCanExecute();
                }
            }
        }

        /// <summary>
        /// The Item rejection button command.
        /// </summary>
        public ICommand OnClickRejectCommand { get; set; }

        /// <summary>
        /// The Item rejection button text.
        /// </summary>
        public string ItemRejectionButtonText { get; set; }

        /// <summary>
        /// The remove rejection command
        /// </summary>
        public ICommand RemoveRejectionCommand { get; }

        //Check wether the item not rejected state changed to intemrejected
        public bool IsUpdateItem { get; set; }

        /// <summary>
        /// Inverse of IsUpdateItem for binding; it raises no change notification of its own.
        /// </summary>
        public bool IsNotUpdateItem => !IsUpdateItem;

        /// <summary>
        /// Checks whether both a rejection reason and a quantity have been selected
        /// </summary>
        private bool IsSelectionComplete => RejectionReason != null && RejectedQuantity != null;

      

        /// <summary>
        /// Sets the data for the page
        /// </summary>
        internal void SetPageContentData()
        {
            // Add is shown for a new rejection, Update when a clause for the current item already
            // exists.
            ItemRejectionButtonText = IsUpdateItem ? Strings.Update : Strings.Add;
            RejectionReasons =  _couchbaseDataService.GetAll<ReasonCode>().ToList();
            var unclausedQuantity = Item.UnclausedQuantity;
            if (IsUpdateItem && ItemClause != null && Item.IsClaused)
            {
                // Preselects the stored reason by code; if the code is no longer in the local
                // store the reason stays null and the button stays disabled.
                RejectionReason = RejectionReasons.FirstOrDefault(x => x.Code == ItemClause.ClauseCode.Code);
                RejectedQuantity = ItemClause.Quantity.ToString(CultureInfo.InvariantCulture);
                // When editing, the clause's own quantity is added back, so the driver can keep or
                // raise it. Example: 3 unclaused plus a clause of 2 offers 0 to 5.
                unclausedQuantity = Item.UnclausedQuantity + ItemClause.Quantity;
            }

            // Inclusive bound, so 0 is always offered; with 4 unclaused items the list is
            // 0,1,2,3,4.
            for (var i = 0; i <= unclausedQuantity; i++)
            {
                ItemCount.Add(i.ToString());
            }
        }

        /// <summary>
        /// Initialises a new instance of the ItemRejectPage class
        /// </summary>
        /// <param name="step">
        /// The instance of the current workflow step
        /// </param>
        /// <param name="parms">
        /// Dependency injection view model parameters
        /// </param>
        /// <param name="app"></param>
        public ItemRejectPageViewModel(Step step, ViewModelParameter parms, ISmartflowApp app) : base(step, parms) 
        {
            _step = step;
            _couchbaseDataService = DataServiceProxy.CouchbaseDataService;
            OrderFlowData = app.MicroServiceUserSession.OrderFlowData;
            Item = OrderFlowData.CurrentItem;
            ItemClause = OrderFlowData.CurrentItemClause;
            // Update mode is decided once here from whether the flow already holds a clause for
            // this item.
            IsUpdateItem = ItemClause != null;
            RejectedQuantity = null;
            ItemCount = new List<string>();
            // Can-execute stays false until both a reason and a quantity are chosen.
            OnClickRejectCommand = new Command(async () =>  await ExecuteOnClickRejectCommand(),() => IsSelectionComplete);
            RemoveRejectionCommand = new Command(async () => await ExecuteRemoveRejection());
            // Runs last because it depends on Item, ItemClause, IsUpdateItem and ItemCount being
            // set.
            SetPageContentData();
        }

        private async Task ExecuteOnClickRejectCommand()
        {
            Logger.LogMessage(LogLevel.Debug, $"ExecuteOnClickRejectCommand() rejecting item={Item.Description}");
            // Convert.ToInt16 turns a null quantity into 0 and throws for values above Int16
            // range; the picker list keeps values small.
            UpdateClausedQuantity(RejectionReason, Convert.ToInt16(RejectedQuantity));
            await _step.CompleteStep();
        }
                               
        private async Task ExecuteRemoveRejection()
        {
            Logger.LogMessage(LogLevel.Debug, "ExecuteRemoveRejection");
            // Removal only applies to an existing clause; in add mode the step is not completed.
            if (!IsUpdateItem) return;
            // The flow's current clause is cleared before the order is saved, so later steps no
            // longer see it.
            OrderFlowData.CurrentItemClause = null;
            Item.Clauses.Remove(ItemClause);
            _couchbaseDataService.Save(OrderFlowData.Order);
            await _step.CompleteStep();
        }
    
        /// <summary>
        ///Saves the rejection request for an item line
        /// </summary>
        /// <param name="rejectionReason">The rejection reason.</param>
        /// <param name="quantity">The item line quantity.</param>
        internal void UpdateClausedQuantity(ReasonCode rejectionReason, int quantity)
        {
            // No reason means nothing is stored and the order is not saved.
            if (rejectionReason == null) return;
            if (IsUpdateItem && ItemClause != null && ItemClause.ClauseCode.Code != rejectionReason.Code)
            {
                // A changed reason moves the quantity off the original clause.
                Item.Clauses.Remove(ItemClause);
                var otherClause = Item.Clauses.FirstOrDefault(x => x.ClauseCode.Code == rejectionReason.Code);
                if (otherClause != null)
                {
                    otherClause.Quantity += quantity;
                }
                else if (quantity != 0)
                {
                    Item.Clauses.Add(new ItemClause { ClauseCode = rejectionReason, Quantity = quantity });
                }
                _couchbaseDataService.Save(OrderFlowData.Order);
                return;
            }
            if (Item.Clauses.Any(x => x.ClauseCode.Code == rejectionReason.Code))
            {
                UpdateExistingItemClauses(rejectionReason, quantity);
            }
            else
            {
                // A zero quantity with a new reason adds nothing and skips the save.
                if (quantity == 0) return;
                Item.Clauses.Add(new ItemClause { ClauseCode = rejectionReason, Quantity = quantity });
            }
            _couchbaseDataService.Save(OrderFlowData.Order);
        }

        private void UpdateExistingItemClauses(ReasonCode rejectionReason, int quantity)
        {
            var itemClause = Item.Clauses.FirstOrDefault(x => x.ClauseCode.Code == rejectionReason.Code);
            // In update mode choosing 0 deletes the clause; in add mode 0 leaves an existing
            // clause as it is.
            if (quantity == 0 && IsUpdateItem)
            {
                Item.Clauses.Remove(itemClause);
                return;
            }

            var clause = Item.Clauses.FirstOrDefault(x => x.ClauseCode.Code == rejectionReason.Code);
            if (clause == null) return;
            // Update mode replaces the quantity; add mode adds to it. Example: existing 2, add 3
            // gives 5, update to 3 gives 3.
            if (IsUpdateItem)
            {
                clause.Quantity = quantity;
            }
            else
            {
                clause.Quantity += quantity;
            }          
        }

    }
}
