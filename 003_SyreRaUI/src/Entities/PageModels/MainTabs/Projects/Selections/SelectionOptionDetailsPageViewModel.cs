/*
 * Shows one option of a selection and lets the user choose it or clear the choice. The caller
 * hands over a SelectionOptionDetailsPageDataTransfer through TransferredData, and this must
 * happen before Load, because LoadDataAsync and both choice commands read the selection id, option
 * id and declined flag from it. LoadDataAsync fetches the project's selection settings and the
 * selection item, picks the option and builds the display model. MakeSelection and ClearSelection
 * both run through UpdateChoiceAsync, which swaps in the item the server returns and refreshes the
 * display model's selected state in place rather than rebuilding it.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.SpecsAndSelections;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.DisplayModels.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Selections;

/// <summary>
/// One option of a selection, opened from the selection's details: its prices, cost lines and
/// description, and the make or clear choice, which goes to the server through the repository and
/// is kept in the local copy the details page reads again.
/// </summary>
public class SelectionOptionDetailsPageViewModel : NavigatingViewModel, ISelectionOptionDetailsPageViewModel
{
    private readonly ISpecsAndSelectionsRepository _specsAndSelectionsRepository;
    private readonly ICurrentProjectHelper _currentProjectHelper;
    private readonly IValidationHelper _validationHelper;
    /// <summary>
    /// Set only through TransferredData, so it is null until then; a Load before the handover
    /// throws inside LoadDataAsync and ends in ErrorHappened.
    /// </summary>
    private SelectionOptionDetailsPageDataTransfer _dataTransfer;
    /// <summary>
    /// The selection as last known here: loaded in LoadDataAsync, then replaced by each update's
    /// returned item. GetSelectionOption always searches this copy.
    /// </summary>
    private EstimateSpecAndSelectionItem _selectionItem;
    private string _pageTitle;
    private string _pageSubTitle;
    private string _projectCurrency;
    private bool _isChoiceUpdatingStateVisible;
    private bool _isChoiceUpdatingActivityIndicatorVisible;
    private SelectionOptionDetailsDisplayModel _selectionOptionDetailsDisplayModel;
    private bool _isFileUploadToolbarVisible;

    public SelectionOptionDetailsPageViewModel(ISpecsAndSelectionsRepository specsAndSelectionsRepository, ICurrentProjectHelper currentProjectHelper,
        IValidationHelper validationHelper, IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _specsAndSelectionsRepository = specsAndSelectionsRepository;
        _currentProjectHelper = currentProjectHelper;
        _validationHelper = validationHelper;

        // Load and Retry run the same full load, so a retry after an error fetches everything
        // again and rebuilds the display model.
        Load = BaseCommand.FromTask(LoadDataAsync);
        Retry = BaseCommand.FromTask(LoadDataAsync);
        MakeSelection = BaseCommand.FromTask(MakeSelectionAsync);
        ClearSelection = BaseCommand.FromTask(ClearSelectionAsync);
    }

    public override object TransferredData
    {
        set
        {
            // Data of any other type is ignored, and the earlier handover and title stay as they
            // were.
            if (value is not SelectionOptionDetailsPageDataTransfer dataTransfer)
                return;

            _dataTransfer = dataTransfer;
            // Set here rather than in LoadDataAsync, so the title is there before loading
            // finishes.
            PageTitle = dataTransfer.SelectionName;
        }
    }

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    public string PageSubTitle
    {
        get => _pageSubTitle;
        set => SetProperty(ref _pageSubTitle, value);
    }

    public string ProjectCurrency
    {
        get => _projectCurrency;
        set => SetProperty(ref _projectCurrency, value);
    }

    public ICommand MakeSelection { get; }

    public ICommand ClearSelection { get; }

    public bool IsChoiceUpdatingStateVisible
    {
        get => _isChoiceUpdatingStateVisible;
        set => SetProperty(ref _isChoiceUpdatingStateVisible, value);
    }

    public bool IsChoiceUpdatingActivityIndicatorVisible
    {
        get => _isChoiceUpdatingActivityIndicatorVisible;
        set => SetProperty(ref _isChoiceUpdatingActivityIndicatorVisible, value);
    }

    public SelectionOptionDetailsDisplayModel SelectionOptionDetailsDisplayModel
    {
        get => _selectionOptionDetailsDisplayModel;
        set => SetProperty(ref _selectionOptionDetailsDisplayModel, value);
    }

    public bool IsFileUploadToolbarVisible
    {
        get => _isFileUploadToolbarVisible;
        set => SetProperty(ref _isFileUploadToolbarVisible, value);
    }

    /// <summary>
    /// The navigation interface's IsBusy is the same flag the base class exposes, so setting either
    /// one sets both.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    protected override Task ClearModelData()
    {
        // Only the display model is dropped; the handover and the loaded selection item stay, so a
        // later Load works from the same ids.
        SelectionOptionDetailsDisplayModel = null;
        return Task.CompletedTask;
    }

    private async Task LoadDataAsync()
    {
        LoadCompleted = false;
        IsBusy = true;
        try
        {
            var projectId = _currentProjectHelper.ProjectId;
            var selectionInfo = await _specsAndSelectionsRepository.GetSelectionItemBasicInfosAsync(projectId, false);
            // The details page has just stored the selection locally; the server is asked only
            // when that copy is missing.
            _selectionItem = await _specsAndSelectionsRepository.GetSelectionItemDetails(_dataTransfer.SelectionId, projectId, false)
                             ?? await _specsAndSelectionsRepository.GetSelectionItemDetails(_dataTransfer.SelectionId, projectId, true);

            // Throws if the option is not in the item's list; the catch below turns that into
            // ErrorHappened, and ShowErrorScreen keeps whatever value it had.
            var selectionOption = GetSelectionOption();
            // For an option numbered 3 in a MultipleChoice selection, the subtitle below reads the
            // "Option" translation, a space and 3. A declined option always gets "Decline"
            // whatever the selection's type, and any other option gets "CustomOption".
            ProjectCurrency = _currentProjectHelper.ProjectCurrencySymbol;
            // The same names the details page's option rows carry.
            PageSubTitle = selectionOption.IsDeclinedOption ? GetTranslation("Decline")
                : _selectionItem.SelectionItemType == SelectionItemType.MultipleChoice ? $"{GetTranslation("Option")} {selectionOption.OptionNumber}"
                : GetTranslation("CustomOption");
            SelectionOptionDetailsDisplayModel = new SelectionOptionDetailsDisplayModel(_currentProjectHelper.FinancialStructure,
                UserData.CurrentUserType, ProjectCurrency, selectionInfo, _selectionItem, selectionOption);
            // The file upload toolbar follows the project-wide setting from the basic infos, not
            // anything on the option.
            IsFileUploadToolbarVisible = selectionInfo.AllowFileUploadOnSelections;
            ShowErrorScreen = false;
        }
        catch (Exception e)
        {
            ErrorHappened(e);
        }
        finally
        {
            IsBusy = false;
            LoadCompleted = true;
        }
    }

    /// <summary>
    /// A declined handover takes the item's declined option whatever SelectionOptionId says.
    /// Otherwise the id must match a non-declined option, so a declined option sharing that id is
    /// never picked. First throws when nothing matches.
    /// </summary>
    private EstimateSelectionOption GetSelectionOption() => _dataTransfer.IsDeclinedOption
        ? _selectionItem.SelectionOptionList.First(x => x.IsDeclinedOption)
        : _selectionItem.SelectionOptionList.First(x => x.OptionId == _dataTransfer.SelectionOptionId && !x.IsDeclinedOption);

    private async Task MakeSelectionAsync()
    {
        LogEvent(PresentationConstants.EventName.MakeSelection);
        // Choosing the declined option declines the whole selection; any other option is chosen
        // with the description typed for it (a free-form choice).
        await UpdateChoiceAsync(() => _dataTransfer.IsDeclinedOption
            ? _specsAndSelectionsRepository.DeclineSelection(_dataTransfer.SelectionId, _currentProjectHelper.ProjectId)
            : _specsAndSelectionsRepository.MakeSelection(_dataTransfer.SelectionId, _currentProjectHelper.ProjectId,
                _dataTransfer.SelectionOptionId, SelectionOptionDetailsDisplayModel.Description));
    }

    private async Task ClearSelectionAsync()
    {
        // Clearing sends the declined flag along with the ids, whereas making a choice picks
        // between two repository calls instead.
        LogEvent(PresentationConstants.EventName.ClearSelection);
        await UpdateChoiceAsync(() => _specsAndSelectionsRepository.ClearSelection(_dataTransfer.SelectionId, _currentProjectHelper.ProjectId,
            _dataTransfer.SelectionOptionId, _dataTransfer.IsDeclinedOption));
    }

    private async Task UpdateChoiceAsync(Func<Task<UpdateSelectionItemResponse>> update)
    {
        // Both flags rise together and are lowered in finally, so every exit, the early returns
        // included, hides the updating state.
        IsChoiceUpdatingStateVisible = IsChoiceUpdatingActivityIndicatorVisible = true;
        try
        {
            var response = await update();
            // No response: the option is no longer in the local copy, and nothing was sent.
            if (response == null)
                return;

            // A validation failure leaves the selection item and display model untouched; a null
            // error list becomes an empty one before the helper builds the message.
            if (response.ValidationError)
            {
                await DisplayMessage(GetTranslation("Oops_Error_Title"),
                    _validationHelper.GetSpecsAndSelectionsErrorMessages(response.ValidationErrorList?.ToList() ?? new List<int>()));
                return;
            }

            // A successful response without an item keeps the current copy, and the selected state
            // is still refreshed from it.
            _selectionItem = response.UpdatedSelectionItem ?? _selectionItem;
            // The option is looked up again in the possibly new list; if it is gone, First throws
            // and the catch below reports it.
            SelectionOptionDetailsDisplayModel.SetSelectedStateOptions(GetSelectionOption(), _selectionItem);
        }
        catch (Exception e)
        {
            // Any failure, whether from the request or from refreshing the state, is shown with
            // the helper's title and text and then logged.
            var validationErrorModel = _validationHelper.GetExceptionErrorMessage(e);
            await DisplayMessage(validationErrorModel.Title, validationErrorModel.Content);
            LogException(e);
        }
        finally
        {
            IsChoiceUpdatingStateVisible = IsChoiceUpdatingActivityIndicatorVisible = false;
        }
    }
}
