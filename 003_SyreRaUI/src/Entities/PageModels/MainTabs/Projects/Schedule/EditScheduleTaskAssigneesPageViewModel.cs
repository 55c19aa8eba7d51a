/*
 * A view model for the page where the user picks the assignees of a schedule task. The caller's
 * current selection arrives through TransferredData, and Load or Retry fetch the assignable users
 * from the repository. The current search text then narrows them into _searchedAssigneesList,
 * which is sorted and grouped into AssignableUserList, with each user already in
 * _selectedAssignees marked as selected. Toggling a user edits _selectedAssignees and rebuilds the
 * list, and PopoutToEditSchedule hands the selection to the add/edit task page before popping
 * back.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.ContractorListServices;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.Navigation;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule
{
    public class EditScheduleTaskAssigneesPageViewModel : SyreRaSearchViewModel, IEditScheduleTaskAssigneesPageViewModel
    {
        #region Fields
        private readonly IContractorListServiceRepository _contractorListServiceRepository;
        /// <summary>
        /// Holds the full list from the last successful fetch; every search filters from this list,
        /// not from the previous result.
        /// </summary>
        private List<AssignableUser> _allAssignees = new List<AssignableUser>();
        /// <summary>
        /// Stays null until the first filter runs. When the search is blank it points at the same
        /// list object as _allAssignees, until the sort in SetupAssigneesForDisplay replaces it
        /// with a copy.
        /// </summary>
        private List<AssignableUser> _searchedAssigneesList;
        /// <summary>
        /// Holds the outgoing selection. TransferredData can replace it with the caller's own list
        /// object, so toggles then change that list directly.
        /// </summary>
        private List<SelectableUserDisplayModel> _selectedAssignees;
        private string _doneToolBarItemText;
        private bool _isDoneToolBarItemVisible;
        private bool _showNoAssigneesScreen;
        #endregion Fields

        #region Constructors
        public EditScheduleTaskAssigneesPageViewModel(
            IContractorListServiceRepository contractorListService,
            IAnalyticsService analyticsService,
            IMessageDialogService dialogService,
            IUserDataHelper userDataHelper,
            INavigationHelper navigationHelper
            )
            : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            AssignableUserList = new ObservableRangeCollection<Grouping<string, SelectableUserDisplayModel>>();
            _contractorListServiceRepository = contractorListService;
            _allAssignees = new List<AssignableUser>();
            _selectedAssignees = new List<SelectableUserDisplayModel>();

            AssigneeSelected = BaseCommand.FromTask<SelectableUserDisplayModel>(
                async (SelectableUserDisplayModel selectedAssignee) =>
                    await AssigneeSelectedAsync(selectedAssignee));

            // The seconds value goes to GetAssignableUsersList unchanged. Retry passes 1 where
            // Load passes the shared constant.
            Load = BaseCommand.FromTask(async () =>
                await LoadDataAsync(ClientConstants.NeedsToRefreshTimeInSeconds));

            Retry = BaseCommand.FromTask(async () =>
                await LoadDataAsync(numberOfSeconds: 1));

            PopoutToEditSchedule = BaseCommand.FromTask(async () =>
                await PopoutToEditScheduleAsync());
        }
        #endregion Constructors

        #region Interface Properties

        /// <summary>
        /// _searchedAssigneesList may be the same object as _allAssignees, so the second Clear can
        /// act on a list that is already empty. The null-conditional covers the case where no
        /// search has run yet.
        /// </summary>
        protected override Task ClearModelData()
        {
            AssignableUserList.Clear();
            _allAssignees.Clear();
            _searchedAssigneesList?.Clear();
            SearchBarText = string.Empty;
            _selectedAssignees.Clear();
            return Task.CompletedTask;
        }

        public string DoneToolBarItemText { get => _doneToolBarItemText; set => SetProperty(ref _doneToolBarItemText, value); }
        public bool IsDoneToolBarItemVisible { get => _isDoneToolBarItemVisible; set => SetProperty(ref _isDoneToolBarItemVisible, value); }
        public ObservableRangeCollection<Grouping<string, SelectableUserDisplayModel>> AssignableUserList { get; set; }
        public ICommand AssigneeSelected { get; }
        public ICommand PopoutToEditSchedule { get; }
        public bool ShowNoAssigneesScreen { get => _showNoAssigneesScreen; set => SetProperty(ref _showNoAssigneesScreen, value); }
        public override object TransferredData
        {
            set
            {
                // Any value that is not a List<SelectableUserDisplayModel> is ignored, which keeps
                // the earlier selection.
                if (value is not List<SelectableUserDisplayModel> selectedAssignees)
                    return;

                _selectedAssignees = selectedAssignees;
            }
        }

        #endregion Interface Properties

        #region Private Methods

        #region Data Loading Methods

        /// <summary>
        /// Explicit interface implementation that forwards to the base IsBusy, so both views of the
        /// flag share one value.
        /// </summary>
        bool INavigatingViewModel.IsBusy { get => base.IsBusy; set => base.IsBusy = value; }

        private async Task LoadDataAsync(int numberOfSeconds)
        {
            LoadCompleted = false;
            IsBusy = true;
            ShowNoMatchesFoundScreen = false;
            await LoadDataInternalAsync(numberOfSeconds);
            // IsDoneToolBarItemVisible is set to true only on a successful load and to false in
            // the catch, so after a failed load the Done text is empty.
            DoneToolBarItemText = IsDoneToolBarItemVisible ? GetTranslation("Done") : string.Empty;
            IsBusy = false;
            LoadCompleted = true;
        }

        private async Task LoadDataInternalAsync(int numberOfSeconds)
        {
            try
            {
                // The fetched list replaces _allAssignees. The current SearchBarText is then
                // reapplied, so an active search survives a refresh or a retry.
                _allAssignees = await _contractorListServiceRepository.GetAssignableUsersList(numberOfSeconds, true);
                await PerformSearchAsync(SearchBarText);
                await SetupAssigneesForDisplay();
                ShowErrorScreen = false;
                IsDoneToolBarItemVisible = true;
                LastRefreshTime = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                IsDoneToolBarItemVisible = false;
                // The exception is handed to the base handler rather than rethrown, so
                // LoadDataAsync still clears IsBusy and sets LoadCompleted afterwards.
                ErrorHappened(ex);
            }
        }

        #endregion Data Loading Methods

        #region Searching Methods

        protected override async Task PerformSearchAsync(string searchBarText)
        {
            await FilterAssigneesBySearchStringAsync(searchBarText);
            await SetupAssigneesForDisplay();
        }

        protected override async Task CancelSearchAsync()
        {
            await FilterAssigneesBySearchStringAsync(string.Empty);
            await SetupAssigneesForDisplay();
            await Task.CompletedTask;
        }

        private async Task FilterAssigneesBySearchStringAsync(string searchText)
        {
            if (searchText.IsBlank())
            {
                // A blank search shares the full list instead of copying it.
                _searchedAssigneesList = _allAssignees;
                return;
            }

            // Each field is matched with OrdinalIgnoreCase. For example, "ann" matches a FirstName
            // of "Anna" or a LastName of "Hannah".
            searchText = searchText.ToLowerInvariant();
            _searchedAssigneesList = _allAssignees
                .Where(assignee =>
                    assignee.FirstName.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                    assignee.LastName.Contains(searchText, StringComparison.OrdinalIgnoreCase) ||
                    assignee.DisplayName.Contains(searchText, StringComparison.OrdinalIgnoreCase))
                .ToList();
            await Task.CompletedTask;
        }

        protected override async Task NavigateToFilterPageAsync()
        {
            await Task.CompletedTask;
        }

        #endregion Searching Methods

        #region Command Event Handlers

        private async Task PopoutToEditScheduleAsync()
        {
            // The selection is sent to the parent's view model before the pop, so it is in place
            // when that page shows again.
            NavigationHelper.SendDataToModel<IEditScheduleTaskAssigneesPageViewModel, IAddEditScheduleTaskPageViewModel>(_selectedAssignees, ParentPage);
            await NavigationHelper.PopAsync(Navigation);
            await Task.CompletedTask;
        }

        private async Task SetupAssigneesForDisplay()
        {
            // An empty result gets one of two screens. No-matches shows when search text exists,
            // no-assignees when it does not. A search of only spaces counts as blank for filtering
            // but not here: with no fetched users it gives no-matches.
            ShowNoMatchesFoundScreen = !_searchedAssigneesList.Any() && !string.IsNullOrEmpty(SearchBarText);
            ShowNoAssigneesScreen = !_searchedAssigneesList.Any() && string.IsNullOrEmpty(SearchBarText);
            if (ShowNoMatchesFoundScreen || ShowNoAssigneesScreen)
            {
                // Clears any stale groups so they do not show behind an empty-state screen.
                AssignableUserList.Clear();
                return;
            }

            // Sorting by DisplayName here sets the order of users inside each group, because
            // GroupBy keeps the order of its source.
            _searchedAssigneesList = _searchedAssigneesList.OrderBy(assignee => assignee.DisplayName).ToList();
            BuildAssigneeDisplayList();
            await Task.CompletedTask;
        }

        private async Task AssigneeSelectedAsync(SelectableUserDisplayModel selectedAssigneeDisplayModel)
        {
            // The tapped model is flipped first, and the new state decides whether the user is
            // added or removed. The user is found by id in the filtered list, which contains the
            // tapped item.
            selectedAssigneeDisplayModel.IsSelected = !selectedAssigneeDisplayModel.IsSelected;
            var selectedAssignee = _searchedAssigneesList.FirstOrDefault(user => user.AssigneeOId == selectedAssigneeDisplayModel.AssigneeId);
            if (selectedAssigneeDisplayModel.IsSelected)
                _selectedAssignees.Add(selectedAssignee.GetSelectableUserDisplayModel(true));
            else
                _selectedAssignees.RemoveAll(x => x.AssigneeId == selectedAssigneeDisplayModel.AssigneeId);
            // Rebuilds every item from _selectedAssignees so the display models agree with the new
            // selection.
            BuildAssigneeDisplayList();
            await Task.CompletedTask;
        }

        private void BuildAssigneeDisplayList()
        {
            var assigneeDisplayList = _searchedAssigneesList.Select(GetAssigneeItemForDisplay).ToList();

            // Groups are ordered by key in descending order, and ReplaceRange swaps the whole
            // collection in one step.
            AssignableUserList.ReplaceRange(assigneeDisplayList.GroupBy(p => p.GroupName).OrderByDescending(x => x.Key).Select(i => new Grouping<string, SelectableUserDisplayModel>(i.Key, i)));
        }

        private SelectableUserDisplayModel GetAssigneeItemForDisplay(AssignableUser assignee)
        {
            // Matches by id. A user found in the selection gets IsConfirmed copied from that
            // entry's ConfirmationType, which changes the shared object in _allAssignees, before
            // being shown as selected.
            var existingAssignee = _selectedAssignees.FirstOrDefault(user => user.AssigneeId == assignee.AssigneeOId);
            if (existingAssignee != null)
            {
                assignee.IsConfirmed = existingAssignee.ConfirmationType == Core.Entities.Enums.ScheduleTaskAssigneeConfirmationType.Confirmed;
                return assignee.GetSelectableUserDisplayModel(true);
            }
            return assignee.GetSelectableUserDisplayModel();
        }
        #endregion Command Event Handlers
        #endregion Private Methods
    }
}
