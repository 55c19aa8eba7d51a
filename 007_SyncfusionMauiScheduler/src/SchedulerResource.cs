using System.ComponentModel;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Specifies the resource of scheduler	
    /// </summary>
    public class SchedulerResource : Element, INotifyPropertyChanged, IThemeElement
    {
        #region Bindable property

        /// <summary>
        /// Identifies the <see cref="Background"/> dependency property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
           BindableProperty.Create(nameof(Background), typeof(Microsoft.Maui.Controls.Brush), typeof(SchedulerResource), null, BindingMode.TwoWay, null, OnBackgroundChanged, null, null, (bindable) => { return Microsoft.Maui.Controls.Brush.Transparent; });
        #endregion

        #region Fields

        string name;
        object id;
        Microsoft.Maui.Controls.Brush foreground;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerResource"/> class.
        /// </summary>
        public SchedulerResource()
        {
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            name = string.Empty;
            // Each resource gets a non-null default id from its hash code, so a resource whose Id
            // is never set can still be told apart. Hash codes are not guaranteed unique, though,
            // so callers should set Id explicitly.
            id = GetHashCode();
            // Foreground starts as transparent rather than null, so readers never see null unless
            // a caller assigns it.
            foreground = Microsoft.Maui.Controls.Brush.Transparent;
        }
        #endregion

        #region Public property

        /// <summary>
        /// Gets or sets the name for each resource item.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                // Uses ordinal string comparison, so a change that only alters letter case still
                // raises Name.
                if (name != value)
                {
                    name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets the unique id for each resource item, the id should not be null or empty.
        /// </summary>
        public object Id
        {
            get
            {
                return id;
            }

            set
            {
                // Id is an object, so this compares references. A boxed value type that is equal
                // but separately boxed, for example two boxed 5s, counts as a change and raises Id
                // again.
                if (id != value)
                {
                    id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Gets or sets the background for resource.
        /// </summary>
        public Microsoft.Maui.Controls.Brush Background
        {
            get { return (Microsoft.Maui.Controls.Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground for resource.
        /// </summary>
        public Microsoft.Maui.Controls.Brush Foreground
        {
            get
            {
                return foreground;
            }

            set
            {
                // Brushes are also compared by reference, so assigning a new brush with the same
                // colour still raises Foreground.
                if (foreground != value)
                {
                    foreground = value;
                    RaisePropertyChanged("Foreground");
                }
            }
        }

        /// <summary>
        /// Gets or sets the underlying resource data item.
        /// </summary>
        public object DataItem { get; internal set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;
        #endregion

        #region Interface implementation

        /// <summary>
        /// This method is called when theme is changed for SchedulerResource.
        /// </summary>
        /// <param name="oldTheme">Old theme.</param>
        /// <param name="newTheme">New theme.</param>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// This method is called when theme is changed for SchedulerResource.
        /// </summary>
        /// <param name="oldTheme">Old theme.</param>
        /// <param name="newTheme">New theme.</param>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }
        #endregion

        #region Method

        /// <summary>
        /// Name, Id and Foreground are plain fields rather than bindable properties, so this event
        /// is the only change notification for them. Background also raises it through its bindable
        /// callback.
        /// </summary>
        internal void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Stactic callback

        private static void OnBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SchedulerResource)?.RaisePropertyChanged(nameof(Background));
        }
        #endregion
    }
}
