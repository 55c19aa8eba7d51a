/*
 * Shows Android toasts whose visible time is set by cancelling them after a delay, not by the
 * built-in toast lengths.
 */
using SyreRa.UI.Entities.Interfaces;
using Android.Widget;
using Android.OS;

namespace SyreRa.Android.Platform
{
    public class ToastHelper : IToastHelper
    {
        private const int LongDelay = 4;
        private const int ShortDelay = 1;

        public async Task DisplayLongAlert(string message, double delay = LongDelay)
        {
            await DisplayToast(message, LongDelay);
        }

        public async Task DisplayShortAlert(string message)
        {
            await DisplayToast(message, ShortDelay);
        }

        /// <summary>
        /// Delays under 10 are taken as seconds, so 4 becomes 4000 ms and 1 becomes 1000 ms. The
        /// returned task is already complete, so callers do not wait for the toast to disappear.
        /// </summary>
        private static Task DisplayToast(string message, int delay)
        {
            // If not milliseconds, convert to them.
            if (delay < 10)
            {
                delay = (int)TimeSpan.FromSeconds(delay).TotalMilliseconds;
            }

            var toast = Toast.MakeText(global::Android.App.Application.Context, message, ToastLength.Long);
            // A Handler created without an explicit looper uses the calling thread's looper, so
            // this must run on a thread that has one, such as the main thread.
            var handler = new Handler(new Action<Message>(m =>
            {
                toast.Cancel();
            }));
            toast.Show();
            // The toast is shown with the long length and cut short when the delayed cancel fires.
            handler.PostDelayed(new Action(() => { toast.Cancel(); }), delay);

            return Task.CompletedTask;
        }
    }
}
