/*
 * Shows a project's to-do list in a web view. An int handed over during navigation sets ProjectId,
 * Url turns it into the wrapped server address, and events raised by the page either open a
 * read-only photo carousel or pop this page.
 */
using System.Globalization;
using System.Net;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.UI.Entities.DisplayModels.Communications;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ToDosAndWarranty;
using SyreRa.UI.Entities.Interfaces.Navigation;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ToDosAndWarranty;

public class ToDoListPageViewModel : WebPageViewModel, IToDoListPageViewModel
{
#region Constructors

public ToDoListPageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
{
}
#endregion

#region Properties and Indexers

public override object TransferredData
{
    set
    {
        if (value is not int projectId)
        {
            return;
        }

        ProjectId = projectId;
    }
}

public override string Url
{
    get
    {
        var todoFeedUrl = string.Format(CultureInfo.InvariantCulture, "shared/todolist.aspx?projectoid={0}", ProjectId);

        string url = ClientConstants.SyreRaContractorClientWebViewBaseUri.AbsoluteUri + WebUtility.UrlEncode(ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + todoFeedUrl);
        return url;
    }
}
#endregion

#region Methods

/// <summary>
/// Declared async void, so no caller can await it or see its exceptions; the catch filter below
/// swallows everything except the listed runtime-critical types and NullReferenceException, which
/// still escape.
/// </summary>
protected override async void HandleNavigationAsync(string eventValue, string url, bool isEventParsed, bool isUrlParsed)
{
    try
    {
        if (!string.IsNullOrEmpty(url) && isEventParsed && isUrlParsed && eventValue?.Equals("showNativePhotosPage") == true)
        {
            // The carousel gets one attachment pairing the url sent by the page with the user's
            // validation token, which is null when UserData is null.
            var imageCarouselDisplayModel = new ImageCarouselDisplayModel(false)
            {
                Images =
                [
                    new FileAttachment
                    {
                        FileAttachmentUrl = url,
                        ValidationToken = UserData?.ValidationToken
                    }
                ]
            };
            await NavigationHelper.NavigateToReadOnlyPageAsync(Navigation, imageCarouselDisplayModel);
        }
        else
        {
            await NavigationHelper.PopAsync<IToDoListPageViewModel>(Navigation);
            ValidationToken = string.Empty;
        }
    }
#pragma warning disable CA1031
    catch (Exception ex) when (ex is not OutOfMemoryException and not StackOverflowException and not ThreadAbortException and not NullReferenceException and not TypeInitializationException and not ExecutionEngineException)
#pragma warning restore CA1031
    {
    }
}
#endregion
}
