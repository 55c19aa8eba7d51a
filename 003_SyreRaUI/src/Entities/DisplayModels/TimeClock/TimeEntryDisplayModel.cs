/*
 * Extends the three-row display model with a time entry's data: a numeric id, a GUID, a sync flag,
 * and start and end times that may be null. Each setter passes its backing field by reference to
 * the inherited SetProperty.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.DisplayModels.TimeClock;

public class TimeEntryDisplayModel : DefaultThreeRowDisplayModel
{
    #region Fields

    private int _timeEntryId;
    private Guid _entryGUID;
    private bool _isSynced;
    private DateTime? _startTime;
    private DateTime? _endTime;

    #endregion

    #region Properties

    public int TimeEntryId { get => _timeEntryId; set => SetProperty(ref _timeEntryId, value); }
    public Guid EntryGUID { get => _entryGUID; set => SetProperty(ref _entryGUID, value); }
    public bool IsSynced { get => _isSynced; set => SetProperty(ref _isSynced, value); }
    public DateTime? StartTime { get => _startTime; set => SetProperty(ref _startTime, value); }
    public DateTime? EndTime { get => _endTime; set => SetProperty(ref _endTime, value); }

    #endregion
}
