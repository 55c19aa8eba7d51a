namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Questions
{
    using System.Globalization;
    using System.Net;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using SyreRa.Core.Entities.Constants;
    using SyreRa.Core.Entities.Interfaces.Platform;
    using SyreRa.Core.Entities.Interfaces.Repositories;
    using SyreRa.UI.Entities.Commands;
    using SyreRa.UI.Entities.Interfaces.Common;
    using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Questions;
    using SyreRa.UI.Entities.Interfaces.Navigation;

    /// <summary>
    /// The page model for the questionslist page. It manages questions associated with a project by navigating to the appropriate URL. 
    /// </summary>
    public class QuestionListPageViewModel : WebPageViewModel, IQuestionListPageViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuestionListPageViewModel"/> class.
        /// </summary>
        /// <param name="analyticsService">The analytics service.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="userDataHelper">The user data helper.</param>
        /// <param name="navigationHelper">The generic navigation helper. </param>
        public QuestionListPageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
            : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            // HandleNavigation and NavigateBack both pop this page; NavigateBack builds a new
            // command on each read, so bindings may receive a different instance each time.
            this.HandleNavigation = BaseCommand.FromTask(() => this.NavigateBackAsync(), null);
        }

        /// <summary>
        /// Sets the data passing to this view model
        /// </summary>
        public override object TransferredData
        {
            set
            {
                var projectId = 0;
                // Anything other than an int, including null, leaves ProjectId unchanged instead
                // of resetting it to 0.
                if (value is not int intValue)
                {
                    return;
                }
                else
                {
                    projectId = intValue;
                }

                this.ProjectId = projectId;
            }
        }

        /// <summary>
        /// Gets the URL of questionslist.aspx, prefixed with the web view redirect URI
        /// due to a restriction from server side for security purpose
        /// </summary>
        public override string Url
        {
            get
            {
                // InvariantCulture keeps the project number as plain digits whatever the device
                // culture is.
                var targetUrl = string.Format(CultureInfo.InvariantCulture, "shared/questionlist.aspx?projectoid={0}", this.ProjectId);
                // The inner address is URL-encoded as a whole so its own "?" and "=" stay inside
                // the single redirect parameter; without encoding they would be read as part of
                // the outer web view link.
                var fullUrl = ClientConstants.SyreRaContractorClientWebViewBaseUri.AbsoluteUri + WebUtility.UrlEncode(ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + targetUrl);
                return fullUrl;
            }
        }

        /// <summary>
        /// Gets the NavigateBack command
        /// </summary>
        public ICommand NavigateBack
        {
            get
            {
                return BaseCommand.FromTask(() => this.NavigateBackAsync(), null);
            }
        }

        /// <summary>
        /// Any event from the web page closes the page, as HandleNavigation does.
        /// </summary>
        protected override async void HandleNavigationAsync(string eventValue, string url, bool isEventParsed, bool isUrlParsed)
        {
            await this.NavigateBackAsync();
        }

        /// <summary>
        /// Navigates back from the Question List Page
        /// </summary>
        /// <returns>A task</returns>
        private async Task NavigateBackAsync()
        {
            await this.NavigationHelper.PopAsync<IQuestionListPageViewModel>(this.Navigation);
            // The token is cleared only after the pop has completed, so a failed pop leaves it in
            // place.
            this.ValidationToken = string.Empty;
        }
    }
}
