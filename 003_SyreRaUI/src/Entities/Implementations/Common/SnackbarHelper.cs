/*
 * Shows a long-lived snackbar whose Cancel button cancels a caller-supplied
 * CancellationTokenSource, and dismisses such snackbars later. Both calls marshal their work onto
 * the UI thread. The caller keeps the returned ISnackbar and passes it to DismissAsync when the
 * guarded work ends, because otherwise the snackbar stays up for thirty minutes.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Threading;
using System.Threading.Tasks;

namespace SyreRa.UI.Entities.Implementations.Common
{
    public static class SnackbarHelper
    {
        /// <summary>
        /// Shows a MAUI Community Toolkit Snackbar with a Cancel button, and cancels the token source when tapped.
        /// </summary>
        public static async Task<ISnackbar> ShowCancelableAsync(
            string message,
            CancellationTokenSource cts,
            SnackbarOptions options = null)
        {
            return await MainThread.InvokeOnMainThreadAsync<ISnackbar>(() =>
            {
                // Declared before Snackbar.Make so the action lambda can capture it and dismiss
                // its own snackbar; it is assigned before the button can be tapped.
                ISnackbar snackbar = null;

                // Provide safe default options if not supplied
                if (options == null)
                {
                    options = new SnackbarOptions
                    {
                        BackgroundColor      = Colors.DimGray,
                        TextColor            = Colors.White,
                        ActionButtonTextColor= Colors.Red,
                        CornerRadius         = new CornerRadius(10),
                    };
                }

                snackbar = Snackbar.Make(
                    message,
                    action: () =>
                    {
                        // The two steps are wrapped separately, so a failing Cancel, such as on an
                        // already disposed source, still lets the dismiss run, and no exception
                        // reaches the toolkit's callback.
                        try { cts.Cancel(); } catch { /* no-op */ }
                        try { snackbar?.Dismiss(); } catch { /* no-op */ }
                    },
                    actionButtonText: "Cancel",
                    duration: TimeSpan.FromMinutes(30),
                    visualOptions: options);

                snackbar.Show();
                return snackbar;
            });
        }

        /// <summary>Safely dismisses a snackbar on the UI thread.</summary>
        public static Task DismissAsync(ISnackbar snackbar)
        {
            // A null snackbar, for example when showing it never happened, completes at once
            // without a trip to the UI thread.
            if (snackbar is null) return Task.CompletedTask;
            return MainThread.InvokeOnMainThreadAsync(() =>
            {
                try { snackbar.Dismiss(); } catch { /* no-op */ }
            });
        }
    }
}
