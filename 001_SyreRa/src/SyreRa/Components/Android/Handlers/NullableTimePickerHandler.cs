/*
 * Adapts the MAUI time picker so a NullableTimePicker can be cleared as well as set. The dialog is
 * cached in a field and reused until a time is picked. Picking a time writes NullableTime, shows
 * the formatted time and runs the picker's command. The added Clear button calls CleanTime, resets
 * the text and runs the same command.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using SyreRa.Components.DataEntry;
using Microsoft.Maui.Handlers;
using System;

namespace SyreRa.Components.Android.Handlers
{
    public class NullableTimePickerHandler : TimePickerHandler
    {
        TimePickerDialog? _dialog;

        protected override TimePickerDialog CreateTimePickerDialog(int hour, int minute)
        {
            // Read once when the dialog is built and captured by its callback, so a cached dialog
            // keeps the value it was created with.
            var is24HoursView = (VirtualView as NullableTimePicker)?.Is24HourView ?? false;
            if (_dialog == null)
            {
                _dialog = new TimePickerDialog(Context, (_, e) =>
                {
                    OnTimeSet(e.HourOfDay, e.Minute, is24HoursView);
                    PlatformView.ClearFocus();
                    _dialog = null;
                }, hour, minute, is24HoursView);
            }

            // Called on every request, so the negative button is set again on a reused dialog as
            // well.
            _dialog.SetButton((int)DialogButtonType.Negative, "Clear", (_, _) =>
            {
                (VirtualView as NullableTimePicker)?.CleanTime();
                PlatformView.Text = VirtualView.Format; // nulstil feltet visuelt
                (VirtualView as NullableTimePicker)?.ExecuteTimeSelectedCommand();
            });

            return _dialog;
        }

        protected override void ConnectHandler(Microsoft.Maui.Platform.MauiTimePicker platformView)
        {
            base.ConnectHandler(platformView);
            if (platformView is EditText editText)
            {
                editText.Background = null;
            }
        }

        void OnTimeSet(int hourOfDay, int minute, bool is24HoursView)
        {
            if (VirtualView is NullableTimePicker vv)
            {
                var timePickedValue = new TimeSpan(hourOfDay, minute, 0);
                vv.NullableTime = timePickedValue;
                PlatformView.Text = ConvertTimeSpanToCustomString(timePickedValue, is24HoursView);
                vv.ExecuteTimeSelectedCommand();
            }
        }

        private string ConvertTimeSpanToCustomString(TimeSpan? timeSpan, bool? is24HoursView = false)
        {
            if (timeSpan.HasValue)
            {
                // Anchoring the TimeSpan to today allows DateTime format strings: 14:05 in 24-hour
                // mode gives 14:05, otherwise the text follows VirtualView.Format.
                var dateTime = DateTime.Today.Add(timeSpan.Value);
                return dateTime.ToString(is24HoursView == true ? @"HH\:mm" : VirtualView.Format);
            }
            return string.Empty;
        }
    }
}
