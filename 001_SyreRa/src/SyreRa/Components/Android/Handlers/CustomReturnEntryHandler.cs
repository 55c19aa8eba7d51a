/*
 * Android entry handler for CustomReturnEntry that sets the keyboard return key, optional padding
 * and a background-free field. The three extra mappers run on property changes and once more at
 * connect. Focus events re-run the background mapper. The keyboard's editor action raises the
 * entry's Completed and unfocuses the entry unless its return key is Next. Focus handlers are
 * attached on connect and detached on disconnect.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.AppCompat.View;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Resources;
using AndroidX.Core.Widget;
using Google.Android.Material.TextField;
using SyreRa.Components;
using SyreRa.Components.DataEntry;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Paint = Android.Graphics.Paint;
using Application = Android.App.Application;
using Typeface = Android.Graphics.Typeface;
using Button = Microsoft.Maui.Controls.Button;
using Font = Microsoft.Maui.Font;

namespace SyreRa.Components.Android.Handlers;

public class CustomReturnEntryHandler : EntryHandler
{
    public static IPropertyMapper<CustomReturnEntry, CustomReturnEntryHandler> Mapper= new PropertyMapper<CustomReturnEntry, CustomReturnEntryHandler>(Microsoft.Maui.Handlers.EntryHandler.Mapper)
    {
        [nameof(CustomReturnEntry.ReturnKeyType)] = MapReturnKeyType,
        [nameof(CustomReturnEntry.NeedToAdjustPadding)] = MapPadding,
	    [nameof(CustomReturnEntry.UnderlineColor)] = MapUnderlineColor,
    };

    public CustomReturnEntryHandler() : base(Mapper)
    {
    }

    protected override void ConnectHandler(AppCompatEditText platformView)
    {
        base.ConnectHandler(platformView);

        if (VirtualView is not CustomReturnEntry entry)
        {
            return;
        }

        entry.Focused += OnFocusChanged;
        entry.Unfocused += OnUnfocusChanged;

        // Only the Next, Done and Go actions complete the entry; Search and Send do nothing here.
        // With Next the entry keeps focus, while the other two unfocus it before Completed is
        // raised.
        platformView.EditorAction += (_, args) =>
        {
            if (args.ActionId == ImeAction.Next || args.ActionId == ImeAction.Done
                                                || args.ActionId == ImeAction.Go)
            {
                if (entry.ReturnKeyType != Components.Enums.CustomReturnKeyType.Next)
                    entry.Unfocus();
                entry.InvokeCompleted();
            }
        };

        // Applied directly here so the new native view gets the current values at connect.
        MapReturnKeyType(this, entry);
        MapPadding(this, entry);
        MapUnderlineColor(this, entry);
    }

    protected override void DisconnectHandler(AppCompatEditText platformView)
    {
        // Detached before the base disconnect, while VirtualView still refers to the entry.
        if(VirtualView is CustomReturnEntry entry)
        {
            entry.Focused -= OnFocusChanged;
            entry.Unfocused -= OnUnfocusChanged;
        }
        base.DisconnectHandler(platformView);
    }

    private void OnFocusChanged(object sender, FocusEventArgs e)
    {
	if(VirtualView is CustomReturnEntry entry)
        {
            MapUnderlineColor(this, entry);
        }
    }

    private void OnUnfocusChanged(object sender, FocusEventArgs e)
    {
		if (VirtualView is CustomReturnEntry entry)
		{
			MapUnderlineColor(this, entry);
		}
	}

    /// <summary>
    /// Clearing the background removes the EditText underline drawable and leaves the field
    /// transparent. The entry's UnderlineColor value itself is never read.
    /// </summary>
    public static void MapUnderlineColor(CustomReturnEntryHandler handler, CustomReturnEntry entry)
    {
        if (handler?.PlatformView == null) return;
        handler.PlatformView.Background = null;
        handler.PlatformView.SetBackgroundColor(Colors.Transparent.ToPlatform());
    }

    public static void MapPadding(CustomReturnEntryHandler handler, CustomReturnEntry entry)
    {
        // Padding changes only when the entry asks for it; otherwise the platform padding is left
        // as it is.
        if(!entry.NeedToAdjustPadding)
            return;
        var control = handler.PlatformView;

        if(control != null)
        {
            var context = handler.Context;
            // 20 dp horizontal and 12 dp vertical, converted to pixels by display density. At
            // density 2.0 that is 40 px and 24 px.
            var horizontalPadding = (int)context.ToPixels(20);
            var verticalPadding = (int)context.ToPixels(12);
            control.SetPadding(horizontalPadding, verticalPadding, horizontalPadding, verticalPadding);
        }
    }

    public static void MapReturnKeyType(CustomReturnEntryHandler? handler, CustomReturnEntry entry)
    {
        if (handler?.PlatformView == null) return;
        var platformView = handler.PlatformView;
        // The enum name is also used as the action label; for example, Send gives the label
        // "Send".
        var key = entry.ReturnKeyType.ToString();
        
        // Any value not listed falls back to Done.
        platformView.ImeOptions = entry.ReturnKeyType switch
        {
            Components.Enums.CustomReturnKeyType.Done => ImeAction.Done,
            Components.Enums.CustomReturnKeyType.Go => ImeAction.Go,
            Components.Enums.CustomReturnKeyType.Next => ImeAction.Next,
            Components.Enums.CustomReturnKeyType.Search => ImeAction.Search,
            Components.Enums.CustomReturnKeyType.Send => ImeAction.Send,
            _ => ImeAction.Done
        };

        platformView.SetImeActionLabel(key, platformView.ImeOptions);
    }    
}
