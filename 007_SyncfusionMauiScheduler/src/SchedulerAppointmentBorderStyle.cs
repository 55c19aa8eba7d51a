using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the appearance of the border of an appointment in the Scheduler.
    /// </summary>
    /// <remarks>
    /// The <see cref="SchedulerAppointmentBorderStyle"/> class is used to set the appearance of the border of appointments in the Scheduler. You can set the border radius, stroke thickness, and stroke color.
    /// </remarks>
    public class SchedulerAppointmentBorderStyle : Element, IThemeElement
    {
        #region Event

        /// <summary>
        /// Change notifications go only to handlers attached to this private delegate; raising with
        /// no handler attached does nothing.
        /// </summary>
        private EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;

        #endregion

        #region Bindable Properties

        /// <summary>
        /// The BindableProperty for the <see cref="StrokeThickness"/> property.
        /// </summary>
        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(SchedulerAppointmentBorderStyle), -1.0,
                propertyChanged: OnStrokeThicknessChanged);

        /// <summary>
        /// The BindableProperty for the <see cref="CornerRadius"/> property.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(SchedulerAppointmentBorderStyle),
                propertyChanged: OnCornerRadiusChanged);

        /// <summary>
        /// The BindableProperty for the <see cref="Stroke"/> property.
        /// </summary>
        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Color), typeof(SchedulerAppointmentBorderStyle),
                Colors.Transparent, propertyChanged: OnStrokeChanged);

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerAppointmentBorderStyle"/> class.
        /// </summary>
        public SchedulerAppointmentBorderStyle()
        {
            // Pulls this element's defaults from the scheduler theme dictionary, so theme
            // resources can supply values before any local setting.
            this.InitializeThemeResources("SfSchedulerTheme");
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the value that indicates how thick the border of an appointment should appear.
        /// </summary>
        public double StrokeThickness
        {
            // The default of -1 is outside any real thickness, so consumers can tell "not set"
            // apart from an explicit 0.
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value that controls the radius of the rounded corners of the border of the appointment.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border color of appointments.
        /// </summary>
        public Color Stroke
        {
            get { return (Color)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        #endregion

        #region Interface implementation

        /// <summary>
        /// Theme changes need no extra work here; values that come from theme resources update on
        /// their own.
        /// </summary>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Each change only names the property and passes no old value, so a listener must read the
        /// current value back from this object.
        /// </summary>
        private static void OnStrokeThicknessChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerAppointmentBorderStyle)?.RaisePropertyChanged(nameof(StrokeThickness));
        }

        private static void OnCornerRadiusChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerAppointmentBorderStyle)?.RaisePropertyChanged(nameof(CornerRadius));
        }

        private static void OnStrokeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerAppointmentBorderStyle)?.RaisePropertyChanged(nameof(Stroke));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The old value defaults to null, so a listener cannot tell "no old value given" from "old
        /// value was null".
        /// </summary>
        private void RaisePropertyChanged(string propertyName, object? oldValue = null)
        {
            SchedulerPropertyChanged?.Invoke(this,
                new SchedulerPropertyChangedEventArgs(propertyName) { OldValue = oldValue });
        }

        #endregion
    }
}
