/*
 * Page typed on IProjectsFilterPageViewModel; its constructor only loads the XAML through
 * InitializeComponent.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;

namespace SyreRa.UI.Pages.MainTabs.Projects;

public partial class ProjectsFilterPage : BaseAppPage<IProjectsFilterPageViewModel>
{
    public ProjectsFilterPage()
    {
        InitializeComponent();
    }
}
