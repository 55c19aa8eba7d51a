using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces.Auth;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Auth;

namespace SyreRa.UI.Entities.PageModels.DeadEnds;

/// <summary>
/// Dead-end screen shown while the installed version is older than the server accepts: it sends
/// the user to the store, and, where the environment selector is visible, lets them sign out.
/// </summary>
public class ForceAppUpdatePageViewModel : BaseAuthViewModel, IForceAppUpdatePageViewModel
{
	private readonly IAuthService _authService;
	private readonly IVersionHelper _versionHelper;
	private readonly IDevice _device;

	public ForceAppUpdatePageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService,
		IUserDataHelper userDataHelper, INavigationHelper navigationHelper, IAuthService authService, IVersionHelper versionHelper,
		IDevice device)
		: base(analyticsService, dialogService, userDataHelper, navigationHelper)
	{
		_authService = authService;
		_versionHelper = versionHelper;
		_device = device;

		Load = BaseCommand.FromTask(LoadAsync);
		OpenStore = BaseCommand.FromTask(OpenStoreAsync);
		SignOut = BaseCommand.FromTask(SignOutFromUpdatePageAsync);
	}

	public bool IsEnvironmentSelectorVisible => ClientConstants.IsEnvironmentSelectorVisible;

	public ICommand OpenStore { get; }

	public ICommand SignOut { get; }

	protected override Task ClearModelData() => Task.CompletedTask;

	/// <summary>
	/// Runs on every appearance and on resume: once the installed version is accepted again, the
	/// start-up runs anew from the splash screen.
	/// </summary>
	private async Task LoadAsync()
	{
		LoadCompleted = true;
		IsBusy = false;

		try
		{
			if (!await _versionHelper.IsLatestVersionBreaking())
				NavigationHelper.SetMainPage<IExtendedSplashScreenViewModel>(Application.Current);
		}
		catch (Exception e)
		{
			LogException(e);
		}
	}

	private async Task OpenStoreAsync()
	{
		try
		{
			_device.OpenUri(new Uri($"https://play.google.com/store/apps/details?id={AppInfo.Current.PackageName}"));
			await Task.CompletedTask;
		}
		catch (Exception e)
		{
			LogException(e);
		}
	}

	/// <summary>
	/// Tells the sign-in page not to send the user straight back here, then signs out.
	/// </summary>
	private async Task SignOutFromUpdatePageAsync()
	{
		NavigationHelper.SendDataToModel<IForceAppUpdatePageViewModel, ISignInPageViewModel>(false);
		await SignOutAsync(_authService);
	}
}
