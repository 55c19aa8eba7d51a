/*
 * Shows a project's job log list in a web view and handles the navigation events the page raises.
 * A project id arriving through TransferredData feeds the Url, so it must be set before Url is
 * read. HandleNavigationAsync either opens a tapped photo in a native read-only carousel or pops
 * this page and clears the validation token.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.DisplayModels.Communications;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.JobLogs;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.JobLogs
{
    public class JobLogListPageViewModel : WebPageViewModel, IJobLogListPageViewModel
    {
        public JobLogListPageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
            : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
        }

        public override object TransferredData
        {
            set
            {
                // A value that is not an int is ignored, so the previous ProjectId stays in place.
                if (value is not int projectId) return;
                ProjectId = projectId;
            }
        }

        public override string Url
        {
            get
            {
                // The invariant culture keeps the id's digits free of culture-specific formatting.
                var url = string.Format(CultureInfo.InvariantCulture, "shared/jobloglist.aspx?projectoid={0}", ProjectId);
                // The whole mobile address, query string included, is URL-encoded and appended to
                // the web-view base, so it travels as a single value; ProjectId 42 yields an
                // encoded "…mobile/shared/jobloglist.aspx?projectoid=42" after the base.
                return ClientConstants.SyreRaContractorClientWebViewBaseUri.AbsoluteUri + WebUtility.UrlEncode(ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + url);
            }
        }

        protected override async void HandleNavigationAsync(string eventValue, string url, bool isEventParsed, bool isUrlParsed)
        {
            try
            {
                // Only a parsed "showNativePhotosPage" event with a parsed, non-empty URL opens
                // the carousel; any other event, or failed parsing, goes to the else branch.
                if (!string.IsNullOrEmpty(url) && isEventParsed && isUrlParsed && eventValue?.Equals("showNativePhotosPage") == true)
                {
                    // The carousel gets one attachment carrying the user's validation token, or
                    // null when UserData is null.
                    var displayModel = new ImageCarouselDisplayModel(false)
                    {
                        Images = new ObservableCollection<FileAttachment> { new FileAttachment { FileAttachmentUrl = url, ValidationToken = UserData?.ValidationToken } }
                    };
                    await NavigationHelper.NavigateToReadOnlyPageAsync(Navigation, displayModel, true, true);
                }
                else
                {
                    await NavigationHelper.PopAsync<IJobLogListPageViewModel>(Navigation);
                    // The token is cleared only after the pop completes.
                    ValidationToken = string.Empty;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
