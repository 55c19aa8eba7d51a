/*
 * Android handler for BorderlessDatePicker that removes the native field background and supplies
 * its own date dialog with an extra Clear button. A picked date goes from the dialog callback into
 * OnDateSet, which writes NullableDate and the formatted text. Clear empties the date and shows
 * the placeholder instead.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace SyreRa.Components.Android.Handlers;

public class BorderlessDatePickerHandler : DatePickerHandler
{
    private DatePickerDialog _dialog = null!;
    
    protected override DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
    {
        if(VirtualView is SyreRa.Components.DataEntry.BorderlessDatePicker borderlessDatePicker)
        {
            // The dialog is built once and reused. The date-set callback nulls it, so the next
            // open builds a new dialog from the date passed in.
            _dialog ??= new DatePickerDialog(Context, (_,e)=> {
                OnDateSet(e.Date);
                PlatformView.ClearFocus();
                _dialog = null!;
            }, year, month, day);

            _dialog.SetButton((int)DialogButtonType.Negative, "Clear", (_, _) =>
            {
                borderlessDatePicker.CleanDate();
                PlatformView.Text = borderlessDatePicker.PlaceHolder;
                borderlessDatePicker.CleanDate();
            });
        }

        return _dialog;
    }

    protected override void ConnectHandler(MauiDatePicker platformView)
    {
        base.ConnectHandler(platformView);
        if(platformView is { } control)
        {
            control.Background = null;
        }
    }

    private void OnDateSet(DateTime date)
    {
        if(VirtualView is SyreRa.Components.DataEntry.BorderlessDatePicker borderlessDatePicker)
        {
            borderlessDatePicker.NullableDate = date;
            PlatformView.Text = date.ToString(borderlessDatePicker.Format!);
        }
    }
}
