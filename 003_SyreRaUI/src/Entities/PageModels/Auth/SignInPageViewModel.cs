/*
 * Drives the sign-in screen, including the reset-password view and the environment selector.
 * Sign-in validates the email and password and authenticates through the auth service. On success
 * it saves the email, refreshes user data, optionally registers the stored device for push
 * notifications and then replaces the main page. Loading resets the form and clears cookies, then
 * sends the app to the maintenance page when offline and may route to a forced update. Choosing an
 * environment switches ClientConstants, refreshes the HTTP client URL and persists the enum name
 * under "EnvironmentConfig", which is read back as the selected label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Http;
using IConnectivity = SyreRa.Core.Entities.Interfaces.Http.IConnectivity;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Extensions;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Auth;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SyreRa.UI.Entities.PageModels.Auth;

public class SignInPageViewModel : BaseAuthViewModel, ISignInPageViewModel
{
	private readonly IAuthService _authService;
	private readonly IConnectivity _connectivity;
	private string _emailAddress;
	private string _selectedEnvironmentLabel;
	private readonly IFeatureHelper _featureHelper;
	private bool _isSigningIn;
	private string _password;
	private readonly IPermissionsHelper _permissionsHelper;
	private readonly IPersistedDataWrapper _persistedDataWrapper;
	private bool _showPassword;
	private bool _showResetScreen;
	private readonly IVersionHelper _versionHelper;
	private readonly IDevice _device;
	private DefaultFilterPageDisplayModel _environmentFilterPageModel;
	private readonly INavigationHelper _navigationHelper;
	private readonly IHttpHelper _httpHelper;
	private readonly IProjectServiceRepository _projectService;
	/// <summary>
	/// Starts true, so the version check runs on load; ReceiveData clears it when the force-update
	/// page sends back false.
	/// </summary>
	private bool _checkForForceAppUpdate = true;

	public SignInPageViewModel
	(
		IAnalyticsService analyticsService,
		IMessageDialogService dialogService,
		IUserDataHelper userDataHelper,
		IAuthService authService,
		IConnectivity connectivity,
		IFeatureHelper featureHelper,
		IPermissionsHelper permissionsHelper,
		IPersistedDataWrapper persistedDataWrapper,
		IVersionHelper versionHelper,
		IDevice device,
		INavigationHelper navigationHelper,
		IHttpHelper httpHelper,
		IProjectServiceRepository projectService
	)
		: base(analyticsService, dialogService, userDataHelper, navigationHelper)
	{
		_authService = authService;
		_connectivity = connectivity;
		_featureHelper = featureHelper;
		_permissionsHelper = permissionsHelper;
		_persistedDataWrapper = persistedDataWrapper;
		_versionHelper = versionHelper;
		_navigationHelper = navigationHelper;
		_device = device;
		_httpHelper = httpHelper;
		_projectService = projectService;

		Load = BaseCommand.FromTask(async _ =>
			{
				await LoadAsync();
			}
		);

		ResetPassword = BaseCommand.FromTask(async _ =>
			{
				await ResetPasswordAsync();
			}
		);

		SignIn = BaseCommand.FromTask(async _ =>
			{
				await SignInAsync();
			}
		);

		// Toggles between the sign-in and reset-password views; ResetUI always leaves it false.
		SwitchScreenContext = BaseCommand.FromAction(a =>
			{
				ShowResetScreen = !ShowResetScreen;
			}
		);

		NavigateToEnvSelectPage = BaseCommand.FromTask(async _ =>
			{
				await NavigateToEnvironmentFilterPageAsync();
			}
		);
	}

	public ICommand NavigateToEnvSelectPage { get; }
	public bool IsEnvironmentSelectorVisible
	{
		get => ClientConstants.IsEnvironmentSelectorVisible;
	}

	/// <summary>
	/// Any data transferred to this model is discarded.
	/// </summary>
	public override object TransferredData { set { } }

	public string EmailAddress
	{
		get => _emailAddress;
		set => SetProperty(ref _emailAddress, value);
	}

	public string SelectedEnvironmentLabel
	{
		get => _selectedEnvironmentLabel;
		set => SetProperty(ref _selectedEnvironmentLabel, value);
	}

	/// <summary>
	/// Explicit interface implementation that forwards to the base IsBusy, so navigation code and
	/// this model share one flag.
	/// </summary>
	bool INavigatingViewModel.IsBusy
	{
		get => base.IsBusy;
		set => base.IsBusy = value;
	}

	public bool IsSigningIn
	{
		get => _isSigningIn;
		set => SetProperty(ref _isSigningIn, value);
	}

	public string Password
	{
		get => _password;
		set => SetProperty(ref _password, value);
	}

	public ICommand ResetPassword { get; }

	public bool ShowPassword
	{
		get => _showPassword;
		private set => SetProperty(ref _showPassword, value);
	}

	public bool ShowResetScreen
	{
		get => _showResetScreen;
		private set => SetProperty(ref _showResetScreen, value);
	}

	public ICommand SignIn { get; }

	public ICommand SwitchScreenContext { get; }

	public List<SelectableItemDisplayModel> EnvironmentFilterTypes {get;set;}

	private void SetEnvironmentFilterItems()
	{
		// Builds one item per enum member, with TypeId as its integer value and Description as its
		// name; the selection handler parses Description back into the enum, so both must stay
		// member names.
		EnvironmentFilterTypes = [.. System.Enum.GetValues(typeof(EnvironmentConfigurations)).Cast<EnvironmentConfigurations>().Select(c => new SelectableItemDisplayModel {TypeId = (int)c, Description = c.ToString()})];
	}

	private async Task NavigateToEnvironmentFilterPageAsync()
	{
		SetEnvironmentFilterItems();

		// Pre-selects the item whose name equals the persisted key; with no saved key, nothing is
		// selected.
		if(!string.IsNullOrEmpty(GetEnvironmentConfigKey()))
			foreach(var selectable in EnvironmentFilterTypes.Where(c => c.Description == GetEnvironmentConfigKey()))
				selectable.IsSelected = true;

		_environmentFilterPageModel = new DefaultFilterPageDisplayModel { SelectableItems = EnvironmentFilterTypes, PageTitle = GetTranslation("EnvironmentSelectorText") };

		// The handler unsubscribes itself, so this subscription ends with the first selection on
		// this page model.
		_environmentFilterPageModel.FilterItemSelected += EnvironmentFilterPageModel_FilterItemSelected;

		await _navigationHelper.NavigateToReadOnlyPageAsync(Navigation, _environmentFilterPageModel);
	}

	private void EnvironmentFilterPageModel_FilterItemSelected(object sender, SelectableItemDisplayModel e)
	{
		// Enum.Parse throws for a Description that isn't a member name. ClientConstants is
		// switched before ModifyClientUrl runs, and the name is persisted so that
		// GetEnvironmentConfigKey matches Description on the next visit.
		var enumType = (EnvironmentConfigurations)System.Enum.Parse(typeof(EnvironmentConfigurations), e.Description);
		ClientConstants.ModifyEnvironment(enumType);
		_httpHelper.ModifyClientUrl();
		PersistEnvironmentConfig(enumType);
		_environmentFilterPageModel.FilterItemSelected -= EnvironmentFilterPageModel_FilterItemSelected;
		_environmentFilterPageModel = null;
		// Setting LastRefreshTime to DateTime.MinValue makes the last refresh look as old as
		// possible.
		LastRefreshTime = System.DateTime.MinValue;
	}

	/// <summary>
	/// Returns the saved environment name, or an empty string when none is stored.
	/// </summary>
	private string GetEnvironmentConfigKey() => _persistedDataWrapper.GetObject("EnvironmentConfig", string.Empty);

	private void PersistEnvironmentConfig(EnvironmentConfigurations config)
	{
		_persistedDataWrapper.PersistObject("EnvironmentConfig", System.Enum.GetName(typeof(EnvironmentConfigurations), config));
	}

	/// <summary>
	/// Only the password and its visibility are cleared; the email stays.
	/// </summary>
	protected override Task ClearModelData()
	{
		Password = string.Empty;
		ShowPassword = false;
		return Task.CompletedTask;
	}

	private async Task HandleLoginException()
	{
		// Shows a retry message when connected and a connection-failure message when offline, then
		// signs out.
		await DisplayMessage(GetTranslation("Default_Error_Title"),
			GetTranslation(_connectivity.IsConnected ? "PleaseTryAgain" : "ConnectionFailure")
		);

		await _authService.SignOut(false);
	}

	/// <summary>
	/// An unpopulated address fails first. The trimmed address must then match case-insensitively:
	/// "a.b@x-y.com" passes, but "a@b" fails because the domain needs at least one dotted label.
	/// </summary>
	private bool IsEmailAddressValid()
	{
		return EmailAddress.IsPopulated()
			   && Regex.IsMatch(EmailAddress.Trim(),
				   @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z",
				   RegexOptions.IgnoreCase
			   );
	}

	private async Task LoadAsync()
	{
		try
		{
			// Steps run in order: reset state and clear cookies, show the environment label, leave
			// for the maintenance page when offline, stop if maintenance mode applies, then check
			// the version. Exceptions are logged and not rethrown.
			LoadCompleted = true;
			HideBanner();
			ShowOfflineNotSupportedScreen = false;
			_device.ClearCookies();
			ResetUI();

			if(!string.IsNullOrEmpty(GetEnvironmentConfigKey()))
				SelectedEnvironmentLabel = GetTranslation("SelectedEnvironmentText") + " " + GetEnvironmentConfigKey();

			if(!_connectivity.IsConnected)
			{
				NavigationHelper.SendDataToModel<IExtendedSplashScreenViewModel, IMaintenancePageViewModel>(GetTranslation("AppOffline"));
				NavigationHelper.SetMainPage<IMaintenancePageViewModel>(Application.Current);
				return;
			}

			if(await IsSiteUnderMaintenanceMode())
			{
				return;
			}

			// The breaking-version check runs only while the flag is set and the environment
			// selector is visible.
			if(_checkForForceAppUpdate && ClientConstants.IsEnvironmentSelectorVisible)
			{
				if(await _versionHelper.IsLatestVersionBreaking())
				{
					NavigationHelper.SetMainPage<IForceAppUpdatePageViewModel>(Application.Current, true);
					_checkForForceAppUpdate = true;
				}
			}
		}
		catch(Exception e)
		{
			LogException(e);
		}
	}

	public override void ReceiveData<T>(object dataToReceive)
	{
		// The `is false` pattern matches only a boxed bool false, so null or other values leave
		// the flag set.
		if(typeof(T) == typeof(IForceAppUpdatePageViewModel) && dataToReceive is false && ClientConstants.IsEnvironmentSelectorVisible)
			_checkForForceAppUpdate = false;
	}

	private async Task ResetPasswordAsync()
	{
		try
		{
			// A true result shows the email-sent message and false shows the invalid-email
			// message; exceptions are logged and then handled by HandleLoginException.
			if(await _authService.ResetPassword(EmailAddress))
				await DisplayMessage(GetTranslation("EmailSent"), GetTranslation("EmailSuccessBody"));
			else
				await DisplayMessage(GetTranslation("ValidationFailed"), GetTranslation("InvalidEmail"));
		}
		catch(Exception e)
		{
			LogException(e);
			await HandleLoginException();
		}
	}

	private void ResetUI()
	{
		// Prefills the email saved by the last sign-in that passed the offline check.
		EmailAddress = _persistedDataWrapper.GetValueOrDefault("LoginEmail", string.Empty);
		LoadCompleted = true;
		IsBusy = false;
		IsRefreshing = false;
		IsSigningIn = false;
		ShowPassword = false;
		ShowResetScreen = !ShowResetScreen;
		ShowResetScreen = false;
	}

	private async Task SignInAsync()
	{
		// Blocks overlapping sign-ins. The flag is set inside try and cleared in finally, so a
		// failure never leaves it stuck.
		if(IsSigningIn)
			return;

		if(!IsEmailAddressValid() || Password.IsBlank())
		{
			await DisplayMessage(GetTranslation("InvalidEmailAddressOrPassword"), GetTranslation("PleaseTryAgain"));
			return;
		}

		try
		{
			IsSigningIn = true;

			var isAuthenticated = await _authService.SignIn(EmailAddress, Password);
			// The user data is captured after authentication and passed on to UpdateUserData.
			UserData user = UserData;

			if(!isAuthenticated)
			{
				await DisplayMessage(GetTranslation("InvalidEmailAddressOrPassword"), GetTranslation("PleaseTryAgain"));
			}
			else if(await PerformInitialCheckForOfflineUsageAsync())
			{
				// Reached only when the offline-usage check returns true; otherwise nothing is
				// persisted and the page stays.
				_persistedDataWrapper.PersistValue("LoginEmail", EmailAddress);
				await UpdateUserData(_authService, _featureHelper, _permissionsHelper, user, _persistedDataWrapper);

				// Falls back to a device with a null token and Unknown type when nothing is stored
				// under "RegisteredMobileDevice".
				var device = _persistedDataWrapper.GetObject("RegisteredMobileDevice", new MobileDeviceInformation((string)null, MobileDeviceType.Unknown));

				if(ClientConstants.CanRegisterForPushNotifications && device.IsAssigned() && device.HasDeviceToken)
				{
					bool success = await _authService.RegisterDevice(device.DeviceToken, device.DeviceType);

					if(!success)
					{
						// A failed registration stores a retry flag; a successful one removes it
						// in the else branch.
						_persistedDataWrapper.PersistValue("ShouldRetryPNRegistration", true);

						await DisplayMessage(
							GetTranslation("PushNotificationErrorTitle"),
							GetTranslation("PushNotificationError_Body")
						);

						// This brief pause gives the UI thread time to finish winding down the modal triggered above.
						// This is a known issue with MAUI. Without this quick delay, calling SetApplicationMainPage will fail.
						await Task.Delay(100);
					}
					else
					{
						_persistedDataWrapper.RemoveValue("ShouldRetryPNRegistration");
					}
				}

				// Runs whether push registration succeeded, failed or was skipped.
				await SetApplicationMainPage(_authService, _persistedDataWrapper, _projectService, true);
			}
		}
		catch(Exception ex)
		{
			LogException(ex);
			// A null StackTrace is logged as an empty string.
			LogEvent("LoginException", "StackTrace", ex.StackTrace ?? "");
			await HandleLoginException();
		}
		finally
		{
			IsSigningIn = false;
		}
	}
}
