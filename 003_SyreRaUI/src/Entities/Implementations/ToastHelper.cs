/*
 * Shows toast messages at a fixed text size of 14 for a duration the caller chooses.
 */
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Alerts;
using SyreRa.UI.Entities.Interfaces;

namespace SyreRa.UI.Entities.Implementations;

public class ToastHelper : IToastHelper
{
    /// <summary>
    /// One source lasts for the helper's lifetime, and its token goes to every Show call.
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource = new();

    public async Task DisplayAlert(string message, CommunityToolkit.Maui.Core.ToastDuration duration)
    {
        var toast = Toast.Make(message, duration, 14);
        await toast.Show(_cancellationTokenSource.Token);
    }
}
