/*
 * Page typed on IProjectOverviewPageViewModel; the constructor only loads the page's XAML layout.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;

namespace SyreRa.UI.Pages.MainTabs.Projects;

public partial class ProjectOverviewPage : BaseAppPage<IProjectOverviewPageViewModel>
{
    public ProjectOverviewPage()
    {
        InitializeComponent();
    }
}
