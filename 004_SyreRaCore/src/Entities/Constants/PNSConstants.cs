/*
 * Holds one fixed identifier string, named for a new-message shortcut.
 */
namespace SyreRa.Core.Entities.Constants;

public static class PNSConstants
{
    public const string NewMessageShortcutIdentifier = "com.syrera.htmlapp.newMessage";
}
