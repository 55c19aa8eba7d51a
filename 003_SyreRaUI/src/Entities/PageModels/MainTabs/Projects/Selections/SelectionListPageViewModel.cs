using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.SpecsAndSelections;
using SyreRa.UI.Entities.DisplayModels.Communications;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.Navigation;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Selections;

/// <summary>
/// Provides a view model for displaying a list of selections within a web view and handling user navigation events.
/// </summary>
/// <remarks>SelectionListPageViewModel extends <see cref="WebPageViewModel"/> to integrate selection list display and navigation logic
/// tailored to the application's workflow. It manages dependencies including analytics reporting, dialog services, user
/// data access, and navigation helpers. This class is typically used as the backing view model for a page that presents
/// project selections and supports navigation scenarios such as showing detailed pages or native photo views. All core
/// dependencies are provided via constructor injection.</remarks>
public class SelectionListPageViewModel : WebPageViewModel, ISelectionListPageViewModel
{
    /// <summary>
    /// Holds data required by the <see cref="SelectionsWebViewPageDataTransfer"/> for rendering the web view.
    /// </summary>
    private SelectionsWebViewPageDataTransfer _transferData;

    /// <inheritdoc />
    public SelectionListPageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService,
        IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(analyticsService,
        dialogService, userDataHelper, navigationHelper)
    {
    }

    /// <inheritdoc />
    public override object TransferredData
    {
        set
        {
            if(value is SelectionsWebViewPageDataTransfer transferData)
            {
                // A transfer object that counts as null shows an error and keeps the previous
                // data. Values of any other type are ignored.
                if (transferData.IsNull())
                    ShowErrorMessage("Please check your connection or try again later.");
                else
                    _transferData = transferData;
            }
        }
    }

    /// <inheritdoc />
    /// <remarks>
    /// Determines which Web URL, Selection List or Selection Detail, needs to be loaded in a
    /// <see cref="WebView"/>.
    /// </remarks>
    public override string Url => _transferData.IsLoadingForSelectionDetail ? GetSelectionDetailPageUrl() : GetSelectionListPageUrl();

    /// <inheritdoc />
    protected override async void HandleNavigationAsync(string eventValue, string url, bool isEventParsed,
        bool isUrlParsed)
    {
        // Exceptions are caught because this is an async void override, so the caller cannot await
        // it or observe an error thrown here.
        try
        {
            // The photo viewer opens only when the event is exactly "showNativePhotosPage", both
            // parse flags are true and the URL is non-empty. Any other event, including one that
            // failed to parse, closes the page.
            if (!string.IsNullOrEmpty(url) && isEventParsed && isUrlParsed && eventValue is "showNativePhotosPage")
            {
                ImageCarouselDisplayModel model = new(false)
                {
                    Images = new ObservableCollection<FileAttachment>
                    {
                        new()
                        {
                            // The current user's validation token goes with the image URL. If no
                            // user data is loaded, it is null.
                            FileAttachmentUrl = url, ValidationToken = UserData?.ValidationToken
                        }
                    }
                };

                await NavigationHelper.NavigateToReadOnlyPageAsync(Navigation, model, true,
                    true);
            }
            else
            {
                await NavigationHelper.PopAsync<ISelectionListPageViewModel>(Navigation);

                // The token is cleared only after the page has been popped.
                ValidationToken = string.Empty;
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Creates URL for selection list page.
    /// </summary>
    /// <returns>Returns the url of selection list page for web view.</returns>
    private string? GetSelectionListPageUrl()
    {
        string strEntryPage = string.Format(CultureInfo.InvariantCulture, "shared/selections.aspx?projectoid={0}",
            _transferData.ProjectId);

        // The whole mobile entry URL, query string included, is URL-encoded and appended to the
        // contractor web view base URI, so it travels as one value. For example, "?projectoid=12"
        // becomes "%3Fprojectoid%3D12" and cannot be read as query parameters of the outer URI.
        string strURL =
            $"{ClientConstants.SyreRaContractorClientWebViewBaseUri.AbsoluteUri}{WebUtility.UrlEncode(ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + strEntryPage)}";

        return strURL;
    }

    /// <summary>
    /// Creates URL for selection detail page.
    /// </summary>
    /// <returns>Returns the url of selection detail page for web view.</returns>
    private string? GetSelectionDetailPageUrl()
    {
        // The sid parameter makes the page open on the single selection rather than the list.
        string strEntryPage = string.Format(CultureInfo.InvariantCulture,
            "shared/selections.aspx?projectOID={0}&sid={1}", _transferData.ProjectId, _transferData.SelectionId);
        string strURL =
            $"{ClientConstants.SyreRaContractorClientWebViewBaseUri.AbsoluteUri}{WebUtility.UrlEncode(ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + strEntryPage)}";

        return strURL;
    }

    /// <summary>
    /// Explicit interface implementation that forwards to the base IsBusy.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }
}
