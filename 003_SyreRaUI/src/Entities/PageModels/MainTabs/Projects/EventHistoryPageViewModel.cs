/*
 * Shows the event history of one association, a type plus an id, as a list of two-row items.
 * Navigation passes an EventHistoryDataTransfer into TransferredData, which records the
 * association and the title. The Load and Retry commands then run LoadDataAsync, which fetches
 * events from the project client service when the refresh check allows and replaces the whole
 * list. ClearModelData empties the title and the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Events;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.Core.Entities.Interfaces.Repositories;
using MvvmHelpers;


namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects
{
    public class EventHistoryPageViewModel : NavigatingViewModel, IEventHistoryPageViewModel, INavigatingViewModel
    {
        #region Fields
        /// <summary>
        /// Together with _associationId, this selects whose events are fetched; both hold default
        /// values until a transfer sets them, and TransferredData compares against them to spot a
        /// repeat opening.
        /// </summary>
        private EventAssociationType _associationType;
        private int _associationId;

        private string _pageTitle;

        private readonly IProjectClientService _projectClientService;
        #endregion

        #region Constructor
        public EventHistoryPageViewModel(
            IProjectClientService projectClientService,
            IAnalyticsService analyticsService, 
            IMessageDialogService dialogService,
            IUserDataHelper userDataHelper,
            INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            _projectClientService = projectClientService;

            // Load uses the shared refresh window from ClientConstants, while Retry passes 1
            // second so that a retry after an error fetches again almost at once.
            Load = BaseCommand.FromTask(() => LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));
            Retry = BaseCommand.FromTask(() => LoadDataAsync(1));

            EventHistoryDisplayList = [];
        }
        #endregion

        #region Properties
        protected override Task ClearModelData() => ResetDataAsync();
        /// <summary>
        /// The association fields are kept on purpose; the same item opened again after a clear
        /// takes its title again from TransferredData.
        /// </summary>
        private async Task ResetDataAsync()
        {
            PageTitle = string.Empty;
            EventHistoryDisplayList.Clear();
            await Task.CompletedTask;
        }

        public override object TransferredData
        {
            set
            {
                // Opening the same association again keeps the loaded list until the load; each
                // opening resets the time so the load fetches the events since.
                if(value is EventHistoryDataTransfer transfer)
                {
                    LastRefreshTime = DateTime.MinValue;
                    PageTitle = transfer.PageTitle;
                    if(transfer.AssociationType == _associationType && transfer.AssociationId == _associationId)
                        return;

                    _associationType = transfer.AssociationType;
                    _associationId = transfer.AssociationId;
                }
            }
        }
        public ObservableRangeCollection<DefaultTwoRowDisplayModel> EventHistoryDisplayList { get; set; }
        public string PageTitle {
            get => _pageTitle;
            set => SetProperty(ref _pageTitle, value);
        }




        #endregion

        #region Methods
        private async Task LoadDataAsync(int secondsToRefresh)
        {
            // LoadCompleted stays false and IsBusy true for the whole fetch, so the view can tell
            // a running load from a finished one.
            LoadCompleted = false;
            IsBusy = true;
            await LoadDataInternalAsync(secondsToRefresh);
            LoadCompleted = true;
            IsBusy = false;
        }


        private async Task LoadDataInternalAsync(int secondsToRefresh)
        {
            // When NeedsToRefresh, given the window in seconds, returns false, the fetch is
            // skipped and the list already shown stays.
            if (!NeedsToRefresh(TimeSpan.FromSeconds(secondsToRefresh)))
                return;

            try
            {
                List<EventHistoryItem> eventHistoryList = await _projectClientService.GetProjectFeatureEventHistoryListAsync(_associationId, _associationType);

                // ReplaceRange swaps the list contents in one step: Message goes to the first row,
                // EventDateDisplay to the second and EventId to ItemId.
                EventHistoryDisplayList.ReplaceRange(eventHistoryList.Select(x => new DefaultTwoRowDisplayModel
                {
                    PrimaryText = x.Message,
                    SecondaryText = x.EventDateDisplay,
                    ItemId = x.EventId
                }));

                ShowErrorScreen = false;
                // The time is stamped only after a successful fetch, so a failure leaves
                // LastRefreshTime unchanged.
                LastRefreshTime = DateTime.UtcNow;
            }
            catch (Exception e)
            {
                // On failure the list keeps whatever it held before the call.
                ErrorHappened(e);
            }
        }

        /// <summary>
        /// Explicit interface member that forwards to the base IsBusy, so callers through
        /// INavigatingViewModel read and set the same flag.
        /// </summary>
        bool INavigatingViewModel.IsBusy { get => IsBusy; set => IsBusy = value; }
        #endregion
    }
}
