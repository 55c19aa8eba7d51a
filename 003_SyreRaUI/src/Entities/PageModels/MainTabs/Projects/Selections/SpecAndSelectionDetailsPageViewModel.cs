/*
 * A view model for the details page of one spec-and-selection item. TransferredData supplies the
 * selection id and name, and the Load or Retry command then fills the specs, selection options,
 * original budget and attachment lists from the repository. LoadDataAsync reads the item with the
 * repository flag false, then in its finally block always calls LoadSelectionDetailsFromServer,
 * which passes true and runs only when NeedsToRefresh allows it. Navigation away to uploads or the
 * conversation thread sets BlockExecutingAppearingCommand, so the next Load skips its first read;
 * the refresh step in finally still runs. _selectionId, _estimateSelectionItem and LastRefreshTime
 * are the state these steps share.
 */
using System.ComponentModel;
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Enums.MainTabs.Projects.SpecsAndSelections;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.SpecsAndSelections;
using SyreRa.Core.Entities.Responses.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DataTransfer.MainTabs.DeadEnds;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.PageModels.Shared;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Selections;

public class SpecAndSelectionDetailsPageViewModel : 
  MediaAttachmentsHandlerViewModel,
  ISpecAndSelectionDetailsPageViewModel,
  INavigatingViewModel
{
  private string _selectionName;
  private string _specifications;
  private string _clientNotes;
  private string _tradePartnerNotes;
  /// <summary>
  /// Id of the selection being shown; TransferredData sets it, and the repository, the conversation
  /// thread and the file-upload callback all use it.
  /// </summary>
  private int _selectionId;
  private bool _isSpecsTabVisible;
  private bool _isOriginalBudgetTabVisible;
  private ISpecsAndSelectionsRepository _specsAndSelectionsRepository;
  private ICurrentProjectHelper _currentProjectHelper;
  /// <summary>
  /// Last loaded item details, null until a load succeeds; option navigation, the display-list
  /// builders and SetUIElements all read from it.
  /// </summary>
  private EstimateSpecAndSelectionItem _estimateSelectionItem;
  private bool _isSelectionsTabVisible;
  private ObservableRangeCollection<SpecAndSelectionCostLineItemDisplayModel> _originalBudgetLineItemList;
  private ObservableRangeCollection<SelectionBasicOptionDisplayModel> _selectionOptionDisplayList;
  private ObservableRangeCollection<DefaultTwoRowDisplayModel> _estimateUserColumnDisplayList;
  private decimal _totalBudgetPrice;
  private string _projectCurrency;
  private readonly IValidationHelper _validationHelper;
  private bool _isFileUploadToolbarVisible;
  private bool _isCommentToolbarVisible;

  public SpecAndSelectionDetailsPageViewModel(
    IShareFileService shareFileService,
    IFileDownloadService fileDownloadService,
    ICurrentProjectHelper currentProjectHelper,
    ISpecsAndSelectionsRepository specsAndSelectionsRepository,
    IAnalyticsService analyticsService,
    IMessageDialogService dialogService,
    IUserDataHelper userDataHelper,
    INavigationHelper navigationHelper,
    IValidationHelper validationHelper)
    : base(fileDownloadService, shareFileService, analyticsService, dialogService, userDataHelper, navigationHelper)
  {
    this._specsAndSelectionsRepository = specsAndSelectionsRepository;
    this._currentProjectHelper = currentProjectHelper;
    this._validationHelper = validationHelper;
    this.OriginalBudgetLineItemList = new ObservableRangeCollection<SpecAndSelectionCostLineItemDisplayModel>();
    this.SelectionOptionDisplayList = new ObservableRangeCollection<SelectionBasicOptionDisplayModel>();
    this.OriginalBudgetEstimateUserColumnDisplayList = new ObservableRangeCollection<DefaultTwoRowDisplayModel>();
    // Load and Retry run the same load with different refresh windows: Load uses the client
    // constant, while Retry uses 1 second, so a retry refreshes again unless the last refresh was
    // under a second ago.
    Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
    Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1));
    PopOutToSpecAndSelectionsPage = BaseCommand.FromTask(async () => await PopOutToSpecAndSelectionsPageAsync());
    NavigateToSelectionOptionDetailsPage = BaseCommand.FromTask<SelectionBasicOptionDisplayModel>(async (u) => await NavigateToSelectionOptionDetailsPageAsync(u));
    HandleMediaAttachmentSelected = BaseCommand.FromTask<DefaultMediaAttachmentDisplayModel>(async (mediaDisplayModel) => await HandleMediaAttachmentSelectedAsync(mediaDisplayModel));
    NavigateToConversationThread = BaseCommand.FromTask(async () => await NavigateToConversationThreadAsync());
  }

  /// <summary>
  /// Only the name is cleared; notes, lists and tab flags keep their previous values until the next
  /// load replaces them.
  /// </summary>
  protected override Task ClearModelData()
  {
    this.SelectionName = string.Empty;
    return Task.CompletedTask;
  }

  public override object TransferredData
  {
    set
    {
      // Values of any other type are ignored, leaving the current selection and its refresh state
      // untouched.
      if (!(value is SpecAndSelectionDetailsPageDataTransfer specAndSelectDataTransfer))
        return;
      // A different selection resets LastRefreshTime, so the next refresh check sees no prior
      // refresh and fetches this selection's data. Reopening the same id keeps the old time, so a
      // recent refresh can be reused.
      if (this._selectionId != specAndSelectDataTransfer.SelectionId)
        this.LastRefreshTime = DateTime.MinValue;
      this.LocalStorageDocuments = new List<string>()
      {
        SpecsAndSelectionRepositoryConstants.GetSpecsAndSelectionBasicInfoListDocumentId(this._currentProjectHelper.ProjectId)
      };
      // Marks the page as not loaded before the new id takes effect; LoadDataAsync sets it back to
      // true in its finally block.
      this.LoadCompleted = false;
      this._selectionId = specAndSelectDataTransfer.SelectionId;
      this.SelectionName = specAndSelectDataTransfer.SelectionName;
    }
  }

  public string SelectionName
  {
    get => this._selectionName;
    set => this.SetProperty<string>(ref this._selectionName, value, "SelectionName");
  }

  public ICommand PopOutToSpecAndSelectionsPage { get; }

  public string Specifications
  {
    get => this._specifications;
    set => this.SetProperty<string>(ref this._specifications, value, "Specifications");
  }

  public string TradePartnerNotes
  {
    get => this._tradePartnerNotes;
    set => this.SetProperty<string>(ref this._tradePartnerNotes, value, "TradePartnerNotes");
  }

  public string ClientNotes
  {
    get => this._clientNotes;
    set => this.SetProperty<string>(ref this._clientNotes, value, "ClientNotes");
  }

  public bool IsSpecsTabVisible
  {
    get => this._isSpecsTabVisible;
    set => this.SetProperty<bool>(ref this._isSpecsTabVisible, value, "IsSpecsTabVisible");
  }

  public bool IsSelectionsTabVisible
  {
    get => this._isSelectionsTabVisible;
    set => this.SetProperty<bool>(ref this._isSelectionsTabVisible, value, "IsSelectionsTabVisible");
  }

  public bool IsOriginalBudgetTabVisible
  {
    get => this._isOriginalBudgetTabVisible;
    set => this.SetProperty<bool>(ref this._isOriginalBudgetTabVisible, value, "IsOriginalBudgetTabVisible");
  }

  public ObservableRangeCollection<SpecAndSelectionCostLineItemDisplayModel> OriginalBudgetLineItemList
  {
    get => this._originalBudgetLineItemList;
    set => this.SetProperty<ObservableRangeCollection<SpecAndSelectionCostLineItemDisplayModel>>(ref this._originalBudgetLineItemList, value, "OriginalBudgetLineItemList");
  }

  public ObservableRangeCollection<SelectionBasicOptionDisplayModel> SelectionOptionDisplayList
  {
    get => this._selectionOptionDisplayList;
    set => this.SetProperty<ObservableRangeCollection<SelectionBasicOptionDisplayModel>>(ref this._selectionOptionDisplayList, value, "SelectionOptionDisplayList");
  }

  public ObservableRangeCollection<DefaultTwoRowDisplayModel> OriginalBudgetEstimateUserColumnDisplayList
  {
    get => this._estimateUserColumnDisplayList;
    set => this.SetProperty<ObservableRangeCollection<DefaultTwoRowDisplayModel>>(ref this._estimateUserColumnDisplayList, value, "OriginalBudgetEstimateUserColumnDisplayList");
  }

  public ICommand NavigateToSelectionOptionDetailsPage { get; }

  public decimal TotalBudgetPrice
  {
    get => this._totalBudgetPrice;
    set => this.SetProperty<decimal>(ref this._totalBudgetPrice, value, "TotalBudgetPrice");
  }

  public string ProjectCurrency
  {
    get => this._projectCurrency;
    set => this.SetProperty<string>(ref this._projectCurrency, value, "ProjectCurrency");
  }

  public ICommand NavigateToConversationThread { get; }

  public bool IsFileUploadToolbarVisible
  {
    get => this._isFileUploadToolbarVisible;
    set => this.SetProperty<bool>(ref this._isFileUploadToolbarVisible, value, "IsFileUploadToolbarVisible");
  }

  public bool IsCommentToolbarVisible
  {
    get => this._isCommentToolbarVisible;
    set => this.SetProperty<bool>(ref this._isCommentToolbarVisible, value, "IsCommentToolbarVisible");
  }

  private async Task LoadDataAsync(int secondsToRefresh)
  {
    try
    {
      // A page returning from upload or conversation navigation consumes the block once and skips
      // the first read. The finally block still runs the time-gated refresh, so stale data can be
      // updated anyway.
      if (this.BlockExecutingAppearingCommand)
      {
        this.BlockExecutingAppearingCommand = false;
      }
      else
      {
        this.LoadCompleted = false;
        this.IsBusy = true;
        await this.LoadDataInternalAsync(secondsToRefresh);
      }
    }
    catch (Exception ex)
    {
      // Errors from the first read, including ones rethrown by the server load when no item
      // existed, end here.
      this.ErrorHappened(ex);
    }
    finally
    {
      this.LoadCompleted = true;
      this.IsBusy = false;
      // Runs after every path, success, failure or blocked, with raiseException false, so a failed
      // refresh here is only logged and the displayed data stays.
      await this.LoadSelectionDetailsFromServer(false, secondsToRefresh);
    }
  }

  private async Task LoadDataInternalAsync(int secondsToRefresh)
  {
    this._estimateSelectionItem = await this._specsAndSelectionsRepository.GetSelectionItemDetails(this._selectionId, this._currentProjectHelper.ProjectId, false);
    // With no item from the first read, the time is reset so the refresh check passes, and the
    // server load runs with raiseException true. A failure then reaches LoadDataAsync's catch
    // instead of leaving an empty page silently. If it succeeds, LastRefreshTime has just been set
    // to now before the second call in finally.
    if (this._estimateSelectionItem == null)
    {
      this.LastRefreshTime = DateTime.MinValue;
      await this.LoadSelectionDetailsFromServer(true, secondsToRefresh);
    }
    else
      await this.SetUIElements();
  }

  private async Task SetUIElements()
  {
    // The basic info list supplies the display switches used below: original budget visibility,
    // line and option prices, and file uploads.
    SelectionItemBasicInfoListResponse selectionItemInfo = await this._specsAndSelectionsRepository.GetSelectionItemBasicInfosAsync(this._currentProjectHelper.ProjectId, false);
    this.ClientNotes = this._estimateSelectionItem.ClientNotes;
    this.TradePartnerNotes = this._estimateSelectionItem.TradePartnerNotes;
    this.Specifications = this._estimateSelectionItem.Specification;
    // The specs tab shows if any one of the three texts has non-whitespace content. Example:
    // ClientNotes "  ", TradePartnerNotes null, Specifications "Tile" gives true; all three blank
    // gives false.
    this.IsSpecsTabVisible = !(string.IsNullOrWhiteSpace(this.ClientNotes) && string.IsNullOrWhiteSpace(this.TradePartnerNotes)) || !string.IsNullOrWhiteSpace(this.Specifications);
    // The selections tab is hidden only for items whose type is OriginalBudget.
    this.IsSelectionsTabVisible = this._estimateSelectionItem.SelectionItemType != SelectionItemType.OriginalBudget;
    this.IsOriginalBudgetTabVisible = selectionItemInfo.ShowOriginalBudget;
    this.ProjectCurrency = this._currentProjectHelper.ProjectCurrencySymbol;
    this.OriginalBudgetLineItemList.Clear();
    // Line prices are filled in only when the basic info allows it; otherwise each line shows just
    // its description with an empty amount.
    OriginalBudgetLineItemList.AddRange(_estimateSelectionItem.BudgetLineList.Select(budgetCostLine => new SpecAndSelectionCostLineItemDisplayModel(false)
    {
      Description = budgetCostLine.Description,
      FormattedTotalCostLineAmount = selectionItemInfo.ShowOriginalBudgetLineItemPrice ? budgetCostLine.ExtendedCost.GetCurrencyString(_currentProjectHelper.ProjectCurrencySymbol) : string.Empty
    }).ToList());
    // The collection instance stays the same, so the property change is raised explicitly to
    // re-notify bindings after the clear and refill.
    this.OnPropertyChanged("OriginalBudgetLineItemList");
    this.IsFileUploadToolbarVisible = selectionItemInfo.AllowFileUploadOnSelections;
    // Commenting is hidden while the project status is Lead.
    this.IsCommentToolbarVisible = this._currentProjectHelper.ProjectStatus != ProjectStatus.Lead;
    // The total sums SellPrice over all budget lines whatever the price-visibility switch is. An
    // empty list gives 0.
    TotalBudgetPrice = _estimateSelectionItem.BudgetLineList.Sum(x => x.SellPrice);
    this.BuildSelectionOptionDisplayList(selectionItemInfo.ShowOptionPrice);
    this.SetupFileAndPhotoDisplayList(this._estimateSelectionItem.FileAttachmentList);
    this.BuildOriginalBudgetEstimateUserColumnDisplayList(selectionItemInfo.ShowOriginalBudgetLineItemPrice);
  }

  /// <summary>
  /// Rebuilds the user-column rows from the loaded item. The extension method is told whether to
  /// include prices and which currency symbol to use.
  /// </summary>
  private void BuildOriginalBudgetEstimateUserColumnDisplayList(bool showEstimateUserColumnPrice)
  {
    this.OriginalBudgetEstimateUserColumnDisplayList.Clear();
    OriginalBudgetEstimateUserColumnDisplayList.AddRange(_estimateSelectionItem.EstimateUserColumnList.Select(x => x.GetBasicEstimateUserColumnDisplay(_currentProjectHelper.ProjectCurrencySymbol, showEstimateUserColumnPrice)).ToList());
    this.OnPropertyChanged("OriginalBudgetEstimateUserColumnDisplayList");
  }

  /// <summary>
  /// Uploads made from this page are tied to the selection item within the current project. On
  /// success the callback attaches the new files to this selection.
  /// </summary>
  protected override MediaUploaderDataTransfer SetDataTransferPropertiesForFileUploads(
    MediaUploaderDataTransfer dataTransfer)
  {
    dataTransfer.SelectedFileAssociationType = MediaAssociationType.SelectionItem;
    dataTransfer.ProjectId = this._currentProjectHelper.ProjectId;
    dataTransfer.FilesUploadSuccessfullCallback = async newFileAttachments => await UpdateSelectionItemWithUploadedFiles(newFileAttachments);
    return dataTransfer;
  }

  private async Task UpdateSelectionItemWithUploadedFiles(
    List<SyreRa.Core.Entities.Responses.Comments.FileAttachment> newlyUploadedFiles)
  {
    ValidationErrorModel validationErrorModel = this._validationHelper.GetDefaultErrorMessage();
    // Set before the server call so that returning from the uploader does not trigger a full
    // reload; the attachment list is refreshed from the response instead.
    this.BlockExecutingAppearingCommand = true;
    try
    {
      UpdateSelectionItemResponse response = await this._specsAndSelectionsRepository.AddNewFilesToSelectionAsync(this._selectionId, this._currentProjectHelper.ProjectId, newlyUploadedFiles);
      // A validation error and a thrown exception both show the same default message. Only the
      // exception is logged.
      if (response.ValidationError)
        await this.DisplayMessage(validationErrorModel.Title, validationErrorModel.Content);
      else
        this.SetupFileAndPhotoDisplayList(response.UpdatedSelectionItem?.FileAttachmentList);
    }
    catch (Exception ex)
    {
      await this.DisplayMessage(validationErrorModel.Title, validationErrorModel.Content);
      this.LogException(ex);
    }
    await Task.CompletedTask;
  }

  protected override Task NavigateToMediaUploadPageAsync(MediaType mediaTypeToUpload)
  {
    // Set before navigating so that the Load which runs on return skips its first read.
    this.BlockExecutingAppearingCommand = true;
    return base.NavigateToMediaUploadPageAsync(mediaTypeToUpload);
  }

  private async Task NavigateToSelectionOptionDetailsPageAsync(
    SelectionBasicOptionDisplayModel selectionOptionDisplay)
  {
    // The Decline row is matched to the first declined option, since its ItemId alone is not used.
    // Other rows match on OptionId among options that are not declined. With no match the method
    // returns without navigating.
    EstimateSelectionOption currentSelectionOption = selectionOptionDisplay.IsDeclinedOption ? _estimateSelectionItem.SelectionOptionList.FirstOrDefault(x => x.IsDeclinedOption) : _estimateSelectionItem.SelectionOptionList.FirstOrDefault(x => x.OptionId == selectionOptionDisplay.ItemId && !x.IsDeclinedOption);
    if (currentSelectionOption == null)
      return;
    SelectionOptionDetailsPageDataTransfer dataTransfer = new SelectionOptionDetailsPageDataTransfer()
    {
      SelectionName = this._estimateSelectionItem.Name,
      SelectionId = this._estimateSelectionItem.SelectionId,
      SelectionOptionId = currentSelectionOption.OptionId,
      OptionNumber = currentSelectionOption.OptionNumber,
      IsDeclinedOption = currentSelectionOption.IsDeclinedOption,
      IsOpenEndedChoice = this._estimateSelectionItem.SelectionItemType == SelectionItemType.OpenEndedSelectionitem
    };
    await NavigationHelper.NavigateAsync<ISelectionOptionDetailsPageViewModel>(Navigation, dataTransfer);
  }

  private void BuildSelectionOptionDisplayList(bool showOptionPrice)
  {
    List<SelectionBasicOptionDisplayModel> optionDisplayList = new List<SelectionBasicOptionDisplayModel>();
    // Sorts the item's own option list in place by OptionNumber, so later lookups in option
    // navigation see the same order.
    _estimateSelectionItem.SelectionOptionList = _estimateSelectionItem.SelectionOptionList.OrderBy(x => x.OptionNumber).ToList();
    foreach (EstimateSelectionOption selectionOption in this._estimateSelectionItem.SelectionOptionList)
    {
      // Multiple-choice items show a numbered label such as "Option 2". Every other type shows the
      // translated custom-option label.
      string primaryText = this._estimateSelectionItem.SelectionItemType == SelectionItemType.MultipleChoice ? $"{NavigatingViewModel.GetTranslation("Option")} {selectionOption.OptionNumber}" : NavigatingViewModel.GetTranslation("CustomOption");
      // For open-ended items, a blank description is replaced with a prompt asking for a
      // preference. Other types show the description as is, even when blank.
      string secondaryText = this._estimateSelectionItem.SelectionItemType == SelectionItemType.OpenEndedSelectionitem && string.IsNullOrWhiteSpace(selectionOption.Description) ? NavigatingViewModel.GetTranslation("DescribeYourPreferenceForThisSelection") : selectionOption.Description;
      // With prices enabled, the chevron shows "TBD" when the price is undecided and the formatted
      // price otherwise. With prices disabled it is empty.
      string chevronText = showOptionPrice ? (selectionOption.PriceTBD ? "TBD" : selectionOption.Price.GetCurrencyString(this._currentProjectHelper.ProjectCurrencySymbol)) : string.Empty;
      bool isSelected = selectionOption.IsSelected;
      // The declined option replaces all three texts. Its check mark follows the item-level
      // IsDeclined flag, not the option's own IsSelected.
      if (selectionOption.IsDeclinedOption)
      {
        primaryText = NavigatingViewModel.GetTranslation("Decline");
        secondaryText = NavigatingViewModel.GetTranslation("DeclineSelectionDescription");
        chevronText = string.Empty;
        isSelected = this._estimateSelectionItem.IsDeclined;
      }
      optionDisplayList.Add(new SelectionBasicOptionDisplayModel()
      {
        PrimaryText = primaryText,
        SecondaryText = secondaryText,
        ItemId = selectionOption.OptionId,
        ChevronText = chevronText,
        RightImageSource = isSelected ? "ic_success_rounded.png" : string.Empty,
        IsDeclinedOption = selectionOption.IsDeclinedOption
      });
    }
    this.SelectionOptionDisplayList.Clear();
    // OrderBy is stable and sorts false before true, so the Decline row moves last while the
    // others keep their OptionNumber order. Example: options numbered 3, 1 and a declined option
    // become Option 1, Option 3, Decline.
    SelectionOptionDisplayList.AddRange(optionDisplayList.OrderBy(x => x.PrimaryText == NavigatingViewModel.GetTranslation("Decline")).ToList());
    this.OnPropertyChanged("SelectionOptionDisplayList");
  }

  private async Task LoadSelectionDetailsFromServer(bool raiseException, int secondsToRefresh)
  {
    try
    {
      // Returns without fetching when the refresh check says the data is still within the given
      // window.
      if (!this.NeedsToRefresh(TimeSpan.FromSeconds((double) secondsToRefresh)))
        return;
      this._estimateSelectionItem = await this._specsAndSelectionsRepository.GetSelectionItemDetails(this._selectionId, this._currentProjectHelper.ProjectId, true);
      await this.SetUIElements();
      // The time is stamped only after the UI has been filled, so a failure partway leaves the
      // previous refresh time in place.
      this.LastRefreshTime = DateTime.UtcNow;
      this.ShowErrorScreen = false;
    }
    catch (Exception ex)
    {
      // The first-load path rethrows so its caller can show the error. The refresh path only logs,
      // keeping what is already displayed.
      if (raiseException)
        throw;
      this.LogException(ex);
    }
  }

  private async Task PopOutToSpecAndSelectionsPageAsync()
  {
    // Closes this page by popping the modal navigation stack.
    await NavigationHelper.PopModalAsync();
  }

  private async Task NavigateToConversationThreadAsync()
  {
    // The thread is keyed by the selection id under the spec-and-selection comment type, with the
    // current name as its title.
    ConversationThreadPageDataTransfer dataTransfer = new ConversationThreadPageDataTransfer()
    {
      CType = CommentType.SpecAndSelection,
      ProjectId = this._currentProjectHelper.ProjectId,
      ThreadId = this._selectionId,
      ThreadName = this.SelectionName
    };
    // Blocks the reload on return, as the upload navigation does.
    this.BlockExecutingAppearingCommand = true;
    await NavigationHelper.NavigateAsync<IConversationThreadPageViewModel>(Navigation, dataTransfer);
  }

  /// <summary>
  /// Marks the data as just refreshed, so a Load within the refresh window skips the server fetch.
  /// </summary>
  public void SetLastRefreshTime() => this.LastRefreshTime = DateTime.UtcNow;

  /// <summary>
  /// Explicit interface implementation that forwards to the base IsBusy, so navigation code sees
  /// and sets the same busy state.
  /// </summary>
  bool INavigatingViewModel.IsBusy
  {
    get => this.IsBusy;
    set => this.IsBusy = value;
  }
}
