/*
 * Lets the user choose partners from a list handed over by navigation, with search and a selection
 * toggle per partner. The TransferredData setter stores a SelectPartnerPageDataTransfer, which
 * must be set before Load or Retry runs. Loading rebuilds _allPartners from its AllPartners, marks
 * those whose UserOId appears in SelectedPartners, filters them into _filteredPartners, and copies
 * that list into the bound Partners collection. Search and cancel rerun the filter and display
 * steps. Each toggle edits the shared SelectedPartners list and sends the whole transfer object
 * back to the page models that opened this page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmHelpers;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Communications.Visibility
{
    public class SelectPartnersPageViewModel : NavigatingViewModel, ISelectPartnersPageViewModel
    {
        #region Private Fields

        private string _searchBarText;
        private bool _showNoMatchesFoundScreen;
        private bool _showNoPartnersScreen;
        /// <summary>
        /// Holds every partner built by the last load. It is readonly, so it is cleared and
        /// refilled in place, while _filteredPartners is replaced on each filter.
        /// </summary>
        private readonly List<SelectableTypeDisplayModel<UserInfo>> _allPartners = new();
        private List<SelectableTypeDisplayModel<UserInfo>> _filteredPartners = new();
        private SelectPartnerPageDataTransfer _transferredData;

        #endregion

        #region Public Properties

        public override object TransferredData
        {
            set
            {
                // A value of any other type, or null, is ignored, and the previously stored
                // transfer data stays in use.
                if (value is not SelectPartnerPageDataTransfer data) return;
                _transferredData = data;
            }
        }

        public bool ShowNoMatchesFoundScreen
        {
            get => _showNoMatchesFoundScreen;
            set => SetProperty(ref _showNoMatchesFoundScreen, value);
        }

        public string SearchBarText
        {
            get => _searchBarText;
            set => SetProperty(ref _searchBarText, value);
        }

        public ICommand CancelSearch { get; }

        public ICommand SearchItems { get; }

        public ICommand TogglePartnerSelection { get; }

        public ObservableRangeCollection<SelectableTypeDisplayModel<UserInfo>> Partners { get; set; } = new();

        public bool ShowNoPartnersScreen
        {
            get => _showNoPartnersScreen;
            set => SetProperty(ref _showNoPartnersScreen, value);
        }

        #endregion

        #region Constructor

        public SelectPartnersPageViewModel(IAnalyticsService analyticsService,
                                           IMessageDialogService messageDialogService,
                                           IUserDataHelper userDataHelper,
                                           INavigationHelper navigationHelper) : base(analyticsService,
                                                                                      messageDialogService,
                                                                                      userDataHelper,
                                                                                      navigationHelper)
        {
            // Load tracks LoadCompleted around the load. Retry only toggles IsBusy.
            Load = BaseCommand.FromTask(async () => await LoadDataAsync());
            Retry = BaseCommand.FromTask(async () => await RetryLoadDataAsync());
            SearchBarText = string.Empty;
            // The command parameter is cast to string and used as the search text.
            SearchItems = BaseCommand.FromTask(async (object s) => await SearchProjectsAsync((string)s));
            CancelSearch = BaseCommand.FromTask(async () => await CancelSearchAsync());
            TogglePartnerSelection = BaseCommand.FromTask<SelectableTypeDisplayModel<UserInfo>>(async p =>
            {
                await TogglePartnerSelectionAsync(p);
            });
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Clears both partner lists, the displayed collection and the search text through the same
        /// reset that loading uses.
        /// </summary>
        protected override Task ClearModelData()
        {
            return ResetUIAsync();
        }

        #endregion

        #region Private Methods

        private async Task LoadDataAsync()
        {
            IsBusy = true;

            LoadCompleted = false;
            await LoadDataInternalAsync();
            // This is set even when loading failed, because LoadDataInternalAsync catches its own
            // exceptions.
            LoadCompleted = true;

            IsBusy = false;
        }

        private async Task RetryLoadDataAsync()
        {
            IsBusy = true;
            await LoadDataInternalAsync();
            IsBusy = false;
        }

        private async Task LoadDataInternalAsync()
        {
            try
            {

                // Resetting first keeps repeated loads from adding duplicate entries to
                // _allPartners. It also empties SearchBarText, so the filter below starts from an
                // empty search.
                await ResetUIAsync();

                foreach (var item in _transferredData.AllPartners.Select(p => new SelectableTypeDisplayModel<UserInfo>(p, false)))
                {
                    _allPartners.Add(item);
                }

                // Selected partners are matched to the display models by UserOId. OfType drops the
                // null that FirstOrDefault returns when a selected partner is absent from
                // AllPartners. With all = {A, B} and selected = {A, X}, only A is marked.
                foreach (var item in _transferredData.SelectedPartners.Select(p => _allPartners.FirstOrDefault(i => i.Type.UserOId == p.UserOId)).OfType<SelectableTypeDisplayModel<UserInfo>>())
                {
                    item.IsSelected = true;
                }

                // With no partners at all, only the no-partners screen is shown and the lists stay
                // empty.
                if (!_allPartners.Any())
                {
                    await ResetUIAsync();
                    ShowNoMatchesFoundScreen = false;
                    ShowNoPartnersScreen = true;
                    ShowErrorScreen = false;
                    return;
                }

                ShowNoMatchesFoundScreen = false;
                ShowNoPartnersScreen = false;

                await FilterItemsAsync(SearchBarText);
                await SetupPartnersForDisplayAsync();

                LastRefreshTime = DateTime.UtcNow;
                ShowErrorScreen = false;
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including a missing transfer object, is
                // passed to ErrorHappened instead of escaping the command.
                ErrorHappened(ex);
            }
        }

        private async Task FilterItemsAsync(string searchText)
        {
            _filteredPartners = new List<SelectableTypeDisplayModel<UserInfo>>();

            if (searchText.IsBlank())
            {
                _filteredPartners.AddRange(_allPartners);
                return;
            }

            // The match is a case-insensitive substring test on FullName. For example, "ANN"
            // lowers to "ann" and matches "Joanne Smith".
            var filtered = _allPartners.Where(i => i.Type.FullName.ToLowerInvariant()
                                                            .Contains(searchText.ToLowerInvariant()))
                                                 .ToList();

            _filteredPartners.AddRange(filtered);

            await Task.CompletedTask;
        }

        private async Task SearchProjectsAsync(string text)
        {
            if (_allPartners is null) return;
            await FilterItemsAsync(text);
            await SetupPartnersForDisplayAsync();
        }

        private async Task CancelSearchAsync()
        {
            SearchBarText = string.Empty;

            ShowNoMatchesFoundScreen = false;

            await FilterItemsAsync(string.Empty);
            await SetupPartnersForDisplayAsync();
        }

        private async Task SetupPartnersForDisplayAsync()
        {
            // An empty result shows the no-matches screen when SearchBarText has text and the
            // no-partners screen when it is blank. This checks the bound SearchBarText, not the
            // text given to the search command.
            if (!_filteredPartners.Any())
            {
                Partners.Clear();
                ShowNoMatchesFoundScreen = !string.IsNullOrWhiteSpace(SearchBarText);
                ShowNoPartnersScreen = string.IsNullOrWhiteSpace(SearchBarText);
                return;
            }

            ShowNoMatchesFoundScreen = false;

            // The displayed items are the same instances held in _allPartners. A selection change
            // made through Partners therefore survives later filtering.
            Partners.ReplaceRange(_filteredPartners);
            await Task.CompletedTask;
        }

        private async Task ResetUIAsync()
        {
            Partners.Clear();
            _allPartners?.Clear();
            _filteredPartners?.Clear();

            ShowNoMatchesFoundScreen = false;
            SearchBarText = string.Empty;

            await Task.CompletedTask;
        }

        private async Task TogglePartnerSelectionAsync(SelectableTypeDisplayModel<UserInfo> selected)
        {
            // The lookup uses only the partners currently displayed. A parameter whose UserOId is
            // not among them changes nothing and sends nothing.
            var item = Partners.FirstOrDefault(i => i.Type.UserOId == selected.Type.UserOId);

            if (item is null) return;

            item.IsSelected = !item.IsSelected;
            var selectedListItem = _transferredData.SelectedPartners.FirstOrDefault(i => i.UserOId == item.Type.UserOId);

            // Keeps SelectedPartners in step with IsSelected. A newly selected partner is added
            // only if absent, and a deselected one is removed only if present, so the list gets no
            // duplicates.
            if (selectedListItem is null)
            {
                if (item.IsSelected) _transferredData.SelectedPartners.Add(item.Type);
            }
            else
            {
                if(!item.IsSelected) _transferredData.SelectedPartners.Remove(selectedListItem);
            }

            // After every toggle, the whole transfer object is sent to the comment visibility page
            // model, or otherwise to both the conversation thread and visibility page models.
            if(_transferredData.IsFromCommentVisibilityPage)
            {
                NavigationHelper.SendDataToModel<ISelectPartnersPageViewModel, ICommentVisibilityPageViewModel>(_transferredData);
            }
            else
            {
                NavigationHelper.SendDataToModel<ISelectPartnersPageViewModel, IConversationThreadPageViewModel>(_transferredData);
                NavigationHelper.SendDataToModel<ISelectPartnersPageViewModel, IVisibilityPageViewModel>(_transferredData);
            }

            await Task.CompletedTask;
        }

        #endregion
    }
}
