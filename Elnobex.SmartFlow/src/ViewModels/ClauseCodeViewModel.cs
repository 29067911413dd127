/*
 * Drives a clause-code selection step with up to three cascading pickers. The constructor reads
 * the step's ClauseCodeConfig, loads clause codes through ClauseLogic using the configured filter
 * options, and fills group 1. Group 1 holds either one item per configured clause group, each with
 * its matching clauses, or a single unnamed item holding every clause. Choosing an item in one
 * picker fills the next picker from that item's Children and updates the additional-text flags.
 * SelectClauseCodeCommand checks that a code and any required text are present, writes the
 * selection into the result container and completes the step with "Default".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class ClauseCodeViewModel : StepViewModelBase
    {
        /// <summary>
        /// Marks a picker with nothing selected. The index setters skip cascading for this value,
        /// so resetting a picker never repopulates the pickers below it.
        /// </summary>
        private const int NoSelectionIndex = -1;

        /// <summary>
        /// Group names from the config that decide the group-1 mode. When this is null or empty,
        /// group 1 gets a single item holding all clauses. Otherwise group 1 gets one item per
        /// listed name that at least one clause carries.
        /// </summary>
        private List<string> _clauseGroupCodes;
        private string _group1Title = string.Empty;
        private string _group2Title = string.Empty;
        private string _group3Title = string.Empty;

        private bool _showGroup1 = true;
        private bool _showGroup2;
        private bool _showGroup3;

        private int _group1SelectedIndex = NoSelectionIndex;
        private int _group2SelectedIndex = NoSelectionIndex;
        private int _group3SelectedIndex = NoSelectionIndex;

        /// <summary>
        /// The filtered clause codes, loaded once in the constructor. Both grouped and ungrouped
        /// item building work from this list.
        /// </summary>
        private readonly List<ClauseCode> _clauseCodes;
        /// <summary>
        /// The object that receives the final selection. It is filled in place by SetResults, and
        /// when it is null the step completes without writing anything.
        /// </summary>
        private ClauseCodeResultContainer _resultContainer;
        private ClauseCodesFilterOptions _clauseCodesFilterOptions;

        private bool _isAdditionalSupportingTextRequired;
        private string _additionalSupportingText;
        private bool _enableAdditionalTextField;
        private bool _isHeaderLayoutVisible;

        public ClauseCodeViewModel(Step step, ViewModelParameter parms, ClauseLogic clauseLogic) : base(step, parms)
        {
            Title = step.Title;
            IsHeaderLayoutVisible = false;
            CancelWorkflowWithoutConfirmation = true;
            SelectClauseCodeCommand = new Command(async () => await SelectClauseCode());
            Group1Items = new ObservableCollection<DisplayItem>();
            Group2Items = new ObservableCollection<DisplayItem>();
            Group3Items = new ObservableCollection<DisplayItem>();

            // Must run before the clause codes are loaded, because it sets the filter options and
            // the group names that the next lines read.
            SetConfig();

            _clauseCodes = clauseLogic.GetClauseCodes(_clauseCodesFilterOptions).ToList();

            // With no clause codes the pickers stay empty and CheckSingleGroupMode is skipped. The
            // alert task is started but not awaited.
            if (!_clauseCodes.Any())
            {
                AlertService.DisplayOKAlert(string.Empty, Strings.ClauseCodeNotSet);
                return;
            }

            if (_clauseGroupCodes != null && _clauseGroupCodes.Count > 0)
            {
                PopulateItemsForGroups();
            }
            else
            {
                PopulateItems();
            }

            // Runs after group 1 is filled, because it inspects Group1Items.Count.
            CheckSingleGroupMode();
        }

        public ICommand SelectClauseCodeCommand { get; private set; }

        public bool IsHeaderLayoutVisible
        {
            get => _isHeaderLayoutVisible;
            set => SetProperty(ref _isHeaderLayoutVisible, value);
        }

        public string Group1Title
        {
            get => _group1Title;
            set => SetProperty(ref _group1Title, value);
        }

        public string Group2Title
        {
            get => _group2Title;
            set => SetProperty(ref _group2Title, value);
        }

        public string Group3Title
        {
            get => _group3Title;
            set => SetProperty(ref _group3Title, value);
        }

        public bool ShowGroup1
        {
            get => _showGroup1;
            set => SetProperty(ref _showGroup1, value);
        }

        public bool ShowGroup2
        {
            get => _showGroup2;
            set => SetProperty(ref _showGroup2, value);
        }

        public bool ShowGroup3
        {
            get => _showGroup3;
            set => SetProperty(ref _showGroup3, value);
        }

        /// <summary>
        /// Setting a real index fills group 2 from the chosen item's Children. It then applies that
        /// item's TextRequired. SetProperty returns false when the value is unchanged, so picking
        /// the same index again does not rebuild the lower pickers.
        /// </summary>
        public int Group1SelectedIndex
        {
            get => _group1SelectedIndex;
            set
            {
                if (SetProperty(ref _group1SelectedIndex, value) && value != NoSelectionIndex)
                {
                    PopulateGroup2();
                    PopulateAdditionalTextEditorIfRequired(Group1Items, value);
                }
            }
        }

        /// <summary>
        /// Same cascade one level down: a real index fills group 3 with the chosen clause's
        /// sub-clauses. It also applies the clause's TextRequired, which replaces whatever the
        /// group-1 item set.
        /// </summary>
        public int Group2SelectedIndex
        {
            get => _group2SelectedIndex;
            set
            {
                if (SetProperty(ref _group2SelectedIndex, value) && value != NoSelectionIndex)
                {
                    PopulateGroup3();
                    PopulateAdditionalTextEditorIfRequired(Group2Items, value);
                }
            }
        }

        public int Group3SelectedIndex
        {
            get => _group3SelectedIndex;
            set => SetProperty(ref _group3SelectedIndex, value);
        }

        public bool IsAdditionalSupportingTextRequired
        {
            get => _isAdditionalSupportingTextRequired;
            set => SetProperty(ref _isAdditionalSupportingTextRequired, value);
        }

        public bool EnableAdditionalTextField
        {
            get => _enableAdditionalTextField;
            set => SetProperty(ref _enableAdditionalTextField, value);
        }

        public string AdditionalSupportingText
        {
            get => _additionalSupportingText;
            set => SetProperty(ref _additionalSupportingText, value);
        }

        public ObservableCollection<DisplayItem> Group1Items { get; private set; }

        public ObservableCollection<DisplayItem> Group2Items { get; private set; }

        public ObservableCollection<DisplayItem> Group3Items { get; private set; }

        /// <summary>
        /// The cast throws InvalidCastException if the step's config is not a ClauseCodeConfig. A
        /// non-blank DataSourceResultContainer takes precedence over the config's own
        /// ResultContainer.
        /// </summary>
        private void SetConfig()
        {
            var config = (ClauseCodeConfig) Step.Config;

            // A blank selection title keeps the step title set in the constructor.
            if (!string.IsNullOrWhiteSpace(config.ClauseSelectionTitle))
            {
                Title = config.ClauseSelectionTitle;
            }

            Group1Title = config.Group1Title;
            Group2Title = config.Group2Title;
            Group3Title = config.Group3Title;
            _clauseGroupCodes = config.ClauseGroupCodes;

            if (!string.IsNullOrWhiteSpace(config.DataSourceResultContainer))
            {
                _resultContainer = GetClauseCodeResultContainerFromDataSource(Step.DataSource, config.DataSourceResultContainer);
            }
            else
            {
                _resultContainer = config.ResultContainer;
            }

            _clauseCodesFilterOptions = config.ClauseCodesFilterOptions;
            // Overrides the false value set in the constructor.
            IsHeaderLayoutVisible = config.IsHeaderLayoutVisible;
        }

        /// <summary>
        /// Reads a property of the step's data source by name through reflection. If no public
        /// property has that name, GetProperty returns null and the GetValue call fails. A value of
        /// another type fails the cast. Either exception is logged with the property name and the
        /// data source type and then rethrown, so constructing the view model fails.
        /// </summary>
        private ClauseCodeResultContainer GetClauseCodeResultContainerFromDataSource(object dataSource, string dataSourceResultContainer)
        {
            try
            {
                return (ClauseCodeResultContainer) dataSource.GetType().GetProperty(dataSourceResultContainer).GetValue(dataSource);
            }
            catch (Exception ex)
            {
                Logger.LogException(LogLevel.ERROR, ex);
                Logger.LogMessage(LogLevel.ERROR, "Failed to get property " + dataSourceResultContainer + " or value " +
                                                  "from " + dataSource.GetType().Name + ".");
                throw;
            }
        }

        /// <summary>
        /// Ungrouped mode. The one wrapper item has no Code, so after CheckSingleGroupMode
        /// auto-selects it, group 2 lists every clause. ClauseGroupCode is then written as null.
        /// </summary>
        private void PopulateItems()
        {
            var item = BuildClauseList(_clauseCodes);
            PopulateGroup1(new List<DisplayItem> {item});
        }

        /// <summary>
        /// Grouped mode: build the group headers first, then add every clause to each group whose
        /// name it carries. A clause in two groups becomes two separate DisplayItem instances.
        /// Example: with config ["Damage","Missing"], clause A in {damage} and clause B in
        /// {Missing, Damage}, the groups are "damage" with children A and B, and "Missing" with
        /// child B.
        /// </summary>
        private void PopulateItemsForGroups()
        {
            var clauseGroupList = BuildClauseGroupList(_clauseCodes);

            foreach (var group in clauseGroupList)
            {
                foreach (var clauseCode in _clauseCodes)
                {
                    CheckAndAddNewDisplayItemIfClauseCodeContainsGroup(clauseCode, group);
                }
            }

            PopulateGroup1(clauseGroupList);
        }

        /// <summary>
        /// Builds a fresh clause item with its sub-clauses and appends it to the group's Children
        /// when the clause belongs to that group. Sub-clause items carry only Code, Text and
        /// Description, so their requirement and flag values keep their defaults.
        /// </summary>
        private void CheckAndAddNewDisplayItemIfClauseCodeContainsGroup(ClauseCode clauseCode, DisplayItem clauseGroup)
        {
            if (!CheckClauseCodeContainsGroup(clauseCode, clauseGroup.Code))
            {
                return;
            }

            // In grouped mode clause and sub-clause entries carry the same fields as in
            // BuildClauseList.
            var newDisplayItemOfClauseCode = new DisplayItem
                                             {
                                                 Code = clauseCode.Code,
                                                 Text = clauseCode.Code + " - " + clauseCode.Description,
                                                 Description = clauseCode.Description,
                                                 ImageRequired = clauseCode.ImageRequired,
                                                 TextRequired = clauseCode.TextRequired,
                                                 Clean = clauseCode.Clean,
                                                 Overage = clauseCode.Overage
                                             };

            if (clauseCode.SubClauses != null)
            {
                foreach (var subClause in clauseCode.SubClauses)
                {
                    newDisplayItemOfClauseCode.Children.Add(new DisplayItem
                                                            {
                                                                Code = subClause.Code,
                                                                Text = subClause.Code + " - " + subClause.Description,
                                                                Description = subClause.Description
                                                            });
                }
            }

            clauseGroup.Children.Add(newDisplayItemOfClauseCode);
        }

        /// <summary>
        /// Matches on the group's Description, ignoring case under the current culture. A clause
        /// with no ClauseGroups belongs to no group and never appears in grouped mode.
        /// </summary>
        private bool CheckClauseCodeContainsGroup(ClauseCode clauseCode, string clauseGroupCode)
        {
            return clauseCode.ClauseGroups != null && clauseCode.ClauseGroups.Any(x => x.Description.Equals(clauseGroupCode, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Returns a wrapper item whose Children are the clauses in list order, each with its
        /// sub-clauses as its own Children.
        /// </summary>
        private DisplayItem BuildClauseList(List<ClauseCode> clauseCodes)
        {
            var result = new DisplayItem();

            foreach (var clauseCode in clauseCodes)
            {
                var displayItem = new DisplayItem
                                  {
                                      Code = clauseCode.Code,
                                      Text = clauseCode.Code + " - " + clauseCode.Description,
                                      Description = clauseCode.Description,
                                      ImageRequired = clauseCode.ImageRequired,
                                      TextRequired = clauseCode.TextRequired,
                                      Clean = clauseCode.Clean,
                                      Overage = clauseCode.Overage
                                  };

                if (clauseCode.SubClauses != null)
                {
                    foreach (var subClause in clauseCode.SubClauses)
                    {
                        displayItem.Children.Add(new DisplayItem
                                                 {
                                                     Code = subClause.Code,
                                                     Text = subClause.Code + " - " + subClause.Description,
                                                     Description = subClause.Description
                                                 });
                    }
                }

                result.Children.Add(displayItem);
            }

            return result;
        }

        /// <summary>
        /// Keeps the configured order of group names. Names that no clause carries are dropped, and
        /// a name listed twice produces two separate group items.
        /// </summary>
        private List<DisplayItem> BuildClauseGroupList(List<ClauseCode> clauseCodes)
        {
            var result = new List<DisplayItem>();

            foreach (var clauseGroupCode in _clauseGroupCodes)
            {
                AddClauseGroup(clauseCodes, result, clauseGroupCode);
            }

            return result;
        }

        /// <summary>
        /// Adds at most one item for the given name, taken from the first clause that carries a
        /// matching group. The item's Code and Text use that clause's Description spelling, so in
        /// the example above "Damage" is shown as "damage".
        /// </summary>
        private static void AddClauseGroup(List<ClauseCode> clauseCodes, List<DisplayItem> result, string clauseGroupCode)
        {
            foreach (var clauseCode in clauseCodes)
            {
                if (clauseCode.ClauseGroups != null)
                {
                    var clauseGroup = clauseCode.ClauseGroups.FirstOrDefault(x => x.Description.Equals(clauseGroupCode, StringComparison.CurrentCultureIgnoreCase));
                    if (clauseGroup != null)
                    {
                        var displayItem = new DisplayItem {Code = clauseGroup.Description, Text = clauseGroup.Description};
                        result.Add(displayItem);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Indexes are reset before the collections are cleared. The setters treat NoSelectionIndex
        /// as no cascade, so clearing triggers no repopulation.
        /// </summary>
        private void PopulateGroup1(List<DisplayItem> items)
        {
            Group1SelectedIndex = NoSelectionIndex;
            Group2SelectedIndex = NoSelectionIndex;
            Group3SelectedIndex = NoSelectionIndex;
            Group1Items.Clear();
            Group2Items.Clear();
            Group3Items.Clear();

            PopulateGroup(Group1Items, items);

            // Every group item built here has at least one child, because a group is only created
            // from a clause that also passes the membership check. In practice the alert fires
            // only when no configured group name matched any clause.
            if (!Group1Items.Any(x => x.Children.Count != 0))
            {
                AlertService.DisplayOKAlert(string.Empty, Strings.ClauseCodeNotSet);
            }
        }

        /// <summary>
        /// Expects a valid index into groupItems. A null item, or a TextRequired value other than
        /// No, Yes or Optional, leaves both flags unchanged. No turns the text field off, Yes makes
        /// it mandatory, and Optional enables it without requiring it.
        /// </summary>
        private void PopulateAdditionalTextEditorIfRequired(ObservableCollection<DisplayItem> groupItems, int selectedGroupIndexValue)
        {
            var selectedItem = groupItems[selectedGroupIndexValue];

            if (selectedItem is {TextRequired: Requirement.No})
            {
                IsAdditionalSupportingTextRequired = false;
                EnableAdditionalTextField = false;
            }
            else if (selectedItem?.TextRequired == Requirement.Yes)
            {
                IsAdditionalSupportingTextRequired = true;
                EnableAdditionalTextField = true;
            }
            else if (selectedItem?.TextRequired == Requirement.Optional)
            {
                IsAdditionalSupportingTextRequired = false;
                EnableAdditionalTextField = true;
            }
        }

        /// <summary>
        /// Expects Group1SelectedIndex to point at an existing item. Group 2 is hidden first and
        /// shown again only when the chosen item has children. So a hidden group 2 means there is
        /// nothing to pick below group 1.
        /// </summary>
        private void PopulateGroup2()
        {
            Group2SelectedIndex = NoSelectionIndex;
            Group3SelectedIndex = NoSelectionIndex;
            Group2Items.Clear();
            Group3Items.Clear();
            ShowGroup2 = false;

            var items = Group1Items[Group1SelectedIndex].Children;
            if (items.Any())
            {
                PopulateGroup(Group2Items, items);
                ShowGroup2 = true;
            }
        }

        /// <summary>
        /// Same pattern for group 3. A clause without sub-clauses leaves group 3 hidden, and the
        /// clause itself becomes the result.
        /// </summary>
        private void PopulateGroup3()
        {
            Group3SelectedIndex = NoSelectionIndex;
            Group3Items.Clear();
            ShowGroup3 = false;

            var items = Group2Items[Group2SelectedIndex].Children;
            if (items.Any())
            {
                PopulateGroup(Group3Items, items);
                ShowGroup3 = true;
            }
        }

        private void PopulateGroup(ObservableCollection<DisplayItem> displayItems, List<DisplayItem> items)
        {
            foreach (var item in items)
            {
                displayItems.Add(item);
            }
        }

        /// <summary>
        /// A single group-1 item is selected automatically and its picker hidden, so the user
        /// starts at group 2. This always happens in ungrouped mode, and in grouped mode only when
        /// one group matched.
        /// </summary>
        private void CheckSingleGroupMode()
        {
            if (Group1Items.Count == 1)
            {
                Group1SelectedIndex = 0;
                ShowGroup1 = false;
            }
        }

        /// <summary>
        /// Validation runs in order: first a selectable code must be chosen, then any required
        /// supporting text must be non-blank. Only then are the results written and the step
        /// completed.
        /// </summary>
        private async Task SelectClauseCode()
        {
            if (string.IsNullOrEmpty(GetResultCode()))
            {
                await AlertService.DisplayOKAlert(Title, Strings.SelectAValue);
                return;
            }

            if (IsAdditionalSupportingTextRequired && string.IsNullOrWhiteSpace(AdditionalSupportingText))
            {
                await AlertService.DisplayOKAlert(Title, Strings.AnAdditionalSupportingTextIsRequired);
                return;
            }

            SetResults();
            await Step.CompleteStep("Default");
        }

        /// <summary>
        /// Returns the code from the lowest visible picker. If group 3 is shown, a sub-clause must
        /// be chosen, even when a clause is selected in group 2. A group-1 choice alone never
        /// yields a code, so the empty string triggers the SelectAValue alert.
        /// </summary>
        private string GetResultCode()
        {
            var result = string.Empty;

            if (ShowGroup3)
            {
                if (Group3SelectedIndex > NoSelectionIndex)
                {
                    result = Group3Items[Group3SelectedIndex].Code;
                }
            }
            else if (ShowGroup2)
            {
                if (Group2SelectedIndex > NoSelectionIndex)
                {
                    result = Group2Items[Group2SelectedIndex].Code;
                }
            }

            return result;
        }

        /// <summary>
        /// Every selection field is cleared first, so values from an earlier run of the step cannot
        /// survive. ImagePath, Quantity, Precision and the filter options are not touched here,
        /// unlike in Reset.
        /// </summary>
        private void SetResults()
        {
            if (_resultContainer == null)
            {
                return;
            }

            _resultContainer.ClauseGroupCode = null;
            _resultContainer.ClauseCode = null;
            _resultContainer.ClauseCodeDescription = null;
            _resultContainer.ImageCaptureRequired = Requirement.No;
            _resultContainer.Clean = false;
            _resultContainer.Overage = false;
            _resultContainer.AdditionalSupportingText = null;
            _resultContainer.SubClauseCode = null;
            _resultContainer.SubClauseCodeDescription = null;

            // In ungrouped mode the selected group-1 item is the wrapper with no Code, so
            // ClauseGroupCode stays null.
            if (Group1SelectedIndex > NoSelectionIndex)
            {
                _resultContainer.ClauseGroupCode = Group1Items[Group1SelectedIndex].Code;
            }

            if (Group2SelectedIndex > NoSelectionIndex)
            {
                _resultContainer.ClauseCode = Group2Items[Group2SelectedIndex].Code;
                _resultContainer.ClauseCodeDescription = Group2Items[Group2SelectedIndex].Description;
                _resultContainer.ImageCaptureRequired = Group2Items[Group2SelectedIndex].ImageRequired;
                _resultContainer.Clean = Group2Items[Group2SelectedIndex].Clean;
                _resultContainer.Overage = Group2Items[Group2SelectedIndex].Overage;
                // Supporting text is copied only together with a clause selection.
                _resultContainer.AdditionalSupportingText = AdditionalSupportingText;
            }

            if (Group3SelectedIndex > NoSelectionIndex)
            {
                _resultContainer.SubClauseCode = Group3Items[Group3SelectedIndex].Code;
                _resultContainer.SubClauseCodeDescription = Group3Items[Group3SelectedIndex].Description;
            }
        }

        /// <summary>
        /// One node type serves all three picker levels. Children supplies the next picker's items.
        /// Text is the "code - description" label, and the requirement and flag fields are filled
        /// only for clause-level items.
        /// </summary>
        public class DisplayItem
        {
            public DisplayItem()
            {
                // Children is never null after construction, which PopulateGroup2 and
                // PopulateGroup3 rely on when they call Any.
                Children = new List<DisplayItem>();
            }

            public string Code { get; set; }

            public string Text { get; set; }

            public string Description { get; set; }

            public Requirement ImageRequired { get; set; }

            public Requirement TextRequired { get; set; }

            public bool Clean { get; set; }

            public bool Overage { get; set; }

            public List<DisplayItem> Children { get; set; }
        }

        public class ClauseCodeConfig : StepConfig
        {
            /// <summary>
            /// Defaults keep the titles non-null and give the filter a fresh options object.
            /// ClauseGroupCodes stays null, which selects ungrouped mode.
            /// </summary>
            public ClauseCodeConfig()
            {
                ClauseSelectionTitle = string.Empty;
                Group1Title = string.Empty;
                Group2Title = string.Empty;
                Group3Title = string.Empty;
                ClauseCodesFilterOptions = new ClauseCodesFilterOptions();
            }

            public string ClauseSelectionTitle { get; set; }

            public string Group1Title { get; set; }

            public string Group2Title { get; set; }

            public string Group3Title { get; set; }

            public List<string> ClauseGroupCodes { get; set; }

            public ClauseCodesFilterOptions ClauseCodesFilterOptions { get; set; }

            public ClauseCodeResultContainer ResultContainer { get; set; }

            /// <summary>
            /// Name of a property on the step's data source. When it is set, that property's value
            /// replaces ResultContainer as the result target.
            /// </summary>
            public string DataSourceResultContainer { get; set; }

            public bool IsHeaderLayoutVisible { get; set; }
        }

        public class ClauseCodeResultContainer
        {
            public ClauseCodesFilterOptions ClauseCodesFilterOptions { get; set; }

            public string ClauseGroupCode { get; set; }
            public string ClauseCode { get; set; }

            public string ClauseCodeDescription { get; set; }

            public string SubClauseCode { get; set; }

            public string SubClauseCodeDescription { get; set; }

            public string AdditionalSupportingText { get; set; }

            public Requirement ImageCaptureRequired { get; set; }

            public string ImagePath { get; set; }

            public float Quantity { get; set; }

            public int Precision { get; set; }

            public bool Clean { get; set; }

            public bool Overage { get; set; }

            /// <summary>
            /// Clears every field, including image path, quantity, precision and filter options,
            /// which SetResults leaves as they are.
            /// </summary>
            public void Reset()
            {
                ClauseCodesFilterOptions = null;
                ClauseGroupCode = null; 
                ClauseCode = null;
                ClauseCodeDescription = null;
                SubClauseCode = null;
                SubClauseCodeDescription = null;
                AdditionalSupportingText = null;
                ImageCaptureRequired = Requirement.No;
                ImagePath = null;
                Quantity = 0;
                Precision = 0;
                Clean = false;
                Overage = false;
            }
        }
    }
}
