/*
 * Extends the three-row display model with what identifies and classifies a task row: the task id,
 * the owning project id, a TaskItemState and an ItemType. Each setter hands its backing field by
 * reference to the inherited SetProperty instead of raising notifications itself.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.Tasks;

public class TaskItemDisplayModel : DefaultThreeRowDisplayModel
{
    #region Fields

    private int _taskId;
    private TaskItemState _taskItemState;
    private ItemType _taskItemType;
    private int _projectId;

    #endregion


    #region Properties

    public int TaskId
    {
        get => _taskId;
        set => SetProperty(ref _taskId, value);
    }

    public TaskItemState TaskItemState
    {
        get => _taskItemState;
        set => SetProperty(ref _taskItemState, value);
    }

    public ItemType TaskItemType
    {
        get => _taskItemType;
        set => SetProperty(ref _taskItemType, value);
    }
    /// <summary>
    /// Carried alongside TaskId so a row knows both the task and the project it belongs to.
    /// </summary>
    public int ProjectId
    {
        get => _projectId;
        set => SetProperty(ref _projectId, value);
    }

    #endregion
}
