/*
 * Time picker handler for NullableTimePicker that strips the edit-text background, keeps one
 * dialog until a time is picked, and adds a Clear button. A pick stores the time, shows it
 * formatted and runs the picker's time-selected command. Clear empties the time, shows the Format
 * text and runs the same command.
 */
using Android.App;
using Android.Graphics.Drawables;
using Android.Widget;
using SyreRa.Components.DataEntry;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace MAUI.Handlers;

public class NullableTimePickerHandler : TimePickerHandler
{
	private TimePickerDialog _dialog;
	protected override TimePickerDialog CreateTimePickerDialog(int hour, int minute)
	{
	    // Falls back to 12-hour mode when the view is not a NullableTimePicker; the dialog's
	    // callback keeps the value from the call that built it.
	    var is24HoursView = (VirtualView as NullableTimePicker)?.Is24HourView ?? false;
        _dialog ??= new TimePickerDialog(Context, (_, e) =>
		{
			OnTimeSet(e.HourOfDay, e.Minute, is24HoursView);

			PlatformView.ClearFocus();

			_dialog = null;
		}, hour, minute, is24HoursView);

        _dialog.SetButton((int)DialogButtonType.Negative, "Clear", (_, _) =>
		{
			((VirtualView as NullableTimePicker))?.CleanTime();
			PlatformView.Text = VirtualView.Format;
            (VirtualView as NullableTimePicker)?.ExecuteTimeSelectedCommand();
        });

		return _dialog;
	}

    protected override void ConnectHandler(MauiTimePicker platformView)
    {
        base.ConnectHandler(platformView);

        if (platformView is EditText editText)
        {
            editText.Background = null;
        }
    }

    private void OnTimeSet(int hourOfDay, int minute, bool is24HoursView)
	{
		if (VirtualView is NullableTimePicker pickerView)
		{
			TimeSpan span = new(hourOfDay, minute, 0);
			pickerView.NullableTime = span;

			PlatformView.Text = ConvertTimeSpanToCustomString(span, is24HoursView);
            pickerView.ExecuteTimeSelectedCommand();
        }
	}
	
	string ConvertTimeSpanToCustomString(TimeSpan? timeSpan, bool? is24HoursView = false)
	{
		// Check if the nullable timespan has a value
		if (timeSpan != null)
		{
			// For example, 14:05 shows as "14:05" in 24-hour mode; otherwise the picker's Format
			// is applied to today's date plus the span.
			return DateTime.Today.Add(timeSpan.Value).ToString(is24HoursView == true ? "HH\\:mm" : VirtualView.Format);
		}
		else
		{
			return string.Empty;
		}
	}
}
