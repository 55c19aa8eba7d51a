/*
 * Lists the entities of one conversation type within a project, lets the user filter them by name,
 * and opens the chosen one. The project id, type and status arrive through TransferredData.
 * Changing the project or type there marks the list for reload. Load, Retry and RefreshData all go
 * through LoadDataInternalAsync, which fetches into _allItems, filters by the search text into
 * _filteredItems, then copies them into CommunicationItems and sets the empty-state flags. When
 * ReceiveData has taken a comment from the move-comment topic page before the next TransferredData
 * set, choosing an item moves that comment there and pops back to the conversation thread page
 * instead of opening the item.
 */
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications.MoveComment;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.MoveComment;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using IConnectivity = SyreRa.Core.Entities.Interfaces.Http.IConnectivity;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Communications;

public class CommunicationSelectableItemsPageViewModel
    : NavigatingViewModel, ICommunicationSelectableItemsPageViewModel, INavigatingViewModel
{
    private int _projectId;
    private ItemType _conversationType;
    /// <summary>
    /// When set, the next load fetches even if items are already shown and NeedsToRefresh would say
    /// no.
    /// </summary>
    private bool _isRefreshRequired;
    private CommentType _title;
    private string _searchBarText;
    private bool _showNoMatchesFoundScreen;
    private bool _showNoCommunicationsScreen;

    private readonly IProjectClientService _projectClientService;
    private readonly ICommunicationService _communicationService;
    private readonly IConnectivity _connectivity;
    /// <summary>
    /// _allItems keeps the full fetch result so searches can refilter without calling the service
    /// again; _filteredItems is the subset last shown.
    /// </summary>
    private List<Core.Entities.Responses.Projects.ProjectEntity> _allItems;
    private List<Core.Entities.Responses.Projects.ProjectEntity> _filteredItems;
    /// <summary>
    /// _isMoveCommentHandedOver is set by ReceiveData; the next TransferredData set turns it into
    /// _isMoveCommentInProgress and clears it, so both calls must come in that order.
    /// </summary>
    private bool _isMoveCommentInProgress;
    private bool _isMoveCommentHandedOver;
    /// <summary>
    /// Read only while a move is in progress.
    /// </summary>
    private MoveCommentPageDataTransfer _moveCommentDataTransfer;
    private ProjectStatus _projectStatus;

    public CommunicationSelectableItemsPageViewModel(IProjectClientService projectClientService,
        ICommunicationService communicationService,
        IConnectivity connectivity, IAnalyticsService analyticsService, IMessageDialogService messageDialogService,
        IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(analyticsService,
        messageDialogService, userDataHelper, navigationHelper)
    {
        _projectClientService = projectClientService;
        _communicationService = communicationService;
        _connectivity = connectivity;

        _allItems = [];
        _filteredItems = [];

        Load = BaseCommand.FromTask(async () => { await LoadDataAsync(); });
        Retry = BaseCommand.FromTask(async () => { await RetryLoadDataAsync(); });
        RefreshData = BaseCommand.FromTask(async () => { await RefreshDataAsync(); });
        SearchBarText = string.Empty;
        // The command parameter is cast directly, so SearchItems needs a string and
        // NavigateToConversation needs a ProjectEntity.
        SearchItems = BaseCommand.FromTask(async s => { await SearchCommunicationItemsAsync((string)s); });
        NavigateToConversation =
            BaseCommand.FromTask(async s => { await NavigateToConversationAsync((Core.Entities.Responses.Projects.ProjectEntity)s); });
        CancelSearch = BaseCommand.FromTask(async () => { await CancelSearchAsync(); });


        CommunicationItems = new ObservableRangeCollection<Core.Entities.Responses.Projects.ProjectEntity>();
    }

    public override object TransferredData
    {
        set
        {
            if (value is not ConversationsPageDataTransfer dataTransfer) return;
            // Example: moving from project 5 to project 5 with the same type gives false, so the
            // shown list may be reused; any change of project or type gives true.
            _isRefreshRequired = _projectId != dataTransfer.ProjectId ||
                                 _conversationType != dataTransfer.SelectedType;
            _projectId = dataTransfer.ProjectId;
            _conversationType = dataTransfer.SelectedType;
            PageTitle = _conversationType.ToCommentType();
            _projectStatus = dataTransfer.ProjectStatus;
            // Only the list the move page opens after handing over its comment moves it; a move
            // left by going back must not turn the next topic chosen here into a move.
            _isMoveCommentInProgress = _isMoveCommentHandedOver;
            _isMoveCommentHandedOver = false;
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

    public CommentType PageTitle
    {
        get => _title;
        set => SetProperty(ref _title, value);
    }

    public ICommand CancelSearch { get; }

    public ICommand SearchItems { get; }
    public ICommand NavigateToConversation { get; }
    public ICommand RefreshData { get; }

    public ObservableRangeCollection<Core.Entities.Responses.Projects.ProjectEntity> CommunicationItems { get; set; }

    public bool ShowNoCommunicationsScreen
    {
        get => _showNoCommunicationsScreen;
        set => SetProperty(ref _showNoCommunicationsScreen, value);
    }

    protected override Task ClearModelData()
    {
        return ResetUIAsync();
    }


    private async Task LoadDataAsync()
    {
        IsBusy = true;
        LoadCompleted = false;
        // Passes 300 seconds as the window given to NeedsToRefresh, so an ordinary load may reuse
        // items already on screen.
        await LoadDataInternalAsync(300);
        LoadCompleted = true;
        IsBusy = false;
    }

    private async Task RetryLoadDataAsync()
    {
        IsBusy = true;
        // A 1-second window means Retry and RefreshData fetch again almost every time.
        await LoadDataInternalAsync(secondsBetweenLoads: 1);
        IsBusy = false;
    }

    private async Task RefreshDataAsync()
    {
        try
        {
            IsRefreshing = true;
            LoadCompleted = false;
            await LoadDataInternalAsync(secondsBetweenLoads: 1);
            LoadCompleted = true;
        }
        finally
        {
            IsRefreshing = false;
        }
    }

    private async Task LoadDataInternalAsync(int secondsBetweenLoads)
    {
        try
        {
            IsBusy = true;
            ShowNoCommunicationsScreen = false;
            // The fetch is skipped only when all three hold: no forced refresh, items already
            // shown, and NeedsToRefresh false for the window.
            if (!_isRefreshRequired && CommunicationItems.Any() &&
                !NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads))) return;
            // Asks the project client service for this project's entities of the one selected type
            // only.
            _allItems = await _projectClientService.GetEntitiesInfoForProject(_projectId,
                [
                    _conversationType
                ]
            );
            // A null or empty result resets the UI, which also clears the search text, then shows
            // the no-communications screen.
            if (_allItems is null || !_allItems.Any())
            {
                await ResetUIAsync();
                ShowNoCommunicationsScreen = true;
                return;
            }

            // Reapplies the current search text so a refresh keeps the user's filter.
            await FilterItemsAsync(SearchBarText);
            await SetupConversationsForDisplay();
            // The timestamp and the forced-refresh flag are only updated after a non-empty fetch.
            LastRefreshTime = DateTime.UtcNow;
            _isRefreshRequired = false;
        }
        catch (Exception ex)
        {
            // On failure the shown list is left as it was and the no-communications screen is
            // raised.
            ErrorHappened(ex);
            ShowNoCommunicationsScreen = true;
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task FilterItemsAsync(string searchText)
    {
        // Builds a new list rather than clearing the old one.
        _filteredItems = [];
        if (searchText.IsBlank())
        {
            _filteredItems.AddRange(_allItems);
            return;
        }
        // Case-insensitive substring match, e.g. "roof" matches "Main Roof Repair".
        var filtered = _allItems.Where(i => i.ItemName.Contains(searchText, StringComparison.InvariantCultureIgnoreCase))
            .ToList();
        _filteredItems.AddRange(filtered);
        await Task.CompletedTask;
    }

    private async Task SearchCommunicationItemsAsync(string text)
    {
        // Searching before any list exists does nothing.
        if (_allItems is null) return;
        await FilterItemsAsync(text);
        await SetupConversationsForDisplay();
    }

    private async Task CancelSearchAsync()
    {
        // Cleared before refiltering so SetupConversationsForDisplay treats an empty result as "no
        // communications" rather than "no matches".
        SearchBarText = string.Empty;

        ShowNoCommunicationsScreen = false;
        ShowNoMatchesFoundScreen = false;

        await FilterItemsAsync(string.Empty);
        await SetupConversationsForDisplay();
    }

    private async Task SetupConversationsForDisplay()
    {
        if (!_filteredItems.Any())
        {
            CommunicationItems.Clear();

            // The empty-state screen is chosen from SearchBarText, not the text just filtered on.
            // For example, "xyz" with no hits shows the no-matches screen, and empty text shows
            // the no-communications screen.
            ShowNoCommunicationsScreen = string.IsNullOrEmpty(SearchBarText);
            ShowNoMatchesFoundScreen = !string.IsNullOrEmpty(SearchBarText);

            return;
        }

        ShowNoCommunicationsScreen = false;
        ShowNoMatchesFoundScreen = false;

        // ReplaceRange swaps the whole collection contents in one operation.
        CommunicationItems.ReplaceRange(_filteredItems);
        await Task.CompletedTask;
    }

    /// <summary>
    /// Also clears the search text, so a reopened page starts unfiltered.
    /// </summary>
    private async Task ResetUIAsync()
    {
        CommunicationItems.Clear();
        _allItems?.Clear();
        _filteredItems?.Clear();
        ShowNoCommunicationsScreen = false;
        ShowNoMatchesFoundScreen = false;
        SearchBarText = string.Empty;
        await Task.CompletedTask;
    }

    private async Task NavigateToConversationAsync(Core.Entities.Responses.Projects.ProjectEntity selected)
    {
        // While a move is in progress, tapping an item picks the move target instead of opening
        // it.
        if (_isMoveCommentInProgress)
        {
            await NavigateToConversationThreadAsync(selected);
            return;
        }

        // Bids open a list of the bid's conversations; every other type opens its thread directly.
        if (selected.ItemType == ItemType.Bid)
        {
            var dataTransfer = new BidConversationsPageDataTransfer
            {
                BidId = selected.ItemId, BidName = selected.ItemName, ProjectId = _projectId,
                ProjectStatus = _projectStatus
            };
            await NavigationHelper.NavigateModalAsync<IBidConversationsPageViewModel>(Navigation, dataTransfer);
        }
        else
        {
            var dataTransfer = new ConversationThreadPageDataTransfer()
            {
                CType = selected.ItemType.ToCommentType(),
                ProjectId = _projectId,
                ThreadId = selected.ItemId,
                ThreadName = selected.DisplayedItemName,
                ProjectStatus = _projectStatus,
            };

            await NavigationHelper.NavigateModalAsync<IConversationThreadPageViewModel>(Navigation, dataTransfer);
        }
    }

    private async Task NavigateToConversationThreadAsync(Core.Entities.Responses.Projects.ProjectEntity selected)
    {
        var errorTitle = GetTranslation("Default_Error_Title");
        IsBusy = true;
        var comment = _moveCommentDataTransfer.Comment;

        try
        {
            // Moves the handed-over comment from its project into the selected entity, passing its
            // key, type, visibility flags and object id.
            var result = await _communicationService.MoveComment(comment.CommentFK,
                comment.CommentTypeId.ToItemType(),
                comment.IsVisibleToClient, comment.IsVisibleToPartner, MessageEntityType.Project, comment.CommentOId,
                _moveCommentDataTransfer.ProjectId, selected);

            // A validation error shows a generic message and returns with the move still in
            // progress, so another item can be picked.
            if (result.ValidationError)
            {
                await DisplayMessage(errorTitle,
                    GetTranslation("Default_Error_Body"));

                return;
            }

            var dataTransfer = new ConversationThreadPageDataTransfer()
            {
                CType = selected.ItemType.ToCommentType(),
                ProjectId = _projectId,
                ThreadId = selected.ItemId,
                ThreadName = selected.DisplayedItemName,
                ProjectStatus = _projectStatus
            };
            // Cleared before leaving so later taps on this page open items normally.
            _isMoveCommentInProgress = false;
            // Sends the target thread's data to the thread page model, naming the move topic page
            // as sender, then pops the stack back to that page.
            NavigationHelper.SendDataToModel<IMoveCommentTopicPageViewModel, IConversationThreadPageViewModel>(
                dataTransfer);
            await NavigationHelper.PopToAsync<IConversationThreadPageViewModel>(Navigation);
        }
        catch (Exception ex)
        {
            LogException(ex);

            // Connectivity decides which message is shown: a connection failure with a close
            // label, or the generic error body.
            if (!_connectivity.IsConnected)
                await DisplayMessage(errorTitle, GetTranslation("ConnectionFailure"),
                    GetTranslation("MessageDialog_Close_Label"));
            else
                await DisplayMessage(errorTitle,
                    GetTranslation("Default_Error_Body"));
        }
        finally
        {
            IsBusy = false;
        }
    }

    public override void ReceiveData<T>(object dataToReceive)
    {
        // Only data sent by the move-comment topic page model is accepted, and only as a
        // MoveCommentPageDataTransfer.
        if (typeof(T) != typeof(IMoveCommentTopicPageViewModel)) return;
        if (dataToReceive is not MoveCommentPageDataTransfer dataTransfer) return;
        _moveCommentDataTransfer = dataTransfer;
        _isMoveCommentHandedOver = true;
    }

    /// <summary>
    /// Implemented explicitly so the interface's IsBusy forwards to the base class property.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }
}
