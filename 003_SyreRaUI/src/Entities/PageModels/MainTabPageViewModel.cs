/*
 * Builds the list of tab pages the main tab page shows, chosen by the signed-in user's type,
 * permissions, feature subscriptions and projects. The Load command runs LoadAsync, which skips
 * work when tabs already exist and no refresh is due. A cold start, flagged by any transferred
 * data, starts background jobs. Otherwise permissions, features and a breaking-version check come
 * first, and that check can redirect to a forced-update page. A per-type loader then fills
 * TabPageNames and MoreItems, and UpdateDefaultPosition broadcasts tab switches only once loading
 * has finished.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Events;
using SyreRa.Core.Entities.Interfaces.BackgroundServices;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Constants;
using SyreRa.UI.Entities.Interfaces.Auth;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using SyreRa.Core.Initializers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using MvvmHelpers;
using System.Windows.Input;
using System.Runtime.CompilerServices;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using Microsoft.Maui.Devices;
using Microsoft.Extensions.DependencyInjection;

namespace SyreRa.UI.Entities.PageModels;

public class MainTabPageViewModel : NavigatingViewModel, IMainTabPageViewModel
{
	private int _defaultPosition;
	private readonly IFeatureHelper _featureHelper;
	private bool _hasFinishedLoading;
	private readonly IPermissionsHelper _permissionsHelper;
	private readonly IPersistedDataWrapper _persistedDataHelper;
	private readonly IProjectServiceRepository _projectService;
	private ProjectBasicInfo _singleProjectInfo;
	private readonly IVersionHelper _versionHelper;
	private readonly IAnalyticsService _analyticsService;
	private readonly ISyreRaJobManager _syreRaJobManager;
    private bool _isColdStart;
    private bool _isASingleProjectClient;
	private List<string> _moreItems;

    public MainTabPageViewModel(IFeatureHelper featureHelper,
							IPermissionsHelper permissionsHelper,
							IPersistedDataWrapper persistedDataHelper,
							IProjectServiceRepository projectService,
		IVersionHelper versionHelper,
		IAnalyticsService analyticsService,
		IMessageDialogService dialogService,
		IUserDataHelper userDataHelper,
		INavigationHelper navigationHelper,
		ISyreRaJobManager syreRaJobManager)
		: base(analyticsService, dialogService, userDataHelper, navigationHelper)
	{
		_featureHelper = featureHelper;
		_permissionsHelper = permissionsHelper;
		_persistedDataHelper = persistedDataHelper;
		_projectService = projectService;
		_versionHelper = versionHelper;
		_analyticsService = analyticsService;
		_syreRaJobManager = syreRaJobManager;
		DefaultPosition = 0;
		MoreItems = new List<string>();

		// The command parameter is cast to bool and decides whether projects are fetched from the
		// service or taken from what the repository already holds.
		Load = new Command(async (o) => await LoadAsync((bool)o));
		TabPageNames = new ObservableRangeCollection<string>();

		UpdateDefaultPosition = new Command(async (o) => await UpdateDefaultPositionAsync((int)o));

		// Broadcasts under "AppStatusChanged" reach OnAppStatusChanged, which can force the next
		// load to refresh.
		MessagingCenter.Instance.Subscribe<object, MessageEventArgs>(this, "AppStatusChanged", OnAppStatusChanged);
    }

	private void OnAppStatusChanged(object sender, MessageEventArgs e)
	{
		// With offline storage enabled, the refresh time is left alone when the app goes offline.
		if (IsOfflineStorageEnabled)
			return;

		switch (e.Message)
		{
			case "Offline":
			case "LocalOnly":
				// Setting LastRefreshTime to DateTime.MinValue makes the last refresh look as old
				// as possible for the NeedsToRefresh check in LoadAsync.
				LastRefreshTime = DateTime.MinValue;
				break;
		}
	}

    #region Properties

	public override object TransferredData
	{
		// The value is discarded. Any transfer, even null, only marks the next load as a cold
		// start.
		set => _isColdStart = true;
	}

	public int DefaultPosition
	{
		get => _defaultPosition;
		set => SetProperty(ref _defaultPosition, value);
	}

	public ProjectBasicInfo SingleProjectInfo
	{
		get => _singleProjectInfo;
		private set => SetProperty(ref _singleProjectInfo, value);
	}

	public bool IsASingleProjectClient
	{
		get => _isASingleProjectClient;
		private set => SetProperty(ref _isASingleProjectClient, value);
	}

	public List<string> MoreItems
	{
		get => _moreItems;
		private set => SetProperty(ref _moreItems, value);
	}

	public ObservableRangeCollection<string> TabPageNames { get; }

	public ICommand UpdateDefaultPosition { get; }

	#endregion

	protected override Task ClearModelData()
	{
		TabPageNames.Clear();
		SingleProjectInfo = null;
		IsASingleProjectClient = false;
		MoreItems.Clear();

		return Task.CompletedTask;
	}

	private async Task LoadAsync(bool shouldFetchFromService)
	{
		SetForDalravexUser();

		// Check to see if user data needs to be refreshed
		var refreshRequired = NeedsToRefresh(TimeSpan.FromSeconds(ClientConstants.NeedsToRefreshTimeInSeconds));

		// A load runs only when no tabs exist yet or the refresh window has passed.
		if (TabPageNames.Any() && !refreshRequired)
			return;

		_hasFinishedLoading = false;

		try
		{
			_analyticsService.SetUserId(UserData.UserId.ToString());

			// A cold start starts the background jobs and skips the permission, feature and
			// version checks that other loads run.
			if (_isColdStart == true)
			{
				_syreRaJobManager.StartAll();
			}
			else
			{
				await _permissionsHelper.UpdatePermissions();
				await _featureHelper.LoadFeatureData(UserData.ContractorId);

				if (await _versionHelper.IsLatestVersionBreaking())
				{
					// The refresh time is stamped before the app is redirected to the
					// forced-update page, even though no tabs were built.
					LastRefreshTime = DateTime.UtcNow;
					NavigationHelper.SetMainPage<IForceAppUpdatePageViewModel>(Application.Current, false, null, true);
					return;
				}
			}

			// Cleared so every later load takes the full permission and version path.
			_isColdStart = false;

			switch (UserData.CurrentUserType)
			{
				case UserType.Contractor:
					LogEvent("NavigateToMainContractor", "");
					await LoadForContractorAsync(shouldFetchFromService);
					break;
				case UserType.Client:
					LogEvent("NavigateToMainSingleProject", "");
					await LoadForClientAsync(shouldFetchFromService);
					break;

				case UserType.Partner:
					LogEvent("NavigateToMain", "");
					await LoadForPartnerAsync();
					break;

				default:
					// For an unknown user type, the user gets an error and is sent back to sign-in
					// without the refresh time being stamped.
					await DisplayMessage(GetTranslation("Default_Error_Title"), GetTranslation("Default_Error_Body"));
					CoreInitializer.Container.GetService<INavigationHelper>().SetMainPage<ISignInPageViewModel>(
						Application.Current, false, null, true);
					return;
			}

			LastRefreshTime = DateTime.UtcNow;
			ShowErrorScreen = false;
		}
		catch (Exception ex)
		{
			// On failure the error is only logged. LastRefreshTime and ShowErrorScreen stay
			// unchanged, so a later load retries.
			LogException(ex);
		}
		finally
		{
			// Runs on every exit, including early returns, so UpdateDefaultPosition is never
			// blocked for good.
			_hasFinishedLoading = true;
		}
	}

	private async Task LoadForClientAsync(bool shouldFetchFromService)
	{
		// Her projects in every phase, whatever phases the Projects list is filtered to.
		var projects =
			await _projectService.GetProjectsWithContractor([ProjectStatus.All], shouldFetchFromService: shouldFetchFromService);
		// True only when the client has exactly one project. Zero or several projects give false.
		IsASingleProjectClient = projects.Count == 1;
		// This throws only for a client with no project. The exception is caught and logged by LoadAsync.
		SingleProjectInfo = projects[0];

		// Clients always get the same three tabs, whatever their project count.
		TabPageNames.ReplaceRange(["ProjectsPage", "CommunicationsPage", "Settings"]);
	}

	private async Task LoadForContractorAsync(bool shouldFetchFromService)
	{
		var pageNames = new List<string>();

		await Task.Delay(100); // Give the permissions helper some time to load

		// A permissions object that is still null counts as no contacts access.
		var hasContactsAccess = _permissionsHelper.Permissions?.CanViewContacts ?? false;
		var hasTimeClockSubscription = await _featureHelper.IsFeatureEnabled(FeatureType.TimeClock, UserData.ContractorId);
		var hasCeoDashboardSubscription = await _featureHelper.IsFeatureEnabled(FeatureType.CEOReport, UserData.ContractorId);

		// Any project gives the Projects tab, whatever phases its list is filtered to.
		var projects =
			await _projectService.GetProjectsWithContractor([ProjectStatus.All], shouldFetchFromService: shouldFetchFromService);
		
		// A null or empty project list means no Projects tab.
		var hasProjectAccess = projects?.Any() == true;

		if (hasProjectAccess) pageNames.Add("ProjectsPage");
		if (hasTimeClockSubscription) pageNames.Add("TimeClockPageNative");
		pageNames.Add("CommunicationsPage");
		pageNames.Add("TaskPage");
		if (hasContactsAccess) pageNames.Add("ContactsPage");
		pageNames.Add("Settings");

		// When the number of tabs changes, a stored nonzero index may point at a different page,
		// so it goes back to the first tab.
		if (DefaultPosition != 0 && pageNames.Count != TabPageNames.Count)
			DefaultPosition = 0;

		// The existing list is cleared in place, so no property change is raised for MoreItems
		// itself.
		MoreItems.Clear();

		// At most five tabs are shown. Example: Projects, TimeClock, Communications, Task,
		// Contacts, Settings are six. The first four are kept, then More is added, and Contacts
		// moves into the More list. Settings is dropped from the bar. A CEO subscription always
		// gets More, which takes Settings' place when there are fewer tabs.
		if (pageNames.Count >= 5 || hasCeoDashboardSubscription)
		{
			// Five or more tabs without a CEO subscription keep a full bar unless both contacts
			// and projects are present. Example: Projects, TimeClock, Communications, Task,
			// Settings stays at five.
			if (hasCeoDashboardSubscription || (hasContactsAccess && hasProjectAccess))
			{
				// Example: with six names, Min(4, 5) keeps four. With CEO access and only
				// Communications, Task, Settings, Min(4, 2) keeps two, so More follows Task.
				pageNames = pageNames.Take(Math.Min(4, pageNames.Count - 1)).ToList();
				pageNames.Add("MoreTabsPage");

				if (hasContactsAccess) MoreItems.Add("ContactsPage");
				if (hasCeoDashboardSubscription) MoreItems.Add("CeoDashboardPage");
			}
		}

		TabPageNames.ReplaceRange(pageNames);
		await Task.CompletedTask;
	}

	private async Task LoadForPartnerAsync()
	{
		TabPageNames.ReplaceRange(["ProjectsPage", "CommunicationsPage", "Settings"]);
		await Task.CompletedTask;
	}

	private async Task UpdateDefaultPositionAsync(int i)
	{
		// Position changes that arrive while a load is running are ignored. The index must lie
		// within TabPageNames.
		if (_hasFinishedLoading)
		{
			var newTabName = TabPageNames[i];

			// Other listeners get the tab name before DefaultPosition changes.
			MessagingCenter.Instance.Send(this, "MainTabPositionChanged", newTabName);

			DefaultPosition = i;
		}

		await Task.CompletedTask;
	}

	private void SetForDalravexUser()
	{
		// Without user data, the static flag keeps whatever value it had before.
		if(UserData == null)
			return;

		ClientConstants.IsDalravexUser = UserData.ContractorId == PresentationConstants.DalravexContractorId;
	}
}
