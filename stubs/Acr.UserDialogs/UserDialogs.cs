// Stand-in for Acr.UserDialogs: alerts, confirmations and action sheets shown through MAUI's own page dialogs.
namespace Acr.UserDialogs
{
	public interface IUserDialogs
	{
		Task<string> ActionSheetAsync(string title, string cancel, string destructive = null, params string[] options);
		Task AlertAsync(AlertConfig config);
		Task<bool> ConfirmAsync(ConfirmConfig config);
	}

	public class AlertConfig
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public string OkText { get; set; } = "Ok";
	}

	public class ConfirmConfig
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public string OkText { get; set; } = "Ok";
		public string CancelText { get; set; } = "Cancel";
	}

	public class UserDialogs : IUserDialogs
	{
		public static IUserDialogs Instance { get; } = new UserDialogs();

		/// <summary>
		/// The dialog goes to the page of the app's current window, on the UI thread, and the task
		/// ends with the user's answer.
		/// </summary>
		private static Task<T> ShowAsync<T>(Func<Page, Task<T>> show)
		{
			var page = Application.Current?.Windows.FirstOrDefault()?.Page
				?? throw new InvalidOperationException("No window is open to show the dialog on.");
			return page.Dispatcher.DispatchAsync(() => show(page));
		}

		public Task<string> ActionSheetAsync(string title, string cancel, string destructive = null, params string[] options)
			=> ShowAsync(page => page.DisplayActionSheetAsync(title, cancel, destructive, options));

		public Task AlertAsync(AlertConfig config)
			=> ShowAsync(async page =>
			{
				await page.DisplayAlertAsync(config.Title, config.Message, config.OkText);
				return true;
			});

		public Task<bool> ConfirmAsync(ConfirmConfig config)
			=> ShowAsync(page => page.DisplayAlertAsync(config.Title, config.Message, config.OkText, config.CancelText));
	}
}
