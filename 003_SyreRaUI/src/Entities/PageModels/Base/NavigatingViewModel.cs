using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using Core.Entities.Shared;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.DisplayModels.Communications;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Auth;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.PageModels.DeadEnds;
using Microsoft.Extensions.DependencyInjection;
using MvvmHelpers;

namespace SyreRa.UI.Entities.PageModels.Base;

/// <summary>
/// Base of every screen's view model: load, refresh and error state, the offline and maintenance
/// checks that drive the banners and the offline screens, data sent between models, and the
/// dialog, analytics and translation helpers the screens share.
/// </summary>
public abstract class NavigatingViewModel : BaseViewModel, INavigatingViewModel
{
	private readonly IAnalyticsService _analyticsService;
	private readonly IMessageDialogService _dialogService;
	private readonly IUserDataHelper _userDataHelper;

	private bool _blockExecutingAppearingCommand;
	private string _errorText;
	private bool _isRefreshing;
	private bool _loadCompleted;
	private bool _isOfflineStorageEnabled;
	private bool _showErrorScreen;
	private bool _isAppOffline;
	private bool _showOfflineNotSupportedScreen;
	private string _offlineAlertViewIconSource;
	private string _offlineAlertViewHeader;
	private string _offlineAlertViewDescription;
	private bool _isBannerVisible;
	private string _bannerText;

	/// <summary>
	/// Any of the services may be null (the maintenance page passes null for the first three);
	/// members that need a missing service then do nothing.
	/// </summary>
	protected NavigatingViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService,
		IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
	{
		_analyticsService = analyticsService;
		_dialogService = dialogService;
		_userDataHelper = userDataHelper;
		NavigationHelper = navigationHelper;
	}

	#region INavigatingViewModel

	public bool BlockExecutingAppearingCommand
	{
		get => _blockExecutingAppearingCommand;
		set => SetProperty(ref _blockExecutingAppearingCommand, value);
	}

	public string ErrorText
	{
		get => _errorText;
		protected set => SetProperty(ref _errorText, value);
	}

	public bool IsRefreshing
	{
		get => _isRefreshing;
		set => SetProperty(ref _isRefreshing, value);
	}

	public ICommand Load { get; protected set; }

	public ICommand Retry { get; protected set; }

	public bool LoadCompleted
	{
		get => _loadCompleted;
		set => SetProperty(ref _loadCompleted, value);
	}

	public INavigation Navigation { get; set; }

	public ParentPageKey ParentPage { get; set; }

	public bool IsOfflineStorageEnabled
	{
		get => _isOfflineStorageEnabled;
		set => SetProperty(ref _isOfflineStorageEnabled, value);
	}

	public bool ShouldContinueTimeClockTimer { get; set; }

	public bool ShowErrorScreen
	{
		get => _showErrorScreen;
		set => SetProperty(ref _showErrorScreen, value);
	}

	public bool IsAppOffline
	{
		get => _isAppOffline;
		set => SetProperty(ref _isAppOffline, value);
	}

	/// <summary>
	/// Each screen reads the data it is sent before navigation; the base ignores it.
	/// </summary>
	public virtual object TransferredData { set { } }

	public bool ShowOfflineNotSupportedScreen
	{
		get => _showOfflineNotSupportedScreen;
		set => SetProperty(ref _showOfflineNotSupportedScreen, value);
	}

	public string OfflineAlertViewIconSource
	{
		get => _offlineAlertViewIconSource;
		set => SetProperty(ref _offlineAlertViewIconSource, value);
	}

	public string OfflineAlertViewHeader
	{
		get => _offlineAlertViewHeader;
		set => SetProperty(ref _offlineAlertViewHeader, value);
	}

	public string OfflineAlertViewDescription
	{
		get => _offlineAlertViewDescription;
		set => SetProperty(ref _offlineAlertViewDescription, value);
	}

	/// <summary>
	/// The local documents a screen can show while offline; empty means the screen has nothing to
	/// show offline.
	/// </summary>
	public List<string> LocalStorageDocuments { get; set; } = [];

	/// <summary>
	/// Clears the screen's own data and the refresh time, so the next load starts over.
	/// </summary>
	public async Task ClearData()
	{
		LastRefreshTime = DateTime.MinValue;
		LoadCompleted = false;
		ShowErrorScreen = false;
		HideBanner();

		await ClearModelData();
	}

	/// <summary>
	/// A message naming one of this screen's local documents is a document status change; any
	/// other message is an app status (Online, Offline, LocalOnly, RestrictedInternet,
	/// SiteUnderMaintenance).
	/// </summary>
	public Task ReceiveBroadcast(string message)
	{
		if (!string.IsNullOrEmpty(message) && LocalStorageDocuments != null && LocalStorageDocuments.Contains(message))
			HandleDocumentStatusChanged(message);
		else
			HandleAppStatusChanged(message);

		return Task.CompletedTask;
	}

	/// <summary>
	/// Refreshes the app status. Under maintenance the maintenance page becomes the main page.
	/// Offline, a screen goes on only when offline storage is on; otherwise the maintenance page
	/// shows the offline message. Returns whether the caller may go on.
	/// </summary>
	public async Task<bool> PerformInitialCheckForOfflineUsageAsync(bool shouldRaiseAppStatusEvent = true)
	{
		var appStatusHelper = GetService<IAppStatusHelper>();
		if (appStatusHelper == null)
			return true;

		await appStatusHelper.UpdateAppStatusAsync(GetService<IAuthService>(), shouldRaiseAppStatusEvent);

		if (appStatusHelper.IsSiteUnderMaintenance)
		{
			IsAppOffline = true;
			ShowMaintenancePage(GetTranslation("MaintenanceText"));
			return false;
		}

		IsAppOffline = appStatusHelper.IsOffline;
		if (!IsAppOffline)
			return true;

		if (IsOfflineStorageEnabled)
		{
			HandleBannerProperties(BannerType.OfflineWithData);
			return true;
		}

		ShowMaintenancePage(GetTranslation("AppOffline"));
		return false;
	}

	/// <summary>
	/// Refreshes the signed-in user's token. A user who cannot be validated is signed out to the
	/// sign-in page; an error on the way opens the retry page, unless the call comes from it.
	/// </summary>
	public async Task<bool> IsUserValidatedAsync(bool isCalledFromRetryPage = false)
	{
		try
		{
			var authService = GetService<IAuthService>();
			var user = authService == null ? UserData : await authService.RefreshToken();
			if (user != null)
				return true;

			NavigationHelper.SetMainPage<ISignInPageViewModel>(Application.Current);
			return false;
		}
		catch (Exception e)
		{
			LogException(e);

			if (isCalledFromRetryPage)
				await DisplayMessage(GetTranslation("Default_Error_Title"), GetTranslation("PleaseTryAgain"));
			else
				NavigationHelper.SetMainPage<IRetrySignInPageViewModel>(Application.Current);

			return false;
		}
	}

	/// <summary>
	/// Asks the server, through the app status, whether the site is under maintenance, so the
	/// status's flag that gates every other call follows the answer; when it is, the maintenance
	/// page becomes the main page with the maintenance message.
	/// </summary>
	public async Task<bool> IsSiteUnderMaintenanceMode()
	{
		var appStatusHelper = GetService<IAppStatusHelper>();
		if (appStatusHelper == null)
			return false;

		await appStatusHelper.UpdateAppStatusAsync(GetService<IAuthService>(), false);
		if (!appStatusHelper.IsSiteUnderMaintenance)
			return false;

		IsAppOffline = true;
		ShowMaintenancePage(GetTranslation("MaintenanceText"));
		return true;
	}

	public virtual void ReceiveData<T>(object dataToReceive) where T : class, INavigatingViewModel
	{
	}

	public void HandleBannerProperties(BannerType bannerType)
	{
		BannerText = bannerType switch
		{
			BannerType.OfflineWithData => GetTranslation("AppOffline"),
			BannerType.OfflineWithoutData => GetTranslation("DeviceOffline"),
			BannerType.SiteUnderMaintenance => GetTranslation("MaintenanceText"),
			_ => GetTranslation("ConnectionFailure")
		};
		ShouldShowBanner = true;
	}

	public void HandleOfflineAlertViewProperties(bool isUnderMaintenance)
	{
		OfflineAlertViewIconSource = isUnderMaintenance ? "lt_error.json" : "lt_no_connection.json";
		OfflineAlertViewHeader = GetTranslation(isUnderMaintenance ? "MaintenanceText" : "DeviceOffline");
		OfflineAlertViewDescription = GetTranslation(isUnderMaintenance ? "PleaseTryAgain" : "AppOffline");
	}

	#endregion

	#region Banner

	public bool ShouldShowBanner
	{
		get => _isBannerVisible;
		private set => SetProperty(ref _isBannerVisible, value);
	}

	public string BannerText
	{
		get => _bannerText;
		private set => SetProperty(ref _bannerText, value);
	}

	protected void HideBanner()
	{
		ShouldShowBanner = false;
		BannerText = string.Empty;
	}

	#endregion

	#region For the screens

	protected INavigationHelper NavigationHelper { get; }

	/// <summary>
	/// When the screen's data was last loaded, in UTC; MinValue forces the next load.
	/// </summary>
	protected DateTime LastRefreshTime { get; set; } = DateTime.MinValue;

	protected UserData UserData => _userDataHelper?.GetUserData();

	protected UserInfo UserInfo => UserData?.UserInfo;

	protected ContractorUserInfo ContractorUserInfo => UserData?.ContractorUserInfo;

	/// <summary>
	/// True when the data is older than the given span, or was never loaded.
	/// </summary>
	protected bool NeedsToRefresh(TimeSpan timeBetweenRefreshes) =>
		LastRefreshTime == DateTime.MinValue || DateTime.UtcNow - LastRefreshTime >= timeBetweenRefreshes;

	protected abstract Task ClearModelData();

	/// <summary>
	/// Follows the app status: offline states show the offline banner (or the offline screen when
	/// the screen has nothing stored), maintenance shows its banner, online hides them.
	/// </summary>
	public virtual void HandleAppStatusChanged(object statusConstants)
	{
		switch (statusConstants as string)
		{
			case StatusConstants.Offline:
			case StatusConstants.LocalOnly:
				IsAppOffline = true;
				ShowOfflineNotSupportedScreen = IsOfflineStorageEnabled && (LocalStorageDocuments == null || LocalStorageDocuments.Count == 0);
				HandleOfflineAlertViewProperties(false);
				HandleBannerProperties(LoadCompleted ? BannerType.OfflineWithData : BannerType.OfflineWithoutData);
				break;
			case StatusConstants.SiteUnderMaintenance:
				IsAppOffline = true;
				HandleOfflineAlertViewProperties(true);
				HandleBannerProperties(BannerType.SiteUnderMaintenance);
				break;
			case StatusConstants.Online:
			case StatusConstants.RestrictedInternet:
				IsAppOffline = false;
				ShowOfflineNotSupportedScreen = false;
				HideBanner();
				break;
		}
	}

	/// <summary>
	/// One of the screen's local documents changed: its data is stale.
	/// </summary>
	public virtual void HandleDocumentStatusChanged(object status)
	{
		LastRefreshTime = DateTime.MinValue;
	}

	public static string GetTranslation(string key, bool allCaps = false, bool allLower = false) => TranslateHelper.GetValue(CultureInfo.CurrentUICulture, key, allCaps, allLower);

	/// <summary>
	/// Logs the error and shows the error screen.
	/// </summary>
	protected void ErrorHappened(Exception exception, string sourceFile = null)
	{
		LogException(exception);
		ShowErrorMessage();
	}

	protected void ShowErrorMessage(string message = null)
	{
		ErrorText = message ?? GetTranslation("Default_Error_Body");
		ShowErrorScreen = true;
		IsBusy = false;
		IsRefreshing = false;
	}

	protected void LogException(Exception exception) => _analyticsService?.LogException(exception);

	protected void LogEvent(string eventName, string key = null, string value = null) =>
		_analyticsService?.LogEvent(eventName, key, value);

	protected Task DisplayMessage(string title, string message, string confirmationButtonText = null) =>
		_dialogService?.ShowMessage(title, message, confirmationButtonText) ?? Task.CompletedTask;

	protected Task<string> DisplayActionSheet(string title, params string[] options) =>
		_dialogService?.DisplayActionSheet(title, options) ?? Task.FromResult<string>(null);

	protected Task<bool> ConfirmAsync(string title, string message, string confirmationButtonText, string cancelText) =>
		_dialogService?.ConfirmAsync(title, message, confirmationButtonText, cancelText) ?? Task.FromResult(false);

	/// <summary>
	/// Opens a panorama photo in the photo web view, which shows it in its 360 viewer.
	/// </summary>
	protected async Task NavigateTo360ViewerAsync(int projectId, int userFileOId, SpecialFileType specialFileType)
	{
		var childUrl = string.Format(CultureInfo.InvariantCulture,
			SyreRaUrlConstants.ContractorUrlConstants.ContractorShowNativePhoto, projectId, userFileOId);

		await NavigationHelper.NavigateModalAsync<IPhotoDisplayPageViewModel>(Navigation,
			ClientConstants.SyreRaBaseUri.AbsoluteUri + "mobile/" + childUrl, false);
	}

	/// <summary>
	/// A photo opens the image carousel at that photo; any other file opens in the file page, which
	/// downloads or shares it.
	/// </summary>
	protected async Task HandleFileAttachmentInteractionAsync((int index, List<FileAttachment> attachmentList) selection,
		IFileDownloadService fileDownloadService, IShareFileService shareFileService)
	{
		var (index, attachments) = selection;
		if (attachments == null || index < 0 || index >= attachments.Count)
			return;

		var attachment = attachments[index];
		if (attachment.IsPhoto)
		{
			var photos = attachments.Where(a => a.IsPhoto).ToList();
			var carousel = new ImageCarouselDisplayModel(false)
			{
				Images = new ObservableCollection<FileAttachment>(photos),
				SelectedImageIndex = photos.IndexOf(attachment)
			};
			await NavigationHelper.NavigateToReadOnlyPageAsync(Navigation, carousel, isModal: true);
			return;
		}

		var fileDisplay = new FileDisplayWebViewPageViewModel(shareFileService, fileDownloadService,
			attachment.FileAttachmentUrl, attachment.FileAttachmentName, attachment.Description, UserData?.ValidationToken);
		await NavigationHelper.NavigateToReadOnlyPageAsync(Navigation, fileDisplay, isModal: true);
	}

	#endregion

	private void ShowMaintenancePage(string message)
	{
		NavigationHelper.SendDataToModel<IExtendedSplashScreenViewModel, IMaintenancePageViewModel>(message);
		NavigationHelper.SetMainPage<IMaintenancePageViewModel>(Application.Current);
	}

	private static T GetService<T>() where T : class => CoreInitializer.Container?.GetService<T>();
}
