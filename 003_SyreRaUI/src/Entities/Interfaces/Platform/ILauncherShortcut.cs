/*
 * Adds a launcher shortcut from an image URL, a label and a link URL.
 */
namespace SyreRa.UI.Entities.Interfaces.Platform
{
    public interface ILauncherShortcut
    {
        Task AddShortcut(string imageUrl, string label, string linkUrl);
    }
}
