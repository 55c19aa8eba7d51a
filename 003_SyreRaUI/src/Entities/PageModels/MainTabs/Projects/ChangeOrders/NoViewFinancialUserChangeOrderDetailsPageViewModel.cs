/*
 * Loads and shows a change order's details through the no-view-financial call of the change-order
 * repository. TransferredData sets the change order id, and Load or Retry then fetch within a time
 * window. Load uses the client's standard refresh window, while Retry hides the banner and uses a
 * one-second window. A fetch fills the shared display model, status text, title and line items and
 * records the refresh time; failures go to ErrorHappened.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.ChangeOrderServices;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

public class NoViewFinancialUserChangeOrderDetailsPageViewModel : ChangeOrderBasePageViewModel, INoViewFinancialUserChangeOrderDetailsPageViewModel
{
    #region Constructor and Instance Variables

    private readonly IChangeOrderRepository _changeOrdersService;
    private int _changeOrderId;
    private ChangeOrderDetailsResponse _changeOrderDetailsResponse;

    public NoViewFinancialUserChangeOrderDetailsPageViewModel(IFileDownloadService fileDownloadService,
                                                              ICurrentProjectHelper currentProjectHelper,
                                                              IChangeOrderRepository changeOrdersService,
                                                              IShareFileService shareFileService,
                                                              IAnalyticsService analyticsService,
                                                              IMessageDialogService dialogService,
                                                              IUserDataHelper userDataHelper,
                                                              INavigationHelper navigationHelper)
        : base(shareFileService, fileDownloadService, currentProjectHelper, analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _changeOrdersService = changeOrdersService;

        Load = BaseCommand.FromTask(() => LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
        Retry = BaseCommand.FromTask(RetryLoadDataAsync);
    }

    #endregion

    #region Properties

    public override object TransferredData
    {
        set
        {
            // Data of any other type is ignored, keeping the current id.
            if (value is not ChangeOrderDetailsPageDataTransfer data)
                return;

            // A different id clears the old title and sets LastRefreshTime to DateTime.MinValue
            // before the new id is stored; the same id leaves both as they were.
            if (_changeOrderId != data.ChangeOrderId)
            {
                DisplayModel.PageTitle = string.Empty;
                LastRefreshTime = DateTime.MinValue;
            }
            _changeOrderId = data.ChangeOrderId;
        }
    }

    #endregion

    #region Private Methods

    private async Task LoadDataAsync(int secondsBeforeRefresh)
    {
        // Load-completed is set true after the inner call even when it failed, because
        // LoadDataInternalAsync catches its own exceptions.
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
        // A one-second window in place of the standard refresh interval.
        await LoadDataAsync(1);
    }

    private async Task LoadDataInternalAsync(int secondsBeforeRefresh)
    {
        try
        {
            // No request is made unless NeedsToRefresh accepts the window measured in seconds.
            if(NeedsToRefresh(TimeSpan.FromSeconds(secondsBeforeRefresh)))
            {
                _changeOrderDetailsResponse = await _changeOrdersService.GetChangeOrderDetailsForNoViewFinancialUsers(_changeOrderId);

                var changeOrderDetails = _changeOrderDetailsResponse.ChangeOrderDetails;
                DisplayModel.ChangeOrderStatus = changeOrderDetails.Status;
                DisplayModel.Name = changeOrderDetails.Name;

                SetChangeOrderDetailsStatusText(changeOrderDetails);
                SetDetailsPageTitle(changeOrderDetails.Name);
                SetupLineItemsToDisplay(changeOrderDetails.ChangeOrderLineItemList);

                ShowErrorScreen = false;
                // Recorded only after every display step succeeds; after a failure the previous
                // refresh time stays.
                LastRefreshTime = DateTime.UtcNow;
            }

        }
        catch(Exception ex)
        {
            ErrorHappened(ex);
        }
    }

    #endregion

    #region INavigatingViewModel Properties

    /// <summary>
    /// Explicit interface member that forwards to the base IsBusy.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    #endregion
}
