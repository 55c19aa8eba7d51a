/*
 * Holds the appearance options for the agenda's week header and reports every change through one
 * internal event. Height, background and date format changes only raise the event. A new TextStyle
 * is first re-parented to these settings by OnAgendaPropertyStyleChanged. The background brush and
 * the text style are created per instance by default creators. The constructor adopts the style
 * because creator-made defaults skip the change callback.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the week header settings.
    /// </summary>
    public class SchedulerWeekHeaderSettings : Element, IThemeElement
    {
        #region private Fields

        /// <summary>
        /// Handlers receive the property name and the replaced value; the new value is read from
        /// this object.
        /// </summary>
        internal event EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;

        #endregion

        #region BindableProperties

        /// <summary>
        /// Identifies the <see cref="Height"/> property.
        /// </summary>
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(double), typeof(SchedulerWeekHeaderSettings), 30d, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(Height), oldValue), null, null, null);

        /// <summary>
        /// Identifies the <see cref="Background"/> property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerWeekHeaderSettings), null, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(Background), oldValue), null, null, (bindable) => new SolidColorBrush(Color.FromArgb("F3EDF7")));

        /// <summary>
        /// Identifies the <see cref="DateFormat"/> property.
        /// </summary>
        public static readonly BindableProperty DateFormatProperty = BindableProperty.Create(nameof(DateFormat), typeof(string), typeof(SchedulerWeekHeaderSettings), "MMM dd", BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyChanged(bindable, nameof(DateFormat), oldValue));

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerWeekHeaderSettings), null, BindingMode.OneWay, null, (BindableObject bindable, object? oldValue, object? newValue) => OnAgendaPropertyStyleChanged(bindable, nameof(TextStyle), oldValue, newValue), null, null, (bindable) => { return new SchedulerTextStyle() { TextColor = Color.FromArgb("#49454F"), FontSize = 15 }; });

        /// <summary>
        /// Defines the height of the week header.
        /// </summary>
        public double Height
        {
            get
            {
                return (double)GetValue(HeightProperty);
            }

            set
            {
                SetValue(HeightProperty, value);
            }
        }

        /// <summary>
        /// Defines the background color of the week header.
        /// </summary>
        public Brush? Background
        {
            get
            {
                // The cast is nullable because null may be set explicitly over the creator's
                // brush.
                return (Brush?)GetValue(BackgroundProperty);
            }

            set
            {
                SetValue(BackgroundProperty, value);
            }
        }

        /// <summary>
        /// Defines the format of the date on the week header.
        /// </summary>
        public string DateFormat
        {
            get
            {
                return (string)GetValue(DateFormatProperty);
            }

            set
            {
                SetValue(DateFormatProperty, value);
            }
        }

        /// <summary>
        /// Defines the appearance of the date text in the week header.
        /// </summary>
        public SchedulerTextStyle TextStyle
        {
            get
            {
                return (SchedulerTextStyle)GetValue(TextStyleProperty);
            }

            set
            {
                SetValue(TextStyleProperty, value);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerWeekHeaderSettings"/> class.
        /// </summary>
        public SchedulerWeekHeaderSettings()
        {
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // Reading TextStyle runs its creator. The change callback does not run for that
            // default, so Parent is assigned here.
            TextStyle.Parent = this;
        }

        #endregion

        #region Interface members

        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {

        }

        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {

        }

        #endregion

        #region methods

        /// <summary>
        /// Serves height, background and date format, whose values are not child elements, so only
        /// the event is raised.
        /// </summary>
        private static void OnAgendaPropertyChanged(BindableObject bindable, string propertyName, object? oldValue)
        {
            (bindable as SchedulerWeekHeaderSettings)?.RaisePropertyChanged(propertyName, oldValue);
        }

        /// <summary>
        /// Clears the old style's Parent before adopting the new style, so a replaced style no
        /// longer refers here. If bindable is another type, the new style's Parent becomes null and
        /// no event is raised.
        /// </summary>
        private static void OnAgendaPropertyStyleChanged(BindableObject bindable, string propertyName, object? oldValue, object? newValue)
        {
            if (oldValue != null)
                ((Element)oldValue).Parent = null;
            if (newValue != null)
                ((Element)newValue).Parent = bindable as SchedulerWeekHeaderSettings;
            (bindable as SchedulerWeekHeaderSettings)?.RaisePropertyChanged(propertyName, oldValue);
        }

        /// <summary>
        /// Invoked only when a handler is attached; oldValue defaults to null.
        /// </summary>
        private void RaisePropertyChanged(string propertyName, object? oldValue=null)
        {
            SchedulerPropertyChanged?.Invoke(this, new SchedulerPropertyChangedEventArgs(propertyName) { OldValue = oldValue });
        }

        #endregion
    }
}
