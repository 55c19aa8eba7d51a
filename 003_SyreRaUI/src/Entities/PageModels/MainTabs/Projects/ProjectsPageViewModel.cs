/*
 * Loads projects from the project service repository, groups them into sorted sections and filters
 * them by name as the search text changes. LoadDataAsync decides whether a load can be skipped,
 * then LoadDataAndSetValues picks the fetch path by user type and hands the result to
 * SetupProjectsList or TextChangedAsync. _ungroupedProjects keeps the last fetched list and is the
 * only source for grouping and searching, so typing never calls the service. The two empty-state
 * flags are set together to tell "nothing loaded" apart from "nothing matches".
 */
using System.Globalization;
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects;
using SyreRa.UI.Entities.DisplayModels.Projects;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Hours;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects;

public class ProjectsPageViewModel : NavigatingViewModel, IProjectsPageViewModel, INavigatingViewModel
{
	#region Variables

	private readonly IPreferencesHelper _preferencesHelper;
	private readonly IProjectServiceRepository _projectService;
	/// <summary>
	/// Set by ReceiveData when "UpdateProjects" arrives; it lets the next load pass the
	/// refresh-window check and sends false as the last service argument. It is reset in
	/// LoadDataAndSetValues' finally block after every attempt, whether the attempt succeeded or
	/// not.
	/// </summary>
	private bool _bypassRefreshTime = false;
	/// <summary>
	/// Per-project counts, fetched only for users who are not client or partner; for client or
	/// partner users it is null, so their items keep default counts.
	/// </summary>
	private List<ProjectStatusInfo> _projectStatuses;
	private string _searchText;
	private bool _showNoProjectsScreen;
	private bool _showNoMatchesFoundScreen;
	private List<ProjectBasicInfo> _ungroupedProjects;

	#endregion

	#region Contructors

	public ProjectsPageViewModel(
		IPreferencesHelper preferencesHelper,
		IProjectServiceRepository projectService,
		IAnalyticsService analyticsService,
		IMessageDialogService dialogService,
		IUserDataHelper userDataHelper,
		INavigationHelper navigationHelper) : base(analyticsService, dialogService, userDataHelper, navigationHelper)
	{
		_preferencesHelper = preferencesHelper;
		_projectService = projectService;

		CancelSearch = BaseCommand.FromTask(CancelSearchAsync);
		Load = BaseCommand.FromTask(LoadDataAsync);
		NavigateToFilter = BaseCommand.FromTask(NavigateToFilterAsync);
		// The command parameter must be a ProjectItemDisplayModel; any other type throws on this
		// cast.
		NavigateToProjectDetails = BaseCommand.FromTask(model => NavigateToProjectDetailsAsync((ProjectItemDisplayModel)model));
		Projects = [];
		RefreshData = BaseCommand.FromTask(RefreshDataAsync);
		Retry = BaseCommand.FromTask(RetryAsync);
		TextChanged = BaseCommand.FromTask(TextChangedAsync);
		LocalStorageDocuments = ["pl_001", "pl_002"];
	}

	#endregion

	#region Properties

	public ICommand CancelSearch { get; }
	public ICommand NavigateToFilter { get; }
	public ICommand NavigateToProjectDetails { get; }
	public ObservableRangeCollection<Grouping<string, ProjectItemDisplayModel>> Projects { get; }
	public ICommand RefreshData { get; }

	public string SearchText
	{
		get => _searchText;
		set => SetProperty(ref _searchText, value);
	}

	public bool ShowNoProjectsScreen
	{
		get => _showNoProjectsScreen;
		private set => SetProperty(ref _showNoProjectsScreen, value);
	}

	public bool ShowNoMatchesFoundScreen
	{
		get => _showNoMatchesFoundScreen;
		private set => SetProperty(ref _showNoMatchesFoundScreen, value);
	}

	public ICommand TextChanged { get; }

	#endregion

	#region Methods

	public override void ReceiveData<T>(object dataToReceive)
	{
		// A true bool from the budgeted hours page sets LastRefreshTime to its minimum, which the
		// refresh-window check in LoadDataAsync then reads.
		if (dataToReceive is string str && str == "UpdateProjects") _bypassRefreshTime = true;
		if (typeof(T) == typeof(IBudgetedHourDetailsPageViewModel) && dataToReceive is bool && (bool)dataToReceive) LastRefreshTime = DateTime.MinValue;
	}

	/// <summary>
	/// Writes the backing fields directly, so no property-changed notifications fire, and the
	/// Projects collection itself is left as it is.
	/// </summary>
	protected override Task ClearModelData()
	{
		_projectStatuses?.Clear();
		_searchText = string.Empty;
		_showNoProjectsScreen = _showNoMatchesFoundScreen = false;
		_ungroupedProjects?.Clear();

		return Task.CompletedTask;
	}

	public override void HandleDocumentStatusChanged(object status)
	{
		base.HandleDocumentStatusChanged(status);
		// Passing false means the skip test in LoadDataAsync cannot return early, because that
		// test requires fetchFromService to be true.
		if (Load.CanExecute(false)) Load.Execute(false);
	}

	/// <summary>
	/// Explicit interface member that forwards to the inherited IsBusy.
	/// </summary>
	bool INavigatingViewModel.IsBusy
	{
		get => IsBusy;
		set => IsBusy = value;
	}

	private async Task CancelSearchAsync()
	{
		SearchText = string.Empty;
		await TextChangedAsync();
	}

	private List<ProjectItemDisplayModel> CreateProjectItems<T>(IGrouping<T, ProjectBasicInfo> group, List<ProjectStatusInfo> projectStatuses)
	{
		List<ProjectItemDisplayModel> items = [];
		// Items inside each group are ordered by project name.
		group.OrderBy(project => project.Name).ToList().ForEach(project => items.Add(GetProjectItemDisplayModel(project, projectStatuses)));

		return items;
	}

	private List<Grouping<string, ProjectItemDisplayModel>> GetGroups(List<ProjectBasicInfo> ungroupedProjects)
	{
		// Client and partner users get one section per contractor name; other users get one
		// section per status, with the enum's text as the key. Sections are then ordered by key
		// text.
		List<Grouping<string, ProjectItemDisplayModel>> groups = UserData.IsClientOrPartner()
			? [.. ungroupedProjects.GroupBy(p => p.ContractorName).Select((group, index) => new Grouping<string, ProjectItemDisplayModel>(group.Key, CreateProjectItems(group, _projectStatuses)))]
			: [.. ungroupedProjects.GroupBy(p => p.Status).Select((group, index) => new Grouping<string, ProjectItemDisplayModel>(group.Key.ToString(), CreateProjectItems(group, _projectStatuses)))];

		return [.. groups.OrderBy(g => g.Key.ToString(CultureInfo.InvariantCulture))];
	}

	private ProjectItemDisplayModel GetProjectItemDisplayModel(ProjectBasicInfo project, List<ProjectStatusInfo> projectStatuses)
	{
		if (project.IsNull()) return null;

		// Status is matched by ProjectId; a project with no status keeps zero counts.
		ProjectStatusInfo status = projectStatuses?.FirstOrDefault(s => s.ProjectId == project.ProjectId);
		ProjectItemDisplayModel displayModel = new()
		{
			AddressLine1 = project.StreetAddress1,
			ImageUrl = project.PrimaryPhotoUri,
			ProjectId = project.ProjectId,
			ProjectName = project.Name
		};

		if (status.IsNull()) return displayModel;
		displayModel.TotalApprovalsCount = status.TotalApprovalsCount;
		displayModel.TotalOverdueCount = status.TotalOverdueCount;
		displayModel.TotalUpdateCount = status.TotalUpdateCount;

		return displayModel;
	}

	private async Task LoadDataAndSetValues(bool shouldFetchFromService)
	{
		try
		{
			if (UserData.IsClientOrPartner())
			{
				_ungroupedProjects = await _projectService.GetProjectsWithContractor(_preferencesHelper.ProjectStatusFilters, shouldFetchFromService, !_bypassRefreshTime);
				_projectStatuses = null;
			}
			else
			{
				// Each call passes the inverse of _bypassRefreshTime as its last argument.
				_ungroupedProjects = await _projectService.GetProjectsForUser(_preferencesHelper.ProjectGroupFilter, _preferencesHelper.ProjectStatusFilters, shouldFetchFromService, !_bypassRefreshTime);
				_ungroupedProjects.ForEach(p => p.ContractorId = UserData.ContractorId);
				_projectStatuses = await _projectService.GetProjectsForUserTotalsCount(_ungroupedProjects?.Select(p => p.ProjectId).ToList(), shouldFetchFromService, !_bypassRefreshTime);
			}

			// A null list shows the connection error and leaves Projects and LastRefreshTime
			// unchanged, so the next load is not skipped by the refresh window.
			if (_ungroupedProjects.IsNull())
			{
				ShowErrorMessage("Please check your connection or try again later.");

				return;
			}

			LastRefreshTime = DateTime.UtcNow;
			// An active search is applied again to the fresh data, so the user's filter is not
			// lost on reload.
			if (SearchText.IsPopulated()) await TextChangedAsync();
			else await SetupProjectsList(_ungroupedProjects);
			ShowErrorScreen = false;
		}
		catch (Exception ex)
		{
			ErrorHappened(ex);
		}
		finally
		{
			_bypassRefreshTime = false;
		}
	}

	private async Task LoadDataAsync(object shouldFetchFromService)
	{
		try
		{
			// A null parameter counts as true; a non-bool parameter throws here.
			bool fetchFromService = (bool)(shouldFetchFromService ?? true);
			// The load is skipped only when it would fetch from the service, items are already
			// shown, no bypass is pending and the 300-second window has not elapsed. For example,
			// Load(true) 120 seconds after a refresh with items shown returns at once, while
			// RefreshDataAsync 400 seconds later reloads.
			if (fetchFromService && Projects.HasItems() && !_bypassRefreshTime && !NeedsToRefresh(TimeSpan.FromSeconds(300))) return;
			IsBusy = true;
			ShowNoProjectsScreen = false;
			await LoadDataAndSetValues(fetchFromService);
		}
		finally
		{
			IsBusy = false;
			LoadCompleted = true;
			// Runs even after an error, so an empty collection always ends on the no-projects
			// screen.
			if (!Projects.Any()) ShowNoProjectsScreen = true;
		}
	}

	private async Task NavigateToFilterAsync()
	{
		LogEvent("NavigateToProjectsFilter");
		await NavigationHelper.NavigateAsync<IProjectsFilterPageViewModel>(Navigation,null);
	}

	private async Task NavigateToProjectDetailsAsync(ProjectItemDisplayModel model)
	{
		// The original ProjectBasicInfo is looked up by id, so the overview page receives the full
		// record rather than the display model.
		if (_ungroupedProjects.IsEmpty()) return;
		ProjectBasicInfo info = _ungroupedProjects.FirstOrDefault(p => p.ProjectId == model.ProjectId);
		if (info.IsNull()) return;

		ProjectOverviewDataTransfer projectOverViewDataTransferData = new() { ProjectBasicInfo = info };
		LogEvent(UserData.CurrentUserType == UserType.Contractor ? "NavigateToProjectDetailsPageContractor" : "NavigateToProjectDetailsPage");
		await NavigationHelper.NavigateAsync<IProjectOverviewPageViewModel>(Navigation, projectOverViewDataTransferData);
	}

	/// <summary>
	/// Case-insensitive substring match; a null name gives a null comparison, which counts as no
	/// match.
	/// </summary>
	private bool ProjectNameMatches(ProjectBasicInfo project) => project.Name?.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0;

	private async Task RefreshDataAsync()
	{
		try
		{
			IsRefreshing = true;
			await LoadDataAsync(true);
		}
		finally
		{
			IsRefreshing = false;
		}
	}

	private async Task SetupProjectsList(List<ProjectBasicInfo> ungroupedProjects)
	{
		List<Grouping<string, ProjectItemDisplayModel>> groups = GetGroups(ungroupedProjects);
		// An empty result keeps the items already shown. With no earlier items this shows the
		// no-projects screen; if earlier items remain, it shows the no-matches screen instead.
		if (groups.Any()) Projects.ReplaceRange(groups);
		ShowNoProjectsScreen = !groups.Any() && !Projects.Any();
		ShowNoMatchesFoundScreen = !groups.Any() && Projects.Any();
	}

	private async Task TextChangedAsync()
	{
		if (string.IsNullOrEmpty(SearchText))
		{
			ShowNoMatchesFoundScreen = false;
			// Clearing the search restores the full grouped list; a null list is treated as empty.
			Projects.ReplaceRange(GetGroups(_ungroupedProjects ?? new List<ProjectBasicInfo>()));
			OnPropertyChanged(nameof(Projects));

			return;
		}

		ShowNoMatchesFoundScreen = false;
		// Filters the cached list, then regroups it, so the search "park" keeps "Oak Park Homes"
		// under its usual section.
		List<ProjectBasicInfo> matchedProjects = (_ungroupedProjects ?? new List<ProjectBasicInfo>()).Where(ProjectNameMatches).ToList();
		if (matchedProjects.IsEmpty())
		{
			// No match clears the sections so only the no-matches screen remains.
			Projects.Clear();
			ShowNoMatchesFoundScreen = true;

			return;
		}

		Projects.ReplaceRange(GetGroups(matchedProjects));
		OnPropertyChanged(nameof(Projects));
	}

	private async Task RetryAsync()
	{
		ShowErrorScreen = false;
		// Passes false so the refresh-window check cannot skip the retry.
		await LoadDataAsync(false);
	}

	#endregion
}
