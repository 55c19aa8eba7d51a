using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;

namespace SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;

public partial class NewScheduleTasksPage
{
    /// <summary>
    /// The XAML binds everything through its Model property.
    /// </summary>
    public NewScheduleTasksPage()
    {
        // Must run before any binding.
        InitializeComponent();
    }

    private void OnPageTapped(object sender, TappedEventArgs e)
    {
        // Tapping the page leaves the search as the search view's own cancel does.
        SearchView.OnCancelSearch(sender, e);
    }
}
