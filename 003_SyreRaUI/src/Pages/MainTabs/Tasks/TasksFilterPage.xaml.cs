/*
 * Declares a page typed to ITasksFilterPageViewModel through BaseAppPage, adding only XAML setup.
 */
using SyreRa.Components.RowDisplays;
using SyreRa.UI.ContentViews;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;

namespace SyreRa.UI.Pages.MainTabs.Tasks;

public partial class TasksFilterPage : BaseAppPage<ITasksFilterPageViewModel>
{
    #region Constructors
    public TasksFilterPage()
    {
        // Builds the controls declared in the page's XAML markup.
        InitializeComponent();
    }
    #endregion
}
