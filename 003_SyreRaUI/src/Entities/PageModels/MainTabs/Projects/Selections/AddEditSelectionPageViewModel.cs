/*
 * Backs a form that builds one new selection item with a single option, saves it through the specs
 * and selections service, and hands the result to the change order page as a change order line
 * item. LoadDataAsync fetches the project's estimate info and resets the form, then blocks further
 * loads until TransferredData is set again, so coming back from the child pages keeps the user's
 * input. Category picking and cost line editing happen on other pages: the category page calls
 * back through delegates, and the cost line page returns its edit through ReceiveData. The
 * SelectionName, Description and TotalAmount setters write straight into the item and option that
 * are sent on save.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.FinancialServices;
using SyreRa.Core.Entities.Interfaces.Repositories.SpecsAndSelections;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.DataTransfer.Shared;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces.Shared;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using System.Windows.Input;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Selections
{
    public class AddEditSelectionPageViewModel : NavigatingViewModel, IAddEditSelectionPageViewModel
    {
        #region Private Properties
        /// <summary>
        /// Supplies the project id, currency symbol and financial structure used when loading,
        /// saving and building cost line rows.
        /// </summary>
        private readonly ICurrentProjectHelper _currentProjectHelper;
        private readonly ISpecsAndSelectionsServiceRepository _specsAndSelectionsServiceRepository;
        private readonly IFinancialServiceRepository _financialServiceRepository;
        private readonly ISpecsAndSelectionsService _specsAndSelectionsService;
        private string _totalPriceLabelText;
        private string _projectCurrencySymbol;
        private string _description;
        private string _category;
        private string _selectionName;
        private decimal _totalAmount;
        /// <summary>
        /// Item id of the chosen category, or -1 when none is chosen; kept beside CategoryId so the
        /// category list can mark the current choice.
        /// </summary>
        private int _selectedCategory;
        /// <summary>
        /// The item and its single option that are sent on save; ResetUIAndSelectionToSave replaces
        /// both on each load and adds the option to the item's option list.
        /// </summary>
        private EstimateSpecAndSelectionItem _selectionItemToSave = new();
        private EstimateSelectionOption _selectionOptionToSave = new();
        private ObservableRangeCollection<DefaultTwoRowAmountDisplayModel> _costLineDisplayList;
        private readonly IValidationHelper _validationHelper;
        private readonly ICustomAlertHelper _customAlertHelper;
        private bool _isBudgetTrackingOn;
        /// <summary>
        /// Set on each successful load; ResetUIAndSelectionToSave reads its EstimateId, so it must
        /// be loaded before any reset.
        /// </summary>
        private ProjectEstimateInfoResponse _projectEstimateInfoResponse;
        #endregion

        #region Ctor
        public AddEditSelectionPageViewModel(ISpecsAndSelectionsService specsAndSelectionsService, IFinancialServiceRepository financialServiceRepository, IValidationHelper validationHelper, ICustomAlertHelper customAlertHelper, ISpecsAndSelectionsServiceRepository specsAndSelectionsServiceRepository, ICurrentProjectHelper currentProjectHelper, IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
            : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            _specsAndSelectionsService = specsAndSelectionsService;
            _financialServiceRepository = financialServiceRepository;
            _customAlertHelper = customAlertHelper;

            _validationHelper = validationHelper;
            _specsAndSelectionsServiceRepository = specsAndSelectionsServiceRepository;

            // Load forwards the shared refresh interval to the estimate info call, while Retry
            // forwards 1 second; both pass through the same block check in LoadDataInternalAsync.
            Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds)); //First Time
            Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1));
            _currentProjectHelper = currentProjectHelper;
            NavigateToCategorySelectionPage = BaseCommand.FromTask(async () => await NavigateToCategorySelectionPageAsync());
            CostLineDisplayList = new ObservableRangeCollection<DefaultTwoRowAmountDisplayModel>();

            // Runs with a cost line display model to edit that line, or with null to add a new
            // one.
            NavigateToAddEditSpecAndSelectionCostLinePage = BaseCommand.FromTask<DefaultTwoRowAmountDisplayModel>(async x => await NavigateToAddEditSpecAndSelectionCostLinePageAsync(x));
            SaveSelection = BaseCommand.FromTask(async () => await SaveSelectionAsync());
        }
        #endregion

        #region Public Properties
        public string TotalPriceLabelText
        {
            get => _totalPriceLabelText;
            set { SetProperty(ref _totalPriceLabelText, value); }
        }

        public string ProjectCurrencySymbol
        {
            get => _projectCurrencySymbol;
            set { SetProperty(ref _projectCurrencySymbol, value); }
        }

        public decimal TotalAmount
        {
            get => _totalAmount;

            // Writes through to the option's Price, so the total shown is the price that gets
            // saved and copied into the change order line item.
            set
            {
                SetProperty(ref _totalAmount, value);
                _selectionOptionToSave.Price = value;
            }
        }
        public string Description
        {
            get => _description;

            // Writes through to the option's description, which ValidateSelectionAsync requires to
            // be non-blank.
            set
            {
                SetProperty(ref _description, value);
                _selectionOptionToSave.Description = value;
            }
        }
        public string SelectionName
        {
            get => _selectionName;

            // Writes through to the item's name, which ValidateSelectionAsync requires to be
            // non-blank.
            set
            {
                SetProperty(ref _selectionName, value);
                _selectionItemToSave.Name = value;
            }
        }
        /// <summary>
        /// Display name only; the category id that is saved is set separately in
        /// UpdateSelectedCategory.
        /// </summary>
        public string Category
        {
            get => _category;
            set { SetProperty(ref _category, value); }
        }
        public ICommand NavigateToCategorySelectionPage { get; }
        public ICommand NavigateToAddEditSpecAndSelectionCostLinePage { get; }

        public ObservableRangeCollection<DefaultTwoRowAmountDisplayModel> CostLineDisplayList
        {
            get => _costLineDisplayList;
            set { SetProperty(ref _costLineDisplayList, value); }
        }

        public ICommand SaveSelection { get; }

        public bool IsBudgetTrackingOn
        {
            get => _isBudgetTrackingOn;
            set { SetProperty(ref _isBudgetTrackingOn, value); }
        }
        #endregion



        #region Public Methods

        /// <summary>
        /// Any incoming transfer, whatever its value, clears the block, so the next Load runs a
        /// full reset of the form.
        /// </summary>
        public override object TransferredData { set => BlockExecutingAppearingCommand = false; }
        /// <summary>
        /// Wraps the load with the busy and completion flags; exceptions are caught inside
        /// LoadDataInternalAsync, so the flags are restored after a failed load too.
        /// </summary>
        private async Task LoadDataAsync(int secondsToRefresh)
        {
            LoadCompleted = false;
            IsBusy = true;
            await LoadDataInternalAsync(secondsToRefresh);
            LoadCompleted = true;
            IsBusy = false;
            await Task.CompletedTask;
        }

        private async Task LoadDataInternalAsync(int secondsToRefresh)
        {
            // Once a successful load has set this, later Load or Retry calls return here and leave
            // the user's input in place.
            if (BlockExecutingAppearingCommand)
                return;

            try
            {
                _projectEstimateInfoResponse = await _financialServiceRepository.GetProjectEstimateInfo(_currentProjectHelper.ProjectId, secondsToRefresh);
                IsBudgetTrackingOn = _projectEstimateInfoResponse.UsesCostCodes;

                ProjectCurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol;
                // Must follow the estimate info fetch, since the new item and option take its
                // EstimateId.
                ResetUIAndSelectionToSave();
                // Set only on success; after a failure the block stays off, so Retry can load
                // again.
                BlockExecutingAppearingCommand = true;
                ShowErrorScreen = false;
                await Task.CompletedTask;
            }
            catch (Exception e)
            {
                ErrorHappened(e);
            }
        }

        /// <summary>
        /// Nothing to clear here; the form is rebuilt by ResetUIAndSelectionToSave on the next
        /// unblocked load.
        /// </summary>
        protected override async Task ClearModelData()
        {
            await Task.CompletedTask;
        }

        private async Task NavigateToAddEditSpecAndSelectionCostLinePageAsync(DefaultTwoRowAmountDisplayModel displayModel)
        {
            // A null argument opens the cost line page for a new line instead of an edit.
            if (displayModel is null)
            {
                await NavigateToAddSpecAndSelectionCostLinePageAsync();
                return;
            }

            // The line is found by the TemporaryGuid it was given when added, and that stored
            // object is passed for editing; the page's result comes back through ReceiveData.
            var dataTransfer = new AddEditSpecAndSelectionCostLineDataTransfer
            {
                LineItemState = SpecAndSelectionLineItemState.InEdit,
                CostLineToSave = _selectionOptionToSave.CostLines.FirstOrDefault(x => x.TemporaryGuid.Equals(displayModel.TemporaryGuid))
            };
            await NavigationHelper.NavigateAsync<IAddEditSpecAndSelectionCostLinePageViewModel>(Navigation, dataTransfer);
        }

        private async Task NavigateToCategorySelectionPageAsync()
        {
            // The list page drives these delegates: it fetches categories with ServiceCallMethod,
            // filters them with SearchMethod, builds rows with DisplayModelConversionMethod and
            // reports the picked id to UpdateSelectedCategory.
            var dataTransfer = new DefaultOneRowDisplayListPageDataTransfer
            {
                SearchMethod = GetSearchedCategories, //Defines How the Search will Change Data
                ServiceCallMethod = async u => await _specsAndSelectionsServiceRepository.GetProjectSpecsAndSelectionCategories(_currentProjectHelper.ProjectId, u), //Defines How the Service Call will be Made
                DisplayModelConversionMethod = GetCategoryDisplayModelList, //Defines How the Response will be Converted into Display Models
                IsSearchEnabled = true,
                PageTitle = GetTranslation("Select_Category"), //Page Title
                GetSelectedItemMethod = UpdateSelectedCategory,
                ShouldPopOutAfterSelect = true
            };
            await NavigationHelper.NavigateAsync<IDefaultOneRowDisplayListPageViewModel>(Navigation, dataTransfer);
        }

        private async Task NavigateToAddSpecAndSelectionCostLinePageAsync()
        {
            var dataTransfer = new AddEditSpecAndSelectionCostLineDataTransfer
            {
                LineItemState = SpecAndSelectionLineItemState.New
            };
            await NavigationHelper.NavigateAsync<IAddEditSpecAndSelectionCostLinePageViewModel>(Navigation, dataTransfer);
        }

        private void UpdateSelectedCategory(int selectedCategory, object originalResponseList)
        {
            // Any response that is not a category list is ignored, leaving the previous choice in
            // place.
            if (originalResponseList is not List<SpecAndSelectionCategory> categories) return;

            // The name becomes null if no category has the picked id, while CategoryId still takes
            // that id.
            Category = categories.FirstOrDefault(x => x.ItemId == selectedCategory)?.Name;
            _selectionItemToSave.CategoryId = selectedCategory;
            _selectedCategory = selectedCategory;
        }

        private List<SelectableItemDisplayModel> GetCategoryDisplayModelList(object response)
        {
            var displayModelList = new List<SelectableItemDisplayModel>();

            if (response is not List<SpecAndSelectionCategory> categoryList)
                return displayModelList;

            // Sorted by name, so the row order does not depend on the order the service returns.
            categoryList = categoryList.OrderBy(x => x.Name).ToList();

            // Marks the row whose id matches the current choice, so reopening the page shows what
            // was picked.
            displayModelList = categoryList.Select(category => category.GetCategoryDisplayModel(_selectedCategory == category.ItemId)).ToList();
            return displayModelList;
        }

        private object GetSearchedCategories(object originalResponse, string searchBarText)
        {
            if (originalResponse is not List<SpecAndSelectionCategory> categoryList)
                throw new Exception("GetSearchedCategories Needs Category List Type");

            // Both sides are lowered with the invariant culture, so matching ignores case; for
            // example "tile" finds "Floor Tile". An empty search text matches every category.
            searchBarText = searchBarText.ToLowerInvariant();
            return categoryList.Where(x => x.Name.ToLowerInvariant().Contains(searchBarText)).ToList();
        }

        public override void ReceiveData<T>(object dataToReceive)
        {
            // Only data sent from the cost line page type is handled; anything else is ignored.
            if (typeof(T) == typeof(IAddEditSpecAndSelectionCostLinePageViewModel)
                    && dataToReceive is AddEditSpecAndSelectionCostLineDataTransfer dataTransfer)
            {
                UpdateCostLineDisplayListAndTotalAmount(dataTransfer);
            }
        }

        private void ResetUIAndSelectionToSave()
        {
            // The new objects are built before the property setters below run, because
            // TotalAmount, Description and SelectionName write into whichever item and option are
            // current; in the other order the old objects would be cleared instead.
            _selectionItemToSave = new EstimateSpecAndSelectionItem
            {
                EstimateId = _projectEstimateInfoResponse.EstimateId,
                IsMandatory = true,

            };
            _selectionOptionToSave = new EstimateSelectionOption
            {
                EstimateId = _projectEstimateInfoResponse.EstimateId,
                OptionNumber = 1,
                IsSelected = true
            };

            _selectionItemToSave.SelectionOptionList.Add(_selectionOptionToSave);
            // The label reads as revised budget for budget-based projects and as client price
            // otherwise.
            TotalPriceLabelText = _currentProjectHelper.FinancialStructure == ProjectFinancialStructure.BudgetBased ? GetTranslation("RevisedBudget") : GetTranslation("Client_Price");
            TotalAmount = 0;
            // -1 stands for no category; ValidateSelectionAsync rejects it.
            _selectedCategory = _selectionItemToSave.CategoryId = -1;

            CostLineDisplayList = new ObservableRangeCollection<DefaultTwoRowAmountDisplayModel>();

            // Chained assignment sets all three to empty; through their setters, Description and
            // SelectionName also empty the option's description and the item's name.
            Description =
            SelectionName =
            Category = string.Empty;
        }

        private void UpdateCostLineDisplayListAndTotalAmount(AddEditSpecAndSelectionCostLineDataTransfer dataTransfer)
        {
            // New lines get a TemporaryGuid here, which later edits and deletes use to find them;
            // an edit replaces the stored line at the matching index, and a delete removes every
            // line with that guid.
            switch (dataTransfer.LineItemState)
            {
                case SpecAndSelectionLineItemState.New:
                    dataTransfer.CostLineToSave.TemporaryGuid = Guid.NewGuid();
                    _selectionOptionToSave.CostLines.Add(dataTransfer.CostLineToSave);
                    break;
                case SpecAndSelectionLineItemState.InEdit:
                    var indexFound = _selectionOptionToSave.CostLines.FindIndex(x => x.TemporaryGuid.Equals(dataTransfer.CostLineToSave.TemporaryGuid));
                    _selectionOptionToSave.CostLines[indexFound] = dataTransfer.CostLineToSave;
                    break;
                case SpecAndSelectionLineItemState.Deleted:
                    _selectionOptionToSave.CostLines.RemoveAll(x => x.TemporaryGuid.Equals(dataTransfer.CostLineToSave.TemporaryGuid));
                    break;
            }

            // The display list and the total are rebuilt from the stored lines after every change.
            // For example, lines with SellPrice 100 and 250.50 give a TotalAmount of 350.50, which
            // the setter also writes to the option's Price.
            CostLineDisplayList = new ObservableRangeCollection<DefaultTwoRowAmountDisplayModel>
                (_selectionOptionToSave.CostLines
                    .Select(x => x.GetCostLineDisplayModel(_currentProjectHelper.ProjectCurrencySymbol)));

            TotalAmount = _selectionOptionToSave.CostLines.Sum(x => x.SellPrice);
        }

        private async Task SaveSelectionAsync()
        {
            // Client-side checks run first; if any fail, a message has already been shown and
            // nothing is sent.
            bool isValidSelection = await ValidateSelectionAsync();
            if (!isValidSelection)
                return;

            AssignDisplayOrderToLineItems();

            try
            {
                IsBusy = true;
                LoadCompleted = false;
                // The service answers either with the saved item's ItemId or with a list of
                // validation error codes.
                UpdateSelectionItemResponse result = await _specsAndSelectionsService.UpdateSelectionItemForChangeOrder(_currentProjectHelper.ProjectId, _selectionItemToSave);

                if (!result.ValidationError)
                {
                    // Builds the change order line from the saved item: id -1 with a new
                    // TemporaryGuid, the returned ItemId as its selection link, Allowance 0, and
                    // Difference equal to Price.
                    var changeOrderLineItemToSend = new ChangeOrderLineItem
                    {
                        ChangeOrderLineItemId = -1,
                        SelectionItemOId = result.ItemId,
                        Name = _selectionItemToSave.Name,
                        Choice = _selectionOptionToSave.Description,
                        Allowance = 0,
                        Price = _selectionOptionToSave.Price,
                        Category = Category,
                        Difference = _selectionOptionToSave.Price,
                        TemporaryGuid = Guid.NewGuid(),
                        SelectionItemSourceType = SelectionItemSourceType.Selection
                    };

                    LogEvent("NewSelectionCreatedForChangeOrder");

                    // The line is handed to the change order page model first, then navigation
                    // pops back to that page.
                    NavigationHelper.SendDataToModel<IAddEditSelectionPageViewModel, IAddEditChangeOrderPageViewModel>(changeOrderLineItemToSend);
                    await NavigationHelper.PopToAsync<IAddEditChangeOrderPageViewModel>(Navigation, true);
                }
                else
                {
                    var validationErrorModel = _validationHelper.GetSpecsAndSelectionSaveErrorMessage(result.ValidationErrorList.ToList());
                    // This error gets a two-choice prompt: choosing the discard option resets the
                    // form to an empty selection, and the other keeps the input as it is.
                    if (result.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.EstimatingColumnConfigChangedWhileEditingEstimate))
                    {
                        var shouldWaitBeforeDiscardingChanged = await ConfirmAsync(validationErrorModel.Title, validationErrorModel.Content, GetTranslation("WaitLetMeWriteDown"), GetTranslation("DiscardChangedNow"));

                        if (!shouldWaitBeforeDiscardingChanged)
                            ResetUIAndSelectionToSave();
                    }
                    else
                    {
                        await DisplayMessage(validationErrorModel.Title, validationErrorModel.Content, GetTranslation("Ok"));
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from the save become a message; the form keeps its input so the user
                // can save again.
                var validationErrorModel = _validationHelper.GetExceptionErrorMessage(e);
                await DisplayMessage(validationErrorModel.Title, validationErrorModel.Content, GetTranslation("Ok"));
            }
            finally
            {
                // Runs after a success, a validation error or an exception alike, clearing the
                // busy state.
                IsBusy = false;
                LoadCompleted = true;
            }
        }

        private void AssignDisplayOrderToLineItems()
        {
            var displayOrder = 0;
            foreach (var costLine in _selectionOptionToSave.CostLines)
            {
                costLine.DisplayOrder = displayOrder;
                displayOrder++;
            }
        }

        private async Task<bool> ValidateSelectionAsync()
        {
            var validationErrorCodes = new List<int>();

            // Each failed check adds its own code, so one message can report a blank name, a
            // missing category and a blank description together.
            if (_selectionItemToSave.Name.IsBlank())
                validationErrorCodes.Add(PresentationConstants.ErrorCodes.EstimatingSelectionNameCannotBeBlank);

            if (_selectionItemToSave.CategoryId == -1)
                validationErrorCodes.Add(PresentationConstants.ErrorCodes.EstimatingSelectionCategoryCannotBeBlank);

            if (_selectionOptionToSave.Description.IsBlank())
                validationErrorCodes.Add(PresentationConstants.ErrorCodes.EstimatingPredefinedOptionDescriptionCannotBeBlank);

            if (!validationErrorCodes.Any())
                return true;

            var validationModel = _validationHelper.GetSpecsAndSelectionSaveErrorMessage(validationErrorCodes);
            // iOS shows the message through the custom alert helper; other platforms use the
            // standard dialog.
            if (ClientConstants.BuildConfiguration.Platform == BuildPlatforms.iOS)
                await _customAlertHelper.DisplayCustomAlertAsync(CustomAlertTextAlignType.Default, validationModel.Title, validationModel.Content, GetTranslation("Ok"));
            else
                await DisplayMessage(validationModel.Title, validationModel.Content, GetTranslation("Ok"));
            return false;
        }

        #endregion
    }
}
