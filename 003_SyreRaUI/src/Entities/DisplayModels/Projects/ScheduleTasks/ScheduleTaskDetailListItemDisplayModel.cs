/*
 * Extends the two-row list item for a schedule task detail row with avatar, media, assignee,
 * confirmation and selection data. ConfirmationType and IsSelected notify on every set, even with
 * an unchanged value; the other properties raise no notification. It matches the predecessor row
 * model except for the two-row base and the missing finish date and completion fields.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;

public class ScheduleTaskDetailListItemDisplayModel : DefaultTwoRowDisplayModel
{
    private ScheduleTaskAssigneeConfirmationType _confirmationType;
    private bool _isSelected;

    public string MainImageSource { get; set; }
    public DateTime MediaUploadDate { get; set; }
    public SpecialFileType SpecialFileType { get; set; }
    public string AvatarText { get; set; }

    public ScheduleTaskAssigneeConfirmationType ConfirmationType
    {
        get => _confirmationType;
        set
        {
            _confirmationType = value;
            OnPropertyChanged(nameof(ConfirmationType));
        }
    }
    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
            OnPropertyChanged(nameof(IsSelected));
        }
    }
    public int AssigneeId { get; set; }
    public TaskItemState TaskItemState { get; set; }
}
