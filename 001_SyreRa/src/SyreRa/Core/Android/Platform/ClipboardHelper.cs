/*
 * Copies text to the Android clipboard as plain text, using the same string as both label and
 * content, and replaces any clip already there.
 */
using SyreRa.Core.Entities.Interfaces.Platform;

namespace SyreRa.Core.Android.Platform;

public class ClipboardHelper : IClipboardHelper
{
    public void CopyToClipboard(string textToCopy)
    {
        var clipboardManager = (global::Android.Content.ClipboardManager)global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.ClipboardService);
        var clip = global::Android.Content.ClipData.NewPlainText(textToCopy, textToCopy);
        clipboardManager.PrimaryClip = clip;
    }
}
