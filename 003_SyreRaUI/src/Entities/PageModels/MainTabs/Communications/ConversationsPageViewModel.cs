/*
 * Backs a project's conversations page: it loads the project's conversation list, keeps a
 * newest-first copy and a filtered copy driven by the search text, and shows the filtered copy as
 * display models. TransferredData selects the project, and the load, retry and refresh commands
 * all go through LoadDataInternalAsync. LoadDataInternalAsync can skip the server when the same
 * project is already shown and recently loaded. Searches filter the local list against remote
 * search hits, and SetupConversationsForDisplay chooses between the list, the no-matches screen
 * and the no-conversations screen. The navigation commands open thread, bid, compose, category and
 * notification-settings pages, passing the current project.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Exceptions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.SettingsNotification;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.DataTransfer.Settings;
using SyreRa.UI.Entities.DisplayModels.Communications;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.NewMessage;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.PageModels.Base;
using MvvmHelpers;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using IConnectivity = SyreRa.Core.Entities.Interfaces.Http.IConnectivity;
using SyreRa.UI.Entities.Constants;

namespace SyreRa.UI.Entities.PageModels.MainTabs.Communications;

public class ConversationsPageViewModel : NavigatingViewModel, IConversationsPageViewModel, INavigatingViewModel
{
	private int _projectId;
	/// <summary>
	/// True only when the last TransferredData named the same project as before, or after a
	/// successful load; LoadDataInternalAsync uses it to decide whether a reload can be skipped.
	/// </summary>
	private bool _isProjectIdInMemory;

	private string _pageTitle;
	private string _searchBarText;
	private bool _isNotificationToolbarItemVisible;
	private bool _showNoMatchesFoundScreen;
	private bool _showNoConversationsScreen;
	private readonly IPreferencesHelper _preferencesHelper;
	private readonly ICommunicationService _communicationService;

	/// <summary>
	/// Full server list sorted newest first; _filteredConversations is the subset that matches the
	/// current search and is the source for ProjectConversations.
	/// </summary>
	private List<ProjectConversation> _latestConversations;
	private List<ProjectConversation> _filteredConversations;
	private readonly IPersistedDataWrapper _persistedDataWrapper;
	private readonly ISettingsService _settingsService;
	private readonly IConnectivity _connectivity;
	private readonly IFeatureHelper _featureHelper;
	private bool _isSettingsToolbarItemVisible;

	public ConversationsPageViewModel(IConnectivity connectivity, ICommunicationService communicationService,
		ISettingsService settingsService, IFeatureHelper featureHelper, IPreferencesHelper preferencesHelper,
		IPersistedDataWrapper persistedDataWrapper, IAnalyticsService analyticsService,
		IMessageDialogService messageDialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper) : base(analyticsService, messageDialogService, userDataHelper, navigationHelper)
	{
		_connectivity = connectivity;
		_communicationService = communicationService;
		_preferencesHelper = preferencesHelper;
		_persistedDataWrapper = persistedDataWrapper;
		_settingsService = settingsService;
		_featureHelper = featureHelper;
		_latestConversations = new List<ProjectConversation>();
		_filteredConversations = new List<ProjectConversation>();
		Load = BaseCommand.FromTask(() => LoadDataAsync());
		Retry = BaseCommand.FromTask(() => RetryLoadDataAsync());
		RefreshData = BaseCommand.FromTask(() => RefreshDataAsync());
		// Starts as empty rather than null because SearchConversationsFromServiceAsync reads the
		// text's Length on every load.
		SearchBarText = string.Empty;
		IsNotificationToolbarItemVisible = true;
		SearchConversations = BaseCommand.FromTask(s => SearchConversationsAsync((string)s));
		CancelSearch = BaseCommand.FromTask(() => CancelSearchAsync());
		ProjectConversations = new ObservableRangeCollection<ConversationDisplayModel>();
		MenuItems = new ObservableRangeCollection<ItemType>();
		NavigateToComposeNewMessage = BaseCommand.FromTask(s => NavigateToComposeNewMessageAsync());
		NavigateToConversationThread =
			BaseCommand.FromTask<ConversationDisplayModel>(s => NavigateToConversationAsync(s));
		NavigateToMoreConversations = BaseCommand.FromTask<object>(s => NavigateToMoreConversationsAsync(s));
		NavigateToNotificationSettings = BaseCommand.FromTask(s => NavigateToNotificationSettingsAsync());
	}

	#region Properties

	public override object TransferredData
	{
		set
		{
			if (value is not ConversationsPageDataTransfer msg)
				return;

			// Compares against the previous id before overwriting it: with project 42 already
			// loaded, sending 42 again sets this true, while sending 43 sets it false and forces a
			// full reload.
			_isProjectIdInMemory = _projectId == msg.ProjectId;
			_projectId = msg.ProjectId;
			PageTitle = msg.ProjectName;
			ProjectStatus = msg.ProjectStatus;

			IsSettingsToolbarItemVisible = msg.IsSingleProjectUser;
		}
	}


	public bool IsSettingsToolbarItemVisible
	{
		get => _isSettingsToolbarItemVisible;
		set => SetProperty(ref _isSettingsToolbarItemVisible, value);
	}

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

	public bool IsNotificationToolbarItemVisible
	{
		get => _isNotificationToolbarItemVisible;
		set => SetProperty(ref _isNotificationToolbarItemVisible, value);
	}

	public string SearchBarText
	{
		get => _searchBarText;
		set => SetProperty(ref _searchBarText, value);
	}

	public string PageTitle
	{
		get => _pageTitle;
		set => SetProperty(ref _pageTitle, value);
	}

	#endregion

	#region Commands

	public ICommand CancelSearch { get; }

	public ICommand SearchConversations { get; }

	public ICommand NavigateToComposeNewMessage { get; }
	public ICommand NavigateToMoreConversations { get; }

	public ICommand NavigateToNotificationSettings { get; }

	public ICommand NavigateToConversationThread { get; }

	public ICommand RefreshData { get; }

	#endregion

	#region Collections

	public ObservableRangeCollection<ItemType> MenuItems { get; set; }
	public ObservableRangeCollection<ConversationDisplayModel> ProjectConversations { get; set; }

	#endregion

	#region Data Members

	public ProjectStatus ProjectStatus { get; set; }

	#endregion

	#region Private Methods

	/// <summary>
	/// Clears the title and every list, and resets the search state, so a page reused for another
	/// project shows no stale data.
	/// </summary>
	protected override Task ClearModelData()
	{
		PageTitle = string.Empty;
		return ResetUIAsync();
	}

	/// <summary>
	///     Calls APIs to retrieve project conversations to display on this page.
	/// </summary>
	/// <returns>
	///     Task
	/// </returns>
	private async Task LoadDataAsync()
	{
		IsBusy = true;
		ShowNoMatchesFoundScreen = false;
		ShowNoConversationsScreen = false;

		// LoadDataInternalAsync catches and reports its own errors, so this catch mainly covers
		// the toolbar message send.
		try
		{
			await LoadDataInternalAsync(300);

			MessagingCenter.Instance.Send(this, "UpdateConversationPageToolbarItems");
		}
		catch (Exception ex)
		{
			ErrorHappened(ex);
		}
		finally
		{
			IsBusy = false;
			LoadCompleted = true;
			// Runs even after a failure, so an empty list always ends with the no-conversations
			// screen shown.
			if (_latestConversations.Any() == false) ShowNoConversationsScreen = true;
		}
	}

	/// <summary>
	/// Uses a 1-second window instead of 300 so the skip check in LoadDataInternalAsync is unlikely
	/// to bypass the server on retry; it has no catch because the inner load handles its errors.
	/// </summary>
	private async Task RetryLoadDataAsync()
	{
		IsBusy = true;
		LoadCompleted = false;
		await LoadDataInternalAsync(1);
		MessagingCenter.Instance.Send(this, "UpdateConversationPageToolbarItems");
		LoadCompleted = true;
		IsBusy = false;
	}

	private async Task RefreshDataAsync()
	{
		try
		{
			IsRefreshing = true;
			await LoadDataInternalAsync(1);
		}
		finally
		{
			// Reset in finally so the pull-to-refresh indicator stops even if the load throws.
			IsRefreshing = false;
		}
	}

	/// <summary>
	///     Loads project conversations which include Discussions, Show Somethings, RFI's and Bids
	/// </summary>
	/// <returns>Task</returns>
	private async Task LoadDataInternalAsync(int secondsBetweenLoads)
	{
		try
		{
			// Returns early only when this project's conversations are already on screen and
			// NeedsToRefresh reports false for the given span, so opening the page again within
			// that span costs no network call.
			if (_isProjectIdInMemory && ProjectConversations.Any() && !NeedsToRefresh(TimeSpan.FromSeconds(secondsBetweenLoads)))
				return;

			IsBusy = true;
			var menuItems = await GetMenuItems();
			MenuItems.ReplaceRange(menuItems);

			// The notification toolbar item is shown only when the device has a push token.
			IsNotificationToolbarItemVisible = _preferencesHelper.RegisteredMobileDevice.HasDeviceToken;
			var conversations = await _communicationService.GetProjectConversationList(_projectId);
			_latestConversations = conversations.OrderByDescending(i => i.CommentDateTime).ToList();

			// Applies the empty-list branch when the server returns nothing for the project.
			if (_latestConversations is null || _latestConversations.Any() == false)
			{
				// ResetUIAsync also clears the menu items just loaded and hides the notification
				// toolbar item set above.
				await ResetUIAsync();
				ShowNoConversationsScreen = true;
			}
			else
			{
				// Reapplies the current search text, so a refresh keeps the user's filter instead
				// of showing the whole list.
				await SearchConversationsFromServiceAsync(SearchBarText);
				await SetupConversationsForDisplay();
				ShowNoConversationsScreen = false;
			}

			// Set only when the load succeeds; a failure skips to the catch and leaves the old
			// time, so the next load is not skipped.
			LastRefreshTime = DateTime.UtcNow;
			ShowErrorScreen = false;
			_isProjectIdInMemory = true;
		}
		catch (Exception ex)
		{
			ErrorHappened(ex);
		}
		finally
		{
			IsBusy = false;
		}
	}

	/// <summary>
	/// Rebuilds _filteredConversations from _latestConversations, so it must run after a load has
	/// filled that list; searchText must not be null.
	/// </summary>
	private async Task SearchConversationsFromServiceAsync(string searchText)
	{
		_filteredConversations = new List<ProjectConversation>();
		// Text shorter than the minimum search length skips the remote search, and the filtered
		// list becomes a copy of the full list.
		if (searchText.Length < PresentationConstants.MinimumSearchLength)
		{
			_filteredConversations.AddRange(_latestConversations);
			return;
		}

		// search in remote for matching conversations

		var searchResults = await _communicationService.SearchConversations(_projectId, searchText);

		if (searchResults.Any() == false)
		{
			_filteredConversations.Clear();
			return;
		}

		// filter them with our latest conversations
		var filtered = _latestConversations.Where(i => searchResults.Any(s => s.RelatedItemId == i.CommentFK))
			.ToList();
		_filteredConversations.AddRange(filtered.OrderByDescending(i => i.CommentDateTime).ToList());
	}

	private async Task SearchConversationsAsync(string text)
	{
		try
		{
			IsBusy = true;
			ShowNoMatchesFoundScreen = false;
			ShowNoConversationsScreen = false;

			await SearchConversationsFromServiceAsync(text);

			ShowErrorScreen = false;
			await SetupConversationsForDisplay();
		}
		catch (Exception ex)
		{
			// Clears the search text on failure, so the finally block and later loads return to
			// the unfiltered state.
			SearchBarText = string.Empty;
			ShowNoMatchesFoundScreen = false;
			ErrorHappened(ex);
		}
		finally
		{
			IsBusy = false;
			// The no-conversations screen shows whenever the filtered list ends up empty and the
			// no-matches screen is not shown, including after a failed search.
			if (_filteredConversations.Any() == false && ShowNoMatchesFoundScreen == false) ShowNoConversationsScreen = true;
		}
	}

	/// <summary>
	/// Clearing SearchBarText first makes SetupConversationsForDisplay show the no-conversations
	/// screen rather than no-matches if the list is empty. The empty text also skips the remote
	/// search, provided the minimum search length is positive.
	/// </summary>
	private async Task CancelSearchAsync()
	{
		SearchBarText = string.Empty;
		ShowNoMatchesFoundScreen = false;
		await SearchConversationsFromServiceAsync(string.Empty);
		await SetupConversationsForDisplay();
	}

	/// <summary>
	/// Picks the empty-state screen from the search text: no results with text "abc" shows
	/// no-matches, while no results with empty text shows no-conversations. It runs synchronously
	/// despite returning a Task.
	/// </summary>
	private async Task SetupConversationsForDisplay()
	{
		if (_filteredConversations.Any() == false)
		{
			ShowNoMatchesFoundScreen = !string.IsNullOrEmpty(SearchBarText);
			ShowNoConversationsScreen = string.IsNullOrEmpty(SearchBarText);
			ProjectConversations.Clear();
		}
		else
		{
			ShowNoMatchesFoundScreen = false;
			ShowNoConversationsScreen = false;

			// Each conversation is converted through GetDisplayModel, so one comment type that
			// cannot be parsed makes the whole call throw.
			ProjectConversations.ReplaceRange(_filteredConversations.Select(GetDisplayModel));
		}

		await Task.CompletedTask;
	}

	/// <summary>
	/// The null-conditional clears leave lists that are already null alone, and the commands and
	/// collections stay bound.
	/// </summary>
	private async Task ResetUIAsync()
	{
		ProjectConversations.Clear();
		MenuItems.Clear();
		_latestConversations?.Clear();
		_filteredConversations?.Clear();
		ShowNoMatchesFoundScreen = false;
		IsNotificationToolbarItemVisible = false;
		SearchBarText = string.Empty;
		await Task.CompletedTask;
	}

	private async Task NavigateToConversationAsync(ConversationDisplayModel item)
	{
		switch (item.CType)
		{
			case CommentType.BidRequest:
				// Bid threads need a server lookup that turns the comment's CommentFK into a bid
				// request id before the bid page can open.
				var bidIdResponse = await _communicationService.GetBidId(item.CommentFK);
				var dataTransfer = new BidConversationsPageDataTransfer
				{
					BidId = bidIdResponse.BidRequestId, BidName = PageTitle, ProjectId = item.ProjectId
				};
				await NavigationHelper.NavigateModalAsync<IBidConversationsPageViewModel>(Navigation, dataTransfer);
				break;
			default:
				// Question threads are identified by CommentOrQuestionId; all other threads use
				// the parent item key CommentFK.
				var threadId = item.IsQuestion ? item.CommentOrQuestionId : item.CommentFK;
				var dataTransfer2 = new ConversationThreadPageDataTransfer
				{
					CType = item.CType,
					ProjectId = item.ProjectId,
					ThreadId = threadId,
					ThreadName = item.DisplayedItemName,
					ProjectStatus = ProjectStatus
				};
				await NavigationHelper.NavigateModalAsync<IConversationThreadPageViewModel>(Navigation, dataTransfer2);
				break;
		}
	}

	private async Task NavigateToComposeNewMessageAsync()
	{
		await NavigationHelper.NavigateModalAsync<IComposeNewMessagePageViewModel>(Navigation, _projectId);
	}

	private async Task NavigateToMoreConversationsAsync(object type)
	{
		if (type is not ItemType selectedType) return;

		if (selectedType == ItemType.ShowSomething)
		{
			// we actually just go to the conversation thread file in the task, because we set the type to the Contractor type and it will call the proper api method
			var dataTransfer = new ConversationThreadPageDataTransfer
			{
				CType = CommentType.ContractorInquiry,
				ProjectId = _projectId,
				ThreadId = _projectId,
				ThreadName = PageTitle,
				ProjectStatus = ProjectStatus
			};
			await NavigationHelper.NavigateModalAsync<IConversationThreadPageViewModel>(Navigation, dataTransfer);
		}
		else
		{
			// Every other item type opens a list page for that type within the current project.
			var selected = new ConversationsPageDataTransfer
			{
				ProjectId = _projectId,
				SelectedType = selectedType,
				ProjectStatus = ProjectStatus
			};
			await NavigationHelper.NavigateModalAsync<ICommunicationSelectableItemsPageViewModel>(Navigation, selected);
		}
	}

	private async Task NavigateToNotificationSettingsAsync()
	{
		// Looked up before the try so the catch can still use it.
		var errorTitle = GetTranslation("Default_Error_Title");
		try
		{
			// Ignored while a load is running.
			if (IsBusy) return;

			// Uses the persisted push settings when present and asks the server only when none are
			// stored.
			DevicePushNotificationSettingsResult settings =
				_persistedDataWrapper.GetObject<DevicePushNotificationSettingsResult>(nameof(PersistedDataKeys.PushNotificationSettings)) ??
				await _settingsService.GetPushNotificationSettings();

			var transfer = new TypesSettingsDataTransfer
			{
				NotificationSettings = settings,
				NotificationTriggerTypeList = settings.NotificationTriggerTypeList,
				UserType = UserInfo.BelroVikUserType
			};
			// The data is sent before navigating so the settings page already has it when it
			// appears.
			NavigationHelper.SendDataToModel<IConversationsPageViewModel, ITypesSettingsPageViewModel>(transfer);
			await NavigationHelper.NavigateModalAsync<ITypesSettingsPageViewModel>(Navigation);
		}
		catch (Exception ex)
		{
			LogException(ex);
			// Chooses the error text by connectivity: offline users get a connection failure
			// message with a close label, and everyone else gets the generic error body.
			if (_connectivity.IsConnected == false)
				await DisplayMessage(errorTitle, GetTranslation("ConnectionFailure"), GetTranslation("MessageDialog_Close_Label"));
			else
				await DisplayMessage(errorTitle, GetTranslation("Default_Error_Body"));
		}
	}

	/// <summary>
	/// Both AssociatedItemName and DisplayedItemName come from DisplayedItemName, and Enum.Parse
	/// throws if CommentType is not the name of a CommentType member.
	/// </summary>
	private ConversationDisplayModel GetDisplayModel(ProjectConversation conversation)
	{
		return new ConversationDisplayModel
		{
			AssociatedItemName = conversation.DisplayedItemName,
			CommentFK = conversation.CommentFK,
			CommentOrQuestionId = conversation.CommentOrQuestionId,
			CommentDateTime = conversation.CommentDateTime,
			DisplayedItemName = conversation.DisplayedItemName,
			IsQuestion = conversation.IsQuestion,
			CType = Enum.Parse<CommentType>(conversation.CommentType),
			UserDisplayName = conversation.UserFullName,
			CommentText = conversation.CommentText,
			ProjectId = _projectId
		};
	}

	/// <summary>
	/// List order is the order the menu shows; user types not handled below get an empty menu.
	/// </summary>
	private async Task<IEnumerable<ItemType>> GetMenuItems()
	{
		switch (UserInfo.BelroVikUserType)
		{
			case UserType.Homeowner:
				return new List<ItemType>
				{
					ItemType.ShowSomething,
					ItemType.Discussion,
					ItemType.Bid,
					ItemType.RequestForInformation,
					ItemType.SelectionCategory
				};
			case UserType.Professional:
				return new List<ItemType>
				{
					ItemType.Discussion,
					ItemType.ChangeOrder,
					ItemType.Bid,
					ItemType.RequestForInformation,
					ItemType.Submittal,
					ItemType.ClientInquiry
				};
			case UserType.Contractor:
				var items = new List<ItemType>
				{
					ItemType.ShowSomething,
					ItemType.Discussion,
					ItemType.ChangeOrder,
					ItemType.Bid,
					ItemType.RequestForInformation
				};
				// Contractor extras are checked one at a time and appended in this order, so with
				// only SelectionsPhase1 enabled the list ends with SelectionCategory.
				if (await _featureHelper.IsFeatureEnabled(FeatureType.Submittals, UserData.ContractorId))
					items.Add(ItemType.Submittal);
				if (await _featureHelper.IsFeatureEnabled(FeatureType.SelectionsPhase1, UserData.ContractorId))
					items.Add(ItemType.SelectionCategory);
				if (await _featureHelper.IsFeatureEnabled(FeatureType.InitialSelectionsPhase2, UserData.ContractorId))
					items.Add(ItemType.ClientInquiry);
				return items;
			default:
				return new List<ItemType>();
		}
	}

	#endregion

	#region INavigatingViewModel Implementation

	/// <summary>
	///     Passes transferred data from one model to another.
	/// </summary>
	/// <typeparam name="T">
	///     The model that has sent the message.
	/// </typeparam>
	/// <param name="dataToReceive">
	///     The data to receive from a view model.
	/// </param>
	void INavigatingViewModel.ReceiveData<T>(object dataToReceive)
	{
		// Responds only to a bool from an IMessageBaseViewModel sender; any other sender or
		// payload is ignored.
		if (typeof(T) != typeof(IMessageBaseViewModel))
			return;

		if (dataToReceive is not bool shouldRefresh)
			return;

		if (shouldRefresh)
			LastRefreshTime = DateTime.MinValue;
	}

	/// <summary>
	/// Forwards the interface's busy flag to the base IsBusy, so navigation code and this page read
	/// and write the same flag.
	/// </summary>
	bool INavigatingViewModel.IsBusy
	{
		get => IsBusy;
		set => IsBusy = value;
	}

	#endregion
}
