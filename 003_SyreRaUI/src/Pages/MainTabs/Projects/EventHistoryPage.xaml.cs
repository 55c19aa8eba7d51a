/*
 * Page typed on IEventHistoryPageViewModel; its constructor only runs InitializeComponent to load
 * the XAML.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;

namespace SyreRa.UI.Pages.MainTabs.Projects;

public partial class EventHistoryPage : BaseAppPage<IEventHistoryPageViewModel>
{
    public EventHistoryPage()
    {
        InitializeComponent();
    }
}
