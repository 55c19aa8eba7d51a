using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the style applied to the week number in a <see cref="SfScheduler"/> view.
    /// </summary>
    /// <example>
    /// The example below shows how to specify the custom week number style in the scheduler.
    /// <code language="xaml">
    /// &lt;schedule:SchedulerWeekNumberStyle TextStyle="{StaticResource SchedulerTextStyle}" 
    ///                                   Background="Orange" /&gt;
    /// 
    /// &lt;schedule:SfScheduler&gt;
    ///     &lt;schedule:SfScheduler.MonthViewSettings&gt;
    ///         &lt;schedule:SchedulerMonthViewSettings ShowWeekNumber="True"
    ///                                            WeekNumberStyle="{StaticResource SchedulerWeekNumberStyle}" /&gt;
    ///     &lt;/schedule:SfScheduler.MonthViewSettings&gt;
    ///     &lt;schedule:SfScheduler.ScheduleView&gt;
    ///         &lt;schedule:SchedulerScheduleView ShowWeekNumber="True" 
    ///                                       WeekNumberStyle="{StaticResource SchedulerWeekNumberStyle}" /&gt; 
    ///     &lt;/schedule:SfScheduler.ScheduleView&gt;
    /// &lt;/schedule:SfScheduler&gt;
    /// </code>
    /// <code language="c#">	
    /// SchedulerWeekNumberStyle style = new SchedulerWeekNumberStyle()
    /// {
    ///     TextStyle = new SchedulerTextStyle() 
    ///     { 	
    ///       TextColor = Colors.Black, 
    ///       FontSize = 14 
    ///     },
    /// 	Background = Colors.Orange
    /// };
    /// 
    /// SfScheduler scheduler = new SfScheduler()
    /// {
    ///     MonthViewSettings = new SchedulerMonthViewSettings()
    ///     {
    ///         WeekNumberStyle = style,
    ///         ShowWeekNumber = true
    ///     },
    ///     ScheduleView = new SchedulerScheduleView()
    ///     {
    ///         WeekNumberStyle = style,
    ///         ShowWeekNumber = true
    ///     },
    /// };
    /// this.Content = scheduler;
    /// </code>
    /// </example>
    public class SchedulerWeekNumberStyle : Element, IThemeElement
    {
        #region BindableProperty

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="Background"/> bindable property.
        /// </value>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerWeekNumberStyle), null,
            propertyChanged: OnBackgroundChanged);

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="TextStyle"/> bindable property.
        /// </value>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerWeekNumberStyle), null,
            propertyChanged: OnTextStyleChanged,
            defaultValueCreator: (bindable) =>
            {
                // Every instance gets its own default text style object, so parenting it in the
                // constructor never touches a style shared with another instance. A font size of
                // -1 is left for the consumer to resolve; this class does not read it.
                return new SchedulerTextStyle() 
                {
                    FontSize = -1,
                    TextColor = Color.FromArgb("#49454F")
                };
            });

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the brush that paints the background of the week number.
        /// </summary>
        /// <value>
        /// <see cref="Brush"/> Default value is null.
        /// </value>
        /// <example>
        /// The example below shows how to specify the background for week numbers.
        /// <code language="xaml">
        /// &lt;schedule:SfScheduler.WeekNumberStyle&gt;
        ///     &lt;schedule:SchedulerWeekNumberStyle Background="Orange"/&gt;
        /// &lt;/schedule:SfScheduler.WeekNumberStyle&gt;
        /// </code>
        /// <code language="c#">
        /// SfScheduler scheduler = new SfScheduler();
        /// SchedulerWeekNumberStyle style = new SchedulerWeekNumberStyle()
        /// {
        ///      Background = Colors.Orange
        /// };
        /// 
        /// //Sets WeekNumberStyle for month cell and schedule view
        /// scheduler.MonthViewSettings.ShowWeekNumber = true;
        /// scheduler.MonthViewSettings.WeekNumberStyle = style;
        /// scheduler.ScheduleView.ShowWeekNumber = true;
        /// scheduler.ScheduleView.WeekNumberStyle = style;
        /// </code>
        /// </example>        
        public Brush Background
        {
            // Background has no default, so null here means no background brush is set.
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style applied to a text in the week number.
        /// </summary>
        /// <value>
        /// <see cref="SchedulerTextStyle" />. Default value is new <see cref="SchedulerTextStyle"/>.
        /// </value>
        /// <example>
        /// The example below shows how to specify the text style for week numbers.
        /// <code language="xaml">
        /// &lt;schedule:SfScheduler.WeekNumberStyle&gt;
        ///      &lt;schedule:SchedulerWeekNumberStyle&gt;
        ///          &lt;schedule:SchedulerWeekNumberStyle.TextStyle&gt;
        ///              &lt;schedule:SchedulerTextStyle TextColor="DarkCyan" /&gt;
        ///          &lt;/schedule:SchedulerWeekNumberStyle.TextStyle&gt;
        ///      &lt;/schedule:SchedulerWeekNumberStyle&gt;
        /// &lt;/schedule:SfScheduler.WeekNumberStyle&gt;
        /// </code>
        /// <code language="c#">
        /// SfScheduler scheduler = new SfScheduler();
        /// SchedulerWeekNumberStyle style = new SchedulerWeekNumberStyle()
        /// {
        ///     TextStyle = new SchedulerTextStyle()
        ///     {
        ///       TextColor = Colors.DarkBlue,
        ///       FontSize = 10
        ///     }
        /// };
        ///
        /// //Sets WeekNumberStyle for month cell and schedule view
        /// scheduler.MonthViewSettings.ShowWeekNumber = true;
        /// scheduler.MonthViewSettings.WeekNumberStyle = style;
        /// scheduler.ScheduleView.ShowWeekNumber = true;
        /// scheduler.ScheduleView.WeekNumberStyle = style;
        /// </code>
        /// </example>
        public SchedulerTextStyle TextStyle
        {
            // The getter never returns null unless a caller assigns null, because the default
            // value creator supplies an instance.
            get { return (SchedulerTextStyle)GetValue(TextStyleProperty); }
            set { SetValue(TextStyleProperty, value); }
        }

        #endregion

        #region Events
        /// <summary>
        /// Raised for Background and TextStyle changes so the owning view can redraw week number
        /// cells; only the text style change carries the old value.
        /// </summary>
        internal event EventHandler<SchedulerPropertyChangedEventArgs>? SchedulerPropertyChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerWeekNumberStyle"/> class.
        /// </summary>
        public SchedulerWeekNumberStyle()
        {
            // Theme resources are initialized before the text style is parented, so the default
            // style is created and attached after the theme keys are registered.
            this.InitializeThemeResources("SfSchedulerTheme");
            // The default text style is produced by the value creator and does not pass through
            // the property-changed callback, so it must be parented here by hand.
            TextStyle.Parent = this;
        }
        #endregion

        #region ThemeElement Support
        /// <summary>
        /// Theme changes need no extra handling here; the properties are refreshed through the
        /// theme resources instead.
        /// </summary>
        void IThemeElement.OnControlThemeChanged(string oldValue, string newValue)
        {

        }

        void IThemeElement.OnCommonThemeChanged(string oldValue, string newValue)
        {

        }

        #endregion

        #region OverridenMethods
        /// <summary>
        /// A null new value is forwarded like any other, so listeners must handle a cleared
        /// background.
        /// </summary>
        private static void OnBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerWeekNumberStyle)?.RaisePropertyChanged(nameof(Background));
        }

        private static void OnTextStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Detaching the old style first means a replaced style no longer reports this instance
            // as its parent.
            if (oldValue != null)
            {
                ((Element)oldValue).Parent = null;
            }

            // Assigning null clears the style without parenting anything, but listeners are still
            // notified with the old value.
            if (newValue != null)
            {
                ((Element)newValue).Parent = bindable as SchedulerWeekNumberStyle;
            }

            (bindable as SchedulerWeekNumberStyle)?.RaisePropertyChanged(nameof(TextStyle), oldValue);
        }
        #endregion

        #region Raise Property Changed
        private void RaisePropertyChanged(string property, object? oldValue = null)
        {
            // The old value goes to listeners so they can unhook handlers on a replaced text
            // style.
            this.SchedulerPropertyChanged?.Invoke(this, new SchedulerPropertyChangedEventArgs(property) { OldValue = oldValue });
        }

        #endregion
    }
}
