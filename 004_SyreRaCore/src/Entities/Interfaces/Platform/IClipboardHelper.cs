/*
 * Contract that copies a given string to the clipboard.
 */
namespace SyreRa.Core.Entities.Interfaces.Platform;

public interface IClipboardHelper
{
    void CopyToClipboard(string textToCopy);
}
