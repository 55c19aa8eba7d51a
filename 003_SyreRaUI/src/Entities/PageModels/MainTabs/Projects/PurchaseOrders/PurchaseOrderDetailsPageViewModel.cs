/*
 * Shows the details of one purchase order and lets the user void or accept it. A navigating page
 * hands in the order id through TransferredData. The Load command then fetches the order through
 * IPurchaseOrderService and keeps the result in _purchaseOrderDetails. SetUIElementsAsync copies
 * that data into bindable properties, the acceptance block and a grouped list of line items, files
 * and photos. The navigation commands and the status-change flow read the same
 * _purchaseOrderDetails, so they expect a load to have completed first. Setting LastRefreshTime to
 * DateTime.MinValue makes the next load fetch again, and several paths use it after status
 * changes, new ids or messages from other pages.
 */
#region

using System.Windows.Input;
using AutoMapper;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.DataTransfer.Shared;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Enums.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Enums.Shared;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces.Shared;
using SyreRa.UI.Entities.PageModels.Base;
using Microsoft.Maui.Controls;
using MvvmHelpers;

#endregion

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders;

/// <summary>
/// INavigatingViewModel is implemented explicitly for ReceiveData and IsBusy, so those two members
/// are reached only through that interface.
/// </summary>
public class PurchaseOrderDetailsPageViewModel : NavigatingViewModel, IPurchaseOrderDetailsPageViewModel, INavigatingViewModel
{
    #region Fields and Constructor

    private readonly IPurchaseOrderService _purchaseOrderService;
    /// <summary>
    /// This id is set only by TransferredData. It is the key for the details fetch, for status
    /// updates, for the conversation thread and for the history association.
    /// </summary>
    private int _purchaseOrderId;
    private string _purchaseOrderTitle;
    private PurchaseOrderListItemDisplayModel _purchaseOrderBasicInfoDisplay;
    private readonly IMapper _mapper;
    private readonly ICurrentProjectHelper _currentProjectHelper;
    private string _inclusions;
    private string _scopeOfWork;
    private string _exclusions;
    private string _userCurrencySymbol;
    /// <summary>
    /// This holds the last successful details response. It stays null until a load succeeds, and
    /// every navigation and status method dereferences it.
    /// </summary>
    private PurchaseOrderDetails _purchaseOrderDetails;
    private readonly IFileDownloadService _fileDownloadService;
    private readonly IShareFileService _shareFileService;

    // Terms & Notes
    private string _termsAndConditions;
    private string _internalNotes;

    // Comments
    private Comment _latestComment;
    private bool _isLatestCommentVisible;
    private string _viewCommentsText;

    // Acceptance
    private DefaultTwoRowDisplayModel _acceptanceDisplayModel;
    private bool _isAcceptanceDisplayVisible;

    // Bills
    private decimal _billedAmount;
    private decimal _unBilledAmount;
    private bool _isPurchaseOrderBillsEmpty;

    // Void
    private bool _canUserChangePurchaseOrderStatus;
    private readonly IValidationHelper _validationHelper;

    // Payments & Credits
    private decimal _paidAmount;
    private decimal _unPaidAmount;
    private bool _isPurchaseOrderPaymentsEmpty;
    private bool _isPaymentsOrCreditSectionVisible;
    private string _paymentsOrCreditUsedSectionHeaderText;
    private string _paidOrCreditUsedLabelText;
    private string _unPaidOrBalanceRemainingLabelText;

    // Accept
    private string _acceptaceSignatureUrl;
    private bool _canUserAcceptPurchaseOrder;

    // Notifications
    private bool _areNotificationRecipientsVisible;
    private string _viewNotificationsLabelText;
    private bool _hasNotificationRecipients;

    /// <summary>
    /// Stores the services and wires each ICommand to a private async method. Navigation, dialogs,
    /// analytics and user data go to the base class.
    /// </summary>
    public PurchaseOrderDetailsPageViewModel(IValidationHelper validationHelper, IFileDownloadService fileDownloadService, IShareFileService shareFileService,
        ICurrentProjectHelper currentProjectHelper, IMapper mapper,
        IPurchaseOrderService purchaseOrderService, IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper) :
        base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _currentProjectHelper = currentProjectHelper;
        _purchaseOrderService = purchaseOrderService;
        _fileDownloadService = fileDownloadService;
        _shareFileService = shareFileService;
        _validationHelper = validationHelper;

        _mapper = mapper;

        // Load passes the standard refresh interval, so revisiting the page refetches only when
        // the data is older than that. Retry passes one second, so it refetches almost every time.
        Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds), null);

        Retry = BaseCommand.FromTask(async () => await LoadDataAsync(1), null);

        // The collection is created once and kept for the model's life. Rebuilds clear it and add
        // to it instead of replacing it, so existing bindings stay attached.
        PurchaseOrderDetailDisplayList = new ObservableRangeCollection<Grouping<string, PurchaseOrderDetailListItemDisplayModel>>();

        NavigateToViewAddEditPurchaseOrderLineItem = BaseCommand.FromTask<PurchaseOrderDetailListItemDisplayModel>(async (x) => await NavigateToViewAddEditPurchaseOrderLineItemAsync(x));

        HandleMediaAttachmentSelected = BaseCommand.FromTask<PurchaseOrderDetailListItemDisplayModel>(async x => await HandleMediaAttachmentSelectedAsync(x));

        // The parameter is a tuple of the tapped index and the attachment list. It goes straight
        // to the shared attachment handler along with the download and share services.
        HandleCommentAttachmentSelected = BaseCommand.FromTask<(int index, List<FileAttachment> attachmentList)>(async (c) => await HandleFileAttachmentInteractionAsync(c, _fileDownloadService, _shareFileService));

        NavigateToConversationThread = BaseCommand.FromTask(async () => await NavigateToConversationThreadAsync());

        NavigateToPurchaseOrderHistory = BaseCommand.FromTask(async () => await NavigateToPurchaseOrderHistoryAsync());

        NavigateToPurchaseOrderBills = BaseCommand.FromTask(async () => await NavigateToPurchaseOrderBillsAsync());

        // Void and Accept share one flow and differ only in the target status. That status picks
        // the confirm texts and the service call argument.
        VoidPurchaseOrder = BaseCommand.FromTask(async () => await UpdatePurchaseOrderStatusAsync(PurchaseOrderStatusType.Void));

        NavigateToPurchaseOrderPayments = BaseCommand.FromTask(async () => await NavigateToPurchaseOrderPaymentsAsync());

        AcceptPurchaseOrder = BaseCommand.FromTask(async () => await UpdatePurchaseOrderStatusAsync(PurchaseOrderStatusType.Accepted));

        NavigateToNotificationRecipients = BaseCommand.FromTask(async () => await NavigateToNotificationRecipientsAsync());
    }

    /// <summary>
    /// Sets the Data to be Transfer for this Model.
    /// </summary>
    public override object TransferredData
    {
        // The property can only be written. A value that is not an int is ignored. Passing the id
        // already shown keeps the cached data: handing in 42 twice loads only once. A new id
        // clears the title and marks the data stale so the next Load fetches it.
        set
        {
            if (value is not int purchaseOrderId)
                return;

            if (_purchaseOrderId == purchaseOrderId)
                return;

            // Clearing the title first keeps the previous order's name from showing while the new
            // order loads.
            PurchaseOrderTitle = string.Empty;
            _purchaseOrderId = purchaseOrderId;
            LastRefreshTime = DateTime.MinValue;
        }
    }

    #endregion

    #region Public Properties

    public string UserCurrencySymbol
    {
        get => _userCurrencySymbol;
        set => SetProperty(ref _userCurrencySymbol, value);
    }

    public string PurchaseOrderTitle
    {
        get => _purchaseOrderTitle;
        set => SetProperty(ref _purchaseOrderTitle, value);
    }

    public string ScopeOfWork
    {
        get => _scopeOfWork;
        set => SetProperty(ref _scopeOfWork, value);
    }

    public string Inclusions
    {
        get => _inclusions;
        set => SetProperty(ref _inclusions, value);
    }

    public string Exclusions
    {
        get => _exclusions;
        set => SetProperty(ref _exclusions, value);
    }

    public string TermsAndConditions
    {
        get => _termsAndConditions;
        set => SetProperty(ref _termsAndConditions, value);
    }

    public string InternalNotes
    {
        get => _internalNotes;
        set => SetProperty(ref _internalNotes, value);
    }

    public PurchaseOrderListItemDisplayModel PurchaseOrderBasicInfoDisplay
    {
        get => _purchaseOrderBasicInfoDisplay;
        set => SetProperty(ref _purchaseOrderBasicInfoDisplay, value);
    }

    public ObservableRangeCollection<Grouping<string, PurchaseOrderDetailListItemDisplayModel>> PurchaseOrderDetailDisplayList { get; }

    public ICommand NavigateToViewAddEditPurchaseOrderLineItem { get; }

    public ICommand HandleMediaAttachmentSelected { get; }

    public Comment LatestComment
    {
        get => _latestComment;
        set => SetProperty(ref _latestComment, value);
    }

    /// <summary>
    /// This is read from UserInfo on each access. Both acceptance dates are formatted with it.
    /// </summary>
    public DateFormat UserDateFormat => UserInfo.DateFormat;

    public ICommand HandleCommentAttachmentSelected { get; }

    public bool IsLatestCommentVisible
    {
        get => _isLatestCommentVisible;
        set => SetProperty(ref _isLatestCommentVisible, value);
    }

    public string ViewCommentsText
    {
        get => _viewCommentsText;
        set => SetProperty(ref _viewCommentsText, value);
    }

    public DefaultTwoRowDisplayModel AcceptanceDisplay
    {
        get => _acceptanceDisplayModel;
        set => SetProperty(ref _acceptanceDisplayModel, value);
    }

    public bool IsAcceptanceDisplayVisible
    {
        get => _isAcceptanceDisplayVisible;
        set => SetProperty(ref _isAcceptanceDisplayVisible, value);
    }

    public ICommand NavigateToPurchaseOrderHistory { get; }

    public decimal BilledAmount
    {
        get => _billedAmount;
        set => SetProperty(ref _billedAmount, value);
    }

    public bool IsPurchaseOrderBillsEmpty
    {
        get => _isPurchaseOrderBillsEmpty;
        set => SetProperty(ref _isPurchaseOrderBillsEmpty, value);
    }

    public decimal UnBilledAmount
    {
        get => _unBilledAmount;
        set => SetProperty(ref _unBilledAmount, value);
    }

    public ICommand NavigateToPurchaseOrderBills { get; }

    public bool CanUserVoidPurchaseOrder
    {
        get => _canUserChangePurchaseOrderStatus;
        set => SetProperty(ref _canUserChangePurchaseOrderStatus, value);
    }

    public bool CanUserAcceptPurchaseOrder
    {
        get => _canUserAcceptPurchaseOrder;
        set => SetProperty(ref _canUserAcceptPurchaseOrder, value);
    }

    public ICommand VoidPurchaseOrder { get; }

    public bool IsPaymentsOrCreditSectionVisible
    {
        get => _isPaymentsOrCreditSectionVisible;
        set => SetProperty(ref _isPaymentsOrCreditSectionVisible, value);
    }

    public decimal PaidOrCreditUsedAmount
    {
        get => _paidAmount;
        set => SetProperty(ref _paidAmount, value);
    }

    public decimal UnPaidOrRemainingCreditBalanceAmount
    {
        get => _unPaidAmount;
        set => SetProperty(ref _unPaidAmount, value);
    }

    public bool IsPurchaseOrderPaymentsOrCreditsEmpty
    {
        get => _isPurchaseOrderPaymentsEmpty;
        set => SetProperty(ref _isPurchaseOrderPaymentsEmpty, value);
    }

    public ICommand NavigateToPurchaseOrderPayments { get; }

    public string PaymentsOrCreditUsedSectionHeaderText
    {
        get => _paymentsOrCreditUsedSectionHeaderText;
        set => SetProperty(ref _paymentsOrCreditUsedSectionHeaderText, value);
    }

    public string PaidOrCreditUsedLabelText
    {
        get => _paidOrCreditUsedLabelText;
        set => SetProperty(ref _paidOrCreditUsedLabelText, value);
    }

    public string UnPaidOrBalanceRemainingLabelText
    {
        get => _unPaidOrBalanceRemainingLabelText;
        set => SetProperty(ref _unPaidOrBalanceRemainingLabelText, value);
    }

    public string AcceptaceSignatureUrl
    {
        get => _acceptaceSignatureUrl;
        set => SetProperty(ref _acceptaceSignatureUrl, value);
    }

    public ICommand AcceptPurchaseOrder { get; }

    public bool AreNotificationRecipientsVisible
    {
        get => _areNotificationRecipientsVisible;
        set => SetProperty(ref _areNotificationRecipientsVisible, value);
    }

    public string ViewNotificationsLabelText
    {
        get => _viewNotificationsLabelText;
        set => SetProperty(ref _viewNotificationsLabelText, value);
    }

    public bool HasNotificationRecipients
    {
        get => _hasNotificationRecipients;
        set => SetProperty(ref _hasNotificationRecipients, value);
    }

    public ICommand NavigateToNotificationRecipients { get; }
    public ICommand NavigateToConversationThread { get; }

    #endregion

    #region Private Methods

    /// <summary>
    /// Wraps the internal load with the busy and completion flags. The chat-display message and the
    /// title update run even when the internal load skipped the fetch or failed. In that case the
    /// title comes from any earlier details, or is empty if there are none.
    /// </summary>
    private async Task LoadDataAsync(int secondsToRefresh)
    {
        LoadCompleted = false;
        IsBusy = true;
        await LoadDataInternalAsync(secondsToRefresh);
        // Other listeners subscribe to this message name to update the chat display for this page.
        MessagingCenter.Instance.Send(this, "UpdatePurchaseOrderDetailsPageChatDisplay");
        PurchaseOrderTitle = _purchaseOrderDetails?.DisplayName ?? string.Empty;
        LoadCompleted = true;

        IsBusy = false;
    }

    private async Task LoadDataInternalAsync(int secondsToRefresh)
    {
        // When the last refresh is newer than the given interval, nothing is fetched and the
        // current properties stay as they are.
        if (!NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)))
            return;

        try
        {
            var purchaseOrderDetailsResponse =
                await _purchaseOrderService.GetPurchaseOrderDetailsAsync(_purchaseOrderId);

            // A user without rights to view financials is sent back: the overview page receives
            // true and the stack pops to it.
            if (!purchaseOrderDetailsResponse.CanUserViewFinancials)
            {
                NavigationHelper.SendDataToModel<IPurchaseOrderDetailsPageViewModel, IProjectOverviewPageViewModel>(true);

                await NavigationHelper.PopToAsync<IProjectOverviewPageViewModel>(Navigation);
            }

            _purchaseOrderDetails = purchaseOrderDetailsResponse.PurchaseOrderDetails;

            // Sorting here, once per load, gives the line items DisplayOrder order and puts the
            // newest attachments first. The list builders and the attachment index lookup all see
            // this order.
            _purchaseOrderDetails.PurchaseOrderLineItemsList = _purchaseOrderDetails.PurchaseOrderLineItemsList.OrderBy(x => x.DisplayOrder).ToList();

            _purchaseOrderDetails.FileAttachmentList =
                _purchaseOrderDetails.FileAttachmentList.OrderByDescending(x => x.UploadDate).ToList();

            // The edit and notification flags come from the response envelope and are not stored.
            // They are only passed on to the UI setup.
            await SetUIElementsAsync(purchaseOrderDetailsResponse.CanUserEditFinancials,
                purchaseOrderDetailsResponse.IsPONotificationsEnabled);

            ShowErrorScreen = false;

            // The refresh stamp is set only after a full success. After an exception it is
            // unchanged, so the next Load or Retry fetches again.
            LastRefreshTime = DateTime.UtcNow;
        }
        catch (Exception e)
        {
            // Exceptions from the fetch or from UI setup go to the base error handling instead of
            // propagating out of the command.
            ErrorHappened(e);
        }

        await Task.CompletedTask;
    }

    /// <summary>
    /// Clearing the model's data empties the bound texts and amounts and the grouped list through
    /// ResetUIAsync.
    /// </summary>
    protected override Task ClearModelData() => ResetUIAsync();

    private async Task ResetUIAsync()
    {
        // All these text properties are set to string.Empty in one chained assignment, which runs
        // from right to left.
        PurchaseOrderTitle = PaidOrCreditUsedLabelText = UnPaidOrBalanceRemainingLabelText = PaymentsOrCreditUsedSectionHeaderText =
            UserCurrencySymbol = Inclusions = Exclusions = ScopeOfWork = TermsAndConditions =
                InternalNotes = ViewCommentsText = string.Empty;

        CanUserAcceptPurchaseOrder = false;
        IsPurchaseOrderBillsEmpty = false;
        IsAcceptanceDisplayVisible = false;
        IsLatestCommentVisible = false;
        BilledAmount = UnBilledAmount = PaidOrCreditUsedAmount = UnPaidOrRemainingCreditBalanceAmount = default(decimal);

        PurchaseOrderDetailDisplayList.Clear();

        await Task.CompletedTask;
    }

    /// <summary>
    /// Copies the loaded details into bindable state. The order matters in two places.
    /// UserCurrencySymbol must be set before the line items are built, because each line item is
    /// formatted with it. IsAcceptanceDisplayVisible must be set before BuildAcceptanceDisplay,
    /// which returns early when it is false.
    /// </summary>
    private async Task SetUIElementsAsync(bool canUserEditFinancials, bool isPoNotificationsEnabled)
    {
        UserCurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol;

        // AutoMapper turns the full details into a basic info object, and that is converted with
        // the same display helper the order list uses, so the header looks like a list row.
        PurchaseOrderBasicInfoDisplay = _mapper.Map<PurchaseOrderDetails, PurchaseOrderBasicInfo>(_purchaseOrderDetails).GetPurchaseOrderListItemDisplayModel();

        Inclusions = _purchaseOrderDetails.Inclusions;

        Exclusions = _purchaseOrderDetails.Exclusions;

        ScopeOfWork = _purchaseOrderDetails.ScopeOfWork;

        InternalNotes = _purchaseOrderDetails.Notes;

        TermsAndConditions = _purchaseOrderDetails.TermsConditions;

        LatestComment = _purchaseOrderDetails.LatestComment;

        // With a CommentCount of 3 the label becomes the translated text followed by " (3)".
        ViewCommentsText = $"{GetTranslation("ViewAddCommentsLabelText")} ({_purchaseOrderDetails.CommentCount})";

        // The latest comment shows only when the count is above zero. LatestComment is assigned
        // either way.
        IsLatestCommentVisible = _purchaseOrderDetails.CommentCount > 0;

        // The acceptance block shows for a declined order, or for an accepted one that has not
        // been voided. An order that was accepted and then voided hides it.
        IsAcceptanceDisplayVisible = _purchaseOrderDetails.PurchaseOrderStatusType == PurchaseOrderStatusType.Declined ||
                                     (_purchaseOrderDetails.IsAccepted && _purchaseOrderDetails.PurchaseOrderStatusType != PurchaseOrderStatusType.Void);

        BilledAmount = _purchaseOrderDetails.BilledAmount;

        UnBilledAmount = _purchaseOrderDetails.UnBilledAmount;

        IsPurchaseOrderBillsEmpty = _purchaseOrderDetails.PurchaseOrderBillList.IsEmpty();

        // Voiding needs the edit-financials flag and a status that is neither Void nor Declined.
        CanUserVoidPurchaseOrder = canUserEditFinancials &&
                                   _purchaseOrderDetails.PurchaseOrderStatusType != PurchaseOrderStatusType.Void &&
                                   _purchaseOrderDetails.PurchaseOrderStatusType != PurchaseOrderStatusType.Declined;

        // Accepting does not check the edit flag. It needs a status other than Void or Declined
        // and an order that is not yet accepted.
        CanUserAcceptPurchaseOrder = _purchaseOrderDetails.PurchaseOrderStatusType != PurchaseOrderStatusType.Void && !_purchaseOrderDetails.IsAccepted &&
                                     _purchaseOrderDetails.PurchaseOrderStatusType != PurchaseOrderStatusType.Declined;

        IsPaymentsOrCreditSectionVisible = _purchaseOrderDetails.ShouldShowPaymentsOrCreditsSection;

        // IsCredit switches the section header and both amount labels between the credit wording
        // and the payment wording. The amounts themselves come from fields that serve both cases.
        PaymentsOrCreditUsedSectionHeaderText = _purchaseOrderDetails.IsCredit ? GetTranslation("Credit_Used", true) : GetTranslation("Payments", true);

        PaidOrCreditUsedLabelText = _purchaseOrderDetails.IsCredit ? GetTranslation("Credit_Used") : GetTranslation("Paid");

        UnPaidOrBalanceRemainingLabelText = _purchaseOrderDetails.IsCredit ? GetTranslation("Balance_Remaining") : GetTranslation("Unpaid");

        IsPurchaseOrderPaymentsOrCreditsEmpty = _purchaseOrderDetails.PurchaseOrderPaymentList.IsEmpty();

        PaidOrCreditUsedAmount = _purchaseOrderDetails.PaidAmountOrCreditUsed;

        UnPaidOrRemainingCreditBalanceAmount = _purchaseOrderDetails.UnPaidAmountOrRemainingBalance;

        AcceptaceSignatureUrl = _purchaseOrderDetails.AcceptSignatureFileUri;

        AreNotificationRecipientsVisible = isPoNotificationsEnabled;

        // The label is written only when notifications are enabled. Otherwise it keeps whatever
        // value it had.
        if (isPoNotificationsEnabled)
            ViewNotificationsLabelText = $"{GetTranslation("View_Notifications")} ({_purchaseOrderDetails.NotificationRecipients.Count})";

        // This is computed whether notifications are enabled or not. The recipients command also
        // returns early when the list is empty.
        HasNotificationRecipients = _purchaseOrderDetails.NotificationRecipients.Any();

        BuildAcceptanceDisplay();

        // The grouped list is rebuilt last, after UserCurrencySymbol has been set above.
        await BuildPurchaseOrderDetailDisplayListAsync();

        await Task.CompletedTask;
    }

    /// <summary>
    /// Does nothing when the block is hidden. A declined order shows the issued-to name with the
    /// declined wording and the declined date. Otherwise the accepting user's type chooses the
    /// layout.
    /// </summary>
    private void BuildAcceptanceDisplay()
    {
        if (!IsAcceptanceDisplayVisible)
            return;

        if (_purchaseOrderDetails.PurchaseOrderStatusType == PurchaseOrderStatusType.Declined)
        {
            AcceptanceDisplay = new DefaultTwoRowDisplayModel
            {
                PrimaryText = $"{_purchaseOrderDetails.IssuedTo} {GetTranslation("Declined")}",
                ChevronText = _purchaseOrderDetails.DeclinedDate.ToString(UserDateFormat, true)
            };
        }
        else
        {
            // A contractor who accepted is shown by name, with an "on behalf of" line for the
            // issued-to party. A trade partner who accepted is shown by the issued-to name. Any
            // other user type keeps the current AcceptanceDisplay, which may still hold a value
            // from an earlier load.
            AcceptanceDisplay = _purchaseOrderDetails.AcceptedByUserType switch
            {
                UserType.Contractor => new DefaultTwoRowDisplayModel
                {
                    PrimaryText = $"{_purchaseOrderDetails.AcceptedByFirstName} {_purchaseOrderDetails.AcceptedByLastName}",
                    SecondaryText = $"{GetTranslation("OnBehalfOf", false, true)} {_purchaseOrderDetails.IssuedTo}",
                    ChevronText = _purchaseOrderDetails.ApprovedDate.ToString(UserDateFormat, true)
                },
                UserType.TradePartner => new DefaultTwoRowDisplayModel
                {
                    PrimaryText = _purchaseOrderDetails.IssuedTo,
                    ChevronText = _purchaseOrderDetails.ApprovedDate.ToString(UserDateFormat, true)
                },
                _ => AcceptanceDisplay
            };
        }
    }

    /// <summary>
    /// The list always gets exactly three groups in a fixed order: line items, files, photos. The
    /// file and photo builders add a placeholder row when they have nothing, so no group is empty.
    /// </summary>
    private async Task BuildPurchaseOrderDetailDisplayListAsync()
    {
        PurchaseOrderDetailDisplayList.Clear();

        PurchaseOrderDetailDisplayList.Add(new Grouping<string, PurchaseOrderDetailListItemDisplayModel>(GetTranslation("LineItems", true),
            GetPurchaseOrderLineItemsDisplayList()));

        PurchaseOrderDetailDisplayList.Add(new Grouping<string, PurchaseOrderDetailListItemDisplayModel>(GetTranslation("Files", true),
            GetPurchaseOrderFileItemsDisplayList()));

        PurchaseOrderDetailDisplayList.Add(new Grouping<string, PurchaseOrderDetailListItemDisplayModel>(GetTranslation("Photos", true),
            GetPurchaseOrderPhotoItemsDisplayList()));

        await Task.CompletedTask;
    }

    /// <summary>
    /// Each line item is converted with the current currency symbol, and one total row is appended.
    /// Five line items give six rows. The total shows the order's Total field and is not summed
    /// from the rows.
    /// </summary>
    private List<PurchaseOrderDetailListItemDisplayModel> GetPurchaseOrderLineItemsDisplayList()
    {
        var purchaseOrderDetailListItemDisplayList = new List<PurchaseOrderDetailListItemDisplayModel>(
            _purchaseOrderDetails.PurchaseOrderLineItemsList.Select(x => x.GetPurchaseOrderDetailListItemDisplayModel(UserCurrencySymbol)))
        {
            // Collection-initializer entries are added after the constructor copies the mapped
            // items, so the total row always comes last.
            new()
            {
                PrimaryText = GetTranslation("Total"),
                PurchaseOrderDetailListItemType = PurchaseOrderDetailListItemType.LineItemTotal,
                ItemType = PurchaseOrderDetailListItemType.LineItemTotal.ToString(),
                Amount = _purchaseOrderDetails.Total
            }
        };

        return purchaseOrderDetailListItemDisplayList;
    }

    /// <summary>
    /// Files are the attachments not marked as photos, in the newest-first order set during load.
    /// With none, a single placeholder row of type NoAttachedFileOrPhoto carries the "no files"
    /// text.
    /// </summary>
    private List<PurchaseOrderDetailListItemDisplayModel> GetPurchaseOrderFileItemsDisplayList()
    {
        var purchaseOrderDetailListItemDisplayList = new List<PurchaseOrderDetailListItemDisplayModel>();

        var files = _purchaseOrderDetails.FileAttachmentList.Where(file => !file.IsPhoto).ToList();

        if (files.Any())
        {
            purchaseOrderDetailListItemDisplayList.AddRange(files.Select(file =>
                file.GetPurchaseOrderDetailListItemDisplayModel(PurchaseOrderDetailListItemType.File)));
        }
        else
        {
            purchaseOrderDetailListItemDisplayList.Add(new PurchaseOrderDetailListItemDisplayModel
            {
                ItemType = GetTranslation("Files"),
                PurchaseOrderDetailListItemType = PurchaseOrderDetailListItemType.NoAttachedFileOrPhoto,
                PrimaryText = GetTranslation("NoFilesAttachedLabel")
            });
        }

        return purchaseOrderDetailListItemDisplayList;
    }

    /// <summary>
    /// Mirrors the file builder for attachments marked as photos. It uses its own group label and
    /// placeholder text.
    /// </summary>
    private List<PurchaseOrderDetailListItemDisplayModel> GetPurchaseOrderPhotoItemsDisplayList()
    {
        var purchaseOrderDetailListItemDisplayList = new List<PurchaseOrderDetailListItemDisplayModel>();

        var photos = _purchaseOrderDetails.FileAttachmentList.Where(file => file.IsPhoto).ToList();

        if (photos.Any())
        {
            // Photos are converted with the File item type, the same type used for non-photo
            // files.
            purchaseOrderDetailListItemDisplayList.AddRange(photos.Select(file => file.GetPurchaseOrderDetailListItemDisplayModel(PurchaseOrderDetailListItemType.File)));
        }
        else
        {
            purchaseOrderDetailListItemDisplayList.Add(new PurchaseOrderDetailListItemDisplayModel
            {
                ItemType = GetTranslation("Photos"),
                PurchaseOrderDetailListItemType = PurchaseOrderDetailListItemType.NoAttachedFileOrPhoto,
                PrimaryText = GetTranslation("NoPhotosAttachedLabel")
            });
        }

        return purchaseOrderDetailListItemDisplayList;
    }

    /// <summary>
    /// Conversion callback for the generic one-row list page. A response that is not a List of
    /// AssignableUser gives an empty list, not an exception.
    /// </summary>
    private List<SelectableUserDisplayModel> GetSelectableUserDisplayModel(object response)
    {
        var selectableUserDisplayList = new List<SelectableUserDisplayModel>();

        if (response is List<AssignableUser> usersResponse)
            selectableUserDisplayList = usersResponse.Select(user => user.GetSelectableUserDisplayModel()).ToList();

        return selectableUserDisplayList;
    }

    /// <summary>
    /// Returns without navigating when there are no recipients. The service callback ignores its
    /// argument and makes no request. It returns the recipients already loaded, sorted by first
    /// name and then by last name.
    /// </summary>
    private async Task NavigateToNotificationRecipientsAsync()
    {
        if (!_purchaseOrderDetails.NotificationRecipients.Any())
            return;

        var dataTransfer = new DefaultOneRowDisplayListPageDataTransfer
        {
            PageTitle = GetTranslation("Notifications"),
            ServiceCallMethod = async (_) => await Task.FromResult(_purchaseOrderDetails.NotificationRecipients.OrderBy(x => x.FirstName).ThenBy(x => x.LastName).ToList()),
            DisplayModelConversionMethod = GetSelectableUserDisplayModel,
            PageType = DefaultOneRowListPageType.PurchaseOrderNotificationRecipients
        };

        await NavigationHelper.NavigateAsync<IDefaultOneRowDisplayListPageViewModel>(Navigation, dataTransfer);
    }

    /// <summary>
    /// Hands the loaded payment list to the payments page. The page title depends on IsCredit in
    /// the same way as the section labels.
    /// </summary>
    private async Task NavigateToPurchaseOrderPaymentsAsync()
    {
        var dataTransfer = new PurchaseOrderPaymentsAndCreditsDataTransfer
        {
            PaymentOrCreditList = _purchaseOrderDetails.PurchaseOrderPaymentList,
            PageTitle = _purchaseOrderDetails.IsCredit ? GetTranslation("View_Credit_Used") : GetTranslation("View_Payments")
        };

        await NavigationHelper.NavigateAsync<IPurchaseOrderPaymentsAndCreditsPageViewModel>(Navigation, dataTransfer);
    }

    private async Task NavigateToPurchaseOrderBillsAsync()
    {
        // The bills page receives the loaded bill list itself as its transferred data, not a
        // wrapper object.
        await NavigationHelper.NavigateAsync<IPurchaseOrderBillsPageViewModel>(Navigation, _purchaseOrderDetails.PurchaseOrderBillList);
    }

    /// <summary>
    /// Finds the loaded line item whose PurchaseOrderLineId matches the tapped row's ItemId. It
    /// always opens the line item page in view mode and tells it whether this is a variance order.
    /// When no item matches, the transferred line item is null.
    /// </summary>
    private async Task NavigateToViewAddEditPurchaseOrderLineItemAsync(PurchaseOrderDetailListItemDisplayModel selectedLineItem)
    {
        var lineItemDataToTransfer =
            _purchaseOrderDetails.PurchaseOrderLineItemsList.FirstOrDefault(x => x.PurchaseOrderLineId == selectedLineItem.ItemId);

        var transferDataToSend = new ViewAddEditPurchaseOrderLineItemDataTransfer
        {
            PurchaseOrderLineItem = lineItemDataToTransfer,
            IsVariancePO = _purchaseOrderDetails.IsVariance,
            LineItemState = PurchaseOrderLineItemState.ViewLineItem
        };

        await NavigationHelper.NavigateAsync<IViewAddEditPurchaseOrderLineItemPageViewModel>(Navigation, transferDataToSend);
    }

    private async Task HandleMediaAttachmentSelectedAsync(PurchaseOrderDetailListItemDisplayModel selectedMediaItem)
    {
        if (selectedMediaItem is null)
            return;

        // Attachments are matched by UserFileOId against the tapped row's ItemId. An id with no
        // match takes the null case below.
        var fileAttachment =
            _purchaseOrderDetails.FileAttachmentList.FirstOrDefault(c => c.UserFileOId == selectedMediaItem.ItemId);

        // Any id not found in the attachment list is ignored. Panorama photos open the 360 viewer.
        // Everything else opens the viewer over the attachments of no special type.
        switch (fileAttachment)
        {
            case null:

                break;

            case
            {
                IsPhoto: true,
                SpecialFileType: SpecialFileType.Panorama
            }:

                await NavigateTo360ViewerAsync(_currentProjectHelper.ProjectId, fileAttachment.UserFileOId, fileAttachment.SpecialFileType);

                break;

            default:

                // The index is taken within the list of no special type, not the full list, so
                // panoramas and other special types do not shift it. If the selected file is not
                // of no special type, FindIndex returns -1.
                var fileAttachmentList = _purchaseOrderDetails.FileAttachmentList.Where(i => i.SpecialFileType == SpecialFileType.None).ToList();

                var fileAttachmentIndex = fileAttachmentList.FindIndex(c => c.UserFileOId == selectedMediaItem.ItemId);

                // The filtered list and index go to the same handler used for comment attachments,
                // so both paths open files the same way.
                await HandleFileAttachmentInteractionAsync((fileAttachmentIndex, fileAttachmentList), _fileDownloadService, _shareFileService);

                break;
        }
    }

    /// <summary>
    /// Opens the comment thread as a modal page. The thread is keyed by the order id, and its name
    /// is the current title, which is empty until a load has finished.
    /// </summary>
    private async Task NavigateToConversationThreadAsync()
    {
        var dataTransfer = new ConversationThreadPageDataTransfer
        {
            CType = CommentType.PurchaseOrder,
            ProjectId = _currentProjectHelper.ProjectId,
            ThreadId = _purchaseOrderId,
            ThreadName = PurchaseOrderTitle
        };

        await NavigationHelper.NavigateModalAsync<IConversationThreadPageViewModel>(Navigation, dataTransfer);
    }

    private async Task NavigateToPurchaseOrderHistoryAsync()
    {
        // The history page filters events by the order id and the purchase-order association type.
        // Its title is the order's display name followed by the translated "History".
        var dataTransfer = new EventHistoryDataTransfer
        {
            AssociationId = _purchaseOrderId,
            AssociationType = EventAssociationType.PurchaseOrder,
            PageTitle = $"{_purchaseOrderDetails.DisplayName} {GetTranslation("History")}"
        };

        await NavigationHelper.NavigateAsync<IEventHistoryPageViewModel>(Navigation, dataTransfer);
    }

    /// <summary>
    /// Asks for confirmation before any service call. Declining the prompt returns from inside the
    /// try, so the finally block still sets LoadCompleted to true and IsBusy to false.
    /// </summary>
    private async Task UpdatePurchaseOrderStatusAsync(PurchaseOrderStatusType purchaseOrderStatus)
    {
        try
        {
            var confirmMessageTitle = GetAlertTitleTextToShowWhenUpdatingPurchaseOrderStatus(purchaseOrderStatus);

            var confirmMessageBody = GetAlertBodyTextToShowWhenUpdatingPurchaseOrderStatus(purchaseOrderStatus);

            var confirmButtonText = purchaseOrderStatus == PurchaseOrderStatusType.Void
                ? GetTranslation("VoidPurchaseOrder")
                : GetTranslation("Accept");

            if (!await ConfirmAsync(confirmMessageTitle, confirmMessageBody, confirmButtonText, GetTranslation("Cancel")))
                return;

            IsBusy = true;
            LoadCompleted = false;

            // The update sends the UpdatedDate from the last loaded details along with the target
            // status.
            var operationalResult = await _purchaseOrderService.UpdatePurchaseOrderStatusAsync(_purchaseOrderId, purchaseOrderStatus, _purchaseOrderDetails.UpdatedDate);

            // When the user lost view-financials rights, the data is marked stale, both the order
            // list and the overview are told to refresh, and the stack pops to the overview.
            if (operationalResult.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.UserLostViewFinancialsPermissions))
            {
                LastRefreshTime = DateTime.MinValue;

                NavigationHelper.SendDataToModel<IPurchaseOrderDetailsPageViewModel, IPurchaseOrdersPageViewModel>(true);

                NavigationHelper.SendDataToModel<IPurchaseOrderDetailsPageViewModel, IProjectOverviewPageViewModel>(true);

                await NavigationHelper.PopToAsync<IProjectOverviewPageViewModel>(Navigation);
            }
            else if (operationalResult.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.PurchaseOrderOutdatedRefreshPage))
            {
                // When the order changed elsewhere, the data is marked stale, only the order list
                // is told to refresh, and the stack pops to that list.
                LastRefreshTime = DateTime.MinValue;

                NavigationHelper.SendDataToModel<IPurchaseOrderDetailsPageViewModel, IPurchaseOrdersPageViewModel>(true);

                await NavigationHelper.PopToAsync<IPurchaseOrdersPageViewModel>(Navigation);
            }
            else if (!(operationalResult.OperationResult.ValidationError && !operationalResult.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.PurchaseOrderAlreadyVoided) &&
                       !operationalResult.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.PurchaseOrderAlreadyDeclined) &&
                       !operationalResult.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.PurchaseOrderAlreadyAccepted) &&
                       !operationalResult.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.UserLostEditFinancialsPermissions)) ||
                     operationalResult.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.PurchaseOrderOutDatedRedirectToPODetails))
            {
                // The condition works out to: there is no validation error, or the list contains
                // any of already voided, already declined, already accepted, lost edit permission,
                // or the redirect-to-details code. For example, an error carrying only
                // PurchaseOrderAlreadyVoided reloads the page without a message.
                await RefreshPurchaseOrderDetailsPage();
            }
            else
            {
                // Any other validation error shows the message for the first code in the list.
                var validationModel = _validationHelper.GetPurchaseOrderErrorMessage(operationalResult.OperationResult.ValidationErrorList.FirstOrDefault());

                await DisplayMessage(validationModel.Title, validationModel.Content);
            }
        }
        catch (Exception e)
        {
            // An exception in the flow is shown to the user with a message built from it, then
            // logged. It is not rethrown.
            var validationModel = _validationHelper.GetExceptionErrorMessage(e);

            await DisplayMessage(validationModel.Title, validationModel.Content);

            LogException(e);
        }
        finally
        {
            // The finally block runs on success, failure and cancel, so the busy and completion
            // flags are always restored.
            LoadCompleted = true;
            IsBusy = false;
        }
    }

    /// <summary>
    /// Tells the order list to refresh and reloads this page with a one-second interval, so the
    /// fetch almost always runs.
    /// </summary>
    private async Task RefreshPurchaseOrderDetailsPage()
    {
        NavigationHelper.SendDataToModel<IPurchaseOrderDetailsPageViewModel, IPurchaseOrdersPageViewModel>(true);

        await LoadDataAsync(1);
    }

    private string GetAlertTitleTextToShowWhenUpdatingPurchaseOrderStatus(PurchaseOrderStatusType statusToUpdate)
    {
        // Statuses other than Void and Accepted get an empty title.
        var alertTitleToDisplay = statusToUpdate switch
        {
            PurchaseOrderStatusType.Void => GetTranslation("VoidPurchaseOrder"),
            PurchaseOrderStatusType.Accepted => GetTranslation("AcceptPurchaseOrder"),
            _ => string.Empty
        };

        return alertTitleToDisplay;
    }

    private string GetAlertBodyTextToShowWhenUpdatingPurchaseOrderStatus(PurchaseOrderStatusType statusToUpdate)
    {
        // A void adds a second paragraph about the emailed notice when
        // SendEmailToContractorPartner is set. Accepting puts IssuedTo into the translated body
        // through string.Format.
        var alertBodyToDisplay = statusToUpdate switch
        {
            PurchaseOrderStatusType.Void when _purchaseOrderDetails.SendEmailToContractorPartner => $"{GetTranslation("Void_PO_MessageBody")}\n\n{GetTranslation("TradePartner_PoVoid_Email_MessageBody")}",
            PurchaseOrderStatusType.Void => $"{GetTranslation("Void_PO_MessageBody")}",
            PurchaseOrderStatusType.Accepted => string.Format(GetTranslation("Accept_PO_MessageBody"), _purchaseOrderDetails.IssuedTo),
            _ => string.Empty
        };

        return alertBodyToDisplay;
    }

    #endregion

    #region IModel implementation

    /// <summary>
    /// Only a true bool sent by the message base model or the order list model marks the data
    /// stale. Other senders, false values and other payload types are ignored.
    /// </summary>
    void INavigatingViewModel.ReceiveData<T>(object dataToReceive)
    {
        if ((typeof(T) == typeof(IMessageBaseViewModel) || typeof(T) == typeof(IPurchaseOrdersPageViewModel)) && dataToReceive is bool shouldRefresh && shouldRefresh)
            LastRefreshTime = DateTime.MinValue;
    }

    /// <summary>
    /// Public way for other code to force the next Load to fetch fresh data.
    /// </summary>
    public void SetMinLastRefreshTime()
    {
        LastRefreshTime = DateTime.MinValue;
    }

    /// <summary>
    /// The interface member reads and writes the base class's IsBusy, so both views of the flag
    /// stay in step.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    #endregion
}
