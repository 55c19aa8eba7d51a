/*
 * Shows one change order's detail page inside a web view and handles the links the page raises
 * back to the app. The TransferredData setter stores the change order id and takes the project id
 * from the current project helper, and Url builds the page address from those two values, so the
 * data must be transferred before Url is read. HandleNavigationAsync opens the native image
 * carousel for a photo event and otherwise closes this page.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.UI.Entities.DataTransfer;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.DisplayModels.Communications;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.Interfaces.Navigation;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

public class ChangeOrderDetailsWebViewPageViewModel : WebPageViewModel, IChangeOrderDetailsWebViewPageViewModel
{
    private int _changeOrderId;
    private readonly ICurrentProjectHelper _currentProjectHelper;

    public ChangeOrderDetailsWebViewPageViewModel(ICurrentProjectHelper currentProjectHelper, IAnalyticsService analyticsService,
        IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(
        analyticsService, dialogService, userDataHelper, navigationHelper)
    {
        _currentProjectHelper = currentProjectHelper;
    }

    public override object TransferredData
    {
        set
        {
            // Values of any other type are ignored, so the ids already stored stay as they were.
            if (value is not ChangeOrderDetailsPageDataTransfer changeOrderDetailsPageDataTransfer)
                return;

            ProjectId = _currentProjectHelper.ProjectId;
            _changeOrderId = changeOrderDetailsPageDataTransfer.ChangeOrderId;
        }
    }

    /// <summary>
    /// The inner mobile address is URL-encoded as a whole and appended to the client web view base.
    /// For change order 42 in project 7 the inner part is
    /// "shared/approvaldocdetail.aspx?id=42&amp;projectOID=7&amp;fromNewApp=true", and the
    /// invariant culture keeps the numbers' format the same on every device.
    /// </summary>
    public override string Url =>
        ClientConstants.SyreRaContractorClientWebViewBaseUri.AbsoluteUri +
        WebUtility.UrlEncode(ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" +
                             string.Format(CultureInfo.InvariantCulture,
                                 "shared/approvaldocdetail.aspx?id={0}&projectOID={1}", _changeOrderId,
                                 ProjectId) + "&fromNewApp=true");

    protected override async void HandleNavigationAsync(string eventValue, string url, bool isEventParsed,
        bool isUrlParsed)
    {
        try
        {
            // The event is looked at only when the URL is non-empty and both the event and the URL
            // parsed; every other case falls through to closing the page.
            if (!string.IsNullOrEmpty(url) && isEventParsed && isUrlParsed)
            {
                switch (eventValue)
                {
                    case "showNativePhotosPage":
                        ImageCarouselDisplayModel imageCarouselDisplayModel = new()
                        {
                            Images = new ObservableCollection<FileAttachment>()
                            {
                                new()
                                {
                                    FileAttachmentUrl = url,
                                    ValidationToken = UserData?.ValidationToken
                                }
                            }
                        };

                        await NavigationHelper.NavigateToReadOnlyPageAsync(Navigation, imageCarouselDisplayModel);
                        // Returning here skips the pop, so the web page stays underneath the
                        // carousel.
                        return;
                }
            }

            await NavigationHelper.PopAsync(Navigation);

            // The inherited validation token is cleared only after the page has been popped.
            ValidationToken = string.Empty;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Explicit interface member that reads and writes the inherited IsBusy.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }
}
