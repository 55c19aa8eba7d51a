/*
 * Adds a nullable time to the MAUI TimePicker, kept in step with the built-in Time through
 * property-change handling. When there is no time, the picker's Format is replaced by the
 * placeholder text, and the saved format comes back once a time is set. On iOS, losing focus runs
 * an optional command with the current nullable value.
 */
using System;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

namespace SyreRa.Components.DataEntry
{
    public class NullableTimePicker : TimePicker
    {
        public static readonly BindableProperty NullableTimeProperty = BindableProperty.Create("NullableTime", typeof(TimeSpan?), typeof(NullableTimePicker), default(TimeSpan?), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create("PlaceHolder", typeof(string), typeof(NullableTimePicker), default(string), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TimeSelectedCommandProperty = BindableProperty.Create("TimeSelectedCommand", typeof(ICommand), typeof(NullableTimePicker), default(ICommand), defaultBindingMode: BindingMode.TwoWay);

        public NullableTimePicker()
        {
            Format = "hh:mm tt";
            Is24HourView = false;

            // Only iOS subscribes here, so the selection command never runs on other platforms.
            if (DeviceInfo.Platform == DevicePlatform.iOS) Unfocused += OnUnfocused;
        }

        public event EventHandler ParentTapped;

        /// <summary>
        /// Holds the Format captured at the first non-null BindingContext. While it is null,
        /// UpdateTime leaves Format unchanged when a value is present.
        /// </summary>
        public string OriginalFormat;

        public void FireParentTapped()
        {
            ParentTapped?.Invoke(this, EventArgs.Empty);
        }

        public bool Is24HourView { get; set; }

        public TimeSpan? NullableTime
        {
            get => (TimeSpan?)GetValue(NullableTimeProperty);
            set
            {
                SetValue(NullableTimeProperty, value);
                UpdateTime();
            }
        }

        public string PlaceHolder
        {
            get => (string)GetValue(PlaceHolderProperty);
            set => SetValue(PlaceHolderProperty, value);
        }

        public ICommand TimeSelectedCommand
        {
            get => (ICommand)GetValue(TimeSelectedCommandProperty);
            set => SetValue(TimeSelectedCommandProperty, value);
        }

        public void AssignValue()
        {
            // TimePicker.Time is never null, so this always ends the placeholder display.
            NullableTime = Time;
            UpdateTime();
        }

        public void CleanTime()
        {
            NullableTime = null;
            UpdateTime();
        }

        public void ExecuteTimeSelectedCommand()
        {
            // The argument can be null when no time has been chosen.
            if (TimeSelectedCommand != null && TimeSelectedCommand.CanExecute(NullableTime))
                TimeSelectedCommand.Execute(NullableTime);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // The format is captured only once, so a placeholder already written into Format
                // is not later saved as the original.
                if (OriginalFormat == null)
                    OriginalFormat = Format;
                UpdateTime();
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Closing the picker commits Time even if it was not changed, so a picker showing its
            // placeholder takes on its default Time once it loses focus.
            if (propertyName == TimeProperty.PropertyName || (propertyName == IsFocusedProperty.PropertyName && !IsFocused))
                AssignValue();

            if (propertyName == NullableTimeProperty.PropertyName)
            {
                if (NullableTime.HasValue)
                {
                    Time = NullableTime.Value;
                    UpdateTime();
                }
                else
                    CleanTime();
            }
        }

        private void OnUnfocused(object sender, FocusEventArgs e)
        {
            ExecuteTimeSelectedCommand();
        }

        void UpdateTime()
        {
            // For example, with PlaceHolder "Select time", null shows "Select time", and 09:30
            // restores "hh:mm tt" and shows "09:30 AM".
            if (NullableTime.HasValue)
            {
                if (OriginalFormat != null)
                    Format = OriginalFormat;
            }
            else
                Format = PlaceHolder;
        }
    }
}
