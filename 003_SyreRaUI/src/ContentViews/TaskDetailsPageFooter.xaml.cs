namespace SyreRa.UI.ContentViews;

/// <summary>
/// Footer of the schedule task details page; its buttons bind the page's view model commands.
/// </summary>
public partial class TaskDetailsPageFooter : Grid
{
    public TaskDetailsPageFooter()
    {
        InitializeComponent();
    }
}
