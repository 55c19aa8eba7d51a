/*
 * Extends the three-row list item for a predecessor task row with avatar, media, assignee,
 * confirmation and selection data. ConfirmationType and IsSelected raise a notification on every
 * set, so a view can toggle them in place; the other properties do not.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.Projects.NewScheduleTasks;

public class ScheduleTaskPredecessorListItemDisplayModel : DefaultThreeRowDisplayModel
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
    public DateTime FinishDate { get; set; }
    public int PercentComplete { get; set; }
    /// <summary>
    /// Pairs the finish date with whether the task is unfinished: PercentComplete 99 gives true,
    /// 100 or more gives false. A new tuple is built on each read.
    /// </summary>
    public Tuple<DateTime, bool> FinishDateWithDisplayStatus 
        => new(FinishDate, PercentComplete < 100);

}
