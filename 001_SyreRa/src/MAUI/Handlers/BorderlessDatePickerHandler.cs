/*
 * Date picker handler that removes the edit-text background and adds a Clear button to its dialog.
 * Picking a date writes it into the BorderlessDatePicker and shows it in the picker's Format;
 * Clear resets the date and shows the placeholder.
 */
using Android.App;
using Android.Graphics.Drawables;
using Android.Widget;
using SyreRa.Components.DataEntry;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace MAUI.Handlers;

public class BorderlessDatePickerHandler : DatePickerHandler
{
	private DatePickerDialog _dialog;

	protected override DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
	{
		if (VirtualView is BorderlessDatePicker pickerView)
		{
			_dialog ??= new DatePickerDialog(Context, (_, e) =>
			{
				OnDateSet(e.Date);

				PlatformView.ClearFocus();

				// Dropping the cached dialog after a pick makes the next open build a new one with
				// the current date.
				_dialog = null;
			}, year, month, day);

			_dialog.SetButton((int)DialogButtonType.Negative, "Clear", (_, _) =>
			{
				pickerView.CleanDate();

				PlatformView.Text = pickerView.PlaceHolder;

				pickerView.CleanDate();
			});
		}

		return _dialog;
	}

	protected override void ConnectHandler(MauiDatePicker platformView)
	{
		base.ConnectHandler(platformView);

		if (platformView is EditText editText)
		{
			editText.Background = null;
		}
	}

	void OnDateSet(DateTime date)
	{
		if (VirtualView is BorderlessDatePicker pickerView)
		{
			pickerView.NullableDate = date;

			PlatformView.Text = date.ToString(pickerView.Format);
		}
	}
}
