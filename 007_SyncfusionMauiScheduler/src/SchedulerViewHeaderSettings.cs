using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the appearance of the view header that names the days above the cells. Its
    /// height of -1 gives each view's own default height.
    /// </summary>
    public class SchedulerViewHeaderSettings : SchedulerHeaderSettingsBase
    {
        #region Bindable Properties

        /// <summary>
        /// The BindableProperty for the <see cref="DayFormat"/> property.
        /// </summary>
        public static readonly BindableProperty DayFormatProperty =
            BindableProperty.Create(nameof(DayFormat), typeof(string), typeof(SchedulerViewHeaderSettings), "ddd", BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SchedulerViewHeaderSettings)?.RaisePropertyChanged(nameof(DayFormat), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="Background"/> property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerViewHeaderSettings), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => (bindable as SchedulerViewHeaderSettings)?.RaisePropertyChanged(nameof(Background), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="DayTextStyle"/> property.
        /// </summary>
        public static readonly BindableProperty DayTextStyleProperty =
            BindableProperty.Create(nameof(DayTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerViewHeaderSettings), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnStyleChanged(bindable, nameof(DayTextStyle), oldValue, newValue),
                defaultValueCreator: bindable => new SchedulerTextStyle() { FontSize = 12, TextColor = Color.FromArgb("#49454F") });

        /// <summary>
        /// The BindableProperty for the <see cref="DateTextStyle"/> property.
        /// </summary>
        public static readonly BindableProperty DateTextStyleProperty =
            BindableProperty.Create(nameof(DateTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerViewHeaderSettings), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnStyleChanged(bindable, nameof(DateTextStyle), oldValue, newValue),
                defaultValueCreator: bindable => new SchedulerTextStyle() { FontSize = 14, TextColor = Color.FromArgb("#1C1B1F") });

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerViewHeaderSettings"/> class.
        /// </summary>
        public SchedulerViewHeaderSettings()
        {
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // The default styles bypass the change handler, so their parent is set here.
            DayTextStyle.Parent = this;
            DateTextStyle.Parent = this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the format of the day names, such as "ddd".
        /// </summary>
        public string DayFormat
        {
            get { return (string)GetValue(DayFormatProperty); }
            set { SetValue(DayFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the view header.
        /// </summary>
        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text style of the day names.
        /// </summary>
        public SchedulerTextStyle DayTextStyle
        {
            get { return (SchedulerTextStyle)GetValue(DayTextStyleProperty); }
            set { SetValue(DayTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text style of the dates.
        /// </summary>
        public SchedulerTextStyle DateTextStyle
        {
            get { return (SchedulerTextStyle)GetValue(DateTextStyleProperty); }
            set { SetValue(DateTextStyleProperty, value); }
        }

        #endregion

        #region Methods

        private static void OnStyleChanged(BindableObject bindable, string propertyName, object? oldValue, object? newValue)
        {
            if (oldValue != null)
                ((Element)oldValue).Parent = null;
            if (newValue != null)
                ((Element)newValue).Parent = bindable as SchedulerViewHeaderSettings;
            (bindable as SchedulerViewHeaderSettings)?.RaisePropertyChanged(propertyName, oldValue);
        }

        #endregion
    }
}
