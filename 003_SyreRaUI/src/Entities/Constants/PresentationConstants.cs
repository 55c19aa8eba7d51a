/*
 * Gathers the presentation layer's compile-time constants: an email validation pattern, small
 * numeric limits, message keys for events, JavaScript injected into web views, and nested groups
 * of error codes, event names, page names and project group defaults. Every member is const, so C#
 * copies each value into any assembly that references it, and a changed value reaches that
 * assembly only after it is rebuilt. Some groups build their strings with nameof, so the text
 * follows the identifier. Others use literals, which stay fixed when the identifier is renamed.
 */
namespace SyreRa.UI.Entities.Constants
{
    public static class PresentationConstants
    {
		/// <summary>
		/// Anchored with \A and \Z, so the whole input must match and not just part of it. The
		/// local part is one or more dot-separated runs of letters, digits and the listed symbols,
		/// so a leading, trailing or doubled dot fails. After the @ come one or more labels, each
		/// followed by a dot, then a final label. Every label starts and ends with a letter or
		/// digit and may hold hyphens only inside, so a domain with no dot, or a label starting
		/// with a hyphen, fails. Only lowercase letters are listed, so uppercase input matches only
		/// under case-insensitive matching.
		/// </summary>
		public const string EmailValidationPatern = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
		public const int MaximumMessageImageCount = 5;
		public const int MinimumSearchLength = 3;

		#region Events

		/// <summary>
		/// Each event key is built with nameof, so its value is exactly its identifier text.
		/// Renaming a constant therefore changes the string it carries, and every place that uses
		/// it by name picks up the new text on rebuild.
		/// </summary>
		public const string ProjectMilestonesReady = nameof(ProjectMilestonesReady);
		public const string RefreshAllData = nameof(RefreshAllData);
		public const string RefreshRequired = nameof(RefreshRequired);
		public const string UpdateProjectOverviewToolbarItems = nameof(UpdateProjectOverviewToolbarItems);
        public const string UpdateProjects = nameof(UpdateProjects);
        public const string UpdateConversationPageToolbarItems = nameof(UpdateConversationPageToolbarItems);
		public const string UpdateConversationThreadPageToolbarItems = nameof(UpdateConversationThreadPageToolbarItems);
		public const string UpdateCommunications = nameof(UpdateCommunications);
        public const string UpdateScheduleTaskDetailsPageChatDisplay = nameof(UpdateScheduleTaskDetailsPageChatDisplay);
        public const string UnitTypesReady = nameof(UnitTypesReady);
        public const string ChargeTypesReady = nameof(ChargeTypesReady);
        public const string MainTabPositionChanged = nameof(MainTabPositionChanged);
        public const string PickerItemsReady = nameof(PickerItemsReady);

		#endregion

        #region JavaScript scripts

        /// <summary>
        /// The function targets the first div that is a direct child of the element with id Li3 and
        /// clears only its inline max-height. Rules from stylesheets stay in effect, and if no such
        /// element exists nothing happens. The leading javascript: prefix works as a URL scheme,
        /// and when the text is evaluated directly as script it parses as a statement label, so the
        /// function runs either way.
        /// </summary>
        public const string RemoveLabelsHeightScriptInPhotosPage = @"javascript:
			(function() {
				// Find the div element with the style max-height
				var divElement = document.querySelector('#Li3 > div');
				// Check if the div element exists
				if (divElement) {
					// Remove the max-height style
					divElement.style.maxHeight = '';
				}
			})();";

		/// <summary>
		/// Runs as plain script with top-level vars and listeners on document.body, so head and
		/// body must exist, and injecting it twice adds a second set of listeners. The viewport tag
		/// allows pinch zoom up to 5x. On a two-finger touch, finger distance divided by 100 is the
		/// scale, so 250 px apart gives 2.5. A larger scale than last time calls the global
		/// jsBridge.invokeAction with imageZoomedIn. A smaller one sends imageZoomedOut only within
		/// 0.1 of 1: 1.05 after 1.3 reports, 1.5 after 2 does not. It also hides both photo back
		/// buttons; doubled quotes are the verbatim escape.
		/// </summary>
		public const string ManageWebViewImageScript = @"
			// Add zooming support
			var metaTag = document.createElement('meta');
			metaTag.name = 'viewport';
			metaTag.content = 'width=device-width, initial-scale=1, maximum-scale=5, user-scalable=yes';
			document.getElementsByTagName('head')[0].appendChild(metaTag);
			// Zoom in/out detection
			var currentScale = 1;
			var originalScale = 1;
			var isDoubleTap = false;
			function detectZoom(event) {
			    if (event.touches.length == 2) {
			        var distance = Math.sqrt(
			            Math.pow(event.touches[0].pageX - event.touches[1].pageX, 2) +
			            Math.pow(event.touches[0].pageY - event.touches[1].pageY, 2)
			        );
			        var scale = distance / 100;
			        if (scale > currentScale) {
			            // Zoom in
			            jsBridge.invokeAction(""imageZoomedIn"");
			        } else if (scale < currentScale) {
			            // Zoom out
			            if (Math.abs(scale - originalScale) < 0.1) {
			                jsBridge.invokeAction(""imageZoomedOut"");
			            }
			        }
			        currentScale = scale;
			    }
			}
			document.body.addEventListener('touchstart', detectZoom);
			document.body.addEventListener('touchmove', detectZoom);
			document.body.addEventListener('touchend', detectZoom);
			// Hide the chevron button
			var buttons = document.querySelectorAll('button[id=""normalPhotosBack""], button[id=""threeSixtyPhotosBack""]');
		    buttons.forEach(function(btn) {
				if (btn) {
					btn.style.display = 'none';
				}
			});
		";

        #endregion

		/// <summary>
		/// Unlike the keys in the Events region, this and UpdatePurchaseOrderDetailsPageChatDisplay
		/// are plain literals, so renaming either identifier leaves its string unchanged.
		/// </summary>
		public const string FocusChangeOrderDeclineReasonTextEditor = "FocusChangeOrderDeclineReasonTextEditor";
        public const int DalravexContractorId = 10106;
        public const string UpdatePurchaseOrderDetailsPageChatDisplay = "UpdatePurchaseOrderDetailsPageChatDisplay";

        /// <summary>
        /// Result labels whose values come from nameof, giving exactly "Error" and "Success".
        /// </summary>
        public static class ActionResult
		{
			public const string Error = nameof(Error);
			public const string Success = nameof(Success);
		}

		/// <summary>
		/// Negative integer codes grouped in numeric bands by area: purchase orders in the -2200s,
		/// estimating in the -1600s, time entries in the -1700s, and change orders from -4001 to
		/// -4004. Every value here is distinct, which a switch over these constants relies on,
		/// since duplicate case labels do not compile. The entries are not in numeric order, so
		/// check the whole list for a clash before adding a code.
		/// </summary>
		public static class ErrorCodes
		{
            /// <summary>
            /// Sits at -2001, just outside the -2200s purchase order band.
            /// </summary>
            public const int GeneralExceptionErrorCode = -2001;
            public const int ScheduleInDraftErrorCode = -1411;
            public const int UpdateSchedulePermissionLostErrorCode = -1423;
            public const int UserLostEditFinancialsPermissions = -402;
			public const int UserLostViewFinancialsPermissions = -403;
            public const int PurchaseOrderAlreadyVoided = -2233;
			public const int PurchaseOrderAlreadyDeclined = -2234;
			public const int PurchaseOrderAlreadyAccepted = -2235;
			public const int PurchaseOrderTitleIsRequired = -2201;
			public const int PurchaseOrderNumberIsRequired = -2202;
			public const int PurchaseOrderNumberAlreadyInUse = -2203;
			public const int PurchaseOrderPartnerAssigneeRequired = -2205;
            public const int PurchaseOrderNumberLengthExceeded = -2222;
            public const int PurchaseOrderLineItemDescriptionRequired = -2206;
			public const int PurchaseOrderLineItemAcctCodeRequired = -2207;
			public const int PurchaseOrderLineItemVarianceCodeRequired = -2208;
			/// <summary>
			/// These two outdated-purchase-order codes are separate values; their names tell a page
			/// refresh apart from a redirect to purchase order details.
			/// </summary>
			public const int PurchaseOrderOutdatedRefreshPage = -2240;
			public const int PurchaseOrderOutDatedRedirectToPODetails = -2242;
			public const int ExceptionOccuredSavingFile = -801;
			public const int PurchaseOrderAlreadyReleased = -2211;
            public const int PurchaseOrderDraftPaymentsExist = -2212;
            public const int OverlappingTimeEntryExists = -1712;
            public const int AdjustingOverlappingTimeEntryNotAllowed = -1716;
            public const int TimeEntryOutDated = -1717;
            public const int EstimatingCostCodeRequired = -1601;
            public const int EstimatingLineDescriptionRequired = -1602;
            public const int EstimatingMarkupValueCannotExceed7Point2Digits = -1604;
            public const int EstimatingCombinedSellPriceMarkupMultipliersCannotExceed99Percent = -1605;
            public const int EstimatingColumnConfigChangedWhileEditingEstimate = -1617;
            public const int EstimatingSelectionNameCannotBeBlank = -1623;
            public const int EstimatingSelectionCategoryCannotBeBlank = -1624;
            public const int EstimatingPredefinedOptionDescriptionCannotBeBlank = -1625;
            public const int ChangeOrderAlreadyReleased = -4001;
            public const int ChangeOrderDoesNotExist = -4002;
            public const int ChangeOrderTitleRequired = -4003;
            public const int ReleasingChangeOrderRequiresAtleastOneBuilderUserApprovalSelection = -4004;
            public const int ProjectIsArchivedErrorCode = -3201;
        }

        /// <summary>
        /// Event names are literals, not nameof. Several contain spaces or differ from their
        /// identifiers; for example, LoadedEditEntryPage is "Loaded Time Clock Entry Page". Read
        /// the value rather than assuming it matches the name.
        /// </summary>
        public static class EventName
		{
			public const string AddImage = "AddImage";
			public const string ClockedInSuccessfully = "ClockedInSuccessfully";
			public const string ClockedOutFromEntryDetail = "ClockedOutFromEntryDetail";
			public const string ClockedOutSuccessfully = "ClockedOutSuccessfully";
			public const string ClockInFailed = "ClockInFailed";
			public const string ClockInUnSuccessfull = "ClockInUnSuccessfull";
			public const string ClockInUnSuccessfullAsUserAlreadyClockedIn = "ClockInUnSuccessfullAsUserAlreadyClockedIn";
			public const string ClockOutFailed = "ClockOutFailed";
			public const string TimeClockFutureOverlappingEntryExists = "TimeClockFutureOverlappingEntryExists";
			public const string ClockOutNotesPageLoadingSuccessfull = "ClockOutNotesPageLoadingSuccessfull";
			public const string ClockoutResultedinMultipleEntries = "ClockoutResultedinMultipleEntries";
			public const string ClockOutUnSuccessfull = "ClockOutUnSuccessfull";
			public const string ClockOutUnSuccessfullAsUserAlreadyClockedOut = "ClockOutUnSuccessfullAsUserAlreadyClockedOut";
			public const string ClockOutUnSuccessfullfromEntryDetailasUserAlreadyClockedout = "ClockOutUnSuccessfullfromEntryDetailasUserAlreadyClockedout";
			public const string EntryDetailsPageLoaded = "EntryDetailsPageLoaded";
			public const string FailedtoClockOutFromEntryDetail = "FailedtoClockOutFromEntryDetail";
			public const string FailedtoLoadEntryDetailsPage = "FailedtoLoadEntryDetailsPage";
			public const string FailedToLoadTimeClockEntriesPage = "FailedToLoadTimeClockEntriesPage";
			/// <summary>
			/// Ends in a space, so text concatenated onto it reads as a separate word.
			/// </summary>
			public const string GenericDoh = "Doh screen on ";
			public const string LaunchBrowser = "LaunchBrowser";
			public const string LaunchExternalBrowser = "LaunchExternalBrowser";
			public const string LoadedEditEntryPage = "Loaded Time Clock Entry Page";
			public const string LoadingClockInPage = "LoadingClockInPage";
			public const string LoadingClockOutPage = "LoadingClockOutPage";
			public const string LoadingEmployeesinTimeClockEntryFilterPage = "LoadingEmployeesinTimeClockEntryFilterPage";
			public const string LoadingExistingTimeClockEntriesAfterNewFilterisApplied = "LoadingExistingTimeClockEntriesAfterNewFilterisApplied";
			public const string LoadingTimeClockEntriesPageFromServer = "LoadingTimeClockEntriesPageFromServer";
			public const string Logout = "Logout";
			public const string NavigateToBidConversationsPage = "NavigateToBidConversationsPage";
			public const string NavigateToConversationsPage = "NavigateToConversationsPage";
			public const string NavigateToConversationsPageContractor = "NavigateToConversationsPageContractor";
			public const string NavigateToConversationsPageWithType = "NavigateToConversationsPageWithType";
			public const string NavigateToConversationThreadPage = "NavigateToConversationThreadPage";
			public const string NavigateToImagesCarouselPage = "NavigateToImagesCarouselPage";
			public const string NavigateToIndividualMessageVisibility = "NavigateToIndividualMessageVisibility";
			public const string NavigateToLogin = "NavigateToLogin";
			public const string NavigateToMain = "NavigateToMain";
			public const string NavigateToMainContractor = "NavigateToMainContractor";
			public const string NavigateToMainSingleProject = "NavigateToMainSingleProject";
			public const string NavigateToMoveCommentTopicPage = "NavigateToMoveCommentTopicPage";
			public const string NavigateToNewMessage = "NavigateToNewMessage";
			public const string NavigateToPartnerVisibilityPage = "NavigateToPartnerVisibilityPage";
			public const string NavigateToProjectDetailsPage = "NavigateToProjectDetailsPage";
			public const string NavigateToProjectDetailsPageContractor = "NavigateToProjectDetailsPageContractor";
			public const string NavigateToProjectsFilter = "NavigateToProjectsFilter";
			public const string NavigateToSelectProject = "NavigateToSelectProject";
			public const string NavigateToSettings = "NavigateToSettings";
			public const string NavigateToSettingsProjectsPage = "NavigateToSettingsProjectsPage";
			public const string NavigateToSettingsTypes = "NavigateToSettingsTypes";
			public const string NavigateToSettingsTypesPage = "NavigateToSettingsTypesPage";
			public const string NavigateToTimeClockEditEntryPage = "Navigate to Edit TimeClock Entry Page";
			public const string NavigateToVisibilityPage = "NavigateToVisibilityPage";
			public const string NavigatingBacktoEntriesListAfterSelectingEmployeeFilter = "NavigatingBacktoEntriesListAfterSelectingEmployeeFilter";
			public const string NavigatingtoClockOutPagefromClockOutNotes = "NavigatingtoClockOutPagefromClockOutNotes";
			public const string NavigatingtoEditEntryfromEntryDetailsPage = "NavigatingtoEditEntryfromEntryDetailsPage";
			public const string NavigatingtoEntryDetailsPage = "NavigatingtoEntryDetailsPage";
			public const string NavigatingtoEntryFilterPage = "NavigatingtoEntryFilterPage";
			public const string NavigatingtoNotesPageFromClockOutPage = "NavigatingtoNotesPageFromClockOutPage";
			public const string NavigatingtoTimeClockActivitiesFromClockOutPage = "NavigatingtoTimeClockActivitiesFromClockOutPage";
			public const string NavigatingtoTimeClockEntryTypesFromClockOutPage = "NavigatingtoTimeClockEntryTypesFromClockOutPage";
			public const string NavigatingtoTimeClockProjectsFromClockOutPage = "NavigatingtoTimeClockProjectsFromClockOutPage";
			public const string NotesSaved = "NotesSaved";
			public const string ResetPassword = "ResetPassword";
			public const string ResetSettings = "ResetSettings";
			public const string SendNewMessage = "SendNewMessage";
			public const string SwitchTimeEntrySuccessful = "SwitchTimeEntrySuccessful";
			public const string SwitchTimeEntryUnsuccessfull = "SwitchTimeEntryUnsuccessfull";
			public const string TimeClockEntryFilterEmployeeSelected = "TimeClockEntryFilterEmployeeSelected";
			public const string TimeClockLoadingPageFailed = "TimeClockLoadingPageFailed";
			public const string UpdateTimeClockEntry = "Update Time Clock Entry";
			public const string UserStartsSearchingHisEntries = "UserStartsSearchingHisEntries";
            public const string NewSelectionCreatedForChangeOrder = "NewSelectionCreatedForChangeOrder";
            public const string SpecsAndSelectionsPageFailed = "SpecsAndSelectionsPageFailed";
            public const string SpecsAndSelectionDetailsListLoadingFailed = "SpecsAndSelectionDetailsListLoadingFailed";
            public const string SpecsAndSelectionDetailsLoadingFailed = "SpecsAndSelectionDetailsLoadingFailed";
            public const string LoadingSpec = "Loading Spec";
            public const string MakeSelection = "Make Selection";
            public const string ClearSelection = "Clear Selection";
            public const string CompleteScheduleTaskBySlider = "Completing Schedule Task by Slider";
            public const string CompleteScheduleTaskByButton = "Completing Schedule Task by Button";
            public const string ChangeOrderSavedAsDraft = "ChangeOrderSavedAsDraft";
            public const string ChangeOrderReleased = "ChangeOrderReleased";
            public const string BudgetedHourSaved = "BudgetedHourSaved";
        }

        /// <summary>
        /// Constant variables for Exception error messages
        /// </summary>
        public static class ExceptionErrorMessages
        {
            public const string ConnectionFailureMessage = "Connection failure, please check your network connection.";
        }

        /// <summary>
        /// Page keys mix nameof and literal strings. Every value currently equals its identifier,
        /// but only the nameof entries follow a rename; a renamed literal entry keeps its old key.
        /// </summary>
        public static class PageNames
		{
			public const string BidConversationsPage = nameof(BidConversationsPage);
			public const string Cache = nameof(Cache);
			public const string CeoDashboardPage = "CeoDashboardPage";
			public const string CommunicationsPage = "CommunicationsPage";
			public const string CommunicationsPageSingle = "CommunicationsPageSingle";
			public const string ContactsPage = "ContactsPage";
			public const string ConversationsPage = nameof(ConversationsPage);
			public const string ConversationsPageWithType = nameof(ConversationsPageWithType);
			public const string ConversationThreadPage = nameof(ConversationThreadPage);
			public const string Crash = nameof(Crash);
			public const string Diag = nameof(Diag);
			public const string ExtendedSplashScreen = "ExtendedSplashScreen";
			public const string FileDisplayWebviewPage = nameof(FileDisplayWebviewPage);
			public const string ForceAppUpdateScreen = nameof(ForceAppUpdateScreen);
			public const string ImagesCarouselPage = nameof(ImagesCarouselPage);
			public const string IndividualMessageVisibility = nameof(IndividualMessageVisibility);
			public const string Logging = nameof(Logging);
			public const string Login = "Login";
			public const string Main = "Main";
			public const string MainContractor = nameof(MainContractor);
			public const string MainSingleProject = nameof(MainSingleProject);
			public const string MaintenancePage = nameof(MaintenancePage);
			public const string MoreTabsPage = nameof(MoreTabsPage);
			public const string MoveCommentConversationsPage = nameof(MoveCommentConversationsPage);
			public const string MoveCommentTopicPage = nameof(MoveCommentTopicPage);
			public const string NewMessagePage = "NewMessagePage";
			public const string PartnerVisibilityPage = nameof(PartnerVisibilityPage);
			public const string Perf = nameof(Perf);
			public const string ProjectDetailsPage = "ProjectDetailsPage";
			public const string ProjectSettingsPage = "ProjectSettingsPage";
			public const string ProjectsFilterPage = nameof(ProjectsFilterPage);
			public const string ProjectsPage = "ProjectsPage";
			public const string ProjectsPageSingle = "ProjectsPageSingle";
			public const string SampleModal = "SampleModal";
			public const string SelectProjectPage = nameof(SelectProjectPage);
			public const string Settings = "Settings";
			public const string SettingsProjects = nameof(SettingsProjects);
			public const string SettingsTypes = "SettingsTypes";
			public const string TaskPage = nameof(TaskPage);
			public const string TaskView = nameof(TaskView);
			public const string TimeClockPageNative = nameof(TimeClockPageNative);
			public const string VisibilityPage = nameof(VisibilityPage);
			public const string WebView = "WebView";
		}

		/// <summary>
		/// Values come from nameof, so they are exactly "All" and "None".
		/// </summary>
		public static class ProjectGroupDefaultValues
		{
			public const string All = nameof(All);
			public const string None = nameof(None);
		}
	}
}
