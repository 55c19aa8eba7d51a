// Stand-in for CommunityToolkit.Maui's Toast and Snackbar: they show their text on the phone stand-in's screen (standard output).
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Core
{
	public enum ToastDuration
	{
		Short,
		Long
	}

	public interface IToast
	{
		Task Show(CancellationToken token = default);
	}

	public interface ISnackbar
	{
		string Text { get; }
		string ActionButtonText { get; }
		Action Action { get; }
		Task Show(CancellationToken token = default);
		Task Dismiss(CancellationToken token = default);
	}

	public class SnackbarOptions
	{
		public Color BackgroundColor { get; set; }
		public Color TextColor { get; set; }
		public Color ActionButtonTextColor { get; set; }
		public CornerRadius CornerRadius { get; set; }
	}
}

namespace CommunityToolkit.Maui.Alerts
{
	public class Toast : IToast
	{
		private string _text;
		private ToastDuration _duration;

		/// <summary>
		/// textSize is ignored here, whereas the library applies it to the toast's text.
		/// </summary>
		public static IToast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14)
			=> new Toast { _text = message, _duration = duration };

		/// <summary>
		/// Writes to standard output instead of showing a native toast; _duration is never read, so
		/// the duration has no effect.
		/// </summary>
		public Task Show(CancellationToken token = default)
		{
			token.ThrowIfCancellationRequested();
			Console.WriteLine($"[toast] {_text}");
			return Task.CompletedTask;
		}
	}

	public class Snackbar : ISnackbar
	{
		private CancellationTokenSource _timer;

		/// <summary>Raised when a snackbar appears, so the screen can offer its action button.</summary>
		public static event EventHandler Shown;

		/// <summary>Raised when a snackbar goes, by Dismiss, its action or its duration running out.</summary>
		public static event EventHandler Dismissed;

		public string Text { get; private init; }
		public string ActionButtonText { get; private init; }
		public Action Action { get; private init; }
		public TimeSpan Duration { get; private init; }
		public SnackbarOptions VisualOptions { get; private init; }

		/// <summary>
		/// anchor is ignored here, unlike the library, which places the snackbar next to that view.
		/// </summary>
		public static ISnackbar Make(string message, Action action = null, string actionButtonText = "OK",
			TimeSpan? duration = null, SnackbarOptions visualOptions = null, IView anchor = null)
			=> new Snackbar
			{
				Text = message,
				Action = action,
				ActionButtonText = actionButtonText,
				Duration = duration ?? TimeSpan.FromSeconds(3),
				VisualOptions = visualOptions ?? new SnackbarOptions(),
			};

		public Task Show(CancellationToken token = default)
		{
			token.ThrowIfCancellationRequested();
			Console.WriteLine(Action == null ? $"[snackbar] {Text}" : $"[snackbar] {Text} [{ActionButtonText}]");
			_timer = new CancellationTokenSource();
			var timer = _timer;
			_ = Task.Delay(Duration, timer.Token).ContinueWith(t =>
			{
				if (!t.IsCanceled) Dismiss();
			}, TaskScheduler.Default);
			Shown?.Invoke(this, EventArgs.Empty);
			return Task.CompletedTask;
		}

		public Task Dismiss(CancellationToken token = default)
		{
			var timer = Interlocked.Exchange(ref _timer, null);
			if (timer == null) return Task.CompletedTask;
			timer.Cancel();
			Console.WriteLine($"[snackbar closed] {Text}");
			Dismissed?.Invoke(this, EventArgs.Empty);
			return Task.CompletedTask;
		}
	}
}
