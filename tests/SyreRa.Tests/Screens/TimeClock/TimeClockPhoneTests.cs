using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SyreRa.Core.Entities.Interfaces.Repositories.TimeClock;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.Tests.Start;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using SyreRa.UI.Pages.MainTabs.TimeClock;

namespace SyreRa.Tests.Screens.TimeClock;

/// <summary>
/// The time clock on the phone stand-in against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class TimeClockPhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    /// <summary>
    /// The seed's edit that opens the employee's entry, which a restarted server keeps too.
    /// </summary>
    private Func<string, string> _clockedInSeed;

    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("time-clock");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    private string OpenTimeClock(string user)
    {
        _session.SignIn($"{user}@northwind.test", $"{user}1");
        _session.Until("Time clock");
        _session.Act("tap Time clock");
        return _session.Until("Clock");
    }

    private TimeClockData ServerTimeClockData() => JsonConvert.DeserializeObject<TimeClockData>(
        _session.Read(_session.Phone.Services.GetRequiredService<ITimeClockService>().GetTimeClockData()));

    [Fact]
    public void AnEntryAddedAndEditedOnItsPageKeepsItsHours()
    {
        OpenTimeClock("employee");
        _session.Act("tap ic_plus.png");
        Assert.IsType<AddEditTimeEntryPage>(_session.Phone.CurrentPage);
        // Without clock times the page says what is missing and stays open.
        Assert.Contains("---- alert: " + PhoneSession.Translation("Oops_Error_Title"), _session.Act("tap Done"));

        _session.Act("answer Ok", "tap Date", $"answer {DateTime.Today.AddDays(-1):yyyy-MM-dd}",
            "tap Clock in", "answer 17:00", "tap Clock out", "answer 18:30", "tap Done");
        Assert.IsType<TimeEntryDetailsPage>(_session.Phone.CurrentPage);
        Assert.Contains("Total hours / 1:30", _session.Until("Total hours / 1:30"));

        _session.Act("tap Edit", "tap Clock out", "answer 19:00", "type reasonForChangeEditor = Stayed late", "tap Done");
        Assert.Contains("Total hours / 2:00", _session.Until("Total hours / 2:00"));

        // A clock-in after the clock-out says so; an edited clock-in is kept.
        Assert.Contains("Clock out must be after clock in.", _session.Act("tap Edit", "tap Clock in", "answer 20:00"));
        _session.Act("tap Clock in", "answer 18:00", "type reasonForChangeEditor = Came late", "tap Done");
        Assert.Contains("Clock in / 6:00 PM", _session.Until("Total hours / 1:00", "Clock in / 6:00 PM"));
    }

    /// <summary>
    /// An entry of total hours only, added on a day with a clocked entry, overlaps none: both are kept.
    /// </summary>
    [Fact]
    public void AnEntryOfTotalHoursOnlyLeavesTheDaysClockedEntry()
    {
        OpenTimeClock("employee");
        _session.Act("tap ic_plus.png", "tap Date", "answer 2026-12-10", "tap Total hours", "answer 07:30", "tap Done");
        Assert.DoesNotContain("---- alert:", _session.Until("Total hours / 7:30"));

        _session.Act("back", "tap Entries");
        var entries = _session.Until("THU, DEC 10, 2026 / 16:00", "7:00 AM - 3:30 PM / 8:30");
        Assert.Contains("THU, DEC 10, 2026 / 16:00", entries);
        Assert.Contains("No project / 01 Site work / 7:30", entries);
        Assert.Contains("Lakeside Remodel / 01 Site work / 7:00 AM - 3:30 PM / 8:30", entries);
    }

    /// <summary>
    /// An entry added for today, its date left as it is, keeps the clock-out picked.
    /// </summary>
    [Fact]
    public void AnEntryAddedForTodayKeepsItsClockOut()
    {
        OpenTimeClock("employee");
        _session.Act("tap ic_plus.png", "tap Clock in", "answer 00:00", "tap Clock out", "answer 00:30", "tap Done");

        Assert.Contains("Clock out / 12:30 AM", _session.Until("Total hours / 0:30", "Clock out / 12:30 AM"));
    }

    /// <summary>
    /// An entry added with total hours only, on a day before the employee's other entries, is
    /// saved closed with those hours.
    /// </summary>
    [Fact]
    public void AnEntryOfTotalHoursOnlyIsSavedWithItsHours()
    {
        OpenTimeClock("employee");
        _session.Act("tap ic_plus.png", "tap Date", "answer 2026-12-09", "tap Total hours", "answer 04:15", "tap Done");

        Assert.Contains("Total hours / 4:15", _session.Until("Total hours / 4:15"));
    }

    /// <summary>
    /// An entry logged on a project's cost code counts as worked on its budgeted hours.
    /// </summary>
    [Fact]
    public void AnEntryOnACostCodeIsWorkedOnItsBudgetedHours()
    {
        OpenTimeClock("manager");
        _session.Act("tap ic_plus.png", "tap Project / No project");
        _session.Until("Lakeside Remodel");
        _session.Act("tap Lakeside Remodel", "tap Activity / 01 Site work");
        _session.Until("02 Framing");
        _session.Act("tap 02 Framing", "tap Date", "answer 2026-12-09", "tap Clock in", "answer 07:00", "tap Clock out", "answer 13:30", "tap Done");
        _session.Until("Total hours / 6:30");
        _session.Act("tap Projects");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Budgeted Hours");
        _session.Act("tap Budgeted Hours");
        _session.Until("02 Framing / 73.50");
        _session.Act("tap 02 Framing / 73.50");
        Assert.Contains("Remaining / 73.50", _session.Until("Worked hours / 6.50"));
    }

    /// <summary>
    /// An entry added over the whole of another, the others adjusted, takes its place.
    /// </summary>
    [Fact]
    public void AnEntryAddedOverAWholeEntryTakesItsPlace()
    {
        OpenTimeClock("manager");
        _session.Act("tap ic_plus.png", "tap Team member / Maria Manager");
        _session.Until("Erik Employee");
        _session.Act("tap Erik Employee", "tap Date", "answer 2026-12-11", "tap Clock in", "answer 06:00", "tap Clock out", "answer 13:00", "tap Done");
        _session.Until(PhoneSession.Translation("Yes"));
        _session.Act("answer " + PhoneSession.Translation("Yes"));
        _session.Until("Total hours / 7:00");
        _session.Act("back", "tap Entries");

        Assert.Contains("FRI, DEC 11, 2026 / 7:00", _session.Until("FRI, DEC 11, 2026"));
    }

    /// <summary>
    /// The entry's timer starts at 00:00; Switch, offered while clocked in, closes the entry and
    /// opens one with the activity chosen.
    /// </summary>
    [Fact]
    public void ASwitchToAnotherActivityChangesTheOpenEntryOnTheServer()
    {
        OpenTimeClock("employee");
        _session.Act("tap Clock in", "answer Ok");
        var shown = _session.Until("Clock out");
        Assert.Matches(@"Clocked in\s+00:00", shown);

        _session.Act("tap " + Button(shown, PhoneSession.Translation("Switch")), "tap Activity / 01 Site work", "tap 02 Framing");
        _session.Act("tap " + Button(_session.Until("02 Framing"), PhoneSession.Translation("Switch")), "answer Ok", "answer Ok");
        _session.Until("Clock out");

        Assert.Equal(11, ServerTimeClockData().CurrentEntry.CostCodeId);
    }

    /// <summary>
    /// A manager's Entries list the employee's open entry; its details show its clock-in and no
    /// hours, and their Clock out closes it on the server.
    /// </summary>
    [Fact]
    public void AManagerSeesAndClocksOutAnEmployeesOpenEntry()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        var service = _session.Phone.Services.GetRequiredService<ITimeClockService>();
        var entryId = _session.Read(service.ClockIn(new TimeClockEntry { UserId = 2, ProjectId = 101, CostCodeId = 11, ContractorTimeEntryTypeId = 1 })).ItemId;
        _session.Until("Time clock");
        _session.Act("tap Time clock", "tap Entries");
        _session.Until("Erik Employee - Lakeside Remodel / 02 Framing");

        _session.Act("tap Erik Employee - Lakeside Remodel / 02 Framing");
        var details = _session.Until("Clock in / ");
        Assert.Matches(@"Clock in / \d{1,2}:\d\d [AP]M", details);
        Assert.DoesNotContain("Total hours / ", details);

        _session.Act("tap " + Button(details, PhoneSession.Translation("ClockOut")));
        Assert.NotNull(JsonConvert.DeserializeObject<TimeClockEntry>(_session.Read(service.GetTimeClockEntryDetails(entryId))).EndTime);
    }

    /// <summary>
    /// An employee's entry a manager gives to another team member is saved as theirs, and its
    /// history says the team member changed.
    /// </summary>
    [Fact]
    public void AnEntryGivenToAnotherTeamMemberIsSavedAsTheirs()
    {
        OpenTimeClock("manager");
        _session.Act("tap Entries");
        _session.Until("Erik Employee - Main Street Office / 02 Framing");
        _session.Act("tap Erik Employee - Main Street Office / 02 Framing");
        _session.Until("Clock in / ");
        _session.Act("tap Edit", "tap Team member / Erik Employee");
        _session.Until("Maria Manager");
        _session.Act("tap Maria Manager", "type reasonForChangeEditor = Was hers", "tap Done");

        var details = _session.Until("Was hers", "Team member / Maria Manager", "Team member changed");
        Assert.Contains("Team member / Maria Manager", details);
        Assert.Contains("Team member changed", details);
    }

    /// <summary>
    /// A manager clocked in with a note who clocks out an employee's entry from its details keeps
    /// the note for her own entry, and the employee's entry does not take it.
    /// </summary>
    [Fact]
    public void AManagersNoteStaysHersWhenSheClocksOutAnEmployee()
    {
        OpenTimeClock("manager");
        _session.Act("tap Clock in", "answer Ok");
        _session.Until("Clock out");
        _session.Act("tap Team member notes / Add team member notes", "type notesEditor = Site walk", "tap Done");
        var service = _session.Phone.Services.GetRequiredService<ITimeClockService>();
        var entryId = _session.Read(service.ClockIn(new TimeClockEntry { UserId = 2, ProjectId = 101, CostCodeId = 11, ContractorTimeEntryTypeId = 1 })).ItemId;
        _session.Act("tap Entries");
        _session.Until("Erik Employee - Lakeside Remodel / 02 Framing");
        _session.Act("tap Erik Employee - Lakeside Remodel / 02 Framing");
        _session.Act("tap " + Button(_session.Until("Clock in / "), PhoneSession.Translation("ClockOut")));

        Assert.True(string.IsNullOrEmpty(JsonConvert.DeserializeObject<TimeClockEntry>(_session.Read(service.GetTimeClockEntryDetails(entryId))).Note));
        _session.Act("back", "tap Clock");
        Assert.Contains("Team member notes / Site walk", _session.Until("Team member notes / Site walk"));
    }

    /// <summary>
    /// An entry without a project opens for editing with No project, not the project last picked
    /// on the Clock tab.
    /// </summary>
    [Fact]
    public void AnEntryWithoutAProjectEditsWithNoProject()
    {
        OpenTimeClock("manager");
        _session.Act("tap Project / No Project", "tap Lakeside Remodel", "tap Clock in", "answer Ok");
        _session.Until("Clock out");
        _session.Act("tap Clock out", "answer Ok");
        _session.Read(_session.Phone.Services.GetRequiredService<ITimeClockService>().ClockIn(new TimeClockEntry { UserId = 2, CostCodeId = 11, ContractorTimeEntryTypeId = 1 }));
        _session.Act("tap Entries");
        _session.Until("Erik Employee - No project / 02 Framing");
        _session.Act("tap Erik Employee - No project / 02 Framing");
        _session.Until("Clock in / ");

        Assert.Contains("Project / No project", _session.Act("tap Edit"));
    }

    /// <summary>
    /// The team member a manager filters the Entries by is applied on coming back from the filter
    /// page; with none of their entries the list says so.
    /// </summary>
    [Fact]
    public void AManagersOwnEntriesFilterShowsTheEmptyListMessage()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Read(_session.Phone.Services.GetRequiredService<ITimeClockService>().ClockIn(new TimeClockEntry { UserId = 2, CostCodeId = 11, ContractorTimeEntryTypeId = 1 }));
        _session.Until("Time clock");
        _session.Act("tap Time clock", "tap Entries");
        var shown = _session.Until("Erik Employee - ");
        _session.Act("tap " + Button(shown, "Filter"), "tap " + PhoneSession.Translation("MyEntries"));

        shown = _session.Until(PhoneSession.Translation("NoResultsFound"));
        Assert.DoesNotContain("row", shown);
        Assert.Contains(PhoneSession.Translation("NoResultsFound"), shown);
    }

    /// <summary>
    /// A manager's search of the Entries by project, with an entry without a project listed,
    /// lists that project's entries.
    /// </summary>
    [Fact]
    public void AManagersSearchByProjectPassesOverAnEntryWithoutAProject()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Read(_session.Phone.Services.GetRequiredService<ITimeClockService>().ClockIn(new TimeClockEntry { UserId = 2, CostCodeId = 11, ContractorTimeEntryTypeId = 1 }));
        _session.Until("Time clock");
        _session.Act("tap Time clock", "tap Entries");
        _session.Until("Erik Employee - No project");

        var shown = _session.Act("type Search by project = Lakeside");
        Assert.Contains("Erik Employee - Lakeside Remodel", shown);
        Assert.DoesNotContain("Erik Employee - Main Street Office", shown);
    }

    /// <summary>
    /// An open entry clocked in with No Project (id -1, as the Clock tab sends it), on a phone that
    /// did not make it, shows No Project on the Clock tab.
    /// </summary>
    [Fact]
    public async Task AnOpenEntryWithoutAProjectShowsNoProject()
    {
        await StartClockedInWithoutAProjectAsync();
        Assert.Matches(@"Project / No Project[\s\S]*button \[\d+\] Clock out", _session.Until("Clock out", "Project / No Project"));
    }

    /// <summary>
    /// A manager's search of the Entries by project stays applied when the team member filter
    /// changes.
    /// </summary>
    [Fact]
    public void AManagersSearchByProjectStaysAppliedWhenTheFilterChanges()
    {
        OpenTimeClock("manager");
        _session.Act("tap Entries");
        var shown = _session.Until("Erik Employee - Main Street Office");
        _session.Act("type Search by project = lake", "tap " + Button(shown, "Filter"), "tap Maria Manager");
        shown = _session.Until(PhoneSession.Translation("NoResultsFound"));
        _session.Act("tap " + Button(shown, "Filter"), "tap Erik Employee");

        shown = _session.Until("Erik Employee - Lakeside Remodel");
        Assert.DoesNotContain("Erik Employee - Main Street Office", shown);
    }

    /// <summary>
    /// Add entry, opened while clocked in on the server, fills the activity and time type.
    /// </summary>
    [Fact]
    public async Task AnEntryAddedWhileClockedInHasTheDefaultActivityAndTimeType()
    {
        await StartClockedInWithoutAProjectAsync();
        _session.Until("Clock out");
        _session.Act("tap ic_plus.png");

        Assert.Contains("Time type / Regular", _session.Until("Activity / 01 Site work", "Time type / Regular"));
    }

    /// <summary>
    /// An entry of an employee five hours behind the manager keeps its local times when the
    /// manager saves it with only a reason; the edit page warns of the other time zone.
    /// </summary>
    [Fact]
    public async Task AnEntryOfAnEmployeeInAnotherTimeZoneKeepsItsTimesWhenSaved()
    {
        await StartWithTheEmployeeFiveHoursBehindAsync();
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Time clock");
        _session.Act("tap Time clock", "tap Entries");
        _session.Until("Erik Employee - Main Street Office / 02 Framing");
        _session.Act("tap Erik Employee - Main Street Office / 02 Framing");
        _session.Until("Clock in / ");
        _session.Act("tap Edit", "type reasonForChangeEditor = Checked", "tap Done");
        _session.Until("Clock in / ");

        var shown = _session.Act("tap Edit");
        Assert.Contains("Clock in / 7:00 AM", shown);
        Assert.Contains("Clock out / 12:00 PM", shown);
        Assert.Contains(PhoneSession.Translation("ErrorCodeClientTC-1716"), shown);
    }

    /// <summary>
    /// The changes to an entry of an employee five hours behind UTC, his and then the manager's,
    /// are in its history at his time, the manager's newer one first.
    /// </summary>
    [Fact]
    public async Task TheChangesToAnEntryOfAnEmployeeInAnotherTimeZoneAreInTheHistoryAtHisTime()
    {
        await StartWithTheEmployeeFiveHoursBehindAsync();
        CheckedByTheEmployeeAndOpenedByTheManager();
        var before = DateTime.UtcNow.AddHours(-5);
        _session.Act("tap Edit", "type reasonForChangeEditor = Rechecked", "tap Done");

        var shown = _session.Until("Rechecked");
        var after = DateTime.UtcNow.AddHours(-5);
        Assert.Matches($@"Maria Manager\s+Rechecked\s+[^\n]* at ({before:h:mm tt}|{after:h:mm tt})\s+Erik Employee\s+Checked", shown);
    }

    /// <summary>
    /// The changes to an entry given by a manager seven hours behind UTC to herself, after its
    /// employee nine hours ahead changed it, are in its history at her time, her newer one first.
    /// </summary>
    [Fact]
    public async Task TheChangesToAnEntryGivenToATeamMemberInAnotherTimeZoneAreInTheHistoryAtHerTime()
    {
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("time-clock", data => data.Replace("\"LastName\": \"Employee\", \"GMTOffset\": 0", "\"LastName\": \"Employee\", \"GMTOffset\": 9")
            .Replace("\"LastName\": \"Manager\", \"GMTOffset\": 0", "\"LastName\": \"Manager\", \"GMTOffset\": -7"));
        CheckedByTheEmployeeAndOpenedByTheManager();
        _session.Act("tap Edit", "tap Team member / Erik Employee");
        _session.Until("Maria Manager");
        var before = DateTime.UtcNow.AddHours(-7);
        _session.Act("tap Maria Manager", "type reasonForChangeEditor = Was hers", "tap Done");

        var shown = _session.Until("Was hers", "Team member / Maria Manager");
        var after = DateTime.UtcNow.AddHours(-7);
        Assert.Matches($@"Was hers\s+[^\n]* at ({before:h:mm tt}|{after:h:mm tt})\s+Erik Employee\s+Checked", shown);
    }

    /// <summary>
    /// An open entry without a note edited with only a reason names no note change.
    /// </summary>
    [Fact]
    public void AnOpenEntryEditedWithOnlyAReasonNamesNoNoteChange()
    {
        OpenTimeClock("employee");
        _session.Act("tap Clock in", "answer Ok");
        _session.Until("Clock out");
        _session.Act("tap Entries");
        _session.Until("CURRENT / Clocked in");
        _session.Act("tap CURRENT / Clocked in");
        _session.Until("Clock in / ");
        _session.Act("tap Edit", "type reasonForChangeEditor = Checked", "tap Done");

        Assert.DoesNotContain("Note changed", _session.Until("Checked"));
    }

    /// <summary>
    /// A clock-in made offline is not synced until the alarm sends it, which refreshes the Entries
    /// tab; clocked out online, it stays synced.
    /// </summary>
    [Fact]
    public void AnOfflineClockInIsSyncedOnceTheAlarmSendsIt()
    {
        OpenTimeClock("employee");
        _session.Act("network off", "tap Clock in", "answer Ok", "tap Entries");
        var entries = _session.Phone.Services.GetRequiredService<ITimeClockEntriesViewModel>();
        Assert.False(entries.EntriesDisplayList[0].First().IsSynced);

        _session.Act("network on", "alarm");
        Assert.Contains("Main Street Office", _session.Until("Main Street Office"));
        Assert.True(entries.EntriesDisplayList[0].First().IsSynced);

        _session.Act("tap Clock", "tap Clock out", "answer Ok", "tap Entries");
        _session.Until("Main Street Office");
        Assert.NotNull(entries.EntriesDisplayList[0].First().EndTime);
        Assert.True(entries.EntriesDisplayList[0].First().IsSynced);
    }

    /// <summary>
    /// An entry clocked in and out offline shows its time type in its details before it is sent.
    /// </summary>
    [Fact]
    public void AnOfflineEntryShowsItsTimeTypeInItsDetails()
    {
        OpenTimeClock("employee");
        _session.Act("network off", "tap Clock in", "answer Ok", "tap Clock out", "answer Ok", "tap Entries");
        var row = Regex.Match(_session.Until("ic_sync.png"), @"tap \[(\d+)\] .*\n\s*\(ic_sync\.png\)").Groups[1].Value;

        Assert.Contains("Time type / Regular", _session.Act("tap " + row));
    }

    /// <summary>
    /// A clock-in made offline is listed under today's header on the Entries tab.
    /// </summary>
    [Fact]
    public void AnOfflineClockInIsListedUnderToday()
    {
        OpenTimeClock("employee");
        _session.Act("network off", "tap Clock in", "answer Ok", "tap Entries");

        Assert.Contains(PhoneSession.Translation("Today").ToUpper() + " " + DateTime.Today.ToString("ddd, MMM dd, yyyy").ToUpper(), _session.Until("ic_sync.png"));
    }

    /// <summary>
    /// A clock-in and clock-out made offline by an employee five hours behind UTC are on the
    /// server with his local times once the alarm sends them.
    /// </summary>
    [Fact]
    public async Task AnOfflineEntryOfAnEmployeeInAnotherTimeZoneIsSavedWithHisLocalTimes()
    {
        await StartWithTheEmployeeFiveHoursBehindAsync();
        OpenTimeClock("employee");
        _session.Act("network off", "tap Clock in", "answer Ok", "tap Clock out", "answer Ok", "tap Entries", "network on", "alarm");
        _session.Until("Main Street Office");

        var entry = _session.Phone.Services.GetRequiredService<ITimeClockEntriesViewModel>().EntriesDisplayList[0].First();
        var saved = JsonConvert.DeserializeObject<TimeClockEntry>(_session.Read(
            _session.Phone.Services.GetRequiredService<ITimeClockService>().GetTimeClockEntryDetails(entry.TimeEntryId)));
        Assert.InRange(saved.StartTime.Value, DateTime.UtcNow.AddHours(-5).AddMinutes(-2), DateTime.UtcNow.AddHours(-5));
        Assert.InRange(saved.EndTime.Value, saved.StartTime.Value, DateTime.UtcNow.AddHours(-5));
    }

    /// <summary>
    /// A clock-out made offline and sent at the next start, after the Clock tab loaded there,
    /// shows on the Clock tab.
    /// </summary>
    [Fact]
    public async Task AnOfflineClockOutSentAtTheNextStartShowsOnTheClockTab()
    {
        await StartClockedInWithoutAProjectAsync();
        _session.Act("network off", "tap Clock out", "answer Ok");

        await _session.RestartAsync(_clockedInSeed);
        _session.Act("tap Time clock");
        Assert.Contains("button [12] Clock in", _session.Until("button [12] Clock in"));
    }

    /// <summary>
    /// An open entry switched from offline, its switch not sent on a pass that could not reach
    /// the server, is switched on the server by the next pass.
    /// </summary>
    [Fact]
    public async Task AnOfflineSwitchFromAnOpenEntryIsSentAfterAPassThatFailed()
    {
        await StartClockedInWithoutAProjectAsync();
        var shown = _session.Act("network off");
        _session.Act("tap " + Button(shown, PhoneSession.Translation("Switch")), "tap Activity / 01 Site work", "tap 02 Framing");
        _session.Act("tap " + Button(_session.Until("02 Framing"), PhoneSession.Translation("Switch")), "answer Ok", "answer Ok");
        _session.Until("Clock out");
        var repository = _session.Phone.Services.GetRequiredService<ITimeClockRepository>();

        await _session.Server.StopAsync();
        _session.Act("network on");
        _session.Read(repository.ProcessQueueMessages());
        await _session.RestartServerAsync(_clockedInSeed);
        _session.Read(repository.ProcessQueueMessages());

        Assert.Equal(11, ServerTimeClockData().CurrentEntry.CostCodeId);
    }

    /// <summary>
    /// The employee saves his Dec 11 entry with the reason Checked; the manager, signed in after
    /// him, opens it.
    /// </summary>
    private void CheckedByTheEmployeeAndOpenedByTheManager()
    {
        OpenTimeClock("employee");
        _session.Act("tap Entries");
        _session.Until("Main Street Office / 02 Framing");
        _session.Act("tap Main Street Office / 02 Framing");
        _session.Until("Clock in / ");
        _session.Act("tap Edit", "type reasonForChangeEditor = Checked", "tap Done");
        _session.Until("Checked");
        _session.Act("back", "back", "tap More", "tap Sign out", "type Email = manager@northwind.test", "type Password = manager1", "tap Sign In");
        _session.Until("Time clock");
        _session.Act("tap Time clock", "tap Entries");
        _session.Until("Erik Employee - Main Street Office / 02 Framing");
        _session.Act("tap Erik Employee - Main Street Office / 02 Framing");
        _session.Until("Clock in / ");
    }

    private async Task StartWithTheEmployeeFiveHoursBehindAsync()
    {
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("time-clock", data => data.Replace("\"LastName\": \"Employee\", \"GMTOffset\": 0", "\"LastName\": \"Employee\", \"GMTOffset\": -5"));
    }

    /// <summary>
    /// The employee's Clock tab, opened on a new start with an open entry without a project.
    /// </summary>
    private async Task StartClockedInWithoutAProjectAsync()
    {
        var start = DateTime.UtcNow.AddHours(-1).ToString("o");
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("time-clock", _clockedInSeed = data => data.Replace("\"TimeEntries\": [", "\"TimeEntries\": [{\"TimeEntryId\": 1003, \"UserId\": 2, " +
            $"\"ContractorId\": 1, \"ProjectId\": -1, \"CostCodeId\": 10, \"ContractorTimeEntryTypeId\": 1, \"StartTime\": \"{start}\", \"StartTimeUtc\": \"{start}\"}},"));
        OpenTimeClock("employee");
    }

    /// <summary>
    /// The number of the button with this text on the screen.
    /// </summary>
    private static string Button(string screen, string text) =>
        Regex.Match(screen, $@"button \[(\d+)\] {Regex.Escape(text)}$", RegexOptions.Multiline).Groups[1].Value;
}
