using Syncfusion.Maui.Themes;
namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    ///  Defines how to display, organize and change the headers and corresponding rows dynamically.
    /// </summary>
    public class SchedulerResourceView : Element, IThemeElement
    {
        #region Fields

        /// <summary>
        /// Identifies the <see cref="Resources"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ResourcesProperty =
            BindableProperty.Create(nameof(Resources), typeof(object), typeof(SchedulerResourceView), null, BindingMode.TwoWay, null, OnResourcesChanged, null, null, (bindable) => { return null; });

        /// <summary>
        /// Identifies the <see cref="Mapping"/> dependency property.
        /// </summary>
        public static readonly BindableProperty MappingProperty =
            BindableProperty.Create(nameof(Mapping), typeof(SchedulerResourceMapping), typeof(SchedulerResourceView), null, BindingMode.TwoWay, null, null, null, null, (bindable) => { return null; });

        /// <summary>
        /// Identifies the <see cref="SelectedResourceId"/> dependency property.
        /// </summary>
        public static readonly BindableProperty SelectedResourceIdProperty =
            BindableProperty.Create(nameof(SelectedResourceId), typeof(object), typeof(SchedulerResourceView), null, BindingMode.TwoWay, null, OnSelectedResourceIdChanged, null, null, (bindable) => { return null; });

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerResourceView), null, BindingMode.TwoWay, null, OnTextStylePropertyChanged, null, null, (bindable) => { return new SchedulerTextStyle() { TextColor = Microsoft.Maui.Graphics.Color.FromArgb("1C1B1F") }; });

        /// <summary>
        /// Identifies the <see cref="HeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly BindableProperty HeaderTemplateProperty =
            BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SchedulerResourceView), null, BindingMode.TwoWay, null, null, null, null, (bindable) => { return null; });

        /// <summary>
        /// Identifies the <see cref="DrawerResourceTemplate"/> dependency property.
        /// </summary>
        public static readonly BindableProperty DrawerResourceTemplateProperty =
            BindableProperty.Create(nameof(DrawerResourceTemplate), typeof(DataTemplate), typeof(SchedulerResourceView), null, BindingMode.TwoWay, null, null, null, null, (bindable) => { return null; });

        /// <summary>
        /// Identifies the <see cref="MinimumRowHeight"/> dependency property.
        /// </summary>
        public static readonly BindableProperty MinimumRowHeightProperty =
            BindableProperty.Create(nameof(MinimumRowHeight), typeof(double), typeof(SchedulerResourceView), null, BindingMode.TwoWay, null, OnMinimumRowHeightPropertyChanged, null, null, (bindable) => { return -1.0d; });

        /// <summary>
        /// Identifies the <see cref="ResourceGroupType"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ResourceGroupTypeProperty =
            BindableProperty.Create(nameof(ResourceGroupType), typeof(SchedulerResourceGroupType), typeof(SfScheduler), defaultValue: SchedulerResourceGroupType.Resource, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnResourceGroupTypeChanged);

        /// <summary>
        /// Identifies the <see cref="VisibleResourceCount"/> dependency property.
        /// </summary>
        public static readonly BindableProperty VisibleResourceCountProperty =
            BindableProperty.Create(nameof(VisibleResourceCount), typeof(int), typeof(SchedulerResourceView), defaultValue: -1, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnVisibleResourceCountPropertyChanged);

        /// <summary>
        /// Identifies the <see cref="ResourceHeaderHeight"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ResourceHeaderHeightProperty =
            BindableProperty.Create(nameof(ResourceHeaderHeight), typeof(double), typeof(SchedulerResourceView), defaultValue: -1d, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnResourceHeaderHeightPropertyChanged);

        /// <summary>
        /// Identifies the <see cref="AdaptiveHeaderTemplate"/> dependency property.
        /// </summary>
        public static readonly BindableProperty AdaptiveHeaderTemplateProperty =
            BindableProperty.Create(nameof(AdaptiveHeaderTemplate), typeof(DataTemplate), typeof(SchedulerResourceView), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="HamburgerIconColor"/> dependency property.
        /// </summary>
        public static readonly BindableProperty HamburgerIconColorProperty =
            BindableProperty.Create(nameof(HamburgerIconColor), typeof(Microsoft.Maui.Graphics.Color), typeof(SchedulerResourceView), null, BindingMode.TwoWay, null, OnHamburgerIconColorChanged, null, null, (bindable) => { return Microsoft.Maui.Graphics.Color.FromArgb("49454F"); });

        /// <summary>
        /// Identifies the <see cref="DrawerResourceSelectionColor"/> dependency property.
        /// </summary>
        public static readonly BindableProperty DrawerResourceSelectionColorProperty =
            BindableProperty.Create(nameof(DrawerResourceSelectionColor), typeof(Microsoft.Maui.Controls.Brush), typeof(SchedulerResourceView), null, BindingMode.TwoWay, null, OnDrawerResourceSelectionColorChanged, null, null, (bindable) => { return new SolidColorBrush(Microsoft.Maui.Graphics.Color.FromArgb("EADDFF")); });

        /// <summary>
        /// Identifies the <see cref="DrawerBackground"/> dependency property.
        /// </summary>
        public static readonly BindableProperty DrawerBackgroundProperty =
            BindableProperty.Create(nameof(DrawerBackground), typeof(Microsoft.Maui.Controls.Brush), typeof(SchedulerResourceView), null, BindingMode.TwoWay, null, OnDrawerBackgroundChanged, null, null, (bindable) => { return new SolidColorBrush(Microsoft.Maui.Graphics.Color.FromArgb("#00000000")); });

        /// <summary>
        /// Identifies the <see cref="ResourceHeaderWidth"/> dependency property.
        /// </summary>
        public static readonly BindableProperty ResourceHeaderWidthProperty =
            BindableProperty.Create(nameof(ResourceHeaderWidth), typeof(double), typeof(SchedulerResourceView), null, BindingMode.TwoWay, null, OnResourceHeaderWidthPropertyChanged, null, null, (bindable) => { return -1.0d; });
        #endregion

        #region constructor

        public SchedulerResourceView()
        {
            // Theme resources are loaded before the text style is touched, so theme values are
            // already in place when the style is read on the next line.
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // The default text style comes from the property's default value creator, which does
            // not fire the changed callback, so the parent is linked here by hand. Without this, a
            // style that was never set explicitly would have no parent and would not inherit from
            // this view.
            TextStyle.Parent = this;
        }
        #endregion

        #region Events
        /// <summary>
        /// The scheduler listens here rather than to the standard property changed notification.
        /// Every callback below forwards its property name through this event.
        /// </summary>
        internal event EventHandler<SchedulerPropertyChangedEventArgs> SchedulerPropertyChanged;
        #endregion

        #region public property

        /// <summary>
        /// Gets or sets the collection of source that used to display the resource header in scheduler.
        /// </summary>
        public object Resources
        {
            get { return (object)GetValue(ResourcesProperty); }
            set { SetValue(ResourcesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the mapping details of source.
        /// </summary>
        public SchedulerResourceMapping Mapping
        {
            get { return (SchedulerResourceMapping)GetValue(MappingProperty); }
            set { SetValue(MappingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected resource id for drawer view.
        /// </summary>
        public object SelectedResourceId
        {
            get { return (object)GetValue(SelectedResourceIdProperty); }
            set { SetValue(SelectedResourceIdProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text style for resource name
        /// </summary>
        public SchedulerTextStyle TextStyle
        {
            get { return (SchedulerTextStyle)GetValue(TextStyleProperty); }
            set { SetValue(TextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template for customizing the design of resource header.
        /// </summary>
        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height for each timeslot.
        /// </summary>
        public double MinimumRowHeight
        {
            get { return (double)GetValue(MinimumRowHeightProperty); }
            set { SetValue(MinimumRowHeightProperty, value); }
        }

        /// <summary>
        ///  Gets or sets the resource type of resources which group in rows and columns.
        /// </summary>
        public SchedulerResourceGroupType ResourceGroupType
        {
            get { return (SchedulerResourceGroupType)GetValue(ResourceGroupTypeProperty); }
            set { SetValue(ResourceGroupTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visible resource count.
        /// </summary>
        public int VisibleResourceCount
        {
            get { return (int)GetValue(VisibleResourceCountProperty); }
            set { SetValue(VisibleResourceCountProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height for day view and time line view resource header.
        /// </summary>
        public double ResourceHeaderHeight
        {
            get { return (double)GetValue(ResourceHeaderHeightProperty); }
            set { SetValue(ResourceHeaderHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DataTemplate value of the AdaptiveHeaderTemplate.
        /// </summary>
        public DataTemplate AdaptiveHeaderTemplate
        {
            get => (DataTemplate)GetValue(AdaptiveHeaderTemplateProperty);
            set => SetValue(AdaptiveHeaderTemplateProperty, value);
        }

        /// <summary>
        /// Gets or sets the value of the HamburgerIconColor.
        /// </summary>
        public Microsoft.Maui.Graphics.Color HamburgerIconColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(HamburgerIconColorProperty);
            set => SetValue(HamburgerIconColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the value of the DrawerResourceSelectionColor.
        /// </summary>
        public Microsoft.Maui.Controls.Brush DrawerResourceSelectionColor
        {
            get => (Microsoft.Maui.Controls.Brush)GetValue(DrawerResourceSelectionColorProperty);
            set => SetValue(DrawerResourceSelectionColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the value of the DrawerBackground.
        /// </summary>
        public Microsoft.Maui.Controls.Brush DrawerBackground
        {
            get => (Microsoft.Maui.Controls.Brush)GetValue(DrawerBackgroundProperty);
            set => SetValue(DrawerBackgroundProperty, value);
        }

        /// <summary>
        /// Gets or sets the width for resource header.
        /// </summary>
        public double ResourceHeaderWidth
        {
            get { return (double)GetValue(ResourceHeaderWidthProperty); }
            set { SetValue(ResourceHeaderWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template for customizing the design of resource header in drawer.
        /// </summary>
        public DataTemplate DrawerResourceTemplate
        {
            get { return (DataTemplate)GetValue(DrawerResourceTemplateProperty); }
            set { SetValue(DrawerResourceTemplateProperty, value); }
        }

        #endregion

        #region Interface Implementation

        /// <summary>
        /// This method is called when theme is changed for schedulerResourceView.
        /// </summary>
        /// <param name="oldTheme">Old theme.</param>
        /// <param name="newTheme">New theme.</param>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// This method is called when theme is changed for schedulerResourceView.
        /// </summary>
        /// <param name="oldTheme">Old theme.</param>
        /// <param name="newTheme">New theme.</param>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }
        #endregion

        #region internal method

        /// <summary>
        /// The old value is passed only for Resources, SelectedResourceId and TextStyle. The other
        /// callbacks leave it null, so handlers must not rely on OldValue for those names.
        /// </summary>
        internal void RaisePropertyChanged(string propertyName, object oldValue = null)
        {
            // The property name is sent as a plain string that listeners compare against, so
            // renaming a property means updating the literal in its callback as well.
            SchedulerPropertyChanged?.Invoke(this, new SchedulerPropertyChangedEventArgs(propertyName) { OldValue = oldValue });
        }

        #endregion

        #region Static callback
        /// <summary>
        /// Fires only when the Resources reference itself is replaced. Items added to or removed
        /// from the same collection do not reach this callback.
        /// </summary>
        private static void OnResourcesChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged("Resources", oldValue);
        }

        private static void OnSelectedResourceIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged("SelectedResourceId", oldValue);
        }

        /// <summary>
        /// When the style object is swapped, the old one is detached and the new one is attached,
        /// so at most one style holds this view as its parent. Null on either side is skipped,
        /// which means clearing the style leaves the view with no text style.
        /// </summary>
        private static void OnTextStylePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue != null)
            {
                var oldSchedulerTextStyle = (SchedulerTextStyle)oldValue;
                oldSchedulerTextStyle.Parent = null;
            }

            if (newValue != null)
            {
                var newSchedulerTextStyle = (SchedulerTextStyle)newValue;
                newSchedulerTextStyle.Parent = bindable as SchedulerResourceView;
            }

            (bindable as SchedulerResourceView)?.RaisePropertyChanged("TextStyle", oldValue);
        }

        /// <summary>
        /// A value of -1 is the default, set by the property's default value creator, and appears
        /// to mean no explicit height. Listeners get no old value for this property.
        /// </summary>
        private static void OnMinimumRowHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged("MinimumRowHeight");
        }

        /// <summary>
        /// The property is registered with SfScheduler as its declaring type, unlike the other
        /// properties here, but the callback still casts to SchedulerResourceView. A bindable that
        /// is not that type is skipped by the null-conditional call.
        /// </summary>
        private static void OnResourceGroupTypeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged("ResourceGroupType");
        }

        /// <summary>
        /// The default is -1, and any int is accepted with no validation, so zero or negative
        /// counts reach the listener unchanged.
        /// </summary>
        private static void OnVisibleResourceCountPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged("VisibleResourceCount");
        }

        /// <summary>
        /// The default is -1. This callback forwards no old value, so listeners receive only the
        /// name.
        /// </summary>
        private static void OnResourceHeaderHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged("ResourceHeaderHeight");
        }

        private static void OnHamburgerIconColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged("HamburgerIconColor");
        }

        private static void OnDrawerResourceSelectionColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged("DrawerResourceSelectionColor");
        }

        private static void OnDrawerBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged("DrawerBackground");
        }

        /// <summary>
        /// The default is -1, the same kind of default as the header height and the row height.
        /// </summary>
        private static void OnResourceHeaderWidthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResourceView)?.RaisePropertyChanged("ResourceHeaderWidth");
        }
        #endregion
    }
}
