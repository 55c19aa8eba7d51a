/*
 * Builds the bindable state for one option of a spec-and-selection item from three inputs: the
 * list response's visibility flags, the parent item and the option itself. The constructor takes
 * one of two paths. A declined option gets a fixed layout with a zero price and the budget and
 * client columns hidden. Any other option gets cost lines, formatted prices, allowance visibility
 * and a decision on whether its description can be edited. Both paths end in
 * SetSelectedStateOptions, which sets the selection action flags. The Description setter
 * recomputes IsMakeSelectionActionDisabled from _isFreeFormChoice, so the order in which those two
 * are assigned matters.
 */
using System.Linq;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;
using MvvmHelpers;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;
using SyreRa.Components.MarkupExtensions;
using TranslateExtension = SyreRa.Components.MarkupExtensions.TranslateExtension;
using SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.SpecsAndSelections;

namespace SyreRa.UI.Entities.DisplayModels.Projects.SpecsAndSelections
{
    public class SelectionOptionDetailsDisplayModel : ObservableObject
    {
        private ObservableRangeCollection<SpecAndSelectionCostLineItemDisplayModel> _costLineDisplayModelList;
        private ObservableRangeCollection<DefaultTwoRowDisplayModel> _estimateUserColumnDisplayList;
        private bool _canUserMakeSelection;
        private string _description;
        private string _choiceSelectedStateIcon;
        private string _clientPriceLabelText;
        /// <summary>
        /// Has no property. Only SetSelectedStateOptions writes it and
        /// SetIsMakeSelectionActionDisabled reads it, so it stays false until a permitted update
        /// path runs.
        /// </summary>
        private bool _isFreeFormChoice;
        private bool _canUserClearChoice;
        private bool _isRevisedBudgetVisible;
        private bool _isClientPriceVisible;
        private bool _isDifferenceFromBudgetVisible;
        private bool _isOriginalBudgetVisible;
        private bool _showLineItems;
        private bool _isOptionPriceVisible;
        private bool _isOptionDescriptionEditable;
        private bool _isDescriptionVisible;
        private bool _canUserUpdateAndClearSelection;
        private bool _isMakeSelectionActionDisabled;
        private string _formttedTotalOptionPrice;
        private string _formattedClientPrice;
        private string _formattedRevisedBudgetPrice;
        private string _formattedDifferenceFromBudgetPrice;
        private decimal _originalBudgetPrice;
        private string _allowanceAmount;
        private bool _shouldShowAllowance;
        private bool _shouldShowClientPricesSepatarator;

        public SelectionOptionDetailsDisplayModel(ProjectFinancialStructure projectFinancialStructure, UserType userType, string projectCurrency, 
            SelectionItemBasicInfoListResponse selectionListBasicInfoResponse, EstimateSpecAndSelectionItem selectionItem, 
            EstimateSelectionOption selectionOption)
        {
            // Both collections are created before branching, so bindings see empty lists rather
            // than null on the declined path or when line items are hidden.
            CostLineDisplayModelList = new ObservableRangeCollection<SpecAndSelectionCostLineItemDisplayModel>();
            OptionEstimateUserColumnDisplayList = new ObservableRangeCollection<DefaultTwoRowDisplayModel>();

            if (selectionOption.IsDeclinedOption)
            {
                // The declined path never sets ShowLineItems, so it stays false and both lists
                // stay empty.
                SetDeclineUIElement(selectionItem, selectionOption, projectCurrency);
            }
            else
            {
                // Line items need the response flag and at least one cost line. If the flag is
                // true but CostLines is empty, this is false and nothing is added below.
                ShowLineItems = selectionListBasicInfoResponse.ShowLineItems && selectionOption.CostLines.Any();

                if (ShowLineItems)
                {
                    CostLineDisplayModelList.AddRange(selectionOption.CostLines.Select(x => x.GetCostLineDisplayModel(projectCurrency, false, selectionListBasicInfoResponse.ShowOptionLineItemPrice)));
                    // The estimate user columns are filled only inside this branch, so they depend
                    // on ShowLineItems and not on whether EstimateUserColumnList has entries. Both
                    // mappings receive ShowOptionLineItemPrice.
                    OptionEstimateUserColumnDisplayList.AddRange(selectionOption.EstimateUserColumnList.Select(x => x.GetBasicEstimateUserColumnDisplay(projectCurrency, selectionListBasicInfoResponse.ShowOptionLineItemPrice)));
                }

                IsRevisedBudgetVisible = selectionListBasicInfoResponse.ShowRevisedBudget;
                IsClientPriceVisible = selectionListBasicInfoResponse.ShowClientPrice;
                IsDifferenceFromBudgetVisible = selectionListBasicInfoResponse.ShowDifferenceFromBudget;
                IsOriginalBudgetVisible = selectionListBasicInfoResponse.ShowOriginalBudget;
                IsOptionPriceVisible = selectionListBasicInfoResponse.ShowOptionPrice;

                OriginalBudget = selectionItem.OriginalBudgetPrice;
                // When PriceTBD is set, the three budget fields get the literal "TBD". The total
                // option price below uses the translated "PriceTBD" resource instead.
                FormattedRevisedBudget = selectionOption.PriceTBD ? "TBD" : selectionOption.RevisedBudgetPrice.GetCurrencyString(projectCurrency);
                FormattedClientPrice = selectionOption.PriceTBD ? "TBD" : selectionOption.ClientPrice.GetCurrencyString(projectCurrency);
                FormattedDifferenceFromBudget = selectionOption.PriceTBD ? "TBD" : selectionOption.DifferenceFromBudget.GetCurrencyString(projectCurrency);
                FormttedTotalOptionPrice = selectionOption.PriceTBD ? TranslateExtension.GetValue("PriceTBD", false, false) : selectionOption.Price.GetCurrencyString(projectCurrency);

                ClientPriceLabelText = selectionListBasicInfoResponse.ClientPriceLabelText;

                // Formatted in every case, even when ShouldShowAllowance turns out false.
                AllowanceAmount = selectionItem.Allowance.GetCurrencyString(projectCurrency);
                // For example, a CBUser on a Basic project with an allowance of 500 sees it. With
                // an allowance of 0, or any other user type or structure, it is hidden.
                ShouldShowAllowance = userType == UserType.CBUser &&
                                    projectFinancialStructure == ProjectFinancialStructure.Basic &&
                                    selectionItem.Allowance > 0;

                // Reads the backing fields just assigned. The separator shows when either the
                // allowance row or the client price row is visible.
                ShouldShowClientPricesSeparator = _shouldShowAllowance || _isClientPriceVisible;

                // The property pattern is true only for a non-null FreeFormChoice item whose user
                // may update the choice. In that case the description is edited in place, so the
                // read-only description is hidden. Otherwise the read-only description shows only
                // when text is present.
                var isEditable = selectionItem is { SelectionItemType: SelectionItemType.FreeFormChoice, IsUserAllowedToUpdateSelectionChoice: true };
                IsOptionDescriptionEditable = isEditable;
                IsDescriptionVisible = !isEditable && !string.IsNullOrEmpty(selectionOption.Description);

                // Runs last, so the selection flags and the disabled state see the final
                // Description.
                SetSelectedStateOptions(selectionOption, selectionItem);
            }

        }

        public ObservableRangeCollection<SpecAndSelectionCostLineItemDisplayModel> CostLineDisplayModelList
        {
            get { return _costLineDisplayModelList; }
            set { SetProperty(ref _costLineDisplayModelList, value); }
        }

        public string FormttedTotalOptionPrice
        {
            get { return _formttedTotalOptionPrice; }
            set { SetProperty(ref _formttedTotalOptionPrice, value); }
        }

        public string AllowanceAmount
        {
            get { return _allowanceAmount; }
            set { SetProperty(ref _allowanceAmount, value); }
        }

        public bool ShouldShowAllowance
        {
            get { return _shouldShowAllowance; }
            set { SetProperty(ref _shouldShowAllowance, value); }
        }

        public bool ShouldShowClientPricesSeparator
        {
            get { return _shouldShowClientPricesSepatarator; }
            set { SetProperty(ref _shouldShowClientPricesSepatarator, value); }
        }

        public bool CanUserMakeSelection
        {
            get { return _canUserMakeSelection; }
            set { SetProperty(ref _canUserMakeSelection, value); }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                SetProperty(ref _description, value);
                // Every Description change re-evaluates the disabled state. For example, on a
                // free-form choice, clearing the text to spaces disables the make-selection
                // action, and typing text enables it again.
                SetIsMakeSelectionActionDisabled();
            }
        }

        public string ChoiceSelectedStateIcon
        {
            get { return _choiceSelectedStateIcon; }
            set { SetProperty(ref _choiceSelectedStateIcon, value); }
        }

        public bool CanUserClearChoice
        {
            get { return _canUserClearChoice; }
            set { SetProperty(ref _canUserClearChoice, value); }
        }

        public bool IsRevisedBudgetVisible
        {
            get { return _isRevisedBudgetVisible; }
            set { SetProperty(ref _isRevisedBudgetVisible, value); }
        }

        public bool IsClientPriceVisible
        {
            get { return _isClientPriceVisible; }
            set { SetProperty(ref _isClientPriceVisible, value); }
        }

        public bool IsDifferenceFromBudgetVisible
        {
            get { return _isDifferenceFromBudgetVisible; }
            set { SetProperty(ref _isDifferenceFromBudgetVisible, value); }
        }

        public bool IsOriginalBudgetVisible
        {
            get { return _isOriginalBudgetVisible; }
            set { SetProperty(ref _isOriginalBudgetVisible, value); }
        }

        public bool ShowLineItems
        {
            get { return _showLineItems; }
            set { SetProperty(ref _showLineItems, value); }
        }

        public string FormattedClientPrice
        {
            get { return _formattedClientPrice; }
            set { SetProperty(ref _formattedClientPrice, value); }
        }

        public decimal OriginalBudget
        {
            get { return _originalBudgetPrice; }
            set { SetProperty(ref _originalBudgetPrice, value); }
        }

        public string FormattedRevisedBudget
        {
            get { return _formattedRevisedBudgetPrice; }
            set { SetProperty(ref _formattedRevisedBudgetPrice, value); }
        }

        public string FormattedDifferenceFromBudget
        {
            get { return _formattedDifferenceFromBudgetPrice; }
            set { SetProperty(ref _formattedDifferenceFromBudgetPrice, value); }
        }

        public bool IsOptionPriceVisible
        {
            get { return _isOptionPriceVisible; }
            set { SetProperty(ref _isOptionPriceVisible, value); }
        }

        public bool IsOptionDescriptionEditable
        {
            get { return _isOptionDescriptionEditable; }
            set { SetProperty(ref _isOptionDescriptionEditable, value); }
        }

        public bool IsDescriptionVisible
        {
            get { return _isDescriptionVisible; }
            set { SetProperty(ref _isDescriptionVisible, value); }
        }

        public string ClientPriceLabelText
        {
            get { return _clientPriceLabelText; }
            set { SetProperty(ref _clientPriceLabelText, value); }
        }
        
        public ObservableRangeCollection<DefaultTwoRowDisplayModel> OptionEstimateUserColumnDisplayList
        {
            get { return _estimateUserColumnDisplayList; }
            set { SetProperty(ref _estimateUserColumnDisplayList, value); }
        }

        public bool IsMakeSelectionActionDisabled
        {
            get { return _isMakeSelectionActionDisabled; }
            set { SetProperty(ref _isMakeSelectionActionDisabled, value); }
        }

        public bool CanUserUpdateAndClearSelection
        {
            get { return _canUserUpdateAndClearSelection; }
            set { SetProperty(ref _canUserUpdateAndClearSelection, value); }
        }

        /// <summary>
        /// Sets the description and the selected-state icon, then derives the action flags only if
        /// the item allows updates. Otherwise it returns early and leaves the flags as they were,
        /// which is false on a new instance.
        /// </summary>
        public void SetSelectedStateOptions(EstimateSelectionOption selectionOption, EstimateSpecAndSelectionItem selectionItem)
        {
            Description = selectionOption.Description;
            // An empty icon string means no selected marker is shown.
            ChoiceSelectedStateIcon = selectionOption.IsSelected ? "ic_success.png" : string.Empty;

            if (!selectionItem.IsUserAllowedToUpdateSelectionChoice)
            {
                return;
            }

            // The three flags are set so that at most one of them is true. A selected,
            // non-declined free-form option gets update-and-clear only. A selected option of any
            // other kind gets clear only. An unselected option gets make-selection only.
            CanUserUpdateAndClearSelection = selectionItem.SelectionItemType == SelectionItemType.FreeFormChoice && selectionOption is { IsSelected: true, IsDeclinedOption: false };
            CanUserMakeSelection = !CanUserUpdateAndClearSelection && !selectionOption.IsSelected;
            CanUserClearChoice = !CanUserUpdateAndClearSelection && selectionOption.IsSelected;
            // Declined options are excluded, so an empty description on a declined option never
            // disables the action.
            _isFreeFormChoice = selectionItem.SelectionItemType == SelectionItemType.FreeFormChoice && !selectionOption.IsDeclinedOption;
            // Needed here because Description was assigned at the top of this method, before
            // _isFreeFormChoice held its new value, so the setter's own evaluation may be stale.
            SetIsMakeSelectionActionDisabled();
        }

        /// <summary>
        /// Declined options always show a zero option price and a read-only description, with every
        /// budget and client price column hidden.
        /// </summary>
        private void SetDeclineUIElement(EstimateSpecAndSelectionItem selectionItem,EstimateSelectionOption selectionOption, string projectCurrency)
        {
            var zeroValue = decimal.Zero;
            IsOptionPriceVisible = true;
            // Zero is formatted in the project currency, so the price reads like any other amount.
            FormttedTotalOptionPrice = zeroValue.GetCurrencyString(projectCurrency);
            // SetSelectedStateOptions assigns the same Description again. This earlier assignment
            // also triggers an evaluation while _isFreeFormChoice may still be false.
            Description = selectionOption.Description;
            IsDescriptionVisible = true;
            IsOptionDescriptionEditable = false;
            SetSelectedStateOptions(selectionOption, selectionItem);

            // These visibility flags are not touched by SetSelectedStateOptions, so clearing them
            // after that call is safe.
            IsRevisedBudgetVisible = false;
            IsClientPriceVisible = false;
            IsDifferenceFromBudgetVisible = false;
            IsOriginalBudgetVisible = false;
        }

        /// <summary>
        /// The action is disabled only for a non-declined free-form choice whose description is
        /// null, empty or whitespace. For example, a free-form choice with the description "  "
        /// gives true, and the same description on a fixed choice gives false.
        /// </summary>
        private void SetIsMakeSelectionActionDisabled() => IsMakeSelectionActionDisabled = _isFreeFormChoice && string.IsNullOrWhiteSpace(Description);
    }
}
