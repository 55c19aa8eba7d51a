using Microsoft.Maui.Controls;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the appearance of scheduler days view.
    /// </summary>
    /// <remarks>
    /// The <see cref="SchedulerDaysView"/> class represents the appearance of the timeslot view elements based on the days view content.
    /// This enables the scheduler to display a days view and interact with the day units within it.
    /// </remarks>
    public class SchedulerDaysView : SchedulerTimeSlotView
    {
        #region Bindable Properties

        /// <summary>
        /// The BindableProperty for the <see cref="TimeIntervalHeight"/> property.
        /// </summary>
        public static readonly BindableProperty TimeIntervalHeightProperty =
            BindableProperty.Create(nameof(TimeIntervalHeight), typeof(double), typeof(SchedulerDaysView), 50.0,
                BindingMode.TwoWay, propertyChanged: OnTimeIntervalHeightPropertyChanged);

        /// <summary>
        /// The BindableProperty for the <see cref="TimeRulerWidth"/> property.
        /// </summary>
        public static readonly BindableProperty TimeRulerWidthProperty =
            BindableProperty.Create(nameof(TimeRulerWidth), typeof(double), typeof(SchedulerDaysView), 60.0,
                BindingMode.TwoWay, propertyChanged: OnTimeRulerWidthPropertyChanged);

        /// <summary>
        /// The BindableProperty for the <see cref="AllDayAppointmentTemplate"/> property.
        /// </summary>
        public static readonly BindableProperty AllDayAppointmentTemplateProperty =
            BindableProperty.Create(nameof(AllDayAppointmentTemplate), typeof(DataTemplate), typeof(SchedulerDaysView), null, BindingMode.TwoWay);

        /// <summary>
        /// The BindableProperty for the <see cref="MoreAppointmentsTemplate"/> property.
        /// </summary>
        public static readonly BindableProperty MoreAppointmentsTemplateProperty =
            BindableProperty.Create(nameof(MoreAppointmentsTemplate), typeof(DataTemplate), typeof(SchedulerDaysView), null, BindingMode.TwoWay);
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerDaysView"/> class.
        /// </summary>
        public SchedulerDaysView()
        {
            // The theme resources are loaded before the child settings are parented, so those
            // children can resolve inherited resources from this view.
            this.InitializeThemeResources("SfSchedulerTheme");
            
            // Parenting the child settings places them in this view's element tree, so they
            // inherit its resources and binding context.
            ViewHeaderSettings.Parent = this;
            TimeRulerTextStyle.Parent = this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the intervals of the days view.
        /// </summary>
        /// <remarks>
        /// This property is used to specify the height between the successive time intervals of the days view.
        /// </remarks>
        /// <value>
        /// This property takes the <see cref="double"/> value and the default value is 50.
        /// </value>
        public double TimeIntervalHeight
        {
            // Defaults to 50 per interval; with 60-minute intervals a 24-hour day is 24 × 50 =
            // 1200 units tall.
            get => (double)GetValue(TimeIntervalHeightProperty);
            set => SetValue(TimeIntervalHeightProperty, value);
        }

        /// <summary>
        /// Gets or sets the width of the space occupied by the time slots
        /// </summary>
        /// <remarks>
        /// This property is used to specify the width of the days view's time ruler area used to display the time slots.
        /// </remarks>
        /// <value>
        /// This property takes the <see cref="double"/> value and the default value is 60.
        /// </value>
        public double TimeRulerWidth
        {
            // Defaults to 60, which is taken from the available width before the day columns are
            // laid out.
            get => (double)GetValue(TimeRulerWidthProperty);
            set => SetValue(TimeRulerWidthProperty, value);
        }

        /// <summary>
        /// Gets or sets the template that defines an all-day appointment display in the days view.
        /// </summary>
        /// <value>
        /// This property gets or sets the type of <see cref="DataTemplate"/> whose default value is null.
        /// </value>
        public DataTemplate AllDayAppointmentTemplate
        {
            get => (DataTemplate)GetValue(AllDayAppointmentTemplateProperty);
            set => SetValue(AllDayAppointmentTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the template that defines the customized appearance for view appointments in the days view.
        /// </summary>
        /// <value>
        /// This property gets or sets the type of <see cref="DataTemplate"/> whose default value is null.
        /// </value>
        public DataTemplate MoreAppointmentsTemplate
        {
            get => (DataTemplate)GetValue(MoreAppointmentsTemplateProperty);
            set => SetValue(MoreAppointmentsTemplateProperty, value);
        }
        #endregion

        #region Property changed methods
        /// <summary>
        /// Only the two size properties send change notifications; a template change does not
        /// notify the scheduler through this path.
        /// </summary>
        private static void OnTimeIntervalHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerDaysView)?.RaisePropertyChanged(nameof(TimeIntervalHeight));
        }

        private static void OnTimeRulerWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerDaysView)?.RaisePropertyChanged(nameof(TimeRulerWidth));
        }
        #endregion
    }
}
