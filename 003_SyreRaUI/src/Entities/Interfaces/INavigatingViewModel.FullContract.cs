using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using SyreRa.Core.Entities.Constants;
using SyreRa.UI.Entities.Enums;

namespace SyreRa.UI.Entities.Interfaces
{
	/// <summary>
	/// Shared view model contract for loading, refresh, offline and error states and for
	/// navigation.
	/// </summary>
	public interface INavigatingViewModel
	{
		event PropertyChangedEventHandler PropertyChanged;

		bool BlockExecutingAppearingCommand { get; set; }

		string ErrorText { get; }

		/// <summary>
		/// Used on loading packages including images. Used in conjunction with IsRefreshing. Shown only at the initial page load.
		/// </summary>
		bool IsBusy { get; set; }

		/// <summary>
		/// Indicates data is being refreshed on a page. Used in conjunction with IsBusy and coded as such. Sets the visibility on the RefreshControl.
		/// </summary>
		bool IsRefreshing { get; set; }

		ICommand Load { get; }

		/// <summary>
		/// Indicates whether InternalLoadData has been executed once.
		/// </summary>
		bool LoadCompleted { get; set; }

		Microsoft.Maui.Controls.INavigation Navigation { get; set; }

		ParentPageKey ParentPage { get; set; }

		ICommand Retry { get; }

		bool IsOfflineStorageEnabled { get; set; }

		bool ShouldContinueTimeClockTimer { get; set; }

		bool ShowErrorScreen { get; set; }

		bool IsAppOffline { get; set; }

		/// <summary>
		/// Write-only: data passed in before navigation, read by the implementation.
		/// </summary>
		object TransferredData { set; }

		bool ShowOfflineNotSupportedScreen { get; set; }

		string OfflineAlertViewIconSource { get; set; }

		string OfflineAlertViewHeader { get; set; }

		string OfflineAlertViewDescription { get; set; }

		List<string> LocalStorageDocuments { get; set; }

		Task ClearData();

		Task ReceiveBroadcast(string message);

		/// <summary>
		/// With the default true, an app status event is raised as part of the check.
		/// </summary>
		Task<bool> PerformInitialCheckForOfflineUsageAsync(bool shouldRaiseAppStatusEvent = true);

		/// <summary>
		/// Pass true when calling from the retry page.
		/// </summary>
		Task<bool> IsUserValidatedAsync(bool isCalledFromRetryPage = false);

		Task<bool> IsSiteUnderMaintenanceMode();

		/// <summary>
		/// The type parameter names the view model that sends the data.
		/// </summary>
		void ReceiveData<T>(object dataToReceive) where T : class, INavigatingViewModel;

		void HandleBannerProperties(BannerType bannerType);

		void HandleOfflineAlertViewProperties(bool isUnderMaintenance);
	}
}
