/*
 * Renders a CustomReturnEntry on Android with a chosen keyboard return key and a transparent
 * background. Each new element gets focus handlers, an IME action with its label, a fresh
 * editor-action listener and, optionally, fixed padding. When the keyboard's Done, Go or Next
 * action fires, the entry raises Completed, dropping focus first unless its return key is Next.
 */
using Android.Content;
using Android.Views.InputMethods;
using Android.Widget;
using SyreRa.Components.Android.Renderers.DataEntry;
using SyreRa.Components.DataEntry;
using SyreRa.Components.Enums;
using MAUI;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace SyreRa.Components.Android.Renderers.DataEntry;

public class CustomReturnEntryRenderer:EntryRenderer
{
    /// <summary>
    /// Holds the one editor-action listener attached to the native control, so it can be detached
    /// before a replacement is added.
    /// </summary>
    private System.EventHandler<TextView.EditorActionEventArgs>? _editorActionHandler;
    public CustomReturnEntryRenderer(Context context)
        : base(context)
    {
    }

    protected override void OnElementChanged(ElementChangedEventArgs<Microsoft.Maui.Controls.Entry> e)
    {
        base.OnElementChanged(e);

        // The cast expects a CustomReturnEntry; any other Entry type makes it throw.
        var entry = (CustomReturnEntry)Element;

        if (Control is null || entry is null)
            return;
        
        // Handlers are removed from the current element before being added again below, so a
        // repeated change does not subscribe them twice.
        if (e.OldElement is not null)
        {
            entry.Focused -= OnFocusChanged;
            entry.Unfocused -= OnUnfocusChanged;
        }
        
        if (e.NewElement is not null)
        {
            entry.Focused += OnFocusChanged;
            entry.Unfocused += OnUnfocusChanged;
            
            SetReturnType(entry);
            // The lambda captures this entry; the previous listener is removed before a new one
            // is added.
            if (_editorActionHandler is not null)
                Control.EditorAction -= _editorActionHandler;
            _editorActionHandler = (_, a) =>
            {
                // Only Done, Go and Next end editing here; any other action id, including Send and
                // Search, returns without completing.
                if (a.ActionId is not ImeAction.Done and not ImeAction.Go and not ImeAction.Next)
                    return;

                // Next keeps focus; Done and Go drop it before Completed is raised.
                if(entry.ReturnKeyType != CustomReturnKeyType.Next)
                    entry.Unfocus();
                
                entry.InvokeCompleted();
            };
            Control.EditorAction += _editorActionHandler;

            SetUnderlineColor();

            if (entry.NeedToAdjustPadding)
            {
                var horizontalPaddingSize = Helper.DpToPx(20);
                var verticalPaddingSize = Helper.DpToPx(12);
                Control.SetPadding(horizontalPaddingSize, verticalPaddingSize, horizontalPaddingSize, verticalPaddingSize);
            }
        }

        
    }

    private void OnUnfocusChanged(object? sender, FocusEventArgs e)
    {
        SetUnderlineColor();
    }

    private void OnFocusChanged(object? sender, FocusEventArgs e)
    {
        SetUnderlineColor();
    }

    /// <summary>
    /// Runs on creation and on every focus change; clearing the background drawable and painting it
    /// transparent removes the platform underline and fill.
    /// </summary>
    private void SetUnderlineColor()
    {
        Control.Background = null;
        Control.SetBackgroundColor(Colors.Transparent.ToAndroid());
    }

    /// <summary>
    /// Maps the return key type to both the IME action and its button label; any value not listed
    /// gets Done.
    /// </summary>
    private void SetReturnType(CustomReturnEntry entry)
    {
        switch (entry.ReturnKeyType)
        {
            case CustomReturnKeyType.Go:
                Control.ImeOptions = ImeAction.Go;
                Control.SetImeActionLabel("Go", ImeAction.Go);
                break;
            case CustomReturnKeyType.Next:
                Control.ImeOptions = ImeAction.Next;
                Control.SetImeActionLabel("Next", ImeAction.Next);
                break;
            case CustomReturnKeyType.Send:
                Control.ImeOptions = ImeAction.Send;
                Control.SetImeActionLabel("Send", ImeAction.Send);
                break;
            case CustomReturnKeyType.Search:
                Control.ImeOptions = ImeAction.Search;
                Control.SetImeActionLabel("Search", ImeAction.Search);
                break;
            default:
                Control.ImeOptions = ImeAction.Done;
                Control.SetImeActionLabel("Done", ImeAction.Done);
                break;
        }
    }
}
