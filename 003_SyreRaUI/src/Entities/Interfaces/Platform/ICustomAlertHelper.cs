/*
 * Shows a custom alert with a title, a message, a text alignment and an optional confirmation
 * button label.
 */
using SyreRa.Core.Entities.Enums;
using System.Threading.Tasks;

namespace SyreRa.UI.Entities.Interfaces.Platform
{
    public interface ICustomAlertHelper
    {
        Task DisplayCustomAlertAsync(CustomAlertTextAlignType alignType, string title, string message, string confirmationButtonText = null);
    }
}
