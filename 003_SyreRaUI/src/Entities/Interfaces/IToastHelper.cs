/*
 * Shows a toast message asynchronously; duration defaults to the toolkit's Long setting.
 */
using System.Threading.Tasks;
using CommunityToolkit.Maui.Core;

namespace SyreRa.UI.Entities.Interfaces
{
	public interface IToastHelper
	{
		Task DisplayAlert(string message, ToastDuration duration = ToastDuration.Long);
	}
}
