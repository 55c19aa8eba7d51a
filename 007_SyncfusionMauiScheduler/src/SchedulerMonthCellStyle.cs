using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the appearance of the month cells: the current month's days and the leading and
    /// trailing days of the months before and after it.
    /// </summary>
    public class SchedulerMonthCellStyle : Element, IThemeElement
    {
        #region Events

        internal event EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;

        #endregion

        #region Bindable Properties

        /// <summary>
        /// The BindableProperty for the <see cref="Background"/> property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerMonthCellStyle), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnPropertyChanged(bindable, nameof(Background), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="LeadingMonthBackground"/> property.
        /// </summary>
        public static readonly BindableProperty LeadingMonthBackgroundProperty =
            BindableProperty.Create(nameof(LeadingMonthBackground), typeof(Brush), typeof(SchedulerMonthCellStyle), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnPropertyChanged(bindable, nameof(LeadingMonthBackground), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="TrailingMonthBackground"/> property.
        /// </summary>
        public static readonly BindableProperty TrailingMonthBackgroundProperty =
            BindableProperty.Create(nameof(TrailingMonthBackground), typeof(Brush), typeof(SchedulerMonthCellStyle), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnPropertyChanged(bindable, nameof(TrailingMonthBackground), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="TextStyle"/> property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerMonthCellStyle), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnStyleChanged(bindable, nameof(TextStyle), oldValue, newValue),
                defaultValueCreator: bindable => new SchedulerTextStyle() { FontSize = 12, TextColor = Color.FromArgb("#1C1B1F") });

        /// <summary>
        /// The BindableProperty for the <see cref="LeadingMonthTextStyle"/> property.
        /// </summary>
        public static readonly BindableProperty LeadingMonthTextStyleProperty =
            BindableProperty.Create(nameof(LeadingMonthTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerMonthCellStyle), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnStyleChanged(bindable, nameof(LeadingMonthTextStyle), oldValue, newValue),
                defaultValueCreator: bindable => new SchedulerTextStyle() { FontSize = 12, TextColor = Color.FromArgb("#611C1B1F") });

        /// <summary>
        /// The BindableProperty for the <see cref="TrailingMonthTextStyle"/> property.
        /// </summary>
        public static readonly BindableProperty TrailingMonthTextStyleProperty =
            BindableProperty.Create(nameof(TrailingMonthTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerMonthCellStyle), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnStyleChanged(bindable, nameof(TrailingMonthTextStyle), oldValue, newValue),
                defaultValueCreator: bindable => new SchedulerTextStyle() { FontSize = 12, TextColor = Color.FromArgb("#611C1B1F") });

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerMonthCellStyle"/> class.
        /// </summary>
        public SchedulerMonthCellStyle()
        {
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // The default styles bypass the change handler, so their parent is set here.
            TextStyle.Parent = this;
            LeadingMonthTextStyle.Parent = this;
            TrailingMonthTextStyle.Parent = this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the background of the current month's cells.
        /// </summary>
        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the previous month's cells.
        /// </summary>
        public Brush LeadingMonthBackground
        {
            get { return (Brush)GetValue(LeadingMonthBackgroundProperty); }
            set { SetValue(LeadingMonthBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the next month's cells.
        /// </summary>
        public Brush TrailingMonthBackground
        {
            get { return (Brush)GetValue(TrailingMonthBackgroundProperty); }
            set { SetValue(TrailingMonthBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text style of the current month's dates.
        /// </summary>
        public SchedulerTextStyle TextStyle
        {
            get { return (SchedulerTextStyle)GetValue(TextStyleProperty); }
            set { SetValue(TextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text style of the previous month's dates.
        /// </summary>
        public SchedulerTextStyle LeadingMonthTextStyle
        {
            get { return (SchedulerTextStyle)GetValue(LeadingMonthTextStyleProperty); }
            set { SetValue(LeadingMonthTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text style of the next month's dates.
        /// </summary>
        public SchedulerTextStyle TrailingMonthTextStyle
        {
            get { return (SchedulerTextStyle)GetValue(TrailingMonthTextStyleProperty); }
            set { SetValue(TrailingMonthTextStyleProperty, value); }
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

        #region Methods

        private static void OnPropertyChanged(BindableObject bindable, string propertyName, object? oldValue)
        {
            (bindable as SchedulerMonthCellStyle)?.SchedulerPropertyChanged?.Invoke(bindable, new SchedulerPropertyChangedEventArgs(propertyName) { OldValue = oldValue });
        }

        private static void OnStyleChanged(BindableObject bindable, string propertyName, object? oldValue, object? newValue)
        {
            if (oldValue != null)
                ((Element)oldValue).Parent = null;
            if (newValue != null)
                ((Element)newValue).Parent = bindable as SchedulerMonthCellStyle;
            OnPropertyChanged(bindable, propertyName, oldValue);
        }

        #endregion
    }
}
