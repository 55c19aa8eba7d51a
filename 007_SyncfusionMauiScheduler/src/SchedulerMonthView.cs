using Microsoft.Maui.Controls;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings of the scheduler's month view: how appointments show in the cells,
    /// the view header and the cell style.
    /// </summary>
    public class SchedulerMonthView : Element, IThemeElement
    {
        #region Events

        internal event EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;

        #endregion

        #region Bindable Properties

        /// <summary>
        /// The BindableProperty for the <see cref="AppointmentDisplayMode"/> property.
        /// </summary>
        public static readonly BindableProperty AppointmentDisplayModeProperty =
            BindableProperty.Create(nameof(AppointmentDisplayMode), typeof(SchedulerMonthAppointmentDisplayMode), typeof(SchedulerMonthView), SchedulerMonthAppointmentDisplayMode.Indicator, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnPropertyChanged(bindable, nameof(AppointmentDisplayMode), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="ViewHeaderSettings"/> property.
        /// </summary>
        public static readonly BindableProperty ViewHeaderSettingsProperty =
            BindableProperty.Create(nameof(ViewHeaderSettings), typeof(SchedulerViewHeaderSettings), typeof(SchedulerMonthView), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnSettingsChanged(bindable, nameof(ViewHeaderSettings), oldValue, newValue),
                defaultValueCreator: bindable => new SchedulerViewHeaderSettings());

        /// <summary>
        /// The BindableProperty for the <see cref="CellStyle"/> property.
        /// </summary>
        public static readonly BindableProperty CellStyleProperty =
            BindableProperty.Create(nameof(CellStyle), typeof(SchedulerMonthCellStyle), typeof(SchedulerMonthView), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnSettingsChanged(bindable, nameof(CellStyle), oldValue, newValue),
                defaultValueCreator: bindable => new SchedulerMonthCellStyle());

        /// <summary>
        /// The BindableProperty for the <see cref="CellTemplate"/> property.
        /// </summary>
        public static readonly BindableProperty CellTemplateProperty =
            BindableProperty.Create(nameof(CellTemplate), typeof(DataTemplate), typeof(SchedulerMonthView), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnPropertyChanged(bindable, nameof(CellTemplate), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="NavigationDirection"/> property.
        /// </summary>
        public static readonly BindableProperty NavigationDirectionProperty =
            BindableProperty.Create(nameof(NavigationDirection), typeof(SchedulerMonthNavigationDirection), typeof(SchedulerMonthView), SchedulerMonthNavigationDirection.Horizontal, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnPropertyChanged(bindable, nameof(NavigationDirection), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="ShowLeadingAndTrailingDates"/> property.
        /// </summary>
        public static readonly BindableProperty ShowLeadingAndTrailingDatesProperty =
            BindableProperty.Create(nameof(ShowLeadingAndTrailingDates), typeof(bool), typeof(SchedulerMonthView), true, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnPropertyChanged(bindable, nameof(ShowLeadingAndTrailingDates), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="NumberOfVisibleWeeks"/> property.
        /// </summary>
        public static readonly BindableProperty NumberOfVisibleWeeksProperty =
            BindableProperty.Create(nameof(NumberOfVisibleWeeks), typeof(int), typeof(SchedulerMonthView), 6, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnPropertyChanged(bindable, nameof(NumberOfVisibleWeeks), oldValue));

        /// <summary>
        /// The BindableProperty for the <see cref="ViewHeaderTemplate"/> property.
        /// </summary>
        public static readonly BindableProperty ViewHeaderTemplateProperty =
            BindableProperty.Create(nameof(ViewHeaderTemplate), typeof(DataTemplate), typeof(SchedulerMonthView), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => OnPropertyChanged(bindable, nameof(ViewHeaderTemplate), oldValue));

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerMonthView"/> class.
        /// </summary>
        public SchedulerMonthView()
        {
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // The default settings bypass the change handler, so their parent is set here.
            ViewHeaderSettings.Parent = this;
            CellStyle.Parent = this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets how the appointments of a day show in its cell.
        /// </summary>
        public SchedulerMonthAppointmentDisplayMode AppointmentDisplayMode
        {
            get { return (SchedulerMonthAppointmentDisplayMode)GetValue(AppointmentDisplayModeProperty); }
            set { SetValue(AppointmentDisplayModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the view header that names the days.
        /// </summary>
        public SchedulerViewHeaderSettings ViewHeaderSettings
        {
            get { return (SchedulerViewHeaderSettings)GetValue(ViewHeaderSettingsProperty); }
            set { SetValue(ViewHeaderSettingsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the month cells.
        /// </summary>
        public SchedulerMonthCellStyle CellStyle
        {
            get { return (SchedulerMonthCellStyle)GetValue(CellStyleProperty); }
            set { SetValue(CellStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template of the month cells.
        /// </summary>
        public DataTemplate CellTemplate
        {
            get { return (DataTemplate)GetValue(CellTemplateProperty); }
            set { SetValue(CellTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the direction in which the months are navigated.
        /// </summary>
        public SchedulerMonthNavigationDirection NavigationDirection
        {
            get { return (SchedulerMonthNavigationDirection)GetValue(NavigationDirectionProperty); }
            set { SetValue(NavigationDirectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the days of the previous and next months show.
        /// </summary>
        public bool ShowLeadingAndTrailingDates
        {
            get { return (bool)GetValue(ShowLeadingAndTrailingDatesProperty); }
            set { SetValue(ShowLeadingAndTrailingDatesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of weeks shown.
        /// </summary>
        public int NumberOfVisibleWeeks
        {
            get { return (int)GetValue(NumberOfVisibleWeeksProperty); }
            set { SetValue(NumberOfVisibleWeeksProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template of the view header.
        /// </summary>
        public DataTemplate ViewHeaderTemplate
        {
            get { return (DataTemplate)GetValue(ViewHeaderTemplateProperty); }
            set { SetValue(ViewHeaderTemplateProperty, value); }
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
            (bindable as SchedulerMonthView)?.SchedulerPropertyChanged?.Invoke(bindable, new SchedulerPropertyChangedEventArgs(propertyName) { OldValue = oldValue });
        }

        private static void OnSettingsChanged(BindableObject bindable, string propertyName, object? oldValue, object? newValue)
        {
            if (oldValue != null)
                ((Element)oldValue).Parent = null;
            if (newValue != null)
                ((Element)newValue).Parent = bindable as SchedulerMonthView;
            OnPropertyChanged(bindable, propertyName, oldValue);
        }

        #endregion
    }
}
