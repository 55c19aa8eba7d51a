using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Constants.Repository;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.ChangeOrderServices;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.DataTransfer.Shared;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using SyreRa.UI.Entities.Enums.Shared;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Extensions.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces.Shared;
using CommunityToolkit.Mvvm.Messaging.Messages;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders
{
    public class ChangeOrderDetailsPageViewModel : ChangeOrderBasePageViewModel, IChangeOrderDetailsPageViewModel
    {
        private readonly IChangeOrderRepository _changeOrdersService;
        private readonly ICurrentProjectHelper _currentProjectHelper;

        private int _changeOrderId;
        private bool _isVoidedChangeOrderVisible;
        private ChangeOrderDetailsResponse _changeOrderDetailsResponse;
        private bool _canUserApproveOrDeclineChangeOrder;
        private bool _isPayPalLinkVisible;
        private IDevice _device;
        private ChangeOrderItemDisplayModel _voidedChangeOrderDisplayModel;
        private ObservableRangeCollection<ChangeOrderItemDisplayModel> _approvals;

        public ChangeOrderDetailsPageViewModel(IDevice device,
            IShareFileService shareFileService,
            IFileDownloadService fileDownloadService,
            ICurrentProjectHelper currentProjectHelper,
            IChangeOrderRepository changeOrdersService,
            IAnalyticsService analyticsService,
            IMessageDialogService dialogService,
            IUserDataHelper userDataHelper,
            INavigationHelper navigationHelper)
            : base(shareFileService, fileDownloadService, currentProjectHelper, analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            _device = device;
            _changeOrdersService = changeOrdersService;
            _currentProjectHelper = currentProjectHelper;

            Approvals = new ObservableRangeCollection<ChangeOrderItemDisplayModel>();

            // Normal loads skip the fetch when the last successful refresh is newer than the
            // shared refresh interval.
            Load = BaseCommand.FromTask(async () => await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
            Retry = BaseCommand.FromTask(async () => await RetryLoadDataAsync());

            NavigateToNotificationRecipients = BaseCommand.FromTask(async () => await NavigateToNotificationRecipientsAsync());
            DeclineChangeOrder = BaseCommand.FromTask(async () => await NavigateToDeclineChangeOrderReasonPageAsync());
            NavigateToChangeOrderApprovalsPage = BaseCommand.FromTask(async () => await NavigateToChangeOrderApprovalAsync());
            NavigateToPayPalPayment = BaseCommand.FromTask(async () => await NavigateToPayPalPaymentAsync());
        }

        public override object TransferredData
        {
            set
            {
                if (!(value is ChangeOrderDetailsPageDataTransfer changeOrderDetailsPageDataTransfer))
                    return;

                // A different change order resets the title and forces the next load to refetch
                // instead of reusing the previous order's cached refresh time.
                if (_changeOrderId != changeOrderDetailsPageDataTransfer.ChangeOrderId)
                {
                    DisplayModel.PageTitle = string.Empty;
                    LastRefreshTime = DateTime.MinValue;
                }

                _changeOrderId = changeOrderDetailsPageDataTransfer.ChangeOrderId;
                LocalStorageDocuments = new List<string>
                {
                    ChangeOrderRepositoryConstants.GetChangeOrderDetailsDocument(_changeOrderId),
                    ChangeOrderRepositoryConstants.GetChangeOrderDetailsDocument(_changeOrderId)
                };
            }
        }

        public ICommand NavigateToNotificationRecipients { get; }

        public bool CanUserApproveOrDeclineChangeOrder
        {
            get => _canUserApproveOrDeclineChangeOrder;
            set => SetProperty(ref _canUserApproveOrDeclineChangeOrder, value);
        }
        public ICommand DeclineChangeOrder { get; set; }
        public ICommand NavigateToChangeOrderApprovalsPage { get; }

        public bool IsPayPalLinkVisible
        {
            get => _isPayPalLinkVisible;
            set => SetProperty(ref _isPayPalLinkVisible, value);
        }

        public ICommand NavigateToPayPalPayment { get; }

        public bool IsVoidedChangeOrderVisible
        {
            get => _isVoidedChangeOrderVisible;
            set => SetProperty(ref _isVoidedChangeOrderVisible, value);
        }

        public ChangeOrderItemDisplayModel VoidedChangeOrderDisplayModel
        {
            get => _voidedChangeOrderDisplayModel;
            set => SetProperty(ref _voidedChangeOrderDisplayModel, value);
        }

        public ObservableRangeCollection<ChangeOrderItemDisplayModel> Approvals
        {
            get => _approvals;
            set => SetProperty(ref _approvals, value);
        }

        /// <summary>
        /// Busy and completion flags bracket the load; the inner method catches all exceptions, so
        /// the flags are always reset.
        /// </summary>
        private async Task LoadDataAsync(int secondsBeforeRefresh)
        {
            ShowErrorScreen = false;
            IsBusy = true;
            LoadCompleted = false;

            await LoadDataInternalAsync(secondsBeforeRefresh);

            IsBusy = false;
            LoadCompleted = true;
        }

        private async Task RetryLoadDataAsync()
        {
            HideBanner();
            // A one-second window makes a retry refetch unless the last success was under a second
            // ago.
            await LoadDataAsync(1);
        }

        private async Task LoadDataInternalAsync(int secondsBeforeRefresh)
        {
            try
            {
                // Within the refresh window nothing is fetched and the current display is kept.
                if (NeedsToRefresh(TimeSpan.FromSeconds(secondsBeforeRefresh)))
                {
                    DisplayModel.ProjectCurrency = _currentProjectHelper.ProjectCurrencySymbol;

                    _changeOrderDetailsResponse = await _changeOrdersService.GetChangeOrderDetails
                        (_changeOrderId);

                    // Builders without financial access are sent back to the project overview
                    // before any UI is populated; the true flag passed there tells that page this
                    // detail page was closed.
                    if (UserData.CurrentUserType == UserType.Builder &&
                        !_changeOrderDetailsResponse.CanUserViewFinancials)
                    {
                        //segue directive for closing CO detail page and navigate to the owner of CO List page
                        NavigationHelper.SendDataToModel<IChangeOrderDetailsPageViewModel, IProjectOverviewPageViewModel>(true);
                        await NavigationHelper.PopToAsync<IProjectOverviewPageViewModel>(Navigation, true);
                        return;
                    }

                    SetUIElements();

                    ShowErrorScreen = false;
                    // The refresh time is stamped only after a full successful load, so a failure
                    // leaves the next load free to retry.
                    LastRefreshTime = DateTime.UtcNow;
                    DisplayModel.IsChangeOrderDetailsVisible = true;
                }
            }
            catch (Exception ex)
            {
                // On failure the details section is hidden and the error handling in the base
                // class takes over.
                DisplayModel.IsChangeOrderDetailsVisible = false;
                ErrorHappened(ex);
            }
            finally
            {
                // Attachments are rebuilt even when the fetch failed or was skipped, as long as an
                // earlier response exists, so the file list keeps showing the last loaded data.
                if (_changeOrderDetailsResponse != null)
                {
                    SetupFileAndPhotoDisplayList(_changeOrderDetailsResponse.FileAttachmentList, preLoadMedia: true);
                }
            }
        }

        private void SetUIElements()
        {
            // A void entry is shown apart from the other approvals; only the first one found is
            // used.
            ChangeOrderApproval voidedChangeOrder = _changeOrderDetailsResponse.ChangeOrderDetails.ApprovalList?.FirstOrDefault(x => x.Status == ChangeOrderStatusType.Void);
            if (voidedChangeOrder != null)
            {
                IsVoidedChangeOrderVisible = true;
                VoidedChangeOrderDisplayModel = voidedChangeOrder.GetApprovalDisplayModel(UserInfo.DateFormat);
            }
            else
            {
                IsVoidedChangeOrderVisible = false;
            }

            SetChangeOrderDetailUIElements(_changeOrderDetailsResponse);

            Approvals.Clear();
            // Void entries are left out here since the first one is already shown separately.
            Approvals.AddRange(_changeOrderDetailsResponse.ChangeOrderDetails.ApprovalList?.Where(x => x.Status != ChangeOrderStatusType.Void).Select(x => x.GetApprovalDisplayModel(UserInfo.DateFormat)));
            OnPropertyChanged(nameof(Approvals));

            // The current user may approve or decline only while holding a pending approval on
            // this order.
            CanUserApproveOrDeclineChangeOrder = _changeOrderDetailsResponse.ChangeOrderDetails.ApprovalList?.FirstOrDefault(co => co.UserOId == UserInfo.UserOId && co.Status == ChangeOrderStatusType.Pending) != null;
            // The payment link needs all four: the order is linked for payment, its status is
            // pending or denied, the user is an owner or consumer, and a link is present.
            IsPayPalLinkVisible = _changeOrderDetailsResponse.IsChangeOrderLinkedToPayPal &&
                                  _changeOrderDetailsResponse.ChangeOrderDetails.Status is ChangeOrderStatusType.Pending or ChangeOrderStatusType.Denied &&
                                  UserInfo.BelroVikUserType == UserType.OwnerOrConsumer &&
                                  !_changeOrderDetailsResponse.PayPalLink.IsBlank();
        }

        /// <summary>
        /// Resets every text field to empty and every amount to zero so no values from a previous
        /// order linger on screen.
        /// </summary>
        protected override Task ClearModelData()
        {
            DisplayModel.Name = DisplayModel.TotalPriceLabelText = DisplayModel.StatusDisplayText = DisplayModel.CreatedDateString =
                DisplayModel.TermsNotes = DisplayModel.PriorCompletionDateString = DisplayModel.NewCompletionDateString =
                    DisplayModel.MemoNotes = DisplayModel.EffectOnCompletionNotes = DisplayModel.ClosingNotes = DisplayModel.CreatedDateString =
                        DisplayModel.IntroNotes = string.Empty;

            DisplayModel.ChangeOrderTotalAmount =
                DisplayModel.ChangeOrderSubtotalAmount =
                DisplayModel.TotalAmountIncludingOtherApprovedChangeOrders =
                DisplayModel.ProjectBasePrice = 0;

            DisplayModel.IsSubtotalRowVisible = false;

            return Task.CompletedTask;
        }

        public override void ReceiveData<T>(object dataToReceive)
        {
            if ((typeof(T) == typeof(IChangeOrderDeclineReasonPageViewModel) || typeof(T) == typeof(IChangeOrderApprovalSignaturePageViewModel)) && dataToReceive is bool)
                LastRefreshTime = DateTime.MinValue;

            // Only a true value from the change order list forces a refetch; from the decline or
            // signature pages any bool does.
            if (typeof(T) == typeof(IChangeOrderListPageViewModel) && (dataToReceive is bool && (bool)dataToReceive))
                LastRefreshTime = DateTime.MinValue;
        }

        /// <summary>
        /// Only a List of AssignableUser is converted; any other input gives an empty list.
        /// </summary>
        private List<SelectableUserDisplayModel> GetSelectableUserDisplayModel(object response)
        {
            List<SelectableUserDisplayModel> list = new List<SelectableUserDisplayModel>();
            switch (response)
            {
                case List<AssignableUser> assignableUsers:
                    list = assignableUsers.Select(user => user.GetSelectableUserDisplayModel()).ToList();
                    break;
            }
            return list;
        }

        private async Task NavigateToNotificationRecipientsAsync()
        {
            // With no recipients the command does nothing.
            if (_changeOrderDetailsResponse.ChangeOrderDetails.NotificationRecipients.IsEmpty()) return;

            DefaultOneRowDisplayListPageDataTransfer dataTransfer = new DefaultOneRowDisplayListPageDataTransfer
            {
                PageTitle = GetTranslation("Notifications"),
                ServiceCallMethod = async secondsToRefresh =>
                    await Task.FromResult(_changeOrderDetailsResponse.ChangeOrderDetails.NotificationRecipients.OrderBy(x => x.FirstName).ThenBy(x => x.LastName).ToList()),
                DisplayModelConversionMethod = GetSelectableUserDisplayModel,
                PageType = DefaultOneRowListPageType.ViewChangeOrderNotificationRecipients
            };

            await NavigationHelper.NavigateAsync<IDefaultOneRowDisplayListPageViewModel>(Navigation, dataTransfer);
        }

        private async Task NavigateToDeclineChangeOrderReasonPageAsync()
        {
            // Declining and approving both need a connection; offline the user gets a message and
            // stays on this page.
            if (IsAppOffline)
            {
                await DisplayMessage(GetTranslation("DeviceOffline"), GetTranslation("OfflineMessageForDeclineChangeOrder"));
                return;
            }
            await NavigationHelper.NavigateAsync<IChangeOrderDeclineReasonPageViewModel>(Navigation, _changeOrderId);
        }

        private async Task NavigateToChangeOrderApprovalAsync()
        {
            if (IsAppOffline)
            {
                await DisplayMessage(GetTranslation("DeviceOffline"), GetTranslation("OfflineMessageForApproveChangeOrder"));
                return;
            }

            // With no attachments the user goes straight to the signature page; otherwise the
            // files must be approved first.
            if (_changeOrderDetailsResponse.FileAttachmentList.IsEmpty())
                await NavigateToChangeOrderApprovalSignaturePageAsync();
            else
                await NavigateToChangeOrderApprovalFilesPageAsync();
        }

        private async Task NavigateToChangeOrderApprovalSignaturePageAsync()
        {
            ChangeOrderApprovalSignaturePageDataTransfer dataTransfer = new ChangeOrderApprovalSignaturePageDataTransfer
            {
                ChangeOrderId = _changeOrderId,
                ChangeOrderTitle = _changeOrderDetailsResponse.ChangeOrderDetails.Name,
                ContainsApprovedFiles = false
            };
            await NavigationHelper.NavigateModalAsync<IChangeOrderApprovalSignaturePageViewModel>(Navigation, dataTransfer);
        }

        private async Task NavigateToChangeOrderApprovalFilesPageAsync()
        {
            ChangeOrderApprovalFilesPageDataTransfer dataTransfer = new ChangeOrderApprovalFilesPageDataTransfer
            {
                FilesToApprove = _changeOrderDetailsResponse.FileAttachmentList,
                ChangeOrderId = _changeOrderId,
                ChangeOrderTitle = _changeOrderDetailsResponse.ChangeOrderDetails.Name
            };

            await NavigationHelper.NavigateAsync<IChangeOrderApprovalFilesPageViewModel>(Navigation, dataTransfer);
        }

        private async Task NavigateToPayPalPaymentAsync()
        {
            // An owner or consumer whose own approval is still pending is told to approve first
            // and the link is not opened.
            if (_changeOrderDetailsResponse.ChangeOrderDetails.ApprovalList.FirstOrDefault(x => x.Status == ChangeOrderStatusType.Pending && x.UserOId == UserInfo.UserOId && UserInfo.BelroVikUserType == UserType.OwnerOrConsumer) != null)
            {
                string paymentAlertText = string.Format(GetTranslation("PayPalPayment_ChangeOrder_AlertText"), _currentProjectHelper.ProjectChangeOrderSingularName);
                await DisplayMessage(GetTranslation("Oops_Error_Title"), paymentAlertText, GetTranslation("Ok"));
            }
            else
            {
                // Clearing the refresh time makes the page refetch when the user returns from the
                // browser, so a completed payment shows up.
                LastRefreshTime = DateTime.MinValue;
                // Uri throws on a malformed link; the visibility check only ensured the link is
                // not blank.
                _device.OpenUri(new Uri(_changeOrderDetailsResponse.PayPalLink));
            }
        }
        /// <summary>
        /// The navigation interface's busy flag maps to the base class flag, so both always hold
        /// the same state.
        /// </summary>
        bool INavigatingViewModel.IsBusy
        {
            get => base.IsBusy;
            set => base.IsBusy = value;
        }
    }
}
