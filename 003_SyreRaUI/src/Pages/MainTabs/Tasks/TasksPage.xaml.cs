using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;

namespace SyreRa.UI.Pages.MainTabs.Tasks;

/// <summary>
/// The user's task list (to-dos, schedule items, ...) under its filter header; a tap opens the
/// task, the toolbar opens the filter.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TasksPage : BaseAppPage<ITasksPageViewModel>
{
    public TasksPage()
    {
        InitializeComponent();
    }
}
