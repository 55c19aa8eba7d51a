/*
 * Loads the latest conversation for each project from the project service, using the group and
 * status filters stored in preferences, and sorts them newest first. The full result is cached,
 * then narrowed by the search text into a filtered list, which is mapped into display models and
 * pushed into the bound LatestProjectConversations collection. Two flags choose between an
 * empty-data screen and a no-matches screen. Commands wrap the private async methods, navigation
 * commands do nothing while IsBusy is set, and ReceiveData resets LastRefreshTime so that a later
 * load fetches again.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DisplayModels.Communications;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.NewMessage;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Communications;

public class CommunicationsPageViewModel : NavigatingViewModel, ICommunicationsPageViewModel
{
    #region Private Class Members

    private string _searchBarText;
    private bool _showNoMatchesFoundScreen;
    private bool _showNoConversationsScreen;

    private readonly IPreferencesHelper _preferencesHelper;
    private readonly IProjectClientService _projectService;

    /// <summary>
    /// Holds the full sorted result of the last successful fetch. The filtered list below is either
    /// this same instance, when the search is empty, or a new filtered copy.
    /// </summary>
    private List<ProjectAndLatestConversations> _latestConversationBaseList;
    private List<ProjectAndLatestConversations> _filteredConversationList;
    #endregion

    #region Constructor

    public CommunicationsPageViewModel(IProjectClientService projectService,
                                       IPreferencesHelper preferencesHelper,
                                       IAnalyticsService analyticsService,
                                       IMessageDialogService messageDialogService,
                                       IUserDataHelper userDataHelper,
                                       INavigationHelper navigationHelper)
                                       : base(analyticsService, messageDialogService, userDataHelper, navigationHelper)
    {
        // Services
        _projectService = projectService;
        _preferencesHelper = preferencesHelper;
        // Both lists start empty, so the Any() checks made before the first fetch never meet null.
        _filteredConversationList = new List<ProjectAndLatestConversations>();
        _latestConversationBaseList = new List<ProjectAndLatestConversations>();

        // Create commands
        Load = BaseCommand.FromTask(
            async () =>
            {
                await LoadDataAsync();
            });

        Retry = BaseCommand.FromTask(
            async () =>
            {
                await RetryLoadDataAsync();
            });

        RefreshData = BaseCommand.FromTask(
            async () =>
            {
                await RefreshDataAsync();
            });

        SearchBarText = string.Empty;
        SearchCommunications = BaseCommand.FromTask<object>(
            async (s) =>
            {
                // The command parameter is cast to string. A null parameter becomes a null search
                // text, which FilterConversationsAsync treats as no search and so shows the full
                // list.
                await SearchConversationsAsync((string)s);
            });

        CancelSearch = BaseCommand.FromTask(
           async () =>
           {
               await CancelSearchAsync();
           });

        // Navigation
        NavigateToFilterProjects = BaseCommand.FromTask(
            async () =>
            {
                await NavigateToFilterPageAsync();
            });

        NavigateToProjectConversations = BaseCommand.FromTask<ConversationDisplayModel>(
            async (e) =>
            {
                await NavigateToProjectConversationsAsync(e);
            });

        NavigateToSelectProject = BaseCommand.FromTask(
            async () =>
            {
                await NavigateToSelectProjectAsync();
            });

        // Created once and then changed in place through Clear and ReplaceRange, so bindings keep
        // the same instance.
        LatestProjectConversations = new ObservableRangeCollection<ConversationDisplayModel>();
    }

    #endregion

    #region Public Properties

    public bool ShowNoConversationsScreen
    {
        get => _showNoConversationsScreen;
        set => SetProperty(ref _showNoConversationsScreen, value);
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

    // Commands
    public ICommand CancelSearch { get; }
    public ICommand SearchCommunications { get; }

    // Navigation
    public ICommand NavigateToFilterProjects { get; }
    public ICommand NavigateToProjectConversations { get; }
    public ICommand NavigateToSelectProject { get; }

    // Events
    public ICommand RefreshData { get; }

    public ObservableRangeCollection<ConversationDisplayModel> LatestProjectConversations { get; set; }
    #endregion

    #region Overrides/Abstract Implementations

    /// <summary>
    /// The base class clearing hook resets the lists, the flags and the search text through
    /// ResetUIAsync.
    /// </summary>
    protected override Task ClearModelData() => ResetUIAsync();

    #endregion

    #region General Actions

    private async Task LoadDataAsync()
    {
        // The flags are cleared first so that neither empty screen shows while the busy state is
        // up.
        try
        {
            // Set busy state
            IsBusy = true;
            ShowNoMatchesFoundScreen = false;
            ShowNoConversationsScreen = false;
            LoadCompleted = false;

            // Load common data
            await LoadDataInternalAsync(300);

            // Indicate load is complete
            LoadCompleted = true;

            // Handle when no conversations found
            if (!_latestConversationBaseList.Any())
            {
                await ResetUIAsync();
                ShowNoConversationsScreen = true;
            }
            else
            {
                // Show all conversations
                await FilterConversationsAsync(SearchBarText);
                await SetupConversationsForDisplay();
                ShowNoConversationsScreen = false;
            }
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task RetryLoadDataAsync()
    {
        // Unlike LoadDataAsync, this leaves the display update to LoadDataInternalAsync, which
        // runs it only when a fetch actually happens.
        try
        {
            // Indicate load is not complete
            LoadCompleted = false;

            // Load common data
            await LoadDataInternalAsync(1);

            // Indicate load is complete
            LoadCompleted = true;
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task RefreshDataAsync()
    {
        // IsRefreshing is set for the whole call and cleared in finally, even if the load fails.
        try
        {
            // Set state
            IsRefreshing = true;

            // Load common data
            await LoadDataInternalAsync(1);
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
            // A fetch happens only when NeedsToRefresh returns true for the given window;
            // otherwise the cached lists and the display stay as they are.
            if (NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads)))
            {
                var statusFilters = _preferencesHelper.ProjectStatusFilters;
                var groupFilter = _preferencesHelper.ProjectGroupFilter;

                var conversations = await _projectService.GetLatestConversationItems(groupFilter, statusFilters);
                // A null response counts as a failure: a message is shown, and the cached list and
                // LastRefreshTime keep their previous values.
                if (conversations is null)
                {
                    ShowErrorMessage("Please check your connection or try again later.");
                    return;
                }

                // Sorts newest first. For example, comments at 10:00, 12:00 and 11:00 become
                // 12:00, 11:00, 10:00, and the later Where filter keeps this order.
                _latestConversationBaseList = conversations.OrderByDescending(i => i.CommentDateTime).ToList();
                // Set only after a non-null response, so a failed fetch does not record a refresh.
                LastRefreshTime = DateTime.UtcNow;

                if (!_latestConversationBaseList.Any())
                {
                    await ResetUIAsync();
                    ShowNoConversationsScreen = true;
                }
                else
                {
                    // Show all conversations
                    await FilterConversationsAsync(SearchBarText);
                    await SetupConversationsForDisplay();
                    ShowNoConversationsScreen = false;
                }

                ShowErrorScreen = false;
            }
        }
        catch (Exception ex)
        {
            ErrorHappened(ex);
        }
    }

    /// <summary>
    /// A conversation matches when its CommentText or its ProjectName contains the text, using a
    /// case-insensitive current-culture comparison. For example, "roof" matches the project "Roof
    /// Repair". Null, empty or whitespace-only text selects the whole cached list.
    /// </summary>
    private async Task FilterConversationsAsync(string searchText)
    {
        if (string.IsNullOrWhiteSpace(searchText))
        {
            _filteredConversationList = _latestConversationBaseList;
        }
        else
        {
            _filteredConversationList = _latestConversationBaseList
                .Where(i => i.CommentText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase) ||
                            i.ProjectName.Contains(searchText, StringComparison.CurrentCultureIgnoreCase))
                .ToList();
        }

        // The work is synchronous; awaiting a completed task keeps the Task signature that the
        // callers await.
        await Task.CompletedTask;
    }

    private async Task SearchConversationsAsync(string text)
    {
        // Errors here are only logged, so the displayed list keeps its previous contents.
        try
        {
            await FilterConversationsAsync(text);
            await SetupConversationsForDisplay();
        }
        catch (Exception ex)
        {
            LogException(ex);
        }
    }

    private async Task CancelSearchAsync()
    {
        try
        {
            // The text is cleared before filtering so that SetupConversationsForDisplay sees empty
            // text and shows the no-conversations screen rather than no-matches.
            SearchBarText = String.Empty;
            await FilterConversationsAsync(String.Empty);
            await SetupConversationsForDisplay();
        }
        catch (Exception ex)
        {
            LogException(ex);
        }
    }

    private async Task SetupConversationsForDisplay()
    {
        // The empty screen is chosen from SearchBarText. For example, a search for "xyz" with no
        // hits sets ShowNoMatchesFoundScreen true and ShowNoConversationsScreen false, while an
        // empty search over an empty list sets the reverse.
        if (!_filteredConversationList.Any())
        {
            LatestProjectConversations.Clear();
            ShowNoMatchesFoundScreen = !String.IsNullOrEmpty(SearchBarText);
            ShowNoConversationsScreen = String.IsNullOrEmpty(SearchBarText);
            return;
        }

        ShowNoMatchesFoundScreen = false;
        // Replaces the whole collection content with one display model per filtered item, in
        // sorted order.
        LatestProjectConversations.ReplaceRange(_filteredConversationList.Select(GetDisplayModel));
        await Task.CompletedTask;
    }

    private async Task ResetUIAsync()
    {
        LatestProjectConversations.Clear();
        // When the search is empty, both fields refer to the same list, so this clears that one
        // list and the next line finds it already empty.
        _latestConversationBaseList?.Clear();
        _filteredConversationList?.Clear();
        ShowNoConversationsScreen = false;
        ShowNoMatchesFoundScreen = false;
        SearchBarText = String.Empty;
        await Task.CompletedTask;
    }

    #endregion

    #region Navigation Actions

    private async Task NavigateToFilterPageAsync()
    {
        // Navigation is ignored while a load holds IsBusy. The same guard is used by the two
        // navigation methods below.
        if (IsBusy)
        {
            return;
        }

        await NavigationHelper.NavigateAsync<IProjectsFilterPageViewModel>(Navigation);
    }

    private async Task NavigateToProjectConversationsAsync(ConversationDisplayModel selectedConversation)
    {
        if (IsBusy)
        {
            return;
        }

        // Only the project identity and status of the tapped item are passed on, and the
        // conversations page is opened as a multi-project user.
        var selected = new ConversationsPageDataTransfer
        {
            IsSingleProjectUser = false,
            ProjectName = selectedConversation.ProjectName,
            ProjectId = selectedConversation.ProjectId,
            ProjectStatus = selectedConversation.ProjectStatus
        };

        await NavigationHelper.NavigateModalAsync<IConversationsPageViewModel>(Navigation, selected);
    }

    private async Task NavigateToSelectProjectAsync()
    {
        if (IsBusy)
        {
            return;
        }

        await NavigationHelper.NavigateModalAsync<ISelectProjectPageViewModel>(Navigation);
    }

    #endregion

    #region Private Helpers

    /// <summary>
    /// Maps a service item to its display model, field by field. Status must name a ProjectStatus
    /// member exactly, because Enum.Parse is case-sensitive here.
    /// </summary>
    private ConversationDisplayModel GetDisplayModel(ProjectAndLatestConversations conversation)
    {
        var viewModel = new ConversationDisplayModel
        {
            AssociatedItemName = conversation.AssociatedItemName,
            CommentDateTime = conversation.CommentDateTime,
            CType = conversation.CommentType,
            PrimaryPhotoUri = conversation.PrimaryPhotoUri,
            ProjectId = conversation.ProjectId,
            ProjectName = conversation.ProjectName,
            UserDisplayName = conversation.UserInfoData?.UserOId == UserInfo?.UserOId ?
                                    "You" :
                                    conversation.UserInfoData?.DisplayName ?? "",
            ProjectStatus = Enum.Parse<ProjectStatus>(conversation.Status)
        };

        return viewModel;
    }

    #endregion

    #region Event Handling

    /// <summary>
    /// Neither signal fetches anything at once. Both set LastRefreshTime to DateTime.MinValue, the
    /// same property that a successful fetch sets to the current UTC time.
    /// </summary>
    public override void ReceiveData<T>(object dataToReceive)
    {
        if (dataToReceive is string s && s == "UpdateCommunications")
        {
            LastRefreshTime = DateTime.MinValue;
        }
        else if (typeof(T) == typeof(IMessageBaseViewModel) && (dataToReceive is bool b && b))
        {
            LastRefreshTime = DateTime.MinValue;
        }
    }

    #endregion
}
