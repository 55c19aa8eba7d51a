/*
 * Code-behind page whose generic base class ties it to the notification settings view model
 * interface.
 */
using SyreRa.UI.Entities.Interfaces.Settings;

namespace SyreRa.UI.Pages.Settings;

public partial class NotificationSettingsPage : BaseAppPage<INotificationSettingsPageViewModel>
{
    public NotificationSettingsPage()
    {
        // Loads the layout declared in this partial class's XAML.
        InitializeComponent();
    }
}
