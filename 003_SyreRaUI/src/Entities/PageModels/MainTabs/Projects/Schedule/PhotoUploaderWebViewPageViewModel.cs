/*
 * Shows the photo upload web page for a schedule task in a web view and closes it on any
 * navigation. TransferredData supplies the project and task ids, which Url places in the inner
 * page address before encoding it into the client base address. The HandleNavigation command and
 * every web navigation event both pop the page and then clear ValidationToken.
 */
using System.Globalization;
using System.Net;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.Navigation;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule;

public class PhotoUploaderWebViewPageViewModel : WebPageViewModel, IPhotoUploaderWebViewPageViewModel
{
    private int _taskId;

    public PhotoUploaderWebViewPageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService, 
        IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        HandleNavigation = BaseCommand.FromTask(async () => await NavigateBackAsync());
    }

    public override object TransferredData
    {
        set
        {
            if (value is not TaskItemDetailDataTransfer passedData)
                return;

            ProjectId = passedData.ProjectId;
            _taskId = passedData.TaskId;
        }
    }

    public override string Url
    {
        get
        {
            // Invariant culture keeps the ids free of locale digit grouping. Example: project 12
            // and task 34 give "shared/uploadphoto.aspx?projectOID=12&pid=34".
            var projectUrl = string.Format(CultureInfo.InvariantCulture,
                "shared/uploadphoto.aspx?projectOID={0}&pid={1}", ProjectId, _taskId);

            // The whole inner address is URL-encoded, including its query and the
            // fromScheduleDetailPage flag. Its "?" and "&" then travel as one value instead of
            // splitting the outer address.
            return ClientConstants.SyreRaContractorClientWebViewBaseUri.AbsoluteUri +
                   WebUtility.UrlEncode(ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + projectUrl +
                                        "&fromScheduleDetailPage=true");
        }
    }

    /// <summary>
    /// Any event from the upload page closes it, as HandleNavigation does.
    /// </summary>
    protected override async void HandleNavigationAsync(string eventValue, string url, bool isEventParsed, bool isUrlParsed)
    {
        await NavigateBackAsync();
    }

    private async Task NavigateBackAsync()
    {
        await NavigationHelper.PopAsync<IPhotoUploaderWebViewPageViewModel>(Navigation);
        // The token is cleared only after the pop finishes.
        ValidationToken = string.Empty;
    }
}
