using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Interfaces.Repositories.Schedule;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Tests.Start;
using SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Pages.MainTabs.Tasks;

namespace SyreRa.Tests.Screens.Tasks;

/// <summary>
/// The Tasks tab's items opened on the phone stand-in against the server stand-in, signed in as
/// the contractor's manager with every assignee's items listed.
/// </summary>
[Collection(nameof(StartTests))]
public class TasksPhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("tasks");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    private string SignInToEveryonesTasks(string tap)
    {
        _session.SignIn("manager@northwind.test", "manager1");
        return _session.Act("tap Tasks", "tap Filter", "tap All or None", "back", tap);
    }

    /// <summary>
    /// The hardware order is due three days from today, so it is in the next 7 days and not overdue
    /// whatever the day; the permit and the plumbing are overdue.
    /// </summary>
    [Fact]
    public async Task TheDueDateFilterChecksTheDefaultAndListsByFinish()
    {
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("tasks", data => data.Replace("\"FinishDate\": \"2026-12-16T00:00:00\", \"PercentComplete\": 0 } }",
            $"\"FinishDate\": \"{DateTime.Today.AddDays(3):yyyy-MM-dd}T00:00:00\", \"PercentComplete\": 0 }} }}"));
        _session.SignIn("manager@northwind.test", "manager1");
        Assert.Matches(@"Overdue & Next 90 Days\s+\(ic_check.png\)", _session.Act("tap Tasks", "tap Filter"));

        _session.Act("tap All or None", "tap Overdue", "back");
        var overdue = _session.Until("Confirm permit", "Rough plumbing");
        Assert.Contains("Rough plumbing", overdue);
        Assert.DoesNotMatch(@"row \[\d+\] Order cabinet hardware", overdue);
        _session.Act("tap Filter", "tap Next 7 Days", "back");
        var week = _session.Until("Order cabinet hardware");
        Assert.Contains("Order cabinet hardware", week);
        Assert.DoesNotMatch(@"row \[\d+\] Confirm permit", week);
    }

    [Fact]
    public void AToDoOpensItsPage()
    {
        var screen = SignInToEveryonesTasks("tap Order cabinet hardware / Lakeside Remodel / Wed, Dec 16, 2026");

        Assert.IsType<TaskDetailsPage>(_session.Phone.CurrentPage);
        Assert.Contains("mobile%2Fcontractor%2Faddtodo.aspx%3Fid%3D1301%26projectOID%3D101", screen);
    }

    /// <summary>
    /// A contact activity on the Tasks tab (Clara Client's kick-off meeting, assigned to the
    /// manager) opens the contact activity's page.
    /// </summary>
    [Fact]
    public async Task AContactActivityOpensItsPage()
    {
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("tasks", data => data.Replace("\"WorkItems\": [", """
            "WorkItems": [ { "AssigneeId": 1, "AssigneeUserType": "Contractor", "Item": { "ItemId": 1211, "ItemName": "Kick-off meeting", "ProjectId": 1201, "ProjectName": "Clara Client", "TaskItemType": "CalendarEvent", "StartDate": "2026-12-02T00:00:00", "FinishDate": "2026-12-02T00:00:00" } },
            """));
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Act("tap Tasks");
        _session.Until("Kick-off meeting");

        Assert.Contains("contractor%2Fcontactactivity.aspx%3Fcontactid%3D1201%26activityid%3D1211", _session.Act("tap Kick-off meeting"));
        Assert.IsType<TaskDetailsPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// A to-do saved on its web page is listed as saved once the page closes (the server renames
    /// it while the page is open; the page then sends its message, as it does after a save).
    /// </summary>
    [Fact]
    public void AToDoChangedOnItsPageIsListedChangedWhenThePageCloses()
    {
        SignInToEveryonesTasks("tap Order cabinet hardware / Lakeside Remodel");
        Task.Run(() => _session.RestartServerAsync(data => data.Replace("\"Order cabinet hardware\"", "\"Order cabinet knobs\""))).Wait();

        _session.Phone.CurrentPage.GetVisualTreeDescendants().OfType<SyreRa.Components.Web.HybridWebView>().Single().CustomCommand.Execute("{\"Event\":\"close\"}");
        Assert.Matches(@"row \[\d+\] Order cabinet knobs", _session.Until("Order cabinet knobs"));
    }

    [Fact]
    public void AScheduleTaskMarkedCompleteLeavesTheOpenListAndItsStoredDetailsAreComplete()
    {
        SignInToEveryonesTasks("tap Rough plumbing / Lakeside Remodel / Mon, Dec 07, 2026 To Fri, Dec 11, 2026 / 40%");
        Assert.Contains("/ 100%", _session.Act("tap Mark complete"));

        Assert.DoesNotContain("Rough plumbing", _session.Act("tap Done"));
        // What the details show first when they open again.
        var stored = _session.Read(_session.Phone.Services.GetRequiredService<IScheduleRepository>().GetScheduleTaskDetails(202, 101, shouldFetchFromService: false));
        Assert.Equal(100, stored.PercentComplete);
    }

    [Fact]
    public void AnEditOfAStoredScheduleTaskWithoutNotesIsSaved()
    {
        SignInToEveryonesTasks("tap Rough plumbing / Lakeside Remodel / Mon, Dec 07, 2026 To Fri, Dec 11, 2026 / 40%");
        _session.Until(PhoneSession.Translation("Edit"));
        _session.Act("tap " + PhoneSession.Translation("Edit"), "type workDaysEntry = 6", "done workDaysEntry", "tap " + PhoneSession.Translation("Done"));
        _session.Until("Mon, Dec 14, 2026 / 6 work days");

        var saved = _session.Read(_session.Phone.Services.GetRequiredService<IScheduleService>().GetAllScheduleTaskItemsIncludingMileStones(101)).ScheduleTaskItemsList.Single(t => t.Name == "Rough plumbing");
        Assert.Equal((6, new DateTime(2026, 12, 14)), (saved.WorkDays, saved.FinishDate));
    }

    [Fact]
    public async Task AScheduleTaskAssignedInTheAppIsListedForItsAssigneeOnceAndOpens()
    {
        // Rough plumbing names its partner in its assignments as well as in its seeded work item.
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("tasks", data => data.Replace("\"TaskAssignmentList\": [], \"PredecessorList\": [ {", "\"TaskAssignmentList\": [ { \"AssigneeUserId\": 4 } ], \"PredecessorList\": [ {"));
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until("Schedule /");
        _session.Act("tap Schedule /");
        _session.Until("Cabinets");
        _session.Act("tap 7");
        _session.Until(PhoneSession.Translation("NoAssignees"));
        _session.Act("type taskNameEntry = Tile", "tap " + PhoneSession.Translation("Edit"));
        _session.Until("Paul Partner");
        _session.Act("tap Paul Partner", "tap " + PhoneSession.Translation("Done"), "tap " + PhoneSession.Translation("Done"));
        _session.Until("==== 5 Tile ====");

        _session.Act("tap " + PhoneSession.Translation("Done"), "tap Tasks", "tap Filter", "tap Paul Partner", "back");
        var listed = _session.Until("Tile / Lakeside Remodel", "Rough plumbing");
        Assert.Single(Regex.Matches(listed, @"row \[\d+\] Rough plumbing"));
        Assert.Contains("==== 5 Tile ====", _session.Act("tap Tile / Lakeside Remodel"));
        Assert.IsType<NewScheduleTaskDetailsPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public void TheNextUsersTasksAreAssignedToHimAsMe()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Act("tap Tasks", "tap Filter", "tap Erik Employee", "back");
        _session.Until("Assigned to Erik Employee");
        _session.Act("tap More", "tap Sign out", "type Email = employee@northwind.test", "type Password = employee1", "tap Sign In");
        _session.Until("Lakeside Remodel / 12 Lake Road");

        _session.Act("tap Tasks");
        Assert.Contains("Assigned to Me", _session.Until("Order cabinet hardware"));
    }

    /// Dependent tasks are placed by their links in work days (Tile backer's work days 4 -> 6, its
    /// finish Thu Dec 24, moved Mosaic inlay, linked with a day's lag, by two calendar days onto
    /// Sat Dec 26 - Wed Dec 30; the day after Fri Dec 25, the holiday, it starts Tue Dec 29).
    [Fact]
    public async Task UpdatedDependentTasksStartAfterTheirLinkInWorkDays()
    {
        await _session.DisposeAsync();
        _session = await PhoneSession.StartAsync("tasks", data => data.Replace("{ \"TaskId\": 204,", """
            { "TaskId": 206, "SequenceNumber": 5, "TaskName": "Tile backer", "PublicNote": "", "PrivateNote": "", "StartDate": "2026-12-17T00:00:00", "FinishDate": "2026-12-22T00:00:00", "WorkDays": 4, "TaskAssignmentList": [ { "AssigneeUserId": 1 } ], "PredecessorList": [], "FileAttachmentList": [] },
            { "TaskId": 207, "SequenceNumber": 6, "TaskName": "Mosaic inlay", "StartDate": "2026-12-24T00:00:00", "FinishDate": "2026-12-28T00:00:00", "WorkDays": 2, "PredecessorList": [ { "PredecessorType": "FinishToStart", "Lag": 1, "FromTaskOId": 206 } ] },
            { "TaskId": 204,
            """));
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Act("tap Tasks");
        _session.Until("Tile backer");
        _session.Act("tap Tile backer");
        _session.Until(PhoneSession.Translation("Edit"));
        _session.Act("tap " + PhoneSession.Translation("Edit"), "type workDaysEntry = 6", "done workDaysEntry", "tap " + PhoneSession.Translation("Done"));
        _session.Until("Thu, Dec 24, 2026 / 6 work days");

        var mosaic = _session.Read(_session.Phone.Services.GetRequiredService<IScheduleService>().GetAllScheduleTaskItemsIncludingMileStones(101)).ScheduleTaskItemsList.Single(t => t.Name == "Mosaic inlay");
        Assert.Equal((new DateTime(2026, 12, 29), new DateTime(2026, 12, 30)), (mosaic.StartDate, mosaic.FinishDate));
    }
}
