namespace SyreRa.Components.RowDisplays;

/// <summary>
/// Group header cell of the schedule task list: shows the group's Key.
/// </summary>
public class ScheduleTasksGroupHeaderDisplayRow : ViewCell
{
    public ScheduleTasksGroupHeaderDisplayRow()
    {
        var header = new DefaultOneRowHeaderDisplay { RightImageVisibility = false };
        header.SetBinding(DefaultOneRowHeaderDisplay.HeaderTextProperty, "Key");
        View = header;
    }
}
