/*
 * Shows a native AppCompat alert on the UI thread and returns at once with a task that completes
 * when the dialog closes, whether through its button or any other dismissal. Left alignment is
 * applied afterwards by finding the dialog's message view and setting its gravity.
 */
using Android.Views;
using Android.Widget;
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.Interfaces.Platform;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace SyreRa.Android.Platform
{
    /// <summary>
    /// An alert whose message can be left-aligned (Android centres nothing by default; Left sets
    /// it explicitly); completes when the button is tapped.
    /// </summary>
    public class CustomAlertHelper : ICustomAlertHelper
    {
        public Task DisplayCustomAlertAsync(CustomAlertTextAlignType alignType, string title, string message, string confirmationButtonText = null)
        {
            // Both the button callback and the dismiss listener complete this source, and tapping
            // the positive button also dismisses the dialog, so both can fire; TrySetResult makes
            // the second call a no-op instead of throwing.
            var closed = new TaskCompletionSource();
            // Android dialogs must be built and shown on the UI thread, so the work is posted
            // there; the caller may therefore get the task before the dialog is visible.
            MainActivity.Instance.RunOnUiThread(() =>
            {
                var dialog = new AlertDialog.Builder(MainActivity.Instance)
                    .SetTitle(title)
                    .SetMessage(message)
                    .SetPositiveButton(confirmationButtonText ?? "OK", (_, _) => closed.TrySetResult())
                    .SetOnDismissListener(new DismissListener(() => closed.TrySetResult()))
                    .Show();
                // The message TextView only exists once Show has inflated the dialog, so the
                // alignment is changed after Show; if the view is not found the message keeps its
                // default alignment.
                if (alignType == CustomAlertTextAlignType.Left && dialog.FindViewById<TextView>(global::Android.Resource.Id.Message) is TextView text)
                {
                    text.Gravity = GravityFlags.Left;
                }
            });
            return closed.Task;
        }

        /// <summary>
        /// Adapts a .NET Action to the Java dismiss-listener interface; deriving from
        /// Java.Lang.Object is what lets a .NET class implement a Java interface on Android.
        /// </summary>
        class DismissListener(Action dismissed) : Java.Lang.Object, global::Android.Content.IDialogInterfaceOnDismissListener
        {
            public void OnDismiss(global::Android.Content.IDialogInterface dialog) => dismissed();
        }
    }
}
