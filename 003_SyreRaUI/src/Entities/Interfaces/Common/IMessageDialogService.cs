/*
 * Async dialogs: an action sheet from a params list of options that returns a string, a message
 * with optional button text, and a two-button confirmation that returns a bool.
 */
using System.Threading.Tasks;

namespace SyreRa.UI.Entities.Interfaces.Common
{
	public interface IMessageDialogService
	{
		Task<string> DisplayActionSheet(string title, params string[] options);
        Task ShowMessage(string title, string message, string confirmationButtonText = null);
        Task<bool> ConfirmAsync(string title, string message, string confirmationButtonText, string cancelText);
	}
}
