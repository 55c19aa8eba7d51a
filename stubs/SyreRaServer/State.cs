// Stand-in for the company's server: its in-memory state, seeded from the data file, with the
// sign-in tokens it issued and the devices registered for pushes (kept in a file beside the data)
// and the time clock's rules.
using Newtonsoft.Json;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Entities.Responses.Authentication;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.Core.Entities.Responses.Events;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.TimeClock;

namespace SyreRa.Server;

public class State
{
    public ServerData Data { get; }

    private readonly Dictionary<string, ServerUser> _tokens = [];
    private readonly Dictionary<int, List<TimeClockEntry>> _entryHistory = [];
    private int _nextId = 100000;

    /// <summary>
    /// Devices registered for pushes, by device identifier, with their PNS token; kept in the
    /// token file too, so a device registered before is known when the server starts again.
    /// </summary>
    public Dictionary<string, string> Devices { get; } = [];

    /// <summary>
    /// Push settings by setting id; a device gets its id the first time it asks; kept in the
    /// token file too.
    /// </summary>
    public Dictionary<string, int> DeviceSettingIds { get; } = [];
    public Dictionary<int, List<NotificationTriggerType>> DeviceTriggers { get; } = [];
    public Dictionary<int, bool> DevicePaused { get; } = [];
    public Dictionary<int, int> DeviceDefaultProjectGroup { get; } = [];
    public Dictionary<int, NotificationSourceType> DeviceSourceType { get; } = [];
    public Dictionary<(int SettingId, int ProjectId), List<NotificationTriggerType>> ProjectTriggers { get; } = [];
    public Dictionary<(int SettingId, int AssociationId, NotificationAssociationType Type), List<NotificationTriggerType>> ConversationTriggers { get; } = [];

    public Dictionary<int, byte[]> Files { get; } = [];
    // The user types an uploaded file is not shared with (sent Hidden or Default for them, or Customizable with the contractor's default off).
    public Dictionary<int, List<UserType>> FilesHiddenFrom { get; } = [];
    public bool HiddenFrom(ServerUser user, FileAttachment file) => FilesHiddenFrom.TryGetValue(file.UserFileOId, out var types) && types.Contains(user.UserType);
    public List<(EventAssociationType Type, int Id, EventHistoryItem Item)> Events { get; } = [];

    /// <summary>
    /// The sign-in tokens issued, one "token user-id" a line, in a file beside the data, so a
    /// phone signed in before stays signed in when the server starts again; the devices
    /// registered and unregistered are lines "device id pns-token" and "undevice id" there, and
    /// their push settings lines "settings ...".
    /// </summary>
    private readonly string _tokenFile;
    private static readonly object TokenFileLock = new();

    public State(string dataFile)
    {
        Data = JsonConvert.DeserializeObject<ServerData>(File.ReadAllText(dataFile));
        _tokenFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "server-tokens.txt");
        lock (TokenFileLock)
            if (File.Exists(_tokenFile))
                foreach (var line in File.ReadAllLines(_tokenFile).Select(l => l.Split(' ')))
                    if (line is ["device", var device, var pnsToken])
                        Devices[device] = pnsToken;
                    else if (line is ["undevice", var gone])
                        Devices.Remove(gone);
                    else if (line is ["settings", var setting, var settingDevice, var json] && int.TryParse(setting, out var id))
                    {
                        (DeviceTriggers[id], DevicePaused[id], DeviceDefaultProjectGroup[id], DeviceSourceType[id]) =
                            JsonConvert.DeserializeObject<(List<NotificationTriggerType>, bool, int, NotificationSourceType)>(json);
                        DeviceSettingIds[settingDevice] = id;
                        _nextId = Math.Max(_nextId, id);
                    }
                    else if (line.Length == 2 && int.TryParse(line[1], out var userId) && User(userId) is { } user)
                        _tokens[line[0]] = user;
    }

    public int NextId() => ++_nextId;

    public ServerUser UserByToken(string token) => token is not null && _tokens.TryGetValue(token, out var user) ? user : null;

    public ServerUser User(int userId) => Data.Users.FirstOrDefault(u => u.UserId == userId);

    public ServerProject Project(int projectId) => Data.Projects.FirstOrDefault(p => p.Info.ProjectId == projectId);

    /// <summary>
    /// The projects this user may see: every project of the contractor for its staff, the
    /// assigned ones for clients and partners.
    /// </summary>
    public IEnumerable<ServerProject> ProjectsOf(ServerUser user) =>
        Data.Projects.Where(p => user.UserType == UserType.Contractor || user.ProjectIds.Contains(p.Info.ProjectId));

    public void LogEvent(EventAssociationType type, int id, string message, ServerUser user) =>
        Events.Add((type, id, new EventHistoryItem { EventId = NextId(), Message = message, EventDateDisplay = DateTime.UtcNow.AddMilliseconds(OffsetMs(user)).ToString("ddd, MMM dd, yyyy h:mm tt") }));

    #region Sign-in

    /// <summary>
    /// An unknown user and a wrong password get the same answer, a user that is not valid, which
    /// AuthService.SignIn reads as a refusal.
    /// </summary>
    public UserData ValidateUser(string userName, string password)
    {
        var user = Data.Users.FirstOrDefault(u => u.IsActive && string.Equals(u.Email, userName?.Trim(), StringComparison.OrdinalIgnoreCase));
        if (user is null || user.Password != password)
            return new UserData { UserIsValid = false };

        return new UserData
        {
            UserId = user.UserId,
            ContractorId = Data.Contractor.ContractorId,
            CurrentUserType = user.UserType,
            ValidationToken = IssueToken(user),
            UserIsValid = true,
            UserInfo = UserInfo(user),
            ContractorUserInfo = new ContractorUserInfo { DateFormat = Data.Contractor.DateFormat, ContractorName = Data.Contractor.Name }
        };
    }

    public string IssueToken(ServerUser user)
    {
        var token = Convert.ToHexString(Guid.NewGuid().ToByteArray());
        _tokens[token] = user;
        lock (TokenFileLock)
            File.AppendAllText(_tokenFile, $"{token} {user.UserId}\n");
        return token;
    }

    public void RegisterDevice(string device, string pnsToken)
    {
        Devices[device] = pnsToken;
        lock (TokenFileLock)
            File.AppendAllText(_tokenFile, $"device {device} {pnsToken}\n");
    }

    /// <summary>
    /// A device's push settings, as a line "settings id device json" in the token file, so they
    /// are there when the server starts again.
    /// </summary>
    public void SaveDeviceSettings(int id)
    {
        var json = JsonConvert.SerializeObject((DeviceTriggers[id], DevicePaused.GetValueOrDefault(id), DeviceDefaultProjectGroup.GetValueOrDefault(id),
            DeviceSourceType.GetValueOrDefault(id, NotificationSourceType.AllUserProjects)));
        lock (TokenFileLock)
            File.AppendAllText(_tokenFile, $"settings {id} {DeviceSettingIds.First(d => d.Value == id).Key} {json}\n");
    }

    public bool UnregisterDevice(string device)
    {
        if (!Devices.Remove(device)) return false;
        lock (TokenFileLock)
            File.AppendAllText(_tokenFile, $"undevice {device}\n");
        return true;
    }

    public UserInfo UserInfo(ServerUser user) => new()
    {
        UserOId = user.UserId,
        DisplayName = user.DisplayName,
        FullName = user.DisplayName,
        AvatarText = $"{user.FirstName?.FirstOrDefault()}{user.LastName?.FirstOrDefault()}",
        DateFormat = Data.Contractor.DateFormat,
        GMTOffset = user.GMTOffset,
        BelroVikUserType = user.UserType,
        CoConUserType = user.UserType,
        FirstName = user.FirstName,
        LastName = user.LastName,
        Email = user.Email
    };

    public AssignableUser Assignable(ServerUser user) => new()
    {
        UserOId = user.UserId,
        AssigneeOId = user.UserId,
        CoConUserType = user.UserType,
        BelroVikUserType = user.UserType,
        IsActive = user.IsActive,
        IsConfirmed = true,
        DisplayName = user.DisplayName,
        AvatarText = $"{user.FirstName?.FirstOrDefault()}{user.LastName?.FirstOrDefault()}",
        FirstName = user.FirstName,
        LastName = user.LastName,
        Email = user.Email
    };

    #endregion

    #region Time clock

    private static OperationResult Refused(ValidationErrors error) => new() { ValidationError = true, ValidationErrorList = [(int)error] };

    private static long OffsetMs(ServerUser user) => (long)(user.GMTOffset * 3600000);

    private static DateTime LocalDate(TimeClockEntry entry, ServerUser user) => entry.StartTimeUtc.Value.AddMilliseconds(OffsetMs(user)).Date;

    public IEnumerable<TimeClockEntry> EntriesOf(int userId) => Data.TimeEntries.Where(e => e.UserId == userId);

    public TimeClockEntry OpenEntry(int userId) => EntriesOf(userId).FirstOrDefault(e => e.EndTime is null);

    /// <summary>
    /// Milliseconds of the user's closed entries whose local date is today, and those of the
    /// local week (from Sunday).
    /// </summary>
    public (long Day, long Week) LoggedTime(ServerUser user)
    {
        var today = DateTime.UtcNow.AddMilliseconds(OffsetMs(user)).Date;
        var weekStart = today.AddDays(-(int)today.DayOfWeek);
        var closed = EntriesOf(user.UserId).Where(e => e.EndTime is not null).ToList();
        return (closed.Where(e => LocalDate(e, user) == today).Sum(e => (long)(e.LoggedTime ?? 0)),
                closed.Where(e => LocalDate(e, user) >= weekStart).Sum(e => (long)(e.LoggedTime ?? 0)));
    }

    public TimeClockData TimeClockData(ServerUser user)
    {
        var (day, week) = LoggedTime(user);
        return new TimeClockData
        {
            LoggedTimeForTheDay = day,
            LoggedTimeForTheWeek = week,
            ActualGMTOffSetMilliSeconds = OffsetMs(user),
            CurrentEntry = OpenEntry(user.UserId),
            Activities = Data.TimeClockActivities,
            EntryTypes = Data.TimeClockEntryTypes,
            Projects = ProjectsOf(user).Select(p => p.Info).ToList()
        };
    }

    /// <summary>
    /// Opens an entry for the employee it names (the caller when it names none). An employee has
    /// at most one open entry. Offline clock-ins keep the time they were made.
    /// </summary>
    public OperationResult ClockIn(ServerUser caller, TimeClockEntry entry, bool offline)
    {
        var employee = User(entry?.UserId ?? caller.UserId);
        if (entry is null || employee is null)
            return Refused(ValidationErrors.EmployeeMustHaveAWorkDayAssociated);
        if (OpenEntry(employee.UserId) is not null)
            return Refused(ValidationErrors.EmployeeTimeEntryOverlapsWithExistingEntries);

        var start = offline && entry.StartTimeUtc.HasValue ? entry.StartTimeUtc.Value : DateTime.UtcNow;
        if (start > DateTime.UtcNow.AddMinutes(1))
            return Refused(ValidationErrors.CanNotCreateEntryInFuture);

        entry.TimeEntryId = NextId();
        entry.UserId = employee.UserId;
        entry.UserFirstName = employee.FirstName;
        entry.UserLastName = employee.LastName;
        entry.ContractorId = Data.Contractor.ContractorId;
        entry.EnteredById = caller.UserId;
        Start(entry, start.AddMilliseconds(OffsetMs(employee)), employee);
        entry.EndTime = null;
        entry.LoggedTime = null;
        entry.AreHoursCalculated = false;
        Name(entry);
        Data.TimeEntries.Add(entry);
        return new OperationResult { ItemId = entry.TimeEntryId.Value };
    }

    /// <summary>
    /// Closes the open entry the request names (by id, else by its GUID, else the employee's
    /// open one).
    /// </summary>
    public ClockOutOperationResult ClockOut(ServerUser caller, TimeClockEntry entry, bool offline)
    {
        var open = FindEntry(entry, caller);
        if (open is null || open.EndTime is not null)
            return new ClockOutOperationResult { ValidationError = true, ValidationErrorList = [(int)ValidationErrors.CanOnlyEditExistingEntries] };

        var end = offline && entry.EndTime.HasValue ? entry.EndTime.Value : DateTime.UtcNow;
        if (end < open.StartTimeUtc)
            return new ClockOutOperationResult { ValidationError = true, ValidationErrorList = [(int)ValidationErrors.EndTimeMustBeAfterStartTime] };

        var employee = User(open.UserId.Value);
        Close(open, end.AddMilliseconds(OffsetMs(employee)), entry.Note, caller);
        var (day, week) = LoggedTime(employee);
        return new ClockOutOperationResult
        {
            ItemId = open.TimeEntryId.Value,
            LoggedTimeForTheDay = day,
            LoggedTimeForTheWeek = week,
            WillClockOutResultInMultipleEntries = LocalDate(open, employee) != end.AddMilliseconds(OffsetMs(employee)).Date
        };
    }

    public SwitchTimeEntryResponse Switch(ServerUser caller, TimeClockEntry toClockOut, TimeClockEntry toSwitch, bool offline)
    {
        var clockOut = ClockOut(caller, toClockOut, offline);
        if (clockOut.ValidationError)
            return new SwitchTimeEntryResponse { ValidationError = true, ValidationErrorList = clockOut.ValidationErrorList };

        if (offline && toSwitch is not null && !toSwitch.StartTimeUtc.HasValue)
            toSwitch.StartTimeUtc = toClockOut.EndTime;
        var clockIn = ClockIn(caller, toSwitch, offline);
        var employee = User(toSwitch?.UserId ?? caller.UserId);
        var (day, week) = LoggedTime(employee);
        return new SwitchTimeEntryResponse
        {
            ItemId = clockIn.ItemId,
            ValidationError = clockIn.ValidationError,
            ValidationErrorList = clockIn.ValidationErrorList,
            LoggedTimeForTheDay = day,
            LoggedTimeForTheWeek = week,
            WillCreateMultipleTimeEntries = clockOut.WillClockOutResultInMultipleEntries
        };
    }

    /// <summary>
    /// Edits an existing entry, or adds a new one (id -1); an edited entry as it was goes into its
    /// change history with what changed, the reason, who and when. An edit that overlaps another
    /// entry of the employee is refused unless the request asks to adjust the others, which are
    /// then cut at the edited entry's edges (those it covers whole are removed). An entry made
    /// offline gives its times in UTC.
    /// </summary>
    public OperationResult UpdateEntry(ServerUser caller, TimeClockEntry entry, bool adjustOverlapping, string reason, bool offline)
    {
        var isNew = entry?.TimeEntryId == -1;
        var stored = isNew ? NewEntry(caller, entry) : FindEntry(entry, caller);
        if (stored is null)
            return Refused(ValidationErrors.CanOnlyEditExistingEntries);

        // A manager may give an existing entry to another team member.
        var employee = User(entry.UserId ?? stored.UserId.Value);
        var start = (offline ? null : entry.StartTime) ?? entry.StartTimeUtc?.AddMilliseconds(OffsetMs(employee)) ?? stored.StartTime.Value;
        var end = offline ? entry.EndTime?.AddMilliseconds(OffsetMs(employee)) : entry.EndTime;
        // An entry of total hours only (no clock times) ends its logged time after its start.
        end ??= entry.AreHoursCalculated || !(entry.LoggedTime > 0) ? null : start.AddMilliseconds(entry.LoggedTime.Value);
        if (end is not null && end <= start)
            return Refused(ValidationErrors.EndTimeMustBeAfterStartTime);
        if (start > DateTime.UtcNow.AddMilliseconds(OffsetMs(employee)).AddMinutes(1))
            return Refused(ValidationErrors.CanNotCreateEntryInFuture);

        // An entry of total hours only (an end but no clock-out) has no clock times to overlap with.
        var hoursOnly = end is not null && entry.EndTime is null;
        var overlapping = EntriesOf(employee.UserId)
            .Where(e => !hoursOnly && e != stored && (e.AreHoursCalculated || e.EndTime is null) && e.StartTime < (end ?? DateTime.MaxValue) && (e.EndTime ?? DateTime.MaxValue) > start).ToList();
        if (overlapping.Count > 0 && !adjustOverlapping)
            return Refused(ValidationErrors.AttemptToUpdateEntryToOverlapWithOtherExistingEntries);

        foreach (var other in overlapping)
        {
            if (other.StartTime < start)
                Close(other, start, other.Note, caller);
            else if (end is null || other.EndTime <= end)
                Data.TimeEntries.Remove(other);
            else
            {
                Start(other, end.Value, employee);
                if (other.EndTime is not null) Close(other, other.EndTime.Value, other.Note, caller);
            }
        }

        if (isNew)
            Data.TimeEntries.Add(stored);
        else
        {
            if (!_entryHistory.TryGetValue(stored.TimeEntryId.Value, out var history))
                _entryHistory[stored.TimeEntryId.Value] = history = [];
            var before = JsonConvert.DeserializeObject<TimeClockEntry>(JsonConvert.SerializeObject(stored));
            before.ChangeList = Changes(stored, entry, start, end);
            before.ReasonForChange = reason;
            before.ChangeMadeByUserDisplayName = caller.DisplayName;
            before.ChangeDate = DateTime.UtcNow;
            history.Add(before);
        }

        Start(stored, start, employee);
        (stored.UserId, stored.UserFirstName, stored.UserLastName) = (employee.UserId, employee.FirstName, employee.LastName);
        stored.ProjectId = entry.ProjectId;
        stored.CostCodeId = entry.CostCodeId;
        stored.ContractorTimeEntryTypeId = entry.ContractorTimeEntryTypeId;
        Name(stored);
        if (end is null)
        {
            stored.EndTime = stored.UserLocalEndTime = null;
            stored.LoggedTime = null;
            stored.Note = entry.Note;
        }
        else
        {
            Close(stored, end.Value, entry.Note, caller);
            stored.AreHoursCalculated = entry.EndTime is not null;
        }

        return new OperationResult { ItemId = stored.TimeEntryId.Value };
    }

    public EntryHistoryList History(int timeEntryId)
    {
        var entry = Data.TimeEntries.FirstOrDefault(e => e.TimeEntryId == timeEntryId);
        // The history keeps its stamps in UTC and answers copies at the entry's employee's time.
        var history = JsonConvert.DeserializeObject<List<TimeClockEntry>>(JsonConvert.SerializeObject(_entryHistory.GetValueOrDefault(timeEntryId))) ?? [];
        history.ForEach(h => h.ChangeDate = h.ChangeDate.AddMilliseconds(entry is null ? 0 : OffsetMs(User(entry.UserId.Value))));
        return new EntryHistoryList
        {
            IsManualEntry = entry is not null && entry.EnteredById != entry.UserId,
            HistoryList = history
        };
    }

    /// <summary>
    /// The entries of the listed employees whose local date lies in the range, by day. With none
    /// listed (as the app always asks), those the caller may see: everyone's for a time clock
    /// manager, else the caller's own.
    /// </summary>
    public TimeClockDayEntries DayEntries(ServerUser caller, DateTime from, DateTime to, List<int> employeeIds, bool canManageTimeClock)
    {
        var entries = Data.TimeEntries
            .Where(e => employeeIds is { Count: > 0 } ? employeeIds.Contains(e.UserId ?? 0) : canManageTimeClock || e.UserId == caller.UserId)
            .Select(e => (Entry: e, Date: LocalDate(e, User(e.UserId.Value))))
            .Where(x => x.Date >= from.Date && x.Date <= to.Date);
        return new TimeClockDayEntries
        {
            EntryDayList = entries.GroupBy(x => x.Date).OrderByDescending(g => g.Key).Select(g => new TimeClockDayEntry
            {
                EntryDate = g.Key,
                EntryList = g.Select(x => x.Entry).OrderBy(e => e.StartTimeUtc).ToList(),
                TimeTotalInMilliseconds = g.Sum(x => x.Entry.LoggedTime ?? 0)
            }).ToList()
        };
    }

    private TimeClockEntry FindEntry(TimeClockEntry entry, ServerUser caller)
    {
        if (entry is null) return null;
        return Data.TimeEntries.FirstOrDefault(e => entry.TimeEntryId > 0 && e.TimeEntryId == entry.TimeEntryId)
               ?? Data.TimeEntries.FirstOrDefault(e => entry.EntryGUID != Guid.Empty && e.EntryGUID == entry.EntryGUID)
               ?? (entry.TimeEntryId is null or <= 0 ? OpenEntry(entry.UserId ?? caller.UserId) : null);
    }

    private TimeClockEntry NewEntry(ServerUser caller, TimeClockEntry entry)
    {
        var employee = User(entry.UserId ?? caller.UserId);
        return employee is null ? null : new TimeClockEntry
        {
            TimeEntryId = NextId(), UserId = employee.UserId, UserFirstName = employee.FirstName, UserLastName = employee.LastName,
            ContractorId = Data.Contractor.ContractorId, EnteredById = caller.UserId, EntryGUID = entry.EntryGUID,
            StartTimeUtc = entry.StartTimeUtc ?? entry.StartTime
        };
    }

    /// <summary>What an edit changes in the stored entry, one line a field.</summary>
    private static List<string> Changes(TimeClockEntry stored, TimeClockEntry entry, DateTime start, DateTime? end)
    {
        var changes = new List<string>();
        if (entry.UserId is not null && stored.UserId != entry.UserId) changes.Add("Team member changed");
        if (stored.StartTime != start) changes.Add("Clock in time changed");
        if (stored.EndTime != end) changes.Add("Clock out time changed");
        if (stored.ProjectId != entry.ProjectId) changes.Add("Project changed");
        if (stored.CostCodeId != entry.CostCodeId) changes.Add("Activity changed");
        if (stored.ContractorTimeEntryTypeId != entry.ContractorTimeEntryTypeId) changes.Add("Entry type changed");
        if (entry.Note is not null && (stored.Note ?? "") != entry.Note) changes.Add("Note changed");
        return changes;
    }

    /// <summary>
    /// Starts the entry at the employee's local time: StartTime and UserLocalStartTime are that
    /// time, StartTimeUtc is it less the employee's offset.
    /// </summary>
    private static void Start(TimeClockEntry entry, DateTime localStart, ServerUser employee)
    {
        entry.StartTime = entry.UserLocalStartTime = localStart;
        entry.StartTimeUtc = localStart.AddMilliseconds(-OffsetMs(employee));
        entry.EntryDate = localStart.Date;
    }

    /// <summary>Closes the entry at the employee's local time.</summary>
    private void Close(TimeClockEntry entry, DateTime end, string note, ServerUser caller)
    {
        entry.EndTime = entry.UserLocalEndTime = end;
        entry.LoggedTime = (int)(end - entry.StartTime.Value).TotalMilliseconds;
        entry.AreHoursCalculated = true;
        entry.Note = note ?? entry.Note;
        entry.UpdatedById = caller.UserId;
        entry.UpdatedDate = entry.ChangeDate = DateTime.UtcNow.AddMilliseconds(OffsetMs(caller));
    }

    private void Name(TimeClockEntry entry)
    {
        entry.ProjectName = Project(entry.ProjectId ?? 0)?.Info.Name;
        entry.CostCodeName = Data.TimeClockActivities.FirstOrDefault(a => a.Id == entry.CostCodeId)?.Description;
        entry.ContractorTimeEntryTypeName = Data.TimeClockEntryTypes.FirstOrDefault(t => t.Id == entry.ContractorTimeEntryTypeId)?.Description;
    }

    #endregion
}
