using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Projects;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Features;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.UI.Entities.Interfaces.Auth;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;

namespace SyreRa.UI.Entities.PageModels.Auth;

/// <summary>
/// Base of the screens that sign a user in or out: the splash screen, sign-in, retry sign-in and
/// the settings screen's sign-out.
/// </summary>
public abstract class BaseAuthViewModel : NavigatingViewModel
{
	protected BaseAuthViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService,
		IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
		: base(analyticsService, dialogService, userDataHelper, navigationHelper)
	{
	}

	/// <summary>
	/// Refreshes what the main page reads about the signed-in user: the profile, the contractor's
	/// settings, the permissions and the features of the user's contractor.
	/// </summary>
	protected async Task UpdateUserData(IAuthService authService, IFeatureHelper featureHelper,
		IPermissionsHelper permissionsHelper, UserData userData, IPersistedDataWrapper persistedDataWrapper)
	{
		await authService.UpdateUserInfo();
		await authService.UpdateContractorUserInfo();
		await permissionsHelper.UpdatePermissions();

		if (userData == null)
			return;

		await featureHelper.LoadFeatureData(userData.ContractorId);

		// The offline release toggles, kept where the local store and the time clock's job read
		// them: the server's documents are kept on the device, and clock-ins made offline queue.
		foreach (var (key, toggle) in new[] { ("IsOfflineStorageEnabled", ReleaseToggleNames.MobileOfflineStorage), ("IsOfflineTimeClockEnabled", ReleaseToggleNames.MobileOfflineTimeClock) })
		{
			var request = new GetReleaseToggleEnabledRequest { ContractorId = userData.ContractorId, ReleaseToggleName = toggle };
			persistedDataWrapper.PersistObject(key, await featureHelper.IsReleaseToggleEnabled(request, true));
		}
	}

	/// <summary>
	/// Opens the main tabs. On the way, a push registration that failed at an earlier sign-in is
	/// retried (sign-in itself has just registered, so it skips the retry).
	/// </summary>
	protected async Task SetApplicationMainPage(IAuthService authService, IPersistedDataWrapper persistedDataWrapper,
		IProjectServiceRepository projectService, bool isFromSignIn = false)
	{
		if (!isFromSignIn && persistedDataWrapper.GetObject("ShouldRetryPNRegistration", false))
		{
			var device = persistedDataWrapper.GetObject<MobileDeviceInformation>("RegisteredMobileDevice", null);
			if (device is { HasDeviceToken: true } && await authService.RegisterDevice(device.DeviceToken, device.DeviceType))
				persistedDataWrapper.RemoveValue("ShouldRetryPNRegistration");
		}

		NavigationHelper.SetMainPage<IMainTabPageViewModel>(Application.Current);
	}

	/// <summary>
	/// Signs out, drops every screen's data and goes back to sign-in; a failed sign-out leaves the
	/// user signed in and says so.
	/// </summary>
	protected async Task SignOutAsync(IAuthService authService)
	{
		var signedOut = false;
		try
		{
			signedOut = await authService.SignOut(true);
		}
		catch (Exception e)
		{
			LogException(e);
		}

		if (!signedOut)
		{
			await DisplayMessage(GetTranslation("Default_Error_Title"), GetTranslation("Default_Error_Body"));
			return;
		}

		await NavigationHelper.ClearData();
		NavigationHelper.SetMainPage<ISignInPageViewModel>(Application.Current);
	}
}
