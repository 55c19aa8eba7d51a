/*
 * Carries one change-history row for a time entry as four preformatted strings: the time stamp,
 * who made the change, the reason and the changes themselves. Each setter assigns the field and
 * raises PropertyChanged through ObservableObject unconditionally.
 */
using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.TimeClock;

public class TimeEntryHistoryDisplayModel : ObservableObject
{
    #region Fields

    private string _timeStamp;
    private string _changesMadeBy;
    private string _reason;
    private string _changes;

    #endregion

    #region Properties

    public string TimeStamp
    {
        get => _timeStamp;
        set
        {
            _timeStamp = value;
            OnPropertyChanged(nameof(TimeStamp));
        }
    }

    /// <summary>
    /// Stored in _changesMadeBy, but bindings must use the property name ChangeMadeBy.
    /// </summary>
    public string ChangeMadeBy
    {
        get => _changesMadeBy;
        set
        {
            _changesMadeBy = value;
            OnPropertyChanged(nameof(ChangeMadeBy));
        }
    }

    public string Reason
    {
        get => _reason;
        set
        {
            _reason = value;
            OnPropertyChanged(nameof(Reason));
        }
    }

    public string Changes
    {
        get => _changes;
        set
        {
            _changes = value;
            OnPropertyChanged(nameof(Changes));
        }
    }

    #endregion
}
