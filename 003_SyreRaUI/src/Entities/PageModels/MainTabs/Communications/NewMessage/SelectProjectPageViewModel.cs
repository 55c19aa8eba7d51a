/*
 * Lists the projects in which the user can start a new message, with a search box. Active, concept
 * and archived projects are fetched into a full list, filtered by the search text into a second
 * list, and that list is copied into the bound Projects collection, which also sets the
 * no-projects and no-matches flags. Load, Retry and pull-to-refresh share one loader and differ
 * only in the refresh interval and in which busy or refreshing flag they set. Selecting a project
 * opens the compose page modally with that project's id.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.NewMessage;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using Microsoft.Maui.Storage;
using System.Windows.Input;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Communications.NewMessage;

public class SelectProjectPageViewModel :
    NavigatingViewModel, ISelectProjectPageViewModel
{
    #region Private Properties

    /// <summary>
    /// When true, the loader fetches even if projects are shown and the interval has not passed;
    /// each successful load sets it back to false.
    /// </summary>
    private bool _isRefreshRequired;

    private CommentType _title;
    private string _searchBarText;
    private bool _showNoMatchesFoundScreen;
    private bool _showNoProjectsScreen;

    private readonly IProjectClientService _projectClientService;

    /// <summary>
    /// Full result of the last fetch; _filteredProjects holds the subset matching the search, and
    /// Projects mirrors that subset.
    /// </summary>
    private List<ProjectBasicInfo> _allProjects;
    private List<ProjectBasicInfo> _filteredProjects;

    #endregion

    #region Public Properties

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

    public ICommand NavigateToComposeNewMessage { get; }

    public ICommand RefreshData { get; }

    public ObservableRangeCollection<ProjectBasicInfo> Projects { get; set; }

    public bool ShowNoProjectsScreen
    {
        get => _showNoProjectsScreen;
        set => SetProperty(ref _showNoProjectsScreen, value);
    }

    #endregion

    #region ViewModel Methods

    public SelectProjectPageViewModel(
        IProjectClientService projectClientService,
        IAnalyticsService analyticsService,
        IMessageDialogService messageDialogService,
        IUserDataHelper userDataHelper,
        INavigationHelper navigationHelper
    ) : base(analyticsService, messageDialogService, userDataHelper, navigationHelper)
    {
        _projectClientService = projectClientService;
        _allProjects = [];
        _filteredProjects = [];

        Load = BaseCommand.FromTask(LoadDataAsync);
        Retry = BaseCommand.FromTask(RetryLoadDataAsync);
        RefreshData = BaseCommand.FromTask(RefreshDataAsync);

        SearchBarText = string.Empty;
        // The command parameter is cast to string, so the view has to pass the search text.
        SearchItems = BaseCommand.FromTask(async s => await SearchProjectsAsync((string)s));

        NavigateToComposeNewMessage = BaseCommand.FromTask(async s => await NavigateToComposeNewMessageAsync((ProjectBasicInfo)s));

        CancelSearch = BaseCommand.FromTask(CancelSearchAsync);

        Projects = new ObservableRangeCollection<ProjectBasicInfo>();
    }

    protected override Task ClearModelData() => ResetUIAsync();

    #endregion

    #region Public Methods

    async Task LoadDataAsync()
    {
        IsBusy = true;
        ShowNoMatchesFoundScreen = false;
        LoadCompleted = false;

        // A 300-second interval means Load fetches again only when the list is empty or five
        // minutes have passed; Retry and Refresh use one second.
        await LoadDataInternalAsync(300);

        LoadCompleted = true;
        IsBusy = false;
    }

    async Task RetryLoadDataAsync()
    {
        IsBusy = true;

        await LoadDataInternalAsync(1);

        IsBusy = false;
    }

    async Task RefreshDataAsync()
    {
        try
        {
            IsRefreshing = true;
            LoadCompleted = false;
            await LoadDataInternalAsync(1);

            LoadCompleted = true;
        }
        finally
        {
            // RefreshView needs to be false when completed for screen to refresh again.
            IsRefreshing = false;
        }
    }

    async Task LoadDataInternalAsync(int secondsBetweenLoads)
    {
        try
        {
            // Example: with projects on screen, a refresh 100 seconds ago and Load's 300-second
            // interval, this returns without fetching; an empty Projects collection always leads
            // to a fetch.
            if (!_isRefreshRequired && Projects.Any() && !NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads)))
                return;

            var projectStatus = new List<ProjectStatus> { ProjectStatus.Active, ProjectStatus.Concept, ProjectStatus.Archived };            

            _allProjects = await _projectClientService.GetProjectsForUser(groupId: 0, projectStatus);

            // A null or empty result resets the UI, which also clears the search text, then shows
            // the no-projects screen and hides the error screen; LastRefreshTime is not updated,
            // so the next Load fetches again.
            if (_allProjects == null || !_allProjects.Any())
            {
                await ResetUIAsync();
                ShowNoProjectsScreen = true;
                ShowErrorScreen = false;
                return;
            }

            ShowNoMatchesFoundScreen = false;
            ShowNoProjectsScreen = false;
            // The current search text is applied again to the fresh list, so an active search
            // survives a refresh.
            await FilterItemsAsync(SearchBarText);
            await SetupProjectsForDisplayAsync();
            // The timestamp is set only after the list has been shown successfully.
            LastRefreshTime = DateTime.UtcNow;
            ShowErrorScreen = false;
            _isRefreshRequired = false;
        }
        catch (Exception ex)
        {
            // Any exception, including one from the service, goes to ErrorHappened; the refresh
            // flag and the timestamp stay unchanged.
            ErrorHappened(ex);
        }
    }

    async Task FilterItemsAsync(string searchText)
    {
        if (_allProjects == null) return;

        // A new list replaces the previous subset instead of clearing it in place.
        _filteredProjects = [];

        if (searchText.IsBlank())
        {
            _filteredProjects.AddRange(_allProjects);
        }
        else
        {
            // Case-insensitive substring match under the current culture, so "ham" matches
            // "Birmingham Tower".
            var filtered = _allProjects.Where(i =>
                    i.Name.Contains(searchText, StringComparison.CurrentCultureIgnoreCase))
                .ToList();
            _filteredProjects.AddRange(filtered);
        }

        await Task.CompletedTask;
    }

    async Task SearchProjectsAsync(string text)
    {
        // Guards the case where the service returned null for the full list.
        if (_allProjects == null) return;

        await FilterItemsAsync(text);
        await SetupProjectsForDisplayAsync();
    }

    async Task CancelSearchAsync()
    {
        // Clearing the text and filtering with an empty string restores the full list.
        SearchBarText = string.Empty;
        ShowNoMatchesFoundScreen = false;

        await FilterItemsAsync(string.Empty);
        await SetupProjectsForDisplayAsync();
    }

    async Task SetupProjectsForDisplayAsync()
    {
        if (_filteredProjects == null) return;

        // An empty subset means no projects at all when the search text is empty, and no matches
        // otherwise; for example, the text "xyz" with no hits sets no-matches to true and
        // no-projects to false.
        if (!_filteredProjects.Any())
        {
            Projects.Clear();
            ShowNoProjectsScreen =  string.IsNullOrEmpty(SearchBarText);
            ShowNoMatchesFoundScreen =  !string.IsNullOrEmpty(SearchBarText);
            return;
        }

        ShowNoMatchesFoundScreen = false;
        // ReplaceRange updates the bound collection in a single change.
        Projects.ReplaceRange(_filteredProjects);
        await Task.CompletedTask;
    }

    async Task ResetUIAsync()
    {
        Projects.Clear();
        // Null-conditional, because the service may have returned null into _allProjects.
        _allProjects?.Clear();
        _filteredProjects?.Clear();
        ShowNoMatchesFoundScreen = false;
        SearchBarText = string.Empty;

        await Task.CompletedTask;
    }

    async Task NavigateToComposeNewMessageAsync(ProjectBasicInfo selected)
    {
        // The project id is the navigation data for the compose page, which opens modally.
        await NavigationHelper.NavigateModalAsync<IComposeNewMessagePageViewModel>(Navigation, selected.ProjectId);
    }

    /// <summary>
    /// Explicit interface implementation that forwards to the base IsBusy.
    /// </summary>
    bool INavigatingViewModel.IsBusy
    {
        get => IsBusy;
        set => IsBusy = value;
    }

    #endregion
}
