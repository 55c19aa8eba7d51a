/*
 * Editor handler that strips the native editor background.
 */
using Android.Graphics.Drawables;
using AndroidX.AppCompat.Widget;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;

namespace MAUI.Handlers;
public class ChatEditorHandler : EditorHandler
{
    public ChatEditorHandler()
    {
        // Appends to the static, shared EditorHandler.Mapper, so every editor using that mapper
        // gets this change.
        EditorHandler.Mapper.AppendToMapping("ChatEditorHandler", (handler, _) =>
        {
            CustomizeEditor(handler.PlatformView);
        });
    }

    void CustomizeEditor(AppCompatEditText nativeEditor)
    {
        nativeEditor.Background = null;
    }
}
