/*
 * Drives a page for creating a new purchase order or editing an existing one. A single
 * PurchaseOrderDetails record in _purchaseOrderDetails holds the order: the bound property setters
 * write into it, child pages feed it through ReceiveData, and save, release and delete send it to
 * IPurchaseOrderService. TransferredData stores the navigation input, then the Load command runs
 * LoadDataInternalAsync, which fetches or creates the record and copies it into the bound
 * properties and display lists. Each navigation command sets BlockExecutingAppearingCommand first,
 * so the next load pass skips the reset and fetch and only redraws the UI from the record the
 * child page changed. Saving and releasing share one validate-then-update path that picks the next
 * page from the returned error codes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using MvvmHelpers;
using SyreRa.Components.DisplayModels;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Enums.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.ContractorListServices;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Shared;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.UI.Entities.DataTransfer.MainTabs.DeadEnds;
using SyreRa.UI.Entities.DataTransfer.Shared;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;
using SyreRa.UI.Entities.DisplayModels.Projects.PurchaseOrders;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.PurchaseOrders;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.PurchaseOrders;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders;

/// <summary>
/// Implements INavigatingViewModel alongside the NavigatingViewModel base; that interface's IsBusy
/// is mapped explicitly near the end of the class so it reads and writes the base IsBusy.
/// </summary>
public class AddEditPurchaseOrderPageViewModel : NavigatingViewModel, IAddEditPurchaseOrderPageViewModel, INavigatingViewModel
{
    #region Private Fields
    private string _pageTitle;
    private string _purchaseOrderTitle;
    private string _scopeOfWork;
    private string _inclusions;
    private string _exclusions;
    private string _termsAndConditions;
    private string _internalNotes;
    private int _purchaseOrderId;
    private string _userCurrencySymbol;
    /// <summary>
    /// Navigation input for the current visit. It decides add versus edit, and it supplies the
    /// order id, the number, the default terms and the permission flags. Load also writes the
    /// fetched default signature setting back into it.
    /// </summary>
    private AddEditPurchaseOrderDataTransfer _purchaseOrderDataTransfer;
    private readonly IPurchaseOrderService _purchaseOrderService;
    /// <summary>
    /// The working copy of the order. Many property setters write into it, so it must exist before
    /// any of them runs; the constructor creates one for that reason. LoadDataInternalAsync later
    /// replaces it with the fetched or freshly built record.
    /// </summary>
    private PurchaseOrderDetails _purchaseOrderDetails;
    private readonly ICurrentProjectHelper _currentProjectHelper;
    private readonly IContractorListServiceRepository _contractorListServiceRepository;
    private AssignableUser _tradePartner;
    private bool _isTradePartnerAssigned;
    private bool _shouldUpdateSendByEmail;
    private bool _shouldUpdateSignatureToAccept;
    private bool _isTradePartnerWithEmailEnabled;
    private long _purchaseOrderNumber;
    /// <summary>
    /// True while a fresh load pass runs, and false after it. SetIssuedToUIElementsAsync reads it
    /// to choose between the stored email and signature flags and flags derived from the chosen
    /// partner.
    /// </summary>
    private bool _isFirstLoad;
    private bool _isPurchaseOrderPrefixFeatureEnabled;
    private string _purchaseOrderPrefix;
    private bool _isIssuedToEnabled;
    private bool _isVariancePO;
    private bool _isVariancePoEmpty;
    private bool _isDeleteDraftButtonVisible;
    private bool _isPONotificationsEnabled;
    /// <summary>
    /// Holds the associated order chosen for a variance PO. TypeId carries the associated order id
    /// and Description its name.
    /// </summary>
    private SelectableItemDisplayModel _purchaseOrderVarianceDisplayModel;
    private readonly IFileDownloadService _fileDownloadService;
    private readonly IShareFileService _shareFileService;
    private readonly IValidationHelper _validationHelper;
    private readonly ICustomAlertHelper _customAlertHelper;
    /// <summary>
    /// Backing field for IsReleaseButtonVisible.
    /// </summary>
    private bool _canUserReleasePurchaseOrder;
    private ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel> _photosDisplayList;
    private ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel> _lineItemsDisplayList;
    private ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel> _filesDisplayList;
    private ObservableRangeCollection<SelectableUserDisplayModel> _notificationRecipients;
    #endregion

    #region Public Fields/Properties

    public AssignableUser TradePartner
    {
        get => _tradePartner;
        set => SetProperty(ref _tradePartner, value);
    }

    public bool IsTradePartnerWithEmailEnabled
    {
        get => _isTradePartnerWithEmailEnabled;
        set => SetProperty(ref _isTradePartnerWithEmailEnabled, value);
    }

    public bool IsTradePartnerAssigned
    {
        get => _isTradePartnerAssigned;
        set => SetProperty(ref _isTradePartnerAssigned, value);
    }

    public bool ShouldUpdateSendByEmail
    {
        get => _shouldUpdateSendByEmail;
        set
        {
            SetProperty(ref _shouldUpdateSendByEmail, value);
            // Writes through to the record so the saved value matches the toggle.
            // UpdatePurchaseOrderAsync still forces it to false when no trade partner is assigned.
            _purchaseOrderDetails.SendEmailToContractorPartner = _shouldUpdateSendByEmail;
        }
    }

    public bool ShouldUpdateSignatureToAccept
    {
        get => _shouldUpdateSignatureToAccept;
        set
        {
            SetProperty(ref _shouldUpdateSignatureToAccept, value);
            // Written through like the email flag. It is also forced to false on save when no
            // partner is assigned.
            _purchaseOrderDetails.RequireSignatureToAccept = _shouldUpdateSignatureToAccept;
        }
    }

    public bool IsVariancePO
    {
        get => _isVariancePO;
        set
        {
            SetProperty(ref _isVariancePO, value);
            // Keeps the record's variance flag in step with the UI. Switching the flag off also
            // clears the associated order, so a non-variance order never keeps a stale link in its
            // record.
            _purchaseOrderDetails.IsVariance = _isVariancePO;
            if (!_isVariancePO)
                ResetAssociatedPurchaseOrder();
        }
    }

    public bool IsVariancePoEmpty
    {
        get => _isVariancePoEmpty;
        set => SetProperty(ref _isVariancePoEmpty, value);
    }
    public bool IsDeleteDraftButtonVisible
    {
        get => _isDeleteDraftButtonVisible;
        set => SetProperty(ref _isDeleteDraftButtonVisible, value);
    }
    public bool IsReleaseButtonVisible
    {
        get => _canUserReleasePurchaseOrder;
        set => SetProperty(ref _canUserReleasePurchaseOrder, value);
    }

    /// <summary>
    /// This setter and the text setters below follow one pattern: update the bound field, then copy
    /// the same value into _purchaseOrderDetails. The record therefore stays ready for validation
    /// and saving without a separate gather step.
    /// </summary>
    public string PurchaseOrderTitle
    {
        get => _purchaseOrderTitle;
        set
        {
            SetProperty(ref _purchaseOrderTitle, value);
            _purchaseOrderDetails.Title = _purchaseOrderTitle;
        }
    }

    public string ScopeOfWork
    {
        get => _scopeOfWork;
        set 
        {
            SetProperty(ref _scopeOfWork, value);
            _purchaseOrderDetails.ScopeOfWork = _scopeOfWork;
        }
    }

    public string Inclusions
    {
        get => _inclusions;
        set 
        {
            SetProperty(ref _inclusions, value);
            _purchaseOrderDetails.Inclusions = _inclusions;
        }
    }

    public string Exclusions
    {
        get => _exclusions;
        set 
        {
            SetProperty(ref _exclusions, value);
            _purchaseOrderDetails.Exclusions = _exclusions;
        }
    }

    public string TermsAndConditions
    {
        get => _termsAndConditions;
        set 
        {
            SetProperty(ref _termsAndConditions, value);
            // Stored in the record under TermsConditions. SetUIElementsAsync fills this property
            // with the default terms when the record's value is blank.
            _purchaseOrderDetails.TermsConditions = _termsAndConditions;
        }
    }

    public string InternalNotes
    {
        get => _internalNotes;
        set 
        {
            SetProperty(ref _internalNotes, value);
            _purchaseOrderDetails.Notes = _internalNotes;
        }
    }

    public string PageTitle
    {
        get => _pageTitle;
        set => SetProperty(ref _pageTitle, value);
    }

    /// <summary>
    /// Accepts only AddEditPurchaseOrderDataTransfer and silently ignores any other type. It stores
    /// the transfer, pushes the number and the prefix feature flag into bound properties, and
    /// clears BlockExecutingAppearingCommand so the next load treats this as a fresh entry.
    /// </summary>
    public override object TransferredData
    {
        set
        {
            if (value is not AddEditPurchaseOrderDataTransfer dataTransfer)
                return;

            _purchaseOrderDataTransfer = dataTransfer;
            // The PurchaseOrderNumber setter also writes this number into the current record. For
            // an existing order, the record is replaced later by the fetched one.
            PurchaseOrderNumber = _purchaseOrderDataTransfer.PurchaseOrderNumber;
            IsPurchaseOrderPrefixFeatureEnabled = _purchaseOrderDataTransfer.IsPurchaseOrderPrefixFeatureEnabled;
            BlockExecutingAppearingCommand = false;
            if(_purchaseOrderDataTransfer.IsFromAddNewPurchaseOrder)
                IsReleaseButtonVisible = _purchaseOrderDataTransfer.CanUserEditFinancials;
        }
    }

    public ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel> PhotosDisplayList
    {
        get => _photosDisplayList;
        set => SetProperty(ref _photosDisplayList, value);
    }

    public ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel> LineItemsDisplayList
    {
        get => _lineItemsDisplayList;
        set => SetProperty(ref _lineItemsDisplayList, value);
    }

    public ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel> FilesDisplayList
    {
        get => _filesDisplayList;
        set => SetProperty(ref _filesDisplayList, value);
    }

    public SelectableItemDisplayModel PurchaseOrderVarianceDisplayModel
    {
        get => _purchaseOrderVarianceDisplayModel;
        set => SetProperty(ref _purchaseOrderVarianceDisplayModel, value);
    }

    public string UserCurrencySymbol
    {
        get => _userCurrencySymbol;
        set => SetProperty(ref _userCurrencySymbol, value);
    }

    public ICommand NavigateToViewAddEditPurchaseOrderLineItem { get; }

    public ICommand NavigateToAddPurchaseOrderLineItem { get; }

    public ICommand NavigateToMediaUploaderPage { get; }
    public ICommand DeleteDraftPurchaseOrder { get; }

    /// <summary>
    /// Writes the number into the record too. Validation checks the record's Number for zero but
    /// counts the digits of this property for the length limit.
    /// </summary>
    public long PurchaseOrderNumber
    {
        get => _purchaseOrderNumber;
        set
        {
            SetProperty(ref _purchaseOrderNumber, value);
            _purchaseOrderDetails.Number = value;
        }
    }

    public ICommand HandleMediaAttachmentSelected { get; }

    public ICommand NavigateToAssigneeFilterPage { get; }

    public ICommand RemoveMedia { get; }

    public bool IsPurchaseOrderPrefixFeatureEnabled
    {
        get => _isPurchaseOrderPrefixFeatureEnabled;
        set => SetProperty(ref _isPurchaseOrderPrefixFeatureEnabled, value);
    }

    public string PurchaseOrderPrefix
    {
        get => _purchaseOrderPrefix;
        set
        {
            SetProperty(ref _purchaseOrderPrefix, value);
            // The prefix is copied into the record. Release validation adds its length to the
            // number's digit count.
            _purchaseOrderDetails.Prefix = value;
        }
    }

    public bool IsIssuedToEnabled
    {
        get => _isIssuedToEnabled;
        set => SetProperty(ref _isIssuedToEnabled, value);
    }

    public ObservableRangeCollection<SelectableUserDisplayModel> NotificationRecipients
    {
        get => _notificationRecipients;
        set => SetProperty(ref _notificationRecipients, value);
    }

    public ICommand NavigateToSelectableNotificationsPage { get; }

    public bool IsPONotificationsEnabled
    {
        get => _isPONotificationsEnabled;
        set => SetProperty(ref _isPONotificationsEnabled, value);
    }
    #endregion

    #region Commands
    public ICommand NavigateToAssociatePurchaseOrderPage { get; }
    public ICommand SaveDraft { get; }

    public ICommand ReleasePurchaseOrder { get; }
    #endregion

    #region Constructor

    public AddEditPurchaseOrderPageViewModel(IValidationHelper validationHelper, IContractorListServiceRepository contractorListServiceRepository, IPurchaseOrderService purchaseOrderService, ICurrentProjectHelper currentProjectHelper, IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, IFileDownloadService fileDownloadService, IShareFileService shareFileService, ICustomAlertHelper customAlertHelper, INavigationHelper navigationHelper) 
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _contractorListServiceRepository = contractorListServiceRepository;
        _currentProjectHelper = currentProjectHelper;
        _purchaseOrderService = purchaseOrderService;
        // Created before any setter can run. TransferredData sets PurchaseOrderNumber, and that
        // setter dereferences this record.
        _purchaseOrderDetails = new PurchaseOrderDetails();
        _fileDownloadService = fileDownloadService;
        _shareFileService = shareFileService;
        _customAlertHelper = customAlertHelper;
        PurchaseOrderVarianceDisplayModel = new SelectableItemDisplayModel();

        Load = BaseCommand.FromTask(LoadDataAsync);
        Retry = BaseCommand.FromTask(RetryLoadDataAsync);

        PhotosDisplayList = [];
        LineItemsDisplayList = [];
        FilesDisplayList = [];
        NotificationRecipients = [];

        NavigateToViewAddEditPurchaseOrderLineItem = BaseCommand.FromTask<Guid>(NavigateToViewAddEditPurchaseOrderLineItemAsync);
        NavigateToAddPurchaseOrderLineItem = BaseCommand.FromTask(NavigateToAddPurchaseOrderLineItemAsync);
        NavigateToAssigneeFilterPage = BaseCommand.FromTask<int>(NavigateToAssigneeFilterPageAsync);
        RemoveMedia = BaseCommand.FromTask<PurchaseOrderDetailListItemDisplayModel>(RemoveMediaAsync);
        NavigateToMediaUploaderPage = BaseCommand.FromTask<string>(NavigateToMediaUploaderPageAsync);
        HandleMediaAttachmentSelected = BaseCommand.FromTask<PurchaseOrderDetailListItemDisplayModel>(HandleMediaAttachmentSelectedAsync);
        NavigateToAssociatePurchaseOrderPage = BaseCommand.FromTask<int>(NavigateToAssociatePurchaseOrderPageAsync);
        // Save draft and release share UpdatePurchaseOrderAsync. The flag true selects the relaxed
        // draft validation and Draft status; false, used on the release line below, selects full
        // validation and Active status.
        SaveDraft = BaseCommand.FromTask(() => UpdatePurchaseOrderAsync(true));
        _validationHelper = validationHelper;
        DeleteDraftPurchaseOrder = BaseCommand.FromTask(DeleteDraftPurchaseOrderAsync);
        ReleasePurchaseOrder = BaseCommand.FromTask(() => UpdatePurchaseOrderAsync(false));
        NavigateToSelectableNotificationsPage = BaseCommand.FromTask(NavigateToNotificationRecipientsPageAsync);
    }
    #endregion

    #region Protected Methods

    protected override Task ClearModelData()
    {
        // Clearing the model is the same as a UI reset, which also blanks the matching record
        // fields through the property setters.
        return ResetUIAsync();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Wraps the real load in busy and completion flags, then sets the title from the add or edit
    /// mode. LoadDataInternalAsync catches its own exceptions, so an error there is handled inside
    /// it rather than thrown here.
    /// </summary>
    private async Task LoadDataAsync()
    {
        IsBusy = true;
        LoadCompleted = false;
        await LoadDataInternalAsync();
        PageTitle = _purchaseOrderDataTransfer.IsFromAddNewPurchaseOrder 
            ? GetTranslation("CreatePurchaseOrder") 
            : GetTranslation("EditPurchaseOrder");
        IsBusy = false;
        LoadCompleted = true;
    }

    private async Task RetryLoadDataAsync()
    {
        // Retry must redo the full path: reset for a new order or fetch for an existing one.
        // Clearing the block flag ensures that, even if a navigation command had set it before the
        // failure.
        BlockExecutingAppearingCommand = false;
        _isFirstLoad = true;
        await LoadDataAsync();
    }

    /// <summary>
    /// Runs in two modes. On a fresh entry (block flag false), it builds the record from the
    /// service or from the transfer data. On a return from a child page (block flag true), it keeps
    /// the in-memory record. Either way it then redraws the properties, the partner section, the
    /// variance section and the three lists.
    /// </summary>
    private async Task LoadDataInternalAsync()
    {
        try
        {
            // Clears values left on this instance from an earlier visit before a new order is
            // started.
            if (_purchaseOrderDataTransfer.IsFromAddNewPurchaseOrder && !BlockExecutingAppearingCommand)
                await ResetUIAsync();


            if (!BlockExecutingAppearingCommand)
            {
                _isFirstLoad = true;
                _purchaseOrderId = _purchaseOrderDataTransfer.PurchaseOrderId;
                // Fetches only for an edit whose id is not the -1 sentinel. Everything else falls
                // through to building a new, unsaved record.
                if (!_purchaseOrderDataTransfer.IsFromAddNewPurchaseOrder && _purchaseOrderId != -1)
                {
                    var response = await _purchaseOrderService.GetPurchaseOrderDetailsAsync(_purchaseOrderDataTransfer.PurchaseOrderId);
                    IsReleaseButtonVisible = response.CanUserEditFinancials;
                    _purchaseOrderDetails = response.PurchaseOrderDetails;
                    IsDeleteDraftButtonVisible = _purchaseOrderDetails.CanBeDeleted;
                    IsIssuedToEnabled = _purchaseOrderDetails.CanEditIssuedTo;
                    if (_purchaseOrderDetails.PurchaseOrderLineItemsList != null)
                    {
                        // Gives every loaded line item a fresh POLineTempId. Line item navigation
                        // and ReceiveData match items by this id, so each item needs one,
                        // including items that came from the server. The list is also ordered by
                        // DisplayOrder.
                        _purchaseOrderDetails.PurchaseOrderLineItemsList = _purchaseOrderDetails.PurchaseOrderLineItemsList.Select(c =>
                        {
                            c.POLineTempId = Guid.NewGuid();
                            return c;
                        }).OrderBy(x => x.DisplayOrder).ToList();
                    }
                    // Attachments are kept newest first by UploadDate. This line assumes the
                    // fetched FileAttachmentList is not null.
                    _purchaseOrderDetails.FileAttachmentList = _purchaseOrderDetails.FileAttachmentList.OrderByDescending(x => x.UploadDate).ToList();
                    // Stores the company default in the transfer data. SetIssuedToUIElementsAsync
                    // reads it from there when it derives the signature toggle.
                    _purchaseOrderDataTransfer.DefaultRequireSignatureToAcceptSetting = response.DefaultRequireSignatureToAcceptSetting;
                    IsPONotificationsEnabled = response.IsPONotificationsEnabled;
                }
                else
                {
                    // A new record carries PurchaseOrderId -1, the same sentinel tested above. Its
                    // Number comes from the transfer.
                    _purchaseOrderDetails = new PurchaseOrderDetails
                    {
                        PurchaseOrderId = -1,
                        Number = _purchaseOrderDataTransfer.PurchaseOrderNumber,
                    };
                    IsReleaseButtonVisible = _purchaseOrderDataTransfer.CanUserEditFinancials;
                    IsIssuedToEnabled = true;
                    IsDeleteDraftButtonVisible = false;
                    IsPONotificationsEnabled = _purchaseOrderDataTransfer.IsPONotificationsEnabled;
                }

                // Drops any partner from an earlier visit so SetIssuedToUIElementsAsync does not
                // skip its lookup because of a stale match.
                TradePartner = new AssignableUser();
                PhotosDisplayList = [];
                FilesDisplayList = [];
            }

            // Everything from here runs on both fresh and returning passes. Changes made by child
            // pages through ReceiveData appear only through these rebuild steps.
            BlockExecutingAppearingCommand = false;
            await SetUIElementsAsync();
            await SetIssuedToUIElementsAsync();
            await SetVariancePoUIElementsAsync();

            await BuildPurchaseOrderDetailDisplayListAsync();

            // Later passes, for example after a new partner is picked, derive the email and
            // signature toggles from that partner instead of reusing the stored values.
            _isFirstLoad = false;
            ShowErrorScreen = false;
            LastRefreshTime = DateTime.UtcNow;
        }
        catch (Exception e)
        {
            ErrorHappened(e);
        }
    }

    /// <summary>
    /// Sets the bound properties back to new-order defaults. Sending by email defaults to on and
    /// requiring a signature to off. Because the text and toggle setters write through, the current
    /// record's matching fields are blanked as well. TermsAndConditions is not reset here, because
    /// SetUIElementsAsync refills it on load.
    /// </summary>
    private async Task ResetUIAsync()
    {
        _purchaseOrderId = 9999;
        PurchaseOrderTitle = string.Empty;
        ScopeOfWork = string.Empty;
        Inclusions = string.Empty;
        Exclusions = string.Empty;
        // Chained assignment: PurchaseOrderPrefix is set first, then InternalNotes receives the
        // same empty string. Both setters write into the record.
        InternalNotes = PurchaseOrderPrefix = string.Empty;
        IsTradePartnerAssigned = false;
        IsTradePartnerWithEmailEnabled = false;
        ShouldUpdateSendByEmail = true;
        ShouldUpdateSignatureToAccept = false;
        IsVariancePO = false;
        IsVariancePoEmpty = true;
        PurchaseOrderVarianceDisplayModel = new SelectableItemDisplayModel();
        TradePartner = null;
        PhotosDisplayList = [];
        FilesDisplayList = [];
        IsReleaseButtonVisible = IsDeleteDraftButtonVisible = IsIssuedToEnabled = false;
        LineItemsDisplayList = [];
        NotificationRecipients = [];
        await Task.CompletedTask;
    }

    /// <summary>
    /// Reuses a generic multi-select page by passing it callbacks: one to fetch users, one to map
    /// them to rows with selection marks, one to search, and one to write the final choice back
    /// through UpdateNotificationRecipients. Current recipients are preselected by UserOId.
    /// </summary>
    private async Task NavigateToNotificationRecipientsPageAsync()
    {
        BlockExecutingAppearingCommand = true;
        var dataTransfer = new DefaultOneRowMultiSelectableItemsListPageDataTransfer
        {
            SelectedItems = _purchaseOrderDetails.NotificationRecipients.Select(x => x.UserOId).ToList(),
            ServiceCallMethod = async secondsToRefresh =>
                await GetAssignableUsersForNotifications(secondsToRefresh),
            DisplayModelConversionMethod = GetSelectableUserDisplayModel,
            SearchMethod = GetSearchedResults,
            IsSearchEnabled = true,
            PageTitle = GetTranslation("SelectPeopleToBeNotified"),
            GetUpdatedSelectedItemsMethod = UpdateNotificationRecipients
        };

        await NavigationHelper.NavigateAsync<IDefaultOneRowMultiSelectableItemsListPageViewModel>(Navigation, dataTransfer);
    }

    private async Task NavigateToAddPurchaseOrderLineItemAsync()
    {
        BlockExecutingAppearingCommand = true;

        // A new item starts with quantity 1 and goes after the existing items. For example, with
        // three items DisplayOrder is 4; with an empty list it is 1.
        var transferDataToSend = new ViewAddEditPurchaseOrderLineItemDataTransfer
        {
            PurchaseOrderLineItem = new PurchaseOrderLineItem
            {
                Quantity = 1M,
                DisplayOrder = _purchaseOrderDetails.PurchaseOrderLineItemsList.IsEmpty() ? 1 : _purchaseOrderDetails.PurchaseOrderLineItemsList.Count + 1,
            },
            IsVariancePO = _purchaseOrderDetails.IsVariance,
            LineItemState = PurchaseOrderLineItemState.AddLineItem,
        };

        await NavigationHelper.NavigateAsync<IViewAddEditPurchaseOrderLineItemPageViewModel>(Navigation, transferDataToSend, true);
    }

    private async Task NavigateToViewAddEditPurchaseOrderLineItemAsync(Guid selectedLineItemGuid)
    {
        BlockExecutingAppearingCommand = true;

        // Looks up the tapped row by its temporary id. FirstOrDefault yields null when nothing
        // matches, and that null is passed on unchanged.
        var lineItemDataToTransfer = _purchaseOrderDetails.PurchaseOrderLineItemsList.FirstOrDefault(x => x.POLineTempId == selectedLineItemGuid);
        var transferDataToSend = new ViewAddEditPurchaseOrderLineItemDataTransfer
        {
            PurchaseOrderLineItem = lineItemDataToTransfer,
            IsVariancePO = _purchaseOrderDetails.IsVariance,
            LineItemState = PurchaseOrderLineItemState.EditLineItem,
        };

        await NavigationHelper.NavigateAsync<IViewAddEditPurchaseOrderLineItemPageViewModel>(Navigation, transferDataToSend, true);
    }

    private async Task HandleMediaAttachmentSelectedAsync(PurchaseOrderDetailListItemDisplayModel selectedMediaItem)
    {
        if (selectedMediaItem is null)
            return;

        // Display rows carry the attachment's UserFileOId as ItemId. A tap that matches no
        // attachment does nothing.
        var fileAttachment = _purchaseOrderDetails.FileAttachmentList.FirstOrDefault(c => c.UserFileOId == selectedMediaItem.ItemId);
        if (fileAttachment is null)
            return;

        BlockExecutingAppearingCommand = true;
        // Panorama photos open in the 360 viewer instead of the regular file viewer.
        if (fileAttachment is { IsPhoto: true, SpecialFileType: SpecialFileType.Panorama })
        {
            await NavigateTo360ViewerAsync(_currentProjectHelper.ProjectId, fileAttachment.UserFileOId, fileAttachment.SpecialFileType);
            return;
        }

        // The viewer receives only attachments with no special type, plus the tapped file's index
        // within that filtered list. FindIndex returns -1 when the tapped file is not in it, for
        // example a special file that is not a panorama photo.
        var fileAttachmentList = _purchaseOrderDetails.FileAttachmentList
            .Where(i => i.SpecialFileType == SpecialFileType.None)
            .ToList();
        var fileAttachmentIndex = fileAttachmentList.FindIndex(c => c.UserFileOId == selectedMediaItem.ItemId);
        await HandleFileAttachmentInteractionAsync((fileAttachmentIndex, fileAttachmentList), _fileDownloadService, _shareFileService);
    }

    /// <summary>
    /// Performs a soft delete. The matching attachment is flagged IsDeleted and stays in the
    /// record, so the flag reaches the service on save, while the rebuilt display list filters it
    /// out. An item that is not in the displayed list is ignored.
    /// </summary>
    private async Task RemoveMediaAsync(PurchaseOrderDetailListItemDisplayModel file)
    {
        if (file.IsPhoto)
        {
            if (PhotosDisplayList.All(c => c.MediaItemGuid != file.MediaItemGuid))
                return;

            var updatePhotoAttachment = _purchaseOrderDetails.FileAttachmentList.FirstOrDefault(c => c.FileAttachmentGuid == file.MediaItemGuid);
            if (updatePhotoAttachment is not null)
                updatePhotoAttachment.IsDeleted = true;

            PhotosDisplayList.Clear();
            // The list is replaced with a new collection rather than edited in place, so the
            // property setter raises a change for bindings.
            PhotosDisplayList = new ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel>(GetPurchaseOrderPhotoItemsDisplayList());
        }
        else
        {
            if (FilesDisplayList.All(c => c.MediaItemGuid != file.MediaItemGuid))
                return;

            var updateFileAttachment = _purchaseOrderDetails.FileAttachmentList.FirstOrDefault(c => c.FileAttachmentGuid == file.MediaItemGuid);
            if (updateFileAttachment is not null)
                updateFileAttachment.IsDeleted = true;

            FilesDisplayList.Clear();
            FilesDisplayList = new ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel>(GetPurchaseOrderFileItemsDisplayList());
        }
        await Task.CompletedTask;
    }

    /// <summary>
    /// The command parameter must be a MediaType member name, since Enum.Parse throws for any other
    /// string. Uploaded files are appended to the record by the callback and appear in the lists on
    /// the next load pass.
    /// </summary>
    private async Task NavigateToMediaUploaderPageAsync(string mediaType)
    {
        BlockExecutingAppearingCommand = true;

        var transferDataToSend = new MediaUploaderDataTransfer
        {
            SelectedMediaType = (MediaType)Enum.Parse(typeof(MediaType), mediaType),
            SelectedFileAssociationType = MediaAssociationType.PurchaseOrder,
            ProjectId = _currentProjectHelper.ProjectId,
            FilesUploadSuccessfullCallback = async (List<FileAttachment> uploadedMediaFiles) =>
            {
                _purchaseOrderDetails.FileAttachmentList.AddRange(uploadedMediaFiles);
                await Task.CompletedTask;
            }
        };

        await NavigationHelper.NavigateAsync<IMediaUploaderPageViewModel>(Navigation, transferDataToSend);
    }

    /// <summary>
    /// Sends 0 to the filter page as -1. For example, 0 becomes -1, while 42 stays 42. The chosen
    /// partner comes back through ReceiveData and sets ContractorPartnerId.
    /// </summary>
    private async Task NavigateToAssigneeFilterPageAsync(int assigneeId)
    {
        BlockExecutingAppearingCommand = true;

        var transferDataToSend = new PurchaseOrdersFilterDataTransfer
        {
            Assignee = new SelectableItemDisplayModel
            {
                TypeId = assigneeId == 0 ? -1 : assigneeId,
            },
            IsFromAddEditPurchaseOrderPage = true,
        };

        await NavigationHelper.NavigateAsync<IPurchaseOrdersAssigneeFilterPageViewModel>(Navigation, transferDataToSend);
    }

    private async Task NavigateToAssociatePurchaseOrderPageAsync(int selectedVarianceId)
    {
        BlockExecutingAppearingCommand = true;
        // Applies the same 0 to -1 conversion as the assignee filter. The chosen order comes back
        // through ReceiveData as a SelectableItemDisplayModel.
        if (selectedVarianceId == 0)
            selectedVarianceId = -1;
        await NavigationHelper.NavigateAsync<IPurchaseOrderVarianceFilterPageViewModel>(Navigation, selectedVarianceId);
    }

    /// <summary>
    /// Validates first and returns quietly on failure, because validation shows its own message. It
    /// then completes the record, sends it, and branches on the result codes. A lost-permission
    /// code is checked first and wins over any other code returned with it.
    /// </summary>
    private async Task UpdatePurchaseOrderAsync(bool isDraftMode)
    {
        var isValidationSuccess = await ValidatePurchaseOrderAsync(isDraftMode);
        if (!isValidationSuccess)
            return;

        _purchaseOrderDetails.ProjectOId = _currentProjectHelper.ProjectId;
        _purchaseOrderDetails.PurchaseOrderStatusType = isDraftMode ? PurchaseOrderStatusType.Draft : PurchaseOrderStatusType.Active;

        // Without an assigned partner, both partner options are forced off, whatever the toggles
        // show.
        if (!IsTradePartnerAssigned)
        {
            _purchaseOrderDetails.SendEmailToContractorPartner = false;
            _purchaseOrderDetails.RequireSignatureToAccept = false;
        }
        try
        {
            IsBusy = true;

            // Keeps only attachments with a non-empty FileAttachmentGuid, removing the rest from
            // the record itself. Entries flagged IsDeleted are kept and sent with that flag.
            _purchaseOrderDetails.FileAttachmentList = _purchaseOrderDetails.FileAttachmentList.Any() ?
                _purchaseOrderDetails.FileAttachmentList.Where(c => c.FileAttachmentGuid != Guid.Empty).ToList()
                : [];

            // Clears the in-memory file bytes of every remaining attachment before the record is
            // sent.
            if (_purchaseOrderDetails.FileAttachmentList.Any())
                _purchaseOrderDetails.FileAttachmentList.ForEach(c => c.DataArray = null);

            var result = await _purchaseOrderService.UpdatePurchaseOrderAsync(_purchaseOrderDetails, true);

            if (result.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.UserLostViewFinancialsPermissions))
            {
                NavigationHelper.SendDataToModel<IAddEditPurchaseOrderPageViewModel, IProjectOverviewPageViewModel>(true);
                await NavigationHelper.PopToAsync<IProjectOverviewPageViewModel>(Navigation, false);
            }
            else if (!result.OperationResult.ValidationError || result.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.PurchaseOrderOutdatedRefreshPage))
            {
                PhotosDisplayList.Clear();
                FilesDisplayList.Clear();
                NavigationHelper.SendDataToModel<IAddEditPurchaseOrderPageViewModel, IPurchaseOrdersPageViewModel>(true);
                await NavigationHelper.PopAsync(Navigation, false);
            }
            else if (result.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.PurchaseOrderOutDatedRedirectToPODetails))
            {
                // Setting MinValue marks this page's data as stale before it is replaced by the
                // details page for the same order id.
                LastRefreshTime = DateTime.MinValue;
                NavigationHelper.SendDataToModel<IAddEditPurchaseOrderPageViewModel, IPurchaseOrdersPageViewModel>(true);
                await NavigationHelper.NavigateAndRemovePreviousAsync<IPurchaseOrderDetailsPageViewModel>(Navigation, _purchaseOrderDetails.PurchaseOrderId);
            }
            else
            {
                NavigationHelper.SendDataToModel<IAddEditPurchaseOrderPageViewModel, IPurchaseOrdersPageViewModel>(true);
                var validationModel = _validationHelper.GetPurchaseOrderErrorMessage(
                    result.OperationResult.ValidationErrorList.ToList(),
                    GetTranslation("The_Following_Errors_Occured")
                );
                await DisplayMessage(validationModel.Title, validationModel.Content);

                // Leaves for the orders list only when the single returned error is the file-save
                // exception. Any other error combination keeps the user on the page after the
                // message.
                if (result.OperationResult.ValidationErrorList.Count == 1 && result.OperationResult.ValidationErrorList.FirstOrDefault() == PresentationConstants.ErrorCodes.ExceptionOccuredSavingFile)
                    await NavigationHelper.PopAsync<IPurchaseOrdersPageViewModel>(Navigation);
            }
        }
        catch (Exception e)
        {
            var validationModel = _validationHelper.GetExceptionErrorMessage(e);
            await DisplayMessage(validationModel.Title, validationModel.Content);
            LogException(e);
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// Asks for confirmation in one of two forms. With attachments present, the user chooses
    /// between deleting them and moving them to the project. Without attachments, a simple confirm
    /// dialog is shown. The delete uses the id from the transfer data, and the result codes choose
    /// where to navigate.
    /// </summary>
    private async Task DeleteDraftPurchaseOrderAsync()
    {
        try
        {
            var moveFilesToProject = false;

            // Counts every entry in the list, including entries already flagged IsDeleted.
            if (_purchaseOrderDetails.FileAttachmentList.Any())
            {
                var confirmationResult = await DisplayActionSheet(GetTranslation("AttachedFileAndPhotos"),
                        new[] { GetTranslation("DeleteAttachedFileAndPhotos"), GetTranslation("MoveFilesAndPhotos") });

                if (confirmationResult == GetTranslation("Cancel"))
                    return;

                // Any answer other than the translated Cancel or Move proceeds with
                // moveFilesToProject false.
                if (confirmationResult == GetTranslation("MoveFilesAndPhotos"))
                {
                    moveFilesToProject = true;
                }
            }
            else
            {
                var confirmationResult = await ConfirmAsync("", GetTranslation("DeletePurchaseOrder"), GetTranslation("Confirm"), GetTranslation("MessageDialog_Cancel_Label"));
                if (!confirmationResult)
                    return;

            }

            var deletePurchaseOrderOperationResult = await _purchaseOrderService.DeletePurchaseOrderAsync(_purchaseOrderDataTransfer.PurchaseOrderId, moveFilesToProject);
            if (!deletePurchaseOrderOperationResult.OperationResult.ValidationErrorList.Any())
            {
                NavigationHelper.SendDataToModel<IAddEditPurchaseOrderPageViewModel, IPurchaseOrdersPageViewModel>(true);
                await NavigationHelper.PopAsync(Navigation, false);
                return;
            }

            // A general exception code is handled like success: the list page is told to refresh
            // and this page is popped.
            if (deletePurchaseOrderOperationResult.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.GeneralExceptionErrorCode))
            {
                NavigationHelper.SendDataToModel<IAddEditPurchaseOrderPageViewModel, IPurchaseOrdersPageViewModel>(true);
                await NavigationHelper.PopAsync(Navigation, false);
                return;
            }

            if (deletePurchaseOrderOperationResult.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.UserLostViewFinancialsPermissions))
            {
                NavigationHelper.SendDataToModel<IAddEditPurchaseOrderPageViewModel, IProjectOverviewPageViewModel>(true);
                await NavigationHelper.PopToAsync<IProjectOverviewPageViewModel>(Navigation, false);
                return;
            }

            // An order that is already released cannot be deleted as a draft, so the user is taken
            // to its details page instead.
            if (deletePurchaseOrderOperationResult.OperationResult.ValidationErrorList.Contains(PresentationConstants.ErrorCodes.PurchaseOrderAlreadyReleased))
            {
                NavigationHelper.SendDataToModel<IAddEditPurchaseOrderPageViewModel, IPurchaseOrdersPageViewModel>(true);
                await NavigationHelper.NavigateAndRemovePreviousAsync<IPurchaseOrderDetailsPageViewModel>(Navigation, _purchaseOrderDataTransfer.PurchaseOrderId);
                return;
            }

            var validationModel = _validationHelper.GetPurchaseOrderErrorMessage(
                deletePurchaseOrderOperationResult.OperationResult.ValidationErrorList.ToList(),
                GetTranslation("The_Following_Errors_Occured"));

            await DisplayMessage(validationModel.Title, validationModel.Content);
        }
        catch (Exception e)
        {
            var validationModel = _validationHelper.GetExceptionErrorMessage(e);
            await DisplayMessage(validationModel.Title, validationModel.Content);
            LogException(e);
        }
    }

    /// <summary>
    /// A draft needs only a title and a nonzero number. A release also needs a partner, a number
    /// and prefix that total at most 15 characters, and complete line items. Collected codes become
    /// one message. Android shows it as a left-aligned custom alert; other platforms show it
    /// through DisplayMessage.
    /// </summary>
    private async Task<bool> ValidatePurchaseOrderAsync(bool validateToSaveDraft)
    {
        //To Remove Focus from Keyboard, as it is not removed in few devices on save
        await Task.Delay(0);

        // Populate list of Ids of Validation Error occured. These Validation errors are
        // either already Translated or they are non-Translatable.
        var validationErrorList = new List<int>();
        if (_purchaseOrderDetails.Title.IsBlank())
            validationErrorList.Add(PresentationConstants.ErrorCodes.PurchaseOrderTitleIsRequired);
        if (_purchaseOrderDetails.Number == 0)
            validationErrorList.Add(PresentationConstants.ErrorCodes.PurchaseOrderNumberIsRequired);
        if (!validateToSaveDraft)
        {
            if (!IsTradePartnerAssigned)
                validationErrorList.Add(PresentationConstants.ErrorCodes.PurchaseOrderPartnerAssigneeRequired);
            // For example, number 1234567 (7 digits) with prefix ABCDEFGH (8) totals 15 and
            // passes, while prefix ABCDEFGHI (9) totals 16 and fails.
            if (PurchaseOrderNumber.ToString().Length + (_purchaseOrderDetails.Prefix?.Length ?? 0) > 15)
                validationErrorList.Add(PresentationConstants.ErrorCodes.PurchaseOrderNumberLengthExceeded);
            var partialValidationErrorList = new List<int>();
            // An order with no line items reports description and account-code errors, plus a
            // variance-code error for a variance PO, as if an empty item existed.
            if (_purchaseOrderDetails.PurchaseOrderLineItemsList.IsEmpty())
            {
                partialValidationErrorList.Add(PresentationConstants.ErrorCodes.PurchaseOrderLineItemDescriptionRequired);
                partialValidationErrorList.Add(PresentationConstants.ErrorCodes.PurchaseOrderLineItemAcctCodeRequired);
                if (IsVariancePO)
                    partialValidationErrorList.Add(PresentationConstants.ErrorCodes.PurchaseOrderLineItemVarianceCodeRequired);
            }
            else
            {
                // Each code is added at most once. The loop stops once all three codes are
                // present; a non-variance PO can collect only two, so the loop scans every item.
                foreach (var lineItem in _purchaseOrderDetails.PurchaseOrderLineItemsList)
                {
                    if (lineItem.Description.IsEmpty() && !partialValidationErrorList.Contains(PresentationConstants.ErrorCodes.PurchaseOrderLineItemDescriptionRequired))
                        partialValidationErrorList.Add(PresentationConstants.ErrorCodes.PurchaseOrderLineItemDescriptionRequired);
                    if (lineItem.CostCodeOId == -1 && !partialValidationErrorList.Contains(PresentationConstants.ErrorCodes.PurchaseOrderLineItemAcctCodeRequired))
                        partialValidationErrorList.Add(PresentationConstants.ErrorCodes.PurchaseOrderLineItemAcctCodeRequired);
                    if (IsVariancePO && lineItem.ContractorVarianceCodeId == -1 && !partialValidationErrorList.Contains(PresentationConstants.ErrorCodes.PurchaseOrderLineItemVarianceCodeRequired))
                        partialValidationErrorList.Add(PresentationConstants.ErrorCodes.PurchaseOrderLineItemVarianceCodeRequired);
                    if (partialValidationErrorList.Count == 3)
                        break;
                }
            }
            validationErrorList.AddRange(partialValidationErrorList);
        }

        if (validationErrorList.Any())
        {
            var operationErrorMsg = validateToSaveDraft
                ? GetTranslation("Save_PO_ValidationMessageBodyPrefix")
                : GetTranslation("Release_PO_ValidationMessageBodyPrefix");
            var validationModel = _validationHelper.GetPurchaseOrderErrorMessage(validationErrorList, operationErrorMsg);

            if (ClientConstants.BuildConfiguration.Platform == BuildPlatforms.Android)
            {
                await _customAlertHelper.DisplayCustomAlertAsync(
                    CustomAlertTextAlignType.Left,
                    validationModel.Title,
                    validationModel.Content,
                    GetTranslation("Ok"));

                return false;
            }

            await DisplayMessage(validationModel.Title, validationModel.Content, GetTranslation("Ok"));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Converts the fetched users into rows for the multi-select page, sorted by DisplayName. A row
    /// is marked selected when its UserOId is in selectedItems. Input that is not a
    /// List&lt;AssignableUser&gt; yields an empty list.
    /// </summary>
    private List<SelectableUserDisplayModel> GetSelectableUserDisplayModel(object response, List<int> selectedItems)
    {
        var notificationRecepients = new List<SelectableUserDisplayModel>();

        if (response is not List<AssignableUser> userList)
            return notificationRecepients;

        userList = userList
            .OrderBy(x => x.DisplayName)
            .ToList();

        notificationRecepients = userList.Select(user => user.GetSelectableUserDisplayModel(
            selectedItems.Contains(user.UserOId),
            GetGroupName(user.CoConUserType))
        ).ToList();

        return notificationRecepients;
    }

    private string GetGroupName(UserType userType)
    {
        // Only team members and trade partners get a group heading; every other user type gets an
        // empty string.
        return userType switch
        {
            UserType.ProjectTeamMember => GetTranslation("TeamMembers"),
            UserType.PartnerUser => GetTranslation("TradePartners"),
            _ => string.Empty,
        };
    }

    /// <summary>
    /// Called by the multi-select page with the chosen ids. It keeps only the received users whose
    /// ids were chosen, sorted by name, stores them on the record, and refills the bound
    /// collection. The explicit OnPropertyChanged follows the in-place Clear and AddRange.
    /// </summary>
    private void UpdateNotificationRecipients(List<int> selectedUserIds, object receivedObject)
    {
        if (receivedObject is not List<AssignableUser> dataReceived)
            return;

        var selectedUsers = dataReceived
            .Where(x => selectedUserIds.Contains(x.UserOId))
            .OrderBy(u => u.DisplayName)
            .ToList();

        _purchaseOrderDetails.NotificationRecipients = selectedUsers;
        NotificationRecipients.Clear();
        NotificationRecipients.AddRange(selectedUsers.Select(x =>
            x.GetSelectableUserDisplayModel(false, "")),
            NotifyCollectionChangedAction.Add);
        OnPropertyChanged(nameof(NotificationRecipients));
    }

    /// <summary>
    /// Matches the search text as a case-insensitive substring of the first or last name, checked
    /// separately. For example, Ann matches Anna, but Ann Smith matches neither field on its own.
    /// Any input other than a List&lt;AssignableUser&gt; throws.
    /// </summary>
    private object GetSearchedResults(object assignableUsers, string searchText)
    {
        searchText = searchText.ToLowerInvariant();
        if (assignableUsers is not List<AssignableUser> userList)
            throw new Exception("GetSearchedResults Needs AssignableUser List Type");

        var notificationRecepients = userList
            .Where(x => x.FirstName.Contains(searchText, StringComparison.InvariantCultureIgnoreCase) ||
                        x.LastName.Contains(searchText, StringComparison.InvariantCultureIgnoreCase))
            .ToList();

        return notificationRecepients;
    }

    /// <summary>
    /// Builds the list of users who can be notified. Trade partner users are kept only if they have
    /// an email, then project contractor users with the Administrator or view-financials role are
    /// added after them. Users found in both lists are not merged.
    /// </summary>
    private async Task<List<AssignableUser>> GetAssignableUsersForNotifications(int secondsToRefresh)
    {
        var partnerUsersForNotifications = await _contractorListServiceRepository
            .GetAssignableTradePartnerUsers(secondsToRefresh, true);
        partnerUsersForNotifications = partnerUsersForNotifications.Where(x => !x.Email.IsEmpty()).ToList();

        var contractorUsersWithViewFinancials = await _contractorListServiceRepository
            .GetAssignableContractorUsersWithRolesForProject(secondsToRefresh, _currentProjectHelper.ProjectId, true,
                [UserRole.Administrator, UserRole.UserWithViewFinancials]);

        var listToReturn = new List<AssignableUser>();
        listToReturn.AddRange(partnerUsersForNotifications);
        listToReturn.AddRange(contractorUsersWithViewFinancials);
        return listToReturn;
    }

    /// <summary>
    /// Copies the record into the bound properties. Each setter writes the same value back into the
    /// record. The recipients list is refilled only when PO notifications are enabled; otherwise it
    /// keeps its current contents.
    /// </summary>
    private async Task SetUIElementsAsync()
    {
        UserCurrencySymbol = _currentProjectHelper.ProjectCurrencySymbol;
        PurchaseOrderTitle = _purchaseOrderDetails.Title;
        ScopeOfWork = _purchaseOrderDetails.ScopeOfWork;
        Inclusions = _purchaseOrderDetails.Inclusions;
        Exclusions = _purchaseOrderDetails.Exclusions;
        // Blank stored terms are replaced by the default terms from the transfer data. Through the
        // setter, the default also becomes the record's value.
        TermsAndConditions = _purchaseOrderDetails.TermsConditions.IsBlank() ?
            _purchaseOrderDataTransfer.DefaultTermsAndConditions :
            _purchaseOrderDetails.TermsConditions;
        InternalNotes = _purchaseOrderDetails.Notes;
        PurchaseOrderPrefix = _purchaseOrderDetails.Prefix;
        if (IsPONotificationsEnabled)
        {
            NotificationRecipients.Clear();
            NotificationRecipients.AddRange(
                _purchaseOrderDetails.NotificationRecipients.Select(x =>
                    x.GetSelectableUserDisplayModel(false, "")),
                NotifyCollectionChangedAction.Add);
            OnPropertyChanged(nameof(NotificationRecipients));
        }
        await Task.CompletedTask;
    }

    /// <summary>
    /// Shows the assigned partner and derives the email and signature toggles. It does nothing when
    /// the current TradePartner already matches the record's partner id, so toggles set by the user
    /// survive returns from unrelated child pages.
    /// </summary>
    private async Task SetIssuedToUIElementsAsync()
    {
        if (TradePartner != null &&
            _purchaseOrderDetails.ContractorPartnerId == TradePartner.AssigneeOId)
            return;

        // Partner id -1 or 0 means no partner: the section is reset to defaults.
        if (_purchaseOrderDetails.ContractorPartnerId == -1 || _purchaseOrderDetails.ContractorPartnerId == 0)
        {
            IsTradePartnerAssigned = false;
            ShouldUpdateSendByEmail = true;
            ShouldUpdateSignatureToAccept = false;
            IsTradePartnerWithEmailEnabled = false;
            return;
        }

        var listOfAssignableUsers = await _contractorListServiceRepository.GetAssignableUsersList(ClientConstants.NeedsToRefreshTimeInSeconds, true);
        TradePartner = listOfAssignableUsers
            .FirstOrDefault(user => user.CoConUserType == UserType.Partner && user.AssigneeOId == _purchaseOrderDetails.ContractorPartnerId);

        // If the id matches no Partner-type user, the method returns with the assigned and email
        // flags unchanged.
        if (TradePartner is null)
            return;

        IsTradePartnerAssigned = true;
        IsTradePartnerWithEmailEnabled = !TradePartner.Email.IsBlank();

        // A new order takes its toggles from the partner. Send by email is on only when the
        // partner has an email, and a signature is required only when there is an email and the
        // default setting is on.
        if (_purchaseOrderDataTransfer.IsFromAddNewPurchaseOrder)
        {
            ShouldUpdateSendByEmail = IsTradePartnerWithEmailEnabled;
            ShouldUpdateSignatureToAccept = IsTradePartnerWithEmailEnabled && _purchaseOrderDataTransfer.DefaultRequireSignatureToAcceptSetting;
        }
        else
        {
            // For an existing order, the first load keeps the saved choices. After a partner
            // change, it derives them as for a new order. For example, a newly picked partner
            // without an email turns both toggles off.
            ShouldUpdateSendByEmail = _isFirstLoad ? _purchaseOrderDetails.SendEmailToContractorPartner : IsTradePartnerWithEmailEnabled;
            ShouldUpdateSignatureToAccept = _isFirstLoad ? _purchaseOrderDetails.RequireSignatureToAccept : IsTradePartnerWithEmailEnabled && _purchaseOrderDataTransfer.DefaultRequireSignatureToAcceptSetting;
        }
        await Task.CompletedTask;
    }

    private async Task SetVariancePoUIElementsAsync()
    {
        // The IsVariancePO setter writes the same flag back and, when it is false, clears the
        // association before returning.
        IsVariancePO = _purchaseOrderDetails.IsVariance;
        if (!IsVariancePO)
            return;
        // An associated id of -1 or 0 means no order is linked yet, so the empty state is shown.
        if (_purchaseOrderDetails.AssociatedPurchaseOrderId is -1 or 0)
        {
            IsVariancePoEmpty = true;
            return;
        }
        // Fills the existing display model in place rather than assigning a new instance.
        PurchaseOrderVarianceDisplayModel.Description = _purchaseOrderDetails.AssociatedPurchaseOrderName;
        PurchaseOrderVarianceDisplayModel.TypeId = _purchaseOrderDetails.AssociatedPurchaseOrderId;
        IsVariancePoEmpty = false;
        await Task.CompletedTask;
    }

    /// <summary>
    /// Rebuilds all three lists from the record. Each list is replaced with a new collection so its
    /// property setter raises a change.
    /// </summary>
    private async Task BuildPurchaseOrderDetailDisplayListAsync()
    {
        LineItemsDisplayList.Clear();
        LineItemsDisplayList = new ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel>(GetPurchaseOrderLineItemsDisplayList());
        FilesDisplayList.Clear();
        FilesDisplayList = new ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel>(GetPurchaseOrderFileItemsDisplayList());
        PhotosDisplayList.Clear();
        PhotosDisplayList = new ObservableRangeCollection<PurchaseOrderDetailListItemDisplayModel>(GetPurchaseOrderPhotoItemsDisplayList());
        await Task.CompletedTask;
    }

    /// <summary>
    /// Returns the item rows in DisplayOrder, followed by a Total row and an add-item row. For
    /// example, two items give four rows, and an empty order still gives two.
    /// </summary>
    private List<PurchaseOrderDetailListItemDisplayModel> GetPurchaseOrderLineItemsDisplayList()
    {
        var purchaseOrderLineItemsDisplayList = new List<PurchaseOrderDetailListItemDisplayModel>();
        if (!_purchaseOrderDetails.PurchaseOrderLineItemsList.IsEmpty())
            purchaseOrderLineItemsDisplayList.AddRange(_purchaseOrderDetails.PurchaseOrderLineItemsList.OrderBy(x => x.DisplayOrder)
                .Select(x => x.GetPurchaseOrderDetailListItemDisplayModel(UserCurrencySymbol)));

        purchaseOrderLineItemsDisplayList.AddRange(new List<PurchaseOrderDetailListItemDisplayModel>()
        {
            new()
            {
                PrimaryText =GetTranslation("Total"),
                PurchaseOrderDetailListItemType = PurchaseOrderDetailListItemType.LineItemTotal,
                ItemType = PurchaseOrderDetailListItemType.LineItemTotal.ToString(),
                Amount = _purchaseOrderDetails.Total
            },
        });

        purchaseOrderLineItemsDisplayList.AddRange(new List<PurchaseOrderDetailListItemDisplayModel>()
        {
            new()
            {
                PurchaseOrderDetailListItemType = PurchaseOrderDetailListItemType.AddNewLineItem,
            }
        });

        return purchaseOrderLineItemsDisplayList;
    }

    private List<PurchaseOrderDetailListItemDisplayModel> GetPurchaseOrderFileItemsDisplayList()
    {
        var purchaseOrderFileItemsDisplayList = new List<PurchaseOrderDetailListItemDisplayModel>();
        // Non-photo attachments that are not deleted are listed in two groups. Those with an empty
        // FileAttachmentGuid come first as File rows; those with a guid follow as NewMediaItem
        // rows. An add button row with ItemType 1 closes the list.
        var newFileAttachments = _purchaseOrderDetails.FileAttachmentList.Where(file => !file.IsPhoto && file.FileAttachmentGuid == Guid.Empty && !file.IsDeleted).ToList();
        if (newFileAttachments.Any())
            purchaseOrderFileItemsDisplayList.AddRange(newFileAttachments.Select(file => file.GetPurchaseOrderDetailListItemDisplayModel(PurchaseOrderDetailListItemType.File)));

        var uploadedFileAttachments = _purchaseOrderDetails.FileAttachmentList.Where(file => !file.IsPhoto && file.FileAttachmentGuid != Guid.Empty && !file.IsDeleted).ToList();
        if (uploadedFileAttachments.Any())
        {
            // Clears the bytes of attachments that have a guid before their rows are built.
            uploadedFileAttachments.ForEach(c => c.DataArray = null);
            purchaseOrderFileItemsDisplayList.AddRange(uploadedFileAttachments.Select(file => file.GetPurchaseOrderDetailListItemDisplayModel(PurchaseOrderDetailListItemType.NewMediaItem)));
        }

        purchaseOrderFileItemsDisplayList.AddRange(new List<PurchaseOrderDetailListItemDisplayModel>()
        {
            new()
            {
                PrimaryText = GetTranslation("AddFiles"),
                ItemType = "1",
                PurchaseOrderDetailListItemType = PurchaseOrderDetailListItemType.AddMediaButton
            }
        });

        return purchaseOrderFileItemsDisplayList;
    }

    private List<PurchaseOrderDetailListItemDisplayModel> GetPurchaseOrderPhotoItemsDisplayList()
    {
        var purchaseOrderPhotoItemsDisplayList = new List<PurchaseOrderDetailListItemDisplayModel>();
        // Uses the same grouping as the file list for photos, with ItemType 0 on the add button.
        // Photo bytes are left in place here.
        var newPhotos = _purchaseOrderDetails.FileAttachmentList.Where(file => file.IsPhoto && file.FileAttachmentGuid == Guid.Empty && !file.IsDeleted).ToList();
        if (newPhotos.Any())
            purchaseOrderPhotoItemsDisplayList.AddRange(newPhotos.Select(file => file.GetPurchaseOrderDetailListItemDisplayModel(PurchaseOrderDetailListItemType.File)));

        var uploadedPhotos = _purchaseOrderDetails.FileAttachmentList.Where(file => file.IsPhoto && file.FileAttachmentGuid != Guid.Empty && !file.IsDeleted).ToList();
        if (uploadedPhotos.Any())
            purchaseOrderPhotoItemsDisplayList.AddRange(uploadedPhotos.Select(file => file.GetPurchaseOrderDetailListItemDisplayModel(PurchaseOrderDetailListItemType.NewMediaItem)));

        purchaseOrderPhotoItemsDisplayList.AddRange(new List<PurchaseOrderDetailListItemDisplayModel>()
        {
            new()
            {
                PrimaryText = GetTranslation("AddPhotos"),
                ItemType = "0",
                PurchaseOrderDetailListItemType = PurchaseOrderDetailListItemType.AddMediaButton
            }
        });

        return purchaseOrderPhotoItemsDisplayList;
    }

    /// <summary>
    /// Clears the link using the same -1 and empty-name values that SetVariancePoUIElementsAsync
    /// treats as no association.
    /// </summary>
    private void ResetAssociatedPurchaseOrder()
    {
        IsVariancePoEmpty = true;
        PurchaseOrderVarianceDisplayModel = new SelectableItemDisplayModel();
        _purchaseOrderDetails.AssociatedPurchaseOrderId = -1;
        _purchaseOrderDetails.AssociatedPurchaseOrderName = string.Empty;
    }
    #endregion

    #region Public Methods

    public void SetLastRefreshTime(DateTime dateTime)
    {
        LastRefreshTime = dateTime;
    }

    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    /// <summary>
    /// Handles results from child pages, dispatched on the sender type T. Only the record is
    /// changed here; the UI catches up on the next load pass. Each branch checks both the sender
    /// type and the payload type, and a mismatch is ignored.
    /// </summary>
    public override void ReceiveData<T>(object dataToReceive)
    {
        if (typeof(T) == typeof(IViewAddEditPurchaseOrderLineItemPageViewModel)
            && dataToReceive is ViewAddEditPurchaseOrderLineItemDataTransfer data)
        {
            if (data.LineItemState == PurchaseOrderLineItemState.DeleteLineItem)
            {
                // A deletion removes the item by temporary id and subtracts its total. For
                // example, a total of 150 with a deleted item of 50 becomes 100.
                _purchaseOrderDetails.PurchaseOrderLineItemsList?.RemoveAll(x => x.POLineTempId == data.PurchaseOrderLineItem.POLineTempId);
                _purchaseOrderDetails.Total -= data.PurchaseOrderLineItem.Total;
                return;
            }
            if (_purchaseOrderDetails.PurchaseOrderLineItemsList.IsEmpty())
            {
                _purchaseOrderDetails.PurchaseOrderLineItemsList.Add(data.PurchaseOrderLineItem);
            }
            else
            {
                // An edit replaces the item with the same temporary id. A new item finds no match,
                // Remove(null) removes nothing, and the item is appended. Replaced items move to
                // the end of the list, which is why the display orders by DisplayOrder.
                var lineItemToEdit = _purchaseOrderDetails.PurchaseOrderLineItemsList.FirstOrDefault(c => c.POLineTempId == data.PurchaseOrderLineItem.POLineTempId);
                _purchaseOrderDetails.PurchaseOrderLineItemsList.Remove(lineItemToEdit);
                _purchaseOrderDetails.PurchaseOrderLineItemsList.Add(data.PurchaseOrderLineItem);
            }
            // After an add or edit, the total is recomputed from all items. For example, items of
            // 100 and 50 with the 50 edited to 80 give 180.
            _purchaseOrderDetails.Total = _purchaseOrderDetails.PurchaseOrderLineItemsList.Sum(total => total.Total);
        }

        if (typeof(T) == typeof(IPurchaseOrdersAssigneeFilterPageViewModel)
            && dataToReceive is SelectableUserDisplayModel selectableUserDisplayModel)
        {
            // Only the id is stored here. SetIssuedToUIElementsAsync sees the mismatch on the next
            // pass and looks up the partner.
            _purchaseOrderDetails.ContractorPartnerId = selectableUserDisplayModel.AssigneeId;
        }

        if (typeof(T) == typeof(IPurchaseOrderVarianceFilterPageViewModel)
            && dataToReceive is SelectableItemDisplayModel selectableItemDisplayModel)
        {
            // SetVariancePoUIElementsAsync reads this id and name on the next pass. An id of -1 or
            // 0 still shows as empty.
            _purchaseOrderDetails.AssociatedPurchaseOrderId = selectableItemDisplayModel.TypeId;
            _purchaseOrderDetails.AssociatedPurchaseOrderName = selectableItemDisplayModel.Description;
        }
    }
    #endregion
}
