/*
 * Exercises the client's side of a change order against a signed-in client session. The list view
 * model loads the project's change orders, and a row opens the details view model. Approval runs
 * through the approval files and signature view models, and decline through the decline reason
 * view model. Every page model is built by hand with the data the previous page handed to the
 * recording navigation helper, read back through Sent. After an approval or decline, the last data
 * sent is given to the list, which reloads so its row's new status can be checked.
 */
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Common;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.ChangeOrderServices;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders;
using SyreRa.UI.Entities.Implementations.Common;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

namespace SyreRa.Tests.Screens.ChangeOrders;

/// <summary>
/// The client's view of a project's change orders with the app's change order service against the
/// server stand-in: listed, opened, approved with a signature or declined with a reason, and the
/// list read again shows the new status.
/// </summary>
[Collection("CoreInitializer.Container")]
public class ChangeOrderListTests : IAsyncLifetime
{
    private ServerSession _session;
    private ChangeOrdersService _service;
    /// <summary>
    /// A fake whose list and details calls are routed to the real change order service, so the list
    /// and details models read live data.
    /// </summary>
    private IChangeOrderRepository _repository;
    private readonly Fake<INavigationHelper> _navigation = Fake<INavigationHelper>.Create();
    private readonly CurrentProjectHelper _project = new() { ProjectId = 101, ProjectCurrencySymbol = "$", ProjectChangeOrderSingularName = "Change order" };
    private ChangeOrderListPageViewModel _list;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        // Signs in as the client, and the details test checks through
        // CanUserApproveOrDeclineChangeOrder that this user may approve or decline.
        Assert.True(await _session.Auth.SignIn("client@example.test", "client1"));
        _service = new ChangeOrdersService(_session.Http);
        _repository = Fake<IChangeOrderRepository>.Create()
            .On(nameof(IChangeOrderRepository.GetChangeOrderList), args => _service.GetChangeOrderList((int)args[0]))
            .On(nameof(IChangeOrderRepository.GetChangeOrderDetails), args => _service.GetChangeOrderDetails((int)args[0])).Object;
        // The list's transferred data is the project id, 101, the same project the helper holds.
        _list = new ChangeOrderListPageViewModel(_repository, _project, _session.Analytics, Fake<IMessageDialogService>.Create().Object,
            _session.UserData, _navigation.Object, Fake<IPermissionsHelper>.Create().Object) { TransferredData = 101 };
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    /// <summary>
    /// Polls every 20 ms until the condition holds or about 10 seconds pass. It never throws, so a
    /// timeout shows up as a failed assertion afterwards.
    /// </summary>
    private static async Task Until(Func<bool> done)
    {
        for (var waited = 0; !done() && waited < 10000; waited += 20)
            await Task.Delay(20);
    }

    private static async Task Loaded(INavigatingViewModel model)
    {
        model.Load.Execute(null);
        // A page counts as loaded only once loading has completed and it is no longer busy.
        await Until(() => model.LoadCompleted && !model.IsBusy);
    }

    /// <summary>
    /// SendDataToModel carries its payload first, while the navigate calls carry theirs second.
    /// Last takes the most recent matching call.
    /// </summary>
    private object Sent(string call) => _navigation.Calls.Last(c => c.Name == call).Args[call == nameof(INavigationHelper.SendDataToModel) ? 0 : 1];

    private async Task<ChangeOrderItemDisplayModel> ListedOrder()
    {
        await Loaded(_list);
        // The list is grouped, so its rows are flattened. Single fails unless the project has
        // exactly one change order.
        return Assert.Single(_list.ChangeOrderList.SelectMany(g => g));
    }

    /// <summary>
    /// Opens the listed change order's details as the list's row does.
    /// </summary>
    private async Task<ChangeOrderDetailsPageViewModel> OpenDetails()
    {
        // Executing the row command records the NavigateAsync whose data the details model is
        // built with.
        _list.NavigateToChangeOrderDetails.Execute(await ListedOrder());
        var details = new ChangeOrderDetailsPageViewModel(_session.Device, Fake<IShareFileService>.Create().Object, Fake<IFileDownloadService>.Create().Object,
            _project, _repository, _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData, _navigation.Object)
            { TransferredData = Sent(nameof(INavigationHelper.NavigateAsync)) };
        await Loaded(details);
        return details;
    }

    /// <summary>
    /// The approval or decline page tells the details page and the list (two sends, a third to the
    /// approval files page when it was passed), and the list reads the change orders again.
    /// </summary>
    private async Task<ChangeOrderItemDisplayModel> ListedAgain<TSender>(int sends = 2) where TSender : class, INavigatingViewModel
    {
        // Counts every send made so far in the test, so the expected number covers the whole flow,
        // not just the last page.
        Assert.Equal(sends, _navigation.Calls.Count(c => c.Name == nameof(INavigationHelper.SendDataToModel)));
        // The list gets the last data sent, tagged with the sender's type, so it handles it as
        // that page's result.
        _list.ReceiveData<TSender>(Sent(nameof(INavigationHelper.SendDataToModel)));
        // ListedOrder runs Load again, so the row reflects the status now stored on the server.
        return await ListedOrder();
    }

    [Fact]
    public async Task AProjectsChangeOrderIsListedAndOpens()
    {
        var row = await ListedOrder();
        // The row's first label is the change order's title, and its total is 2400.
        Assert.Equal(("Add pantry shelving", ChangeOrderStatusType.Submitted, 2400m), (row.FirstLabelText, row.ChangeOrderStatus, row.TotalAmount));

        var details = await OpenDetails();
        // The Submitted status is displayed as awaiting approval on the details page.
        Assert.Equal(("Add pantry shelving", "Awaiting approval"), (details.DisplayModel.Name, details.DisplayModel.StatusDisplayText));
        Assert.Equal("Shelving", Assert.Single(details.DisplayModel.ChangeOrderLineItemList).FirstLabelText);
        Assert.Equal("Clara Client", Assert.Single(details.Approvals).FirstLabelText);
        // Approvals holds a single row, and the signed-in client is offered approve and decline.
        Assert.True(details.CanUserApproveOrDeclineChangeOrder);
    }

    [Fact]
    public async Task AChangeOrderIsApprovedWithASignature()
    {
        var details = await OpenDetails();
        // The approval flow starts with the files page, opened through NavigateAsync.
        details.NavigateToChangeOrderApprovalsPage.Execute(null);
        // The change order's file on the server is ticked on the approval files page first.
        var files = new ChangeOrderApprovalFilesPageViewModel(Fake<IFileDownloadService>.Create().Object, Fake<IShareFileService>.Create().Object,
            _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData, _navigation.Object)
            { TransferredData = Sent(nameof(INavigationHelper.NavigateAsync)) };
        await Loaded(files);
        Assert.Equal("Pantry plan.pdf", Assert.Single(files.ApprovalsMediaDisplayList).PrimaryText);
        // Ticking the only file is what allows moving on to the signature.
        files.ToggleFileSelectionForApproval.Execute(files.ApprovalsMediaDisplayList[0]);
        files.NavigateToApprovalSignaturePage.Execute(null);
        // The signature page opens modally, so its data is read from the NavigateModalAsync call.
        var signature = new ChangeOrderApprovalSignaturePageViewModel(new ValidationHelper(Fake<IResourcesHelper>.Create().Object), _project, _service,
            _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData, _navigation.Object)
            { TransferredData = Sent(nameof(INavigationHelper.NavigateModalAsync)) };
        await Loaded(signature);
        // Approving is not offered until a signature has been stored.
        Assert.False(signature.IsApproveToolbarTextVisible);

        signature.StoreSignatureContents.Execute("signature-strokes");
        Assert.True(signature.IsApproveToolbarTextVisible);
        signature.ApproveChangeOrder.Execute(null);
        // PopAsync marks the end of a successful approval.
        await Until(() => _navigation.Calls.Any(c => c.Name == nameof(INavigationHelper.PopAsync)));

        // Three sends, because the files page was part of this flow and is told as well as the
        // details page and the list.
        Assert.Equal(ChangeOrderStatusType.Approved, (await ListedAgain<IChangeOrderApprovalSignaturePageViewModel>(3)).ChangeOrderStatus);
    }

    [Fact]
    public async Task AChangeOrderIsDeclinedWithAReasonAndNotWithout()
    {
        var details = await OpenDetails();
        details.DeclineChangeOrder.Execute(null);
        // The decline model is used without a Load call, and its reason is still empty on the
        // first attempt.
        var decline = new ChangeOrderDeclineReasonPageViewModel(new ValidationHelper(Fake<IResourcesHelper>.Create().Object), _project, _service,
            _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData, _navigation.Object)
            { TransferredData = Sent(nameof(INavigationHelper.NavigateAsync)) };

        // With no reason set, declining must not close the page.
        decline.DeclineChangeOrder.Execute(null);
        await Until(() => !decline.IsBusy);
        Assert.DoesNotContain(_navigation.Calls, c => c.Name == nameof(INavigationHelper.PopAsync));
        // Change order 801 is still Submitted on the server after the empty attempt.
        Assert.Equal(ChangeOrderStatusType.Submitted, (await _service.GetChangeOrderDetails(801)).ChangeOrderDetails.Status);

        decline.DeclineReason = "Too expensive";
        decline.DeclineChangeOrder.Execute(null);
        await Until(() => _navigation.Calls.Any(c => c.Name == nameof(INavigationHelper.PopAsync)));

        // The decline page makes the default two sends, to the details page and to the list.
        Assert.Equal(ChangeOrderStatusType.Declined, (await ListedAgain<IChangeOrderDeclineReasonPageViewModel>()).ChangeOrderStatus);
        // The details model is told a decline happened, then loaded again to read the reason back
        // from the server.
        details.ReceiveData<IChangeOrderDeclineReasonPageViewModel>(true);
        await Loaded(details);
        Assert.Equal("Too expensive", Assert.Single(details.Approvals).Reason);
        // Once the order is declined, the client can no longer approve or decline it.
        Assert.False(details.CanUserApproveOrDeclineChangeOrder);
    }

    [Fact]
    public async Task AChangeOrdersFilesAreAllTickedBeforeItIsSigned()
    {
        // Built directly with two client-viewable files, one of them a photo, without going
        // through the details page.
        var files = new ChangeOrderApprovalFilesPageViewModel(Fake<IFileDownloadService>.Create().Object, Fake<IShareFileService>.Create().Object,
            _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData, _navigation.Object)
        {
            TransferredData = new ChangeOrderApprovalFilesPageDataTransfer
            {
                ChangeOrderId = 801, ChangeOrderTitle = "Add pantry shelving",
                FilesToApprove = [new() { FileAttachmentName = "plan.pdf", IsViewableByClients = true }, new() { FileAttachmentName = "shelf.jpg", IsPhoto = true, IsViewableByClients = true }]
            }
        };
        await Loaded(files);
        Assert.Equal(2, files.ApprovalsMediaDisplayList.Count);
        // Moving on stays hidden until every file is ticked, so it is hidden with none ticked and
        // with one of two ticked.
        Assert.False(files.IsNextToolBarItemDisplayTextVisible);

        files.ToggleFileSelectionForApproval.Execute(files.ApprovalsMediaDisplayList[0]);
        Assert.False(files.IsNextToolBarItemDisplayTextVisible);
        files.ToggleFileSelectionForApproval.Execute(files.ApprovalsMediaDisplayList[1]);
        Assert.True(files.IsNextToolBarItemDisplayTextVisible);

        files.NavigateToApprovalSignaturePage.Execute(null);
        // The signature data goes through NavigateModalAsync and must be the signature page's data
        // transfer type.
        var signature = Assert.IsType<ChangeOrderApprovalSignaturePageDataTransfer>(Sent(nameof(INavigationHelper.NavigateModalAsync)));
        // The change order id carries over, and ContainsApprovedFiles tells the signature page
        // that files were ticked.
        Assert.Equal((801, true), (signature.ChangeOrderId, signature.ContainsApprovedFiles));
    }
}
