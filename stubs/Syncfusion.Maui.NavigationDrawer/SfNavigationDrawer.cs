// Stand-in for Syncfusion.Maui.NavigationDrawer's SfNavigationDrawer, DrawerSettings and Position, as
// the scheduler calls them: a layout that shows its content view; the settings name the drawer's
// content view and side.
namespace Syncfusion.Maui.NavigationDrawer
{
    /// <summary>
    /// The side the drawer opens from.
    /// </summary>
    public enum Position
    {
        Left,
        Right,
        Top,
        Bottom,
    }

    /// <summary>
    /// What the drawer shows and where.
    /// </summary>
    public class DrawerSettings : BindableObject
    {
        public View DrawerContentView { get; set; }

        public bool EnableSwipeGesture { get; set; } = true;

        public Position Position { get; set; } = Position.Left;
    }

    /// <summary>
    /// Shows its content view.
    /// </summary>
    public class SfNavigationDrawer : Grid
    {
        View contentView;
        DrawerSettings drawerSettings = new DrawerSettings();

        /// <summary>
        /// Gets or sets the main view.
        /// </summary>
        public View ContentView
        {
            get => contentView;
            set
            {
                if (contentView != null)
                    Children.Remove(contentView);
                contentView = value;
                if (value != null)
                    Children.Insert(0, value);
            }
        }

        /// <summary>
        /// Gets or sets the drawer's settings.
        /// </summary>
        public DrawerSettings DrawerSettings
        {
            get => drawerSettings;
            set => drawerSettings = value;
        }
    }
}
