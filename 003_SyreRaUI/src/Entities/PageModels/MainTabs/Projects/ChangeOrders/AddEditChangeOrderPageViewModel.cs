/*
 * View model for a page that creates a change order or edits a draft one, then saves it as a
 * draft, releases it, deletes it or cancels. TransferredData must be set first: it stores the
 * change order id and resets LastRefreshTime, so the next Load fetches the details and builds
 * _changeOrderDetailsToSave. That object is the shared state. The approval and notification
 * pickers, the extra charge page, the selection page callback and the file uploader all change it.
 * SaveDraft and ReleaseChangeOrder check it locally, send it with the uploaded files, and then
 * decide where to navigate from the OperationResult codes.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.ChangeOrderServices;
using SyreRa.Core.Entities.Interfaces.Repositories.ContractorListServices;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.DataTransfer.MainTabs.DeadEnds;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.DataTransfer.Shared;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces.Shared;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;
public class AddEditChangeOrderPageViewModel : ChangeOrderBasePageViewModel, IAddEditChangeOrderPageViewModel
{
    #region Fields

    /// <summary>
    /// Set only by the TransferredData setter. The text says whether an existing draft is being
    /// edited or a new change order created.
    /// </summary>
    private string _pageTitle;
    /// <summary>
    /// Comes from TransferredData. It supplies the ChangeOrderId used by the load and the delete
    /// calls.
    /// </summary>
    private AddEditChangeOrderPageDataTransfer _dataTransfer;
    private readonly IChangeOrdersService _changeOrdersService;
    private readonly ICurrentProjectHelper _currentProjectHelper;
    private readonly IChangeOrderRepository _changeOrderServiceRepository;
    /// <summary>
    /// Display rows for the approvers. Both the load and the approvals picker callback refill this
    /// collection in place with Clear and AddRange, then raise a property change.
    /// </summary>
    private ObservableRangeCollection<SelectableUserDisplayModel> _approvals;
    /// <summary>
    /// The working model that gets saved. It is built from DisplayModel during the load, and every
    /// later edit on this page goes into it. The picker and cancel methods dereference it, so they
    /// expect a load to have run first.
    /// </summary>
    private ChangeOrderDetails _changeOrderDetailsToSave;
    /// <summary>
    /// Display rows for the notification recipients. Unlike Approvals, this collection is replaced
    /// with a new instance each time.
    /// </summary>
    private ObservableRangeCollection<SelectableUserDisplayModel> _notificationRecipients;
    private readonly IContractorListServiceRepository _contractorListServiceRepo;
    private readonly IValidationHelper _validationHelper;
    private bool _isDeleteDraftButtonVisible;
    /// <summary>
    /// Cached from the details response. The other approved change orders page reads it without
    /// calling the service again.
    /// </summary>
    private List<ChangeOrder> _otherApprovedChangeOrders;
    /// <summary>
    /// The last details response, or the empty placeholder that ResetDataAsync creates.
    /// </summary>
    private ChangeOrderDetailsResponse _changeOrderDetailsResponse;
    /// <summary>
    /// Starts as the loaded attachment list. UpdateMediaAttachments replaces it wholesale, and each
    /// save cuts it down to entries with a non-empty FileAttachmentGuid.
    /// </summary>
    private List<FileAttachment> _mediaAttachmentsToSave;
    private readonly ICustomAlertHelper _customAlertHelper;
    private readonly ISpecsAndSelectionsService _specsAndSelectionsService;
    /// <summary>
    /// True when any approver has UserType.TeamMember. Releasing a change order fails validation
    /// while this is false. The load and the approvals callback both set it.
    /// </summary>
    private bool _isContractorSelectedForApproval = false;

    public AddEditChangeOrderPageViewModel(ISpecsAndSelectionsService specsAndSelectionsService, ICustomAlertHelper customAlertHelper, IValidationHelper validationHelper, IContractorListServiceRepository contractorListServiceRepo, IChangeOrderRepository changeOrderServiceRepository, IChangeOrdersService changeOrdersService, IShareFileService shareFileService, IFileDownloadService fileDownloadService, ICurrentProjectHelper currentProjectHelper, IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(shareFileService, fileDownloadService, currentProjectHelper, analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _specsAndSelectionsService = specsAndSelectionsService;
        _customAlertHelper = customAlertHelper;
        _contractorListServiceRepo = contractorListServiceRepo;
        _changeOrderServiceRepository = changeOrderServiceRepository;
        _changeOrdersService = changeOrdersService;
        _currentProjectHelper = currentProjectHelper;
        _validationHelper = validationHelper;

        Approvals = new ObservableRangeCollection<SelectableUserDisplayModel>();

        // Load passes ClientConstants.NeedsToRefreshTimeInSeconds, while Retry passes 1. Both do
        // nothing unless LastRefreshTime is DateTime.MinValue.
        Load = BaseCommand.FromTask(async () =>
        {
            await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds);
        });

        Retry = BaseCommand.FromTask(async () =>
        {
            await LoadDataAsync(1);
        });

        NavigateToSelectableApprovalsPage = BaseCommand.FromTask(async () =>
        {
            await NavigateToSelectableApprovalsPageAsync();
        });

        NavigateToSelectableNotificationsPage = BaseCommand.FromTask(async () =>
        {
            await NavigateToNotificationRecipientsPageAsync();
        });

        NavigateToAddEditSelectionPage = BaseCommand.FromTask(async () =>
        {
            await NavigateToAddEditSelectionPageAsync();
        });

        DeleteDraftChangeOrder = BaseCommand.FromTask(async () =>
        {
            await DeleteDraftChangeOrderAsync();
        });

        // The bool command parameter is passed through as IsFromExtraChargeFee. This command and
        // the edit command differ only in the ChangeOrderExtraChargeState they send.
        NavigateToAddExtraChargePage = BaseCommand.FromTask<bool>(async (x) =>
        {
            await NavigateToAddExtraChargePageAsync(x, ChangeOrderExtraChargeState.Add);
        });

        NavigateToEditExtraChargePage = BaseCommand.FromTask<bool>(async (x) =>
        {
            await NavigateToAddExtraChargePageAsync(x, ChangeOrderExtraChargeState.Edit);
        });

        NavigateToOtherApprovedChangeOrdersPage = BaseCommand.FromTask(async () =>
        {
            await NavigateToOtherApprovedChangeOrdersPageAsync();
        });

        // Both commands share UpdateChangeOrderAsync. The flag decides whether the save releases
        // the change order, and the release check only applies when it is true.
        SaveDraft = BaseCommand.FromTask(async () =>
        {
            await UpdateChangeOrderAsync(false);
        });

        ReleaseChangeOrder = BaseCommand.FromTask(async () =>
        {
            await UpdateChangeOrderAsync(true);
        });

        CancelSave = BaseCommand.FromTask(async () =>
        {
            await CancelSaveAsync();
        });
    }

    /// <summary>
    /// The base class hook runs ResetDataAsync, so the page shows empty details until the next
    /// load.
    /// </summary>
    protected override Task ClearModelData() => ResetDataAsync();

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }
    #endregion

    #region People List
    public ObservableRangeCollection<SelectableUserDisplayModel> Approvals
    {
        get => _approvals;
        set => SetProperty(ref _approvals, value);
    }

    public ICommand NavigateToSelectableApprovalsPage { get; }
    public ICommand NavigateToEditExtraChargePage { get; }
    public ICommand NavigateToAddExtraChargePage { get; }
    /// <summary>
    /// Uses the description text of the user's date format enum. If UserInfo is null, it falls back
    /// to the fixed pattern shown.
    /// </summary>
    public string DateFormat => UserInfo?.DateFormat.GetEnumDescription() ?? "ddd, MMM dd, yyyy";
    #endregion

    #region Notification Recipients
    public ObservableRangeCollection<SelectableUserDisplayModel> NotificationRecipients
    {
        get => _notificationRecipients;
        set => SetProperty(ref _notificationRecipients, value);
    }

    public ICommand NavigateToSelectableNotificationsPage { get; }
    #endregion Notification Recipients
    public ICommand NavigateToAddEditSelectionPage { get; }

    #region Services And Methods

    public override object TransferredData
    {
        set
        {
            // Any payload of another type is ignored, and the previous transfer data and title
            // stay as they were.
            if (value is not AddEditChangeOrderPageDataTransfer dataTransferIn)
                return;

            _dataTransfer = dataTransferIn;

            // Setting LastRefreshTime to MinValue forces LoadDataInternalAsync to fetch again.
            // Without this, a second open of the page would keep the earlier change order.
            LastRefreshTime = DateTime.MinValue;

            // The translated template is filled with the project's singular name for a change
            // order. The delete button appears only when a draft is being edited.
            PageTitle = string.Format(_dataTransfer.IsDraftChangeOrder ? GetTranslation("EditChangeOrder") : GetTranslation("CreateChangeOrder"), _currentProjectHelper.ProjectChangeOrderSingularName);
            IsDeleteDraftButtonVisible = _dataTransfer.IsDraftChangeOrder;
        }
    }

    public ICommand DeleteDraftChangeOrder { get; }

    public bool IsDeleteDraftButtonVisible
    {
        get => _isDeleteDraftButtonVisible;
        set => SetProperty(ref _isDeleteDraftButtonVisible, value);
    }

    public ICommand NavigateToOtherApprovedChangeOrdersPage { get; }
    public ICommand SaveDraft { get; set; }
    public ICommand ReleaseChangeOrder { get; set; }
    public ICommand CancelSave { get; }

    /// <summary>
    /// Wraps the load in the busy flags. LoadDataInternalAsync catches its own exceptions, so
    /// IsBusy and LoadCompleted are reset even when the fetch fails.
    /// </summary>
    private async Task LoadDataAsync(int secondsToRefresh)
    {
        IsBusy = true;
        LoadCompleted = false;

        await LoadDataInternalAsync(secondsToRefresh);
        IsBusy = false;
        LoadCompleted = true;
        await Task.CompletedTask;
    }

    private async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        try
        {
            // The fetch runs only after TransferredData has set MinValue. Once a load succeeds,
            // LastRefreshTime holds the current UTC time, and further Load or Retry calls do
            // nothing until the next transfer.
            if (LastRefreshTime == DateTime.MinValue)
            {
                // A fresh DisplayModel is made before the fetch so the currency symbol is in place
                // when the details are applied.
                DisplayModel = new ChangeOrderDetailsDisplayModel()
                {
                    ProjectCurrency = _currentProjectHelper.ProjectCurrencySymbol
                };
                await LoadChangeOrderDataFromServiceAsync(secondsToRefresh);

                // Only reached if the fetch did not throw. On failure LastRefreshTime stays
                // MinValue, so Retry will try again.
                LastRefreshTime = DateTime.UtcNow;
                ShowErrorScreen = false;
            }
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
        }
    }

    private async Task LoadChangeOrderDataFromServiceAsync(int secondsToRefresh)
    {
        // The approval candidates are fetched separately. They are used below to turn each
        // existing approval into a selectable display row.
        var assignableUsersForApproval = await _changeOrderServiceRepository.GetAssignableUsersForChangeOrderApprovals(_currentProjectHelper.ProjectId);

        _changeOrderDetailsResponse = await _changeOrdersService.GetChangeOrderDetailsForAddEdit(_dataTransfer.ChangeOrderId, _currentProjectHelper.ProjectId);

        // Line items are sorted by Category, then Name, before display. ReceiveData keeps the same
        // order when a new item is added.
        _changeOrderDetailsResponse.ChangeOrderDetails.ChangeOrderLineItemList = _changeOrderDetailsResponse.ChangeOrderDetails.ChangeOrderLineItemList
            .OrderBy(x => x.Category).ThenBy(x => x.Name).ToList();

        // The response goes to the UI first. Then the save model is built from DisplayModel, with
        // the approval list, recipients and line items copied over from the response.
        SetChangeOrderDetailUIElements(_changeOrderDetailsResponse, false);

        _changeOrderDetailsToSave = DisplayModel.GetChangeOrderDetailsToAddOrEdit();

        // Approvals are sorted by UserDisplayName, and the same sorted list becomes the save
        // model's ApprovalList.
        _changeOrderDetailsResponse.ChangeOrderDetails.ApprovalList =
            _changeOrderDetailsResponse.ChangeOrderDetails.ApprovalList.OrderBy(x => x.UserDisplayName).ToList();

        _changeOrderDetailsToSave.ApprovalList = _changeOrderDetailsResponse.ChangeOrderDetails.ApprovalList;

        Approvals.Clear();
        Approvals.AddRange(_changeOrderDetailsToSave.ApprovalList.Select(x => x.GetSelectableUserDisplayModel(assignableUsersForApproval)));
        OnPropertyChanged(nameof(Approvals));

        _changeOrderDetailsResponse.ChangeOrderDetails.NotificationRecipients =
            _changeOrderDetailsResponse.ChangeOrderDetails.NotificationRecipients.OrderBy(x => x.DisplayName).ToList();

        _changeOrderDetailsToSave.NotificationRecipients = _changeOrderDetailsResponse.ChangeOrderDetails.NotificationRecipients;

        // Recipient rows are built unselected and with an empty group name.
        NotificationRecipients = new ObservableRangeCollection<SelectableUserDisplayModel>(
            _changeOrderDetailsToSave.NotificationRecipients.Select(x =>
                x.GetSelectableUserDisplayModel(false, "")));

        // The two false flags are passed unchanged to the base class file and photo setup.
        SetupFileAndPhotoDisplayList(_changeOrderDetailsResponse.FileAttachmentList, false, false);

        // The save model holds the response's line item list itself, not a copy, until ReceiveData
        // replaces it with a re-sorted list.
        _changeOrderDetailsToSave.ChangeOrderLineItemList =
            _changeOrderDetailsResponse.ChangeOrderDetails.ChangeOrderLineItemList;

        _otherApprovedChangeOrders = _changeOrderDetailsResponse.OtherApprovedChangeOrders;

        _mediaAttachmentsToSave = _changeOrderDetailsResponse.FileAttachmentList;

        // The release check starts from the loaded approvers, so an existing draft that already
        // has a team member approver can be released without opening the picker.
        _isContractorSelectedForApproval = _changeOrderDetailsResponse.ChangeOrderDetails.ApprovalList.Any(x => x.ApprovalUserType == UserType.TeamMember);
    }

    /// <summary>
    /// Clears the page back to empty values. The hidden delete button, empty collections and a
    /// placeholder response with GlobalAppConstants.MinDateValue dates are pushed through the same
    /// UI setup methods the load uses.
    /// </summary>
    private async Task ResetDataAsync()
    {
        IsDeleteDraftButtonVisible = false;
        Approvals = new ObservableRangeCollection<SelectableUserDisplayModel>();
        NotificationRecipients = new ObservableRangeCollection<SelectableUserDisplayModel>();
        _changeOrderDetailsResponse = new ChangeOrderDetailsResponse()
        {
            ChangeOrderDetails = new ChangeOrderDetails()
            {
                ContractDate = GlobalAppConstants.MinDateValue,
                NewSubstantialCompletionDate = GlobalAppConstants.MinDateValue,
                PriorSubstantialCompletionDate = GlobalAppConstants.MinDateValue,
            },
            FileAttachmentList  = []
        };
        SetChangeOrderDetailUIElements(_changeOrderDetailsResponse,  false);
        SetupFileAndPhotoDisplayList(_changeOrderDetailsResponse.FileAttachmentList, false, false);
        // The null check covers a reset that runs before any load has built the save model.
        if (_changeOrderDetailsToSave != null)
            _changeOrderDetailsToSave.ChangeOrderLineItemList =
                _changeOrderDetailsResponse.ChangeOrderDetails.ChangeOrderLineItemList;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Configures the file uploader for this page. It uses the current project, general media
    /// association, and no custom pop after uploads.
    /// </summary>
    protected override MediaUploaderDataTransfer SetDataTransferPropertiesForFileUploads(MediaUploaderDataTransfer dataTransfer)
    {
        dataTransfer.RequiresCustomPopAfterFileUploads = false;
        dataTransfer.ProjectId = _currentProjectHelper.ProjectId;
        dataTransfer.SelectedFileAssociationType = MediaAssociationType.General;

        return dataTransfer;
    }

    /// <summary>
    /// Called with the full updated file list, which replaces the stored one. Nothing is sent until
    /// a save runs.
    /// </summary>
    protected override async Task UpdateMediaAttachments(List<FileAttachment> updatedFiles)
    {
        _mediaAttachmentsToSave = updatedFiles;
        await Task.CompletedTask;
    }
    #endregion

    #region Methods For Users Selection
    /// <summary>
    /// Turns the picker's fetched list into display rows. Any other response type gives an empty
    /// list. For example, users Zoe (id 7, client) and Adam (id 3, contractor) with selectedItems
    /// [7] become Adam unselected in the trade partners group, then Zoe selected in the clients
    /// group.
    /// </summary>
    private List<SelectableUserDisplayModel> GetSelectableUserDisplayModel(object response, List<int> selectedItems)
    {
        var selectableUsersList = new List<SelectableUserDisplayModel>();

        if (response is not List<AssignableUser> users)
            return selectableUsersList;

        users = users.OrderBy(x => x.DisplayName).ToList();

        selectableUsersList = users.Select(user => user.GetSelectableUserDisplayModel(selectedItems.Contains(user.UserOId), GetGroupName(user.BelroVikUserType))).ToList();

        return selectableUsersList;
    }

    /// <summary>
    /// Group headers for the picker. Any user type other than client, team member or contractor
    /// gets an empty group name.
    /// </summary>
    private string GetGroupName(UserType userType)
        => userType switch
        {
            UserType.Client => GetTranslation("Clients"),
            UserType.TeamMember => GetTranslation("TeamMembers"),
            UserType.Contractor => GetTranslation("TradePartners"),
            _ => string.Empty,
        };

    /// <summary>
    /// Search does a case-insensitive substring match on first or last name only. For example, "AN"
    /// is lowered to "an" and matches first name "Daniel". A response that is not a
    /// List&lt;AssignableUser&gt; throws instead of returning empty.
    /// </summary>
    private object GetSearchedResults(object assignableUsers, string searchText)
    {
        searchText = searchText.ToLowerInvariant();

        if (assignableUsers is not List<AssignableUser> users)
            throw new Exception("GetSearchedResults Needs AssignableUser List Type");

        var searchedResults =
            users.Where(x => x.FirstName.ToLowerInvariant().Contains(searchText)
                             || x.LastName.ToLowerInvariant().Contains(searchText))
                             .ToList();

        return searchedResults;
    }

    /// <summary>
    /// The approvals picker's callback, which gets the selected ids and the fetched user list. It
    /// sets the release flag, the save model's approvals and the display rows. If the list has the
    /// wrong type, all three stay unchanged.
    /// </summary>
    private void GetSelectedApprovals(List<int> selectedUserIds, object receivedObject)
    {
        if (receivedObject is not List<AssignableUser> users)
            return;

        var userList = users
            .Where(x => selectedUserIds.Contains(x.UserOId))
            .OrderBy(u => u.DisplayName)
            .ToList();

        _isContractorSelectedForApproval = userList.Any(x => x.BelroVikUserType == UserType.TeamMember);

        // Each new ChangeOrderApproval carries only UserOId. The list is built from every selected
        // id, while Approvals below shows only the ids found in the received users.
        _changeOrderDetailsToSave.ApprovalList = selectedUserIds.Select(selectedUserId => new ChangeOrderApproval { UserOId = selectedUserId }).ToList();

        Approvals.Clear();
        Approvals.AddRange(userList.Select(x => x.GetSelectableUserDisplayModel(false, "")));
        OnPropertyChanged(nameof(Approvals));
    }

    /// <summary>
    /// The notification picker's callback. The save model stores the matching AssignableUser
    /// objects, sorted by DisplayName.
    /// </summary>
    private void UpdateNotificationRecipients(List<int> selectedUserIds, object receivedObject)
    {
        if (receivedObject is not List<AssignableUser> users)
            return;

        var userList = users
            .Where(x => selectedUserIds.Contains(x.UserOId))
            .OrderBy(u => u.DisplayName)
            .ToList();

        _changeOrderDetailsToSave.NotificationRecipients = userList;

        NotificationRecipients = new ObservableRangeCollection<SelectableUserDisplayModel>(
            userList.Select(x => x.GetSelectableUserDisplayModel(false, "")));
    }

    #endregion

    #region Selection List

    /// <summary>
    /// Builds the notification candidates. The project's contractor and client users come first.
    /// They are followed by contractors from the general list whose email is not empty.
    /// secondsToRefresh is passed to both repository calls.
    /// </summary>
    private async Task<List<AssignableUser>> GetAssignableUsersForNotifications(int secondsToRefresh)
    {
        var contractorAndClientProjectUsers =
            await _contractorListServiceRepo.GetProjectContractorAndClientAssignableUsers(secondsToRefresh, _currentProjectHelper.ProjectId, true);

        var partnersUsersForNotifications =
            await _contractorListServiceRepo.GetAssignableUsersList(secondsToRefresh, true);

        partnersUsersForNotifications =
            partnersUsersForNotifications.Where(x => x.BelroVikUserType == UserType.Contractor && !x.Email.IsEmpty()).ToList();

        var listToReturn = new List<AssignableUser>();
        listToReturn.AddRange(contractorAndClientProjectUsers);
        listToReturn.AddRange(partnersUsersForNotifications);

        return listToReturn;
    }
    #endregion Selection List

    #region Other Approved Change Orders

    /// <summary>
    /// Returns the list cached at load time. The other approved change orders page does not refetch
    /// it.
    /// </summary>
    private async Task<List<ChangeOrder>> GetOtherApprovedChangeOrders()
    {
        await Task.CompletedTask;
        return _otherApprovedChangeOrders;
    }

    /// <summary>
    /// Each change order becomes a row showing its Name, with TotalAmount as the decoration text.
    /// Any other response type gives an empty list.
    /// </summary>
    private List<SelectableItemDisplayModel> GetChangeOrderDisplayModelList(object response)
    {
        var selectableChangeOrderList = new List<SelectableItemDisplayModel>();

        if (response is not List<ChangeOrder> changeOrders)
            return selectableChangeOrderList;

        selectableChangeOrderList.AddRange(changeOrders.Select(i => new SelectableItemDisplayModel()
        {
            Description = i.Name,
            DecorationText = i.TotalAmount,
        }));

        return selectableChangeOrderList;
    }
    #endregion Other Approved Change Orders

    /// <summary>
    /// A line item from the selection page is appended, the list re-sorted by Category then Name,
    /// and totals recomputed; the selections list reads its new selection on its next load. Extra
    /// charge results only trigger a totals recalculation on the returned details.
    /// </summary>
    public override void ReceiveData<T>(object dataToReceive)
    {
        if (typeof(T) == typeof(IAddEditSelectionPageViewModel) && dataToReceive is ChangeOrderLineItem lineItemSelection)
        {
            _changeOrderDetailsToSave.ChangeOrderLineItemList.Add(lineItemSelection);
            // Re-sorting makes a new list, so after the first addition the save model no longer
            // shares its line item list with the response.
            _changeOrderDetailsToSave.ChangeOrderLineItemList = _changeOrderDetailsToSave.ChangeOrderLineItemList.OrderBy(x => x.Category).ThenBy(x => x.Name).ToList();
            SetupLineItemsToDisplay(_changeOrderDetailsToSave.ChangeOrderLineItemList);
            CalculateAndUpdateTotals(_changeOrderDetailsToSave);
            NavigationHelper.SendDataToModel<IAddEditChangeOrderPageViewModel, ISpecAndSelectionsPageViewModel>(true);
        }

        if (typeof(T) == typeof(ICOAddEditExtraChargePageViewModel) && dataToReceive is ChangeOrderDetails feeDataToCalculate)
        {
            CalculateAndUpdateTotals(feeDataToCalculate);
        }
    }

    #region Commands Tasks

    /// <summary>
    /// Opens the multi-select picker with the current approver ids preselected. The service call
    /// ignores the refresh seconds it is given, and GetSelectedApprovals receives the result.
    /// </summary>
    private async Task NavigateToSelectableApprovalsPageAsync()
    {
        DefaultOneRowMultiSelectableItemsListPageDataTransfer dataTransfer = new()
        {
            SelectedItems = _changeOrderDetailsToSave.ApprovalList.Select(x => x.UserOId).ToList(),
            ServiceCallMethod = async secondsToRefresh =>
                await _changeOrderServiceRepository.GetAssignableUsersForChangeOrderApprovals(_currentProjectHelper.ProjectId),
            DisplayModelConversionMethod = GetSelectableUserDisplayModel!,
            SearchMethod = GetSearchedResults!,
            IsSearchEnabled = true,
            PageTitle = GetTranslation("SelectPeopleForApproval"),
            GetUpdatedSelectedItemsMethod = GetSelectedApprovals!
        };

        await NavigationHelper.NavigateAsync<IDefaultOneRowMultiSelectableItemsListPageViewModel>(Navigation, dataTransfer);
    }

    /// <summary>
    /// Same picker, for notification recipients. Here the refresh seconds reach
    /// GetAssignableUsersForNotifications, and UpdateNotificationRecipients receives the selection.
    /// </summary>
    private async Task NavigateToNotificationRecipientsPageAsync()
    {
        DefaultOneRowMultiSelectableItemsListPageDataTransfer dataTransfer = new()
        {
            SelectedItems = _changeOrderDetailsToSave.NotificationRecipients.Select(x => x.UserOId).ToList(),
            ServiceCallMethod = async secondsToRefresh =>
                await GetAssignableUsersForNotifications(secondsToRefresh),
            DisplayModelConversionMethod = GetSelectableUserDisplayModel!,
            SearchMethod = GetSearchedResults!,
            IsSearchEnabled = true,
            PageTitle = GetTranslation("SelectPeopleToBeNotified"),
            GetUpdatedSelectedItemsMethod = UpdateNotificationRecipients!
        };

        await NavigationHelper.NavigateAsync<IDefaultOneRowMultiSelectableItemsListPageViewModel>(Navigation, dataTransfer);
    }

    /// <summary>
    /// A read-only list without search. ShouldPopOutAfterSelect is false, so tapping a row does not
    /// close it. The title joins the translated prefix and the project's plural name for change
    /// orders.
    /// </summary>
    private async Task NavigateToOtherApprovedChangeOrdersPageAsync()
    {
        DefaultOneRowDisplayListPageDataTransfer dataTransfer = new()
        {
            ServiceCallMethod = async u => await GetOtherApprovedChangeOrders(),
            DisplayModelConversionMethod = GetChangeOrderDisplayModelList,
            IsSearchEnabled = false,
            PageTitle = GetTranslation("OtherApprovedCamelCase") + " " + _currentProjectHelper.ProjectChangeOrdersPluralName,
            ShouldPopOutAfterSelect = false,
            ProjectCurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol
        };

        await NavigationHelper.NavigateAsync<IDefaultOneRowDisplayListPageViewModel>(Navigation, dataTransfer);
    }

    /// <summary>
    /// No data is sent. A line item chosen on that page comes back through ReceiveData.
    /// </summary>
    private async Task NavigateToAddEditSelectionPageAsync()
    {
        await NavigationHelper.NavigateAsync<IAddEditSelectionPageViewModel>(Navigation);
    }

    /// <summary>
    /// The extra charge page gets the save model together with the flag and state chosen by the
    /// command. Its totals come back through ReceiveData.
    /// </summary>
    private async Task NavigateToAddExtraChargePageAsync(bool isFromExtraChargeFee, ChangeOrderExtraChargeState state)
    {
        var transferDataToSend = new ChangeOrderExtraChargePageDataTransfer()
        {
            IsFromExtraChargeFee = isFromExtraChargeFee,
            ExtraChargeState = state,
            ChangeOrderDetails = _changeOrderDetailsToSave
        };

        await NavigationHelper.NavigateAsync<ICOAddEditExtraChargePageViewModel>(Navigation, transferDataToSend);
    }

    private async Task DeleteDraftChangeOrderAsync()
    {
        try
        {
            // If the user declines, the method returns before any service call.
            var deleteLineItemConfirmation = await ConfirmAsync(GetTranslation("Delete") + "?",
                string.Format(GetTranslation("Delete_ChangeOrder_MessageBody"), _currentProjectHelper.ProjectChangeOrderSingularName),
                GetTranslation("Confirm"), GetTranslation("Cancel"));

            if (!deleteLineItemConfirmation)
                return;

            var deleteChangeOrderOperationResult = await _changeOrdersService.DeleteChangeOrderAsync(_dataTransfer.ChangeOrderId, _currentProjectHelper.ProjectId);
            // If edit-financials permission was lost, the project overview is flagged and the
            // stack pops back to it. Any other result, including other validation codes, flags the
            // change order list for refresh and pops one page.
            if (deleteChangeOrderOperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.UserLostEditFinancialsPermissions))
            {
                NavigationHelper.SendDataToModel<IAddEditChangeOrderPageViewModel, IProjectOverviewPageViewModel>(true);
                await NavigationHelper.PopToAsync<IProjectOverviewPageViewModel>(Navigation, false);
                return;
            }

            NavigationHelper.SendDataToModel<IAddEditChangeOrderPageViewModel, IChangeOrderListPageViewModel>(true);
            await NavigationHelper.PopAsync(Navigation, false);
        }
        catch (Exception e)
        {
            // Delete failures are shown to the user and also logged.
            var validationModel = _validationHelper.GetExceptionErrorMessage(e);
            await DisplayMessage(validationModel.Title, validationModel.Content);
            LogException(e);
        }
    }

    private async Task UpdateChangeOrderAsync(bool shouldReleaseChangeOrder)
    {
        try
        {
            // Every early return below still runs the finally block, so the busy flags are always
            // reset.
            IsBusy = true;
            LoadCompleted = false;

            // Local validation runs before any network call, and the method returns early if it
            // fails.
            var isValidChangeOrder = await ValidateChangeOrderAsync(shouldReleaseChangeOrder);
            if (!isValidChangeOrder)
                return;

            // Only the files uploaded on this page (they carry the uploader's guid) are sent. The
            // field itself is replaced with the filtered list, so a later save in this session
            // starts from that subset.
            _mediaAttachmentsToSave = _mediaAttachmentsToSave.Where(x=> x.FileAttachmentGuid != Guid.Empty).ToList();
            // The release flag goes to the service together with the save model and the filtered
            // attachments.
            var operationalResult = await _changeOrdersService.UpdateChangeOrder(_currentProjectHelper.ProjectId,
                _changeOrderDetailsToSave, _mediaAttachmentsToSave, shouldReleaseChangeOrder);

            await ProcessUpdateChangeOrderResponseAsync(operationalResult, shouldReleaseChangeOrder);
        }
        catch (Exception e)
        {
            // Exceptions become a message here without being logged, unlike in
            // DeleteDraftChangeOrderAsync.
            var validationModel = _validationHelper.GetExceptionErrorMessage(e);
            await DisplayMessage(validationModel.Title, validationModel.Content, GetTranslation("Ok"));
        }
        finally
        {
            IsBusy = false;
            LoadCompleted = true;
        }
    }

    /// <summary>
    /// Collects every failed rule before showing anything, so one message can list several
    /// problems. For example, releasing with a blank name and no team member approver adds both
    /// codes. Returns false whenever any code was added.
    /// </summary>
    private async Task<bool> ValidateChangeOrderAsync(bool shouldReleaseChangeOrder)
    {
        var validationErrorCodes = new List<int>();

        if (_changeOrderDetailsToSave.Name.IsBlank())
            validationErrorCodes.Add(PresentationConstants.ErrorCodes.ChangeOrderTitleRequired);

        if (shouldReleaseChangeOrder && !_isContractorSelectedForApproval)
            validationErrorCodes.Add(PresentationConstants.ErrorCodes.ReleasingChangeOrderRequiresAtleastOneBuilderUserApprovalSelection);

        if (validationErrorCodes.Any())
        {
            var validationModel = _validationHelper.GetChangeOrderValidationErrorModel(validationErrorCodes, _currentProjectHelper.ProjectChangeOrdersPluralName, shouldReleaseChangeOrder);
            // On the Android platform the message is shown through the custom alert helper. Other
            // platforms use the standard message dialog.
            if(ClientConstants.BuildConfiguration.Platform == BuildPlatforms.Droid)
            {
                await _customAlertHelper.DisplayCustomAlertAsync(CustomAlertTextAlignType.Default, validationModel.Title,
                    validationModel.Content, GetTranslation("Ok"));
            }
            else
            {
                await DisplayMessage(validationModel.Title, validationModel.Content, GetTranslation("Ok"));
            }
            return false;
        }


        return true;
    }

    /// <summary>
    /// Decides the outcome of a save in this order: a generic error, lost view permission, the
    /// draft-saved event, a pop back to the list, navigation to the details page after a release,
    /// and the already-released redirect.
    /// </summary>
    private async Task ProcessUpdateChangeOrderResponseAsync(OperationResult operationalResult, bool shouldReleaseChangeOrder)
    {
        // ValidationError with no codes shows the default error and leaves the user on the page.
        if(operationalResult.ValidationError && !operationalResult.ValidationErrorList.Any())
        {
            var validationModel = _validationHelper.GetDefaultErrorMessage(); 
            await DisplayMessage(validationModel.Title, validationModel.Content, GetTranslation("Ok"));
            return;
        }

        // Lost view permission flags both the list and the overview, then returns to the overview.
        if (operationalResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.UserLostViewFinancialsPermissions))
        {
            NavigationHelper.SendDataToModel<IAddEditChangeOrderPageViewModel, IChangeOrderListPageViewModel>(true);
            NavigationHelper.SendDataToModel<IAddEditChangeOrderPageViewModel, IProjectOverviewPageViewModel>(true);
            await NavigationHelper.PopToAsync<IProjectOverviewPageViewModel>(Navigation, false, false);
            return;
        }

        if (operationalResult is { ValidationError: false, })
        {
            if(!shouldReleaseChangeOrder)
                LogEvent("ChangeOrderSavedAsDraft", string.Empty);
        }

        // Pops back to the list in three cases: a successful draft save, any result containing
        // ChangeOrderDoesNotExist, or lost edit permission. For example, a successful release
        // makes the inner test true, so the pop is skipped and the release branch below runs.
        if (!((operationalResult.ValidationError || shouldReleaseChangeOrder) && !operationalResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.ChangeOrderDoesNotExist))
            || operationalResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.UserLostEditFinancialsPermissions))
        {
            NavigationHelper.SendDataToModel<IAddEditChangeOrderPageViewModel, IChangeOrderListPageViewModel>(true);
            await NavigationHelper.PopAsync(Navigation, false);
            return;
        }

        // A successful release opens the new change order's details, using the ItemId returned by
        // the service.
        if (operationalResult is { ValidationError: false, } && shouldReleaseChangeOrder)
        {
            LogEvent("ChangeOrderReleased", string.Empty);
            await NavigateToChangeOrderDetails(operationalResult.ItemId);
            return;
        }

        // If the change order had already been released, the details page opens for this change
        // order's own id. Any other error code leaves the user on the page with no message.
        if (operationalResult.ValidationError && operationalResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.ChangeOrderAlreadyReleased))
            await NavigateToChangeOrderDetails(_changeOrderDetailsToSave.ChangeOrderOId);
    }

    /// <summary>
    /// Flags the change order list for refresh, then opens the details page.
    /// NavigateAndRemovePreviousAsync is used instead of a plain navigate.
    /// </summary>
    private async Task NavigateToChangeOrderDetails(int changeOrderId)
    {
        ChangeOrderDetailsPageDataTransfer changeOrderDetailDataTransfer = new ()
        {
            ChangeOrderId = changeOrderId,
        };
        NavigationHelper.SendDataToModel<IAddEditChangeOrderPageViewModel, IChangeOrderListPageViewModel>(true);
        await NavigationHelper.NavigateAndRemovePreviousAsync<IChangeOrderDetailsPageViewModel>(Navigation, changeOrderDetailDataTransfer);
    }

    /// <summary>
    /// Line items whose ChangeOrderLineItemId is -1 are the ones whose SelectionItemOId values are
    /// collected. If there are none, the page simply pops.
    /// </summary>
    private async Task CancelSaveAsync()
    {
        var selectionsToUpdate = _changeOrderDetailsToSave.ChangeOrderLineItemList
            .Where(x => x.ChangeOrderLineItemId == -1)
            .Select(x => x.SelectionItemOId).ToList();

        if (!selectionsToUpdate.Any())
        {
            await NavigationHelper.PopAsync(Navigation, false);
            return;
        }

        var deleteSelectionItemsText = GetTranslation("DeleteSelections");
        var clearLineItemChoices = GetTranslation("Keepselectionsandclearthechoicesmade");
        var keepSelectionsWithChoices = GetTranslation("Keepselectionswithchoicesmade");

        // Two options are always offered. The delete option is added third, and only when none of
        // the selections have attached files or comments.
        var cancelChangeOrderOptionsToShow = new List<string>
        {
            keepSelectionsWithChoices,
            clearLineItemChoices
        };

        try
        {
            var canDeleteSelectionItems = await CanDeleteSelectionItems(selectionsToUpdate);
            if (canDeleteSelectionItems)
                cancelChangeOrderOptionsToShow.Add(deleteSelectionItemsText);

            var selectedOption = await DisplayActionSheet(
                string.Format(GetTranslation("SelectionsWereCreatedFromThisChangeOrder"), _currentProjectHelper.ProjectChangeOrderSingularName),
                cancelChangeOrderOptionsToShow.ToArray());

            // Choosing Cancel leaves the page open and changes nothing. Keeping the selections
            // with their choices pops without a service call.
            if (selectedOption == GetTranslation("Cancel"))
                return;

            if (selectedOption == keepSelectionsWithChoices)
            {
                await NavigationHelper.PopAsync(Navigation, false);
                return;
            }

            LoadCompleted = false;
            IsBusy = true;

            // The two flags are true only for their own option. Clearing choices sends (true,
            // false), and deleting selections sends (false, true).
            var operationResult = await _changeOrdersService.ClearChoiceAndDeleteChangeOrderLineItems(
                _currentProjectHelper.ProjectId,
                _changeOrderDetailsToSave.ChangeOrderOId,
                selectionsToUpdate,
                selectedOption == clearLineItemChoices,
                selectedOption == deleteSelectionItemsText
            );

            await ProcessClearAndChangeOrderLineItemChoicesResponseAsync(operationResult);
        }
        catch (Exception e)
        {
            var validationModel = _validationHelper.GetExceptionErrorMessage(e);
            await DisplayMessage(validationModel.Title, validationModel.Content, GetTranslation("Ok"));
        }
        finally
        {
            LoadCompleted = true;
            IsBusy = false;
        }
    }
    #endregion

    #region Utils
    /// <summary>
    /// Returns true only when the service reports no attached files or comments. The finally block
    /// clears the busy flags before the action sheet is shown. A thrown exception reaches the catch
    /// in CancelSaveAsync.
    /// </summary>
    private async Task<bool> CanDeleteSelectionItems(List<int> selectionIdList)
    {
        bool containsAttachedFilesOrComments;

        try
        {
            LoadCompleted = false;
            IsBusy = true;
            containsAttachedFilesOrComments =
                await _specsAndSelectionsService.CheckIfSelectionsContainAttachedFilesOrComments(_currentProjectHelper.ProjectId, selectionIdList);
        }
        finally
        {
            LoadCompleted = true;
            IsBusy = false;
        }

        return !containsAttachedFilesOrComments;
    }

    /// <summary>
    /// On success the page pops. On a validation error the default message is shown and the user
    /// stays on the page.
    /// </summary>
    private async Task ProcessClearAndChangeOrderLineItemChoicesResponseAsync(OperationResult operationResult)
    {
        if (!operationResult.ValidationError)
        {
            await NavigationHelper.PopAsync(Navigation, false);
        }
        else
        {
            var validationModel = _validationHelper.GetDefaultErrorMessage();
            await DisplayMessage(validationModel.Title, validationModel.Content, GetTranslation("Ok"));
        }
    }
    #endregion
}
