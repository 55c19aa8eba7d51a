/*
 * Page typed on IProjectsPageViewModel; the constructor only loads its XAML layout.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects;

namespace SyreRa.UI.Pages.MainTabs.Projects;

public partial class ProjectsPage : BaseAppPage<IProjectsPageViewModel>
{
    public ProjectsPage()
    {
        InitializeComponent();
    }
}
