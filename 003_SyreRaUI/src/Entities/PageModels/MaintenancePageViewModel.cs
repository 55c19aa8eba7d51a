/*
 * Backs the maintenance and offline screen. It receives a message through TransferredData or
 * ReceiveData and picks a Lottie animation by comparing that message with translated texts. Retry
 * goes back to the extended splash screen only when the app is not offline. The sign-in command
 * replaces the main page with the sign-in page. The base view model gets no analytics, dialog or
 * user-data helper.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.UI.Entities.Commands;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.DeadEnds;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.Base;
using Microsoft.Maui.Controls;
using System.Windows.Input;
using IConnectivity = Microsoft.Maui.Networking.IConnectivity;
using SkiaSharp.Extended.UI.Controls;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces.Auth;

namespace SyreRa.UI.Entities.PageModels;

public sealed class MaintenancePageViewModel : NavigatingViewModel, IMaintenancePageViewModel
{
	private string _message;
	private SKFileLottieImageSource _imageSource;
	private readonly IAppStatusHelper _appStatusHelper;

	public MaintenancePageViewModel(IPersistedDataWrapper persistedDataWrapper, IAppStatusHelper appStatusHelper, INavigationHelper navigationHelper) : base(null, null, null, navigationHelper)
	{
		// Loading only hides the banner and reads the persisted offline-storage flag. No data is
		// fetched.
		Load = BaseCommand.FromAction(o =>
		{
			LoadCompleted = true;
			HideBanner();
			ShowOfflineNotSupportedScreen = false;
			IsOfflineStorageEnabled = persistedDataWrapper.GetObject<bool>("IsOfflineStorageEnabled");
		});

		_appStatusHelper = appStatusHelper;
		// A single empty document id: this page is itself the offline screen, so it never gets
		// the offline-not-supported screen and its Load runs.
		LocalStorageDocuments = [string.Empty];
		Retry = BaseCommand.FromTask(async o => await RetryAsync());
		NavigateToSignInPage = BaseCommand.FromTask(async o => await SignOutAsync());

		IsBusy = false;
		LoadCompleted = true;
		ShowErrorScreen = false;
	}

	public bool IsEnvironmentSelectorVisible => ClientConstants.IsEnvironmentSelectorVisible;

	public ICommand NavigateToSignInPage { get; }

	public override object TransferredData
	{
		set
		{
			// Values that are not strings leave the message and image unchanged.
			if (value is string msg)
			{
				Message = msg;
				SetIcon();
			}
		}
	}

	public string Message
	{
		get => _message;
		private set => SetProperty(ref _message, value);
	}

	public SKFileLottieImageSource ImageSource
	{
		get => _imageSource;
		private set => SetProperty(ref _imageSource, value);
	}

	private void SetIcon()
	{
		// A message that matches neither translation keeps the previous animation.
		if (Message == GetTranslation("AppOffline"))
			ImageSource = new SKFileLottieImageSource { File = "lt_no_connection.json" };
		else if (Message == GetTranslation("MaintenanceText"))
			ImageSource = new SKFileLottieImageSource { File = "lt_error.json" };
	}

	public override void ReceiveData<T>(object dataToReceive)
	{
		// Routing through the setter means both delivery paths update the message and icon the
		// same way.
		TransferredData = dataToReceive;
	}

	protected override Task ClearModelData()
	{
		return Task.CompletedTask;
	}

	private async Task RetryAsync()
	{
		// While the app is offline, Retry does nothing and the screen stays.
		if (_appStatusHelper.IsOffline)
			return;

		ShowOfflineNotSupportedScreen = false;
		NavigationHelper.SetMainPage<IExtendedSplashScreenViewModel>(Application.Current, true, null, false);
		await Task.CompletedTask;
	}

	private async Task SignOutAsync()
	{
		NavigationHelper.SetMainPage<ISignInPageViewModel>(Application.Current, true, null, true);
		await Task.CompletedTask;
	}
}
