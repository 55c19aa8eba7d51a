/*
 * Shows the figures of one budget line that another page passes in, and lets the user mark that
 * line complete or open pages with more detail. The transferred data is captured first, and the
 * Load or Retry command then blanks every field and fills it again from that captured line, the
 * permissions helper and the financials helper. Toggling completeness changes the shared budget
 * object in place and saves it through the financials service. On success it tells the financials
 * landing page model and pops back; on failure it puts the old value back and shows a dialog. The
 * other commands open the actuals page or the more-details page, or pop back to the project
 * overview.
 */
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects.Financials;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.UI.Entities.Interfaces;
using CommunityToolkit.Maui.Core.Extensions;
using PageModelInterface =
    SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Financials.IBudgetDetailsPageViewModel;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Financials;

/// <summary>
/// Both _selectedBudget and _transferData come only from TransferredData, so that setter must run
/// before Load or any command that reads them.
/// </summary>
public class BudgetDetailsPageViewModel : NavigatingViewModel, PageModelInterface
{
    private decimal _actualAmount;
    private bool _canNavigateToBudgetActuals;
    private bool _canToggleCompleteSwitch;
    private string? _clientVisibilityImageSource;
    private decimal _committedAmount;
    private decimal _costToComplete;
    private decimal _differenceAmount;
    private bool _isComplete, _isMoreDetailsCellVisible, _isNotesSectionVisible, _isNotesVisibleToClient;
    private string _notes;
    private decimal _originalBudget;
    private string _pageTitle;
    private string _percentOfTotal;
    private readonly IPermissionsHelper _permissionsHelper;
    private decimal _pricePerSqft;
    private string _pricePerSqftLabelText;

    private decimal _projectedTotalAmount;
    private readonly IProjectFinancialsHelper _projectFinancialsHelper;
    private readonly IProjectFinancialsService _projectFinancialsService;
    private decimal _revisedBudget;
    private AccountingCodeBudgetLineItem _selectedBudget;
    private ProjectBudgetDetailsDataTransfer _transferData;
    private string _userCurrencySymbol;

    public BudgetDetailsPageViewModel(IPermissionsHelper permissionsHelper, IProjectFinancialsHelper projectFinancialsHelper,
        IProjectFinancialsService projectFinancialsService, IAnalyticsService analyticsService, IMessageDialogService dialogService,
        IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(analyticsService,
        dialogService, userDataHelper, navigationHelper)
    {
        _projectFinancialsHelper = projectFinancialsHelper;
        _projectFinancialsService = projectFinancialsService;
        _permissionsHelper = permissionsHelper;

        Load = BaseCommand.FromTask(LoadDataAsync);
        Retry = BaseCommand.FromTask(LoadDataAsync);
        ToggleBudgetCompleteness = BaseCommand.FromTask(_ => ToggleBudgetCompleteAsync());
        PopOutWhenViewFinancialsPermissionDenied = BaseCommand.FromTask(PopOutWhenViewFinancialsPermissionDeniedAsync);
        NavigateToBudgetActuals = BaseCommand.FromTask(NavigateToBudgetActualsAsync);
        NavigateToMoreDetailsPage = BaseCommand.FromTask(NavigateToMoreDetailsPageAsync);
    }

    public override object TransferredData
    {
        set
        {
            // Values of any other type are ignored and the earlier transfer stays in place.
            if (value is not ProjectBudgetDetailsDataTransfer transferModel) return;

            _transferData = transferModel;
            _selectedBudget = transferModel.SelectedBudget;
            // IsComplete and CanNavigateToBudgetActuals are set here and not in
            // SetUIElementsAsync. ResetUIAsync does not touch them either, so these two values
            // survive every reload.
            IsComplete = _selectedBudget.IsComplete;
            CanNavigateToBudgetActuals = _selectedBudget.HasActualDetails;
        }
    }

    public decimal ActualAmount
    {
        get => _actualAmount;
        set => SetProperty(ref _actualAmount, value);
    }

    public bool CanNavigateToBudgetActuals
    {
        get => _canNavigateToBudgetActuals;
        set => SetProperty(ref _canNavigateToBudgetActuals, value);
    }

    public bool CanToggleCompleteSwitch
    {
        get => _canToggleCompleteSwitch;
        set => SetProperty(ref _canToggleCompleteSwitch, value);
    }

    public string? ClientVisibilityImageSource
    {
        get => _clientVisibilityImageSource;
        set => SetProperty(ref _clientVisibilityImageSource, value);
    }

    public decimal CommittedAmount
    {
        get => _committedAmount;
        set => SetProperty(ref _committedAmount, value);
    }

    public decimal CostToComplete
    {
        get => _costToComplete;
        set => SetProperty(ref _costToComplete, value);
    }

    public decimal DifferenceAmount
    {
        get => _differenceAmount;
        set => SetProperty(ref _differenceAmount, value);
    }

    public bool IsComplete
    {
        get => _isComplete;
        set => SetProperty(ref _isComplete, value);
    }

    public bool IsMoreDetailsCellVisible
    {
        get => _isMoreDetailsCellVisible;
        set => SetProperty(ref _isMoreDetailsCellVisible, value);
    }

    public bool IsNotesSectionVisible
    {
        get => _isNotesSectionVisible;
        set => SetProperty(ref _isNotesSectionVisible, value);
    }

    public bool IsNotesVisibleToClient
    {
        get => _isNotesVisibleToClient;
        set => SetProperty(ref _isNotesVisibleToClient, value);
    }

    public ICommand NavigateToBudgetActuals { get; }
    public ICommand NavigateToMoreDetailsPage { get; }

    public string? Notes
    {
        get => _notes;
        set => SetProperty(ref _notes, value);
    }

    public decimal OriginalBudget
    {
        get => _originalBudget;
        set => SetProperty(ref _originalBudget, value);
    }

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    public string PercentOfTotal
    {
        get => _percentOfTotal;
        set => SetProperty(ref _percentOfTotal, value);
    }

    public ICommand PopOutWhenViewFinancialsPermissionDenied { get; }

    public decimal PricePerSqft
    {
        get => _pricePerSqft;
        set => SetProperty(ref _pricePerSqft, value);
    }

    public string PricePerSqftLabelText
    {
        get => _pricePerSqftLabelText;
        set => SetProperty(ref _pricePerSqftLabelText, value);
    }

    public decimal ProjectedTotalAmount
    {
        get => _projectedTotalAmount;
        set => SetProperty(ref _projectedTotalAmount, value);
    }

    public decimal RevisedBudget
    {
        get => _revisedBudget;
        set => SetProperty(ref _revisedBudget, value);
    }

    public ICommand ToggleBudgetCompleteness { get; }

    public string UserCurrencySymbol
    {
        get => _userCurrencySymbol;
        set => SetProperty(ref _userCurrencySymbol, value);
    }

    /// <summary>
    /// The interface's IsBusy is routed to the inherited IsBusy, so callers using either one see
    /// the same flag.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    /// <summary>
    /// Only the transfer reference is dropped; _selectedBudget still points at the last line item.
    /// </summary>
    protected override Task ClearModelData()
    {
        _transferData = null;

        return ResetUIAsync();
    }

    private async Task DisplayErrorMessage(ValidationErrorModel validationError)
    {
        await DisplayMessage(validationError.Title, validationError.Content);
    }

    /// <summary>
    /// A failure here switches to the error screen and does not open a dialog, and Retry runs this
    /// same method again. IsBusy is cleared in the finally block on both paths, so the guards in
    /// the navigation commands do not stay blocked.
    /// </summary>
    private async Task LoadDataAsync()
    {
        try
        {
            LoadCompleted = false;
            IsBusy = true;

            // The fields are blanked before they are filled again, so a failure partway through
            // SetUIElementsAsync leaves blanks instead of values from an earlier line.
            await ResetUIAsync();
            await SetUIElementsAsync();

            LoadCompleted = true;
            ShowErrorScreen = false;
        }
        catch (Exception exception)
        {
            ErrorHappened(exception);
            ShowErrorScreen = true;
        }
        finally
        {
            IsBusy = false;
        }

        await Task.CompletedTask;
    }

    private async Task NavigateToBudgetActualsAsync()
    {
        // The actuals page only opens when the transferred line reported actual details and no
        // load or save is running.
        if (IsBusy || !CanNavigateToBudgetActuals) return;

        BudgetActualsDataTransfer transfer = new()
        {
            ProjectId = _projectFinancialsHelper.CurrentProjectId, AccountingCodeId = _selectedBudget.AccountingCodeId,
            AccountingCodeDisplayName = _selectedBudget.DisplayName
        };

        await NavigationHelper.NavigateAsync<IBudgetActualsPageViewModel>(Navigation, transfer, true);
    }

    private async Task NavigateToMoreDetailsPageAsync()
    {
        if (IsBusy) return;

        // The same line item object is handed on, so the next page reads the same BudgetLineList
        // that decided IsMoreDetailsCellVisible.
        await NavigationHelper.NavigateAsync<IBudgetMoreDetailsPageViewModel>(Navigation, _selectedBudget);
    }

    private async Task PopOutWhenViewFinancialsPermissionDeniedAsync()
    {
        // The overview page model is sent true before the pages above it are popped.
        NavigationHelper.SendDataToModel<IBudgetDetailsPageViewModel, IProjectOverviewPageViewModel>(true);
        await NavigationHelper.PopToAsync<IProjectOverviewPageViewModel>(Navigation, true);
    }

    private async Task ResetUIAsync()
    {
        PageTitle = string.Empty;

        CommittedAmount = RevisedBudget = OriginalBudget = 0.0M;
        ProjectedTotalAmount = CostToComplete = ActualAmount = 0.0M;
        PricePerSqft = DifferenceAmount = 0.0M;

        // IsNotesSectionVisible and ClientVisibilityImageSource are not reset here.
        // SetUIElementsAsync always assigns them again.
        CanToggleCompleteSwitch = IsMoreDetailsCellVisible = IsNotesVisibleToClient = false;
        PercentOfTotal = UserCurrencySymbol = Notes = PricePerSqftLabelText = string.Empty;

        await Task.CompletedTask;
    }

    /// <summary>
    /// Every field is copied straight from the line item except the few derived below.
    /// _transferData must not be null, since it supplies the unit text for the price label.
    /// </summary>
    private async Task SetUIElementsAsync()
    {
        var pricePerString = GetTranslation("PricePer");
        PageTitle = _selectedBudget.DisplayName;
        OriginalBudget = _selectedBudget.BudgetAmount;
        RevisedBudget = _selectedBudget.RevisedBudgetAmount;
        CommittedAmount = _selectedBudget.CommittedAmount;
        ActualAmount = _selectedBudget.ActualAmount;
        CostToComplete = _selectedBudget.ProjectedCostToCompleteAmount;
        CanToggleCompleteSwitch = _permissionsHelper.Permissions.CanEditFinancials;
        ProjectedTotalAmount = _selectedBudget.ProjectedTotalAmount;
        DifferenceAmount = _selectedBudget.DifferenceFromRevisedBudgetTotalAmount;
        PricePerSqft = _selectedBudget.PricePerSquareAmount;
        // The label is the translated "PricePer" text with the contractor's unit text added
        // straight after it, with no separator.
        PricePerSqftLabelText = pricePerString + _transferData.ContractorPerSquareUnitText;
        // The number is formatted as is and followed by a percent sign, so 12.5 becomes "12.5%".
        PercentOfTotal = $"{_selectedBudget.ProjectedPortionOfTotalAmount}%";
        IsNotesVisibleToClient = _selectedBudget.IsNoteVisibleToClients;
        // Users who are not clients always see notes. Client users see them only when the note is
        // flagged visible to clients.
        IsNotesSectionVisible =
            UserInfo.BelroVikUserType != UserType.Client || IsNotesVisibleToClient;
        ClientVisibilityImageSource =
            IsNotesVisibleToClient ? "ic_clients_on.png" : "ic_clients_off.png";
        // The more-details row shows only when the line has at least one budget line entry.
        IsMoreDetailsCellVisible = _selectedBudget.BudgetLineList.Any();
        Notes = _selectedBudget.Note;
        UserCurrencySymbol = _projectFinancialsHelper.UserCurrencySymbol;

        await Task.CompletedTask;
    }

    /// <summary>
    /// The method goes on only when the page's IsComplete differs from the stored line item, which
    /// is the state after the switch has been flipped. Example: the item is false and IsComplete
    /// becomes true. The item is flipped to true and saved. If the save fails, the item goes back
    /// to false and the finally block resets IsComplete to false.
    /// </summary>
    private async Task ToggleBudgetCompleteAsync()
    {
        if (IsComplete == _selectedBudget.IsComplete) return;

        IsBusy = true;
        // The error dialog's text is built before the save, so the validation path and the
        // exception path show the same message.
        ValidationErrorModel validationError = new()
        {
            Title = GetTranslation("Oops_Error_Title"),
            Content = GetTranslation("Error_Saving_Budget")
        };
        var isCompleteValueBeforeSaving = _selectedBudget.IsComplete;
        // The shared line item is changed before the save, because UpdateBudgetLineItem sends that
        // object itself.
        _selectedBudget.IsComplete = !isCompleteValueBeforeSaving;
        IsComplete = _selectedBudget.IsComplete;

        try
        {
            var result = await _projectFinancialsService.UpdateBudgetLineItem(_selectedBudget,
                _projectFinancialsHelper.CurrentProjectId);

            if (result.ValidationError)
            {
                // A validation error puts the old value back and returns before the landing page
                // is told anything. The finally block still realigns IsComplete with the restored
                // value.
                _selectedBudget.IsComplete = isCompleteValueBeforeSaving;
                await DisplayErrorMessage(validationError);
                return;
            }

            // After a successful save the landing page model is sent true and this page is popped.
            NavigationHelper.SendDataToModel<IBudgetDetailsPageViewModel, IProjectFinancialsLandingPageViewModel>(true);
            await NavigationHelper.PopAsync(Navigation);
        }
        catch (Exception exception)
        {
            _selectedBudget.IsComplete = isCompleteValueBeforeSaving;
            ErrorHappened(exception);
            // An exception during saving is reported with a dialog, and the error screen is turned
            // off so the page's figures stay visible.
            ShowErrorScreen = false;
            await DisplayErrorMessage(validationError);
        }
        finally
        {
            IsComplete = _selectedBudget.IsComplete;
            // The change is raised again by hand, so a view bound to IsComplete is notified even
            // if the setter above did not report a change.
            OnPropertyChanged(nameof(IsComplete));
            IsBusy = false;
        }
    }
}
