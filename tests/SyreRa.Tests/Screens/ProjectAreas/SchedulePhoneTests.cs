using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.Tests.Start;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Pages.MainTabs.Tasks;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// A project's schedule on the phone stand-in against the server stand-in: adding a task, what a
/// tapped task opens for each kind of user, and its details after a change.
/// </summary>
[Collection(nameof(StartTests))]
public class SchedulePhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("schedule");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    private string OpenSchedule(string email, string password, string row)
    {
        _session.SignIn(email, password);
        return OpenSchedule(row);
    }

    /// <summary>
    /// Opens the project's schedule from its menu row; the manager's row ("Schedule /") reads a
    /// count of late and coming tasks, which moves with the date.
    /// </summary>
    private string OpenSchedule(string row)
    {
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until(row);
        _session.Act("tap " + row);
        return _session.Until("Cabinets");
    }

    [Fact]
    public void ATaskIsAddedWithAnAssigneeAndAPredecessor()
    {
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        // The calendar's toolbar: the list icon, then the add icon (after the five tabs).
        _session.Act("tap 7");
        Assert.Contains(PhoneSession.Translation("NoAssignees"), _session.Until(PhoneSession.Translation("NoAssignees")));
        _session.Act("type taskNameEntry = Tile", "tap " + PhoneSession.Translation("Edit"));
        _session.Until("Paul Partner");
        _session.Act("tap Paul Partner", "tap " + PhoneSession.Translation("Done"));
        // A trade partner's confirmation image takes a tap: confirmed becomes unconfirmed.
        _session.Until("ic_confirmed.png");
        Assert.Contains("ic_unconfirmed.png", _session.Act("tap ic_confirmed.png"));
        _session.Act("tap " + PhoneSession.Translation("Done"));
        _session.Until("==== 5 Tile ====", "Add predecessor");
        _session.Act("tap Add predecessor");
        _session.Until("3 - Framing inspection");
        _session.Act("tap 3 - Framing inspection");

        // A new link starts as finish-to-start with no lag, both picked on the page.
        var link = Assert.IsType<NewEditScheduleTaskPredecessorPage>(_session.Phone.CurrentPage).Model;
        Assert.Equal(("Finish-Start", "+"), (link.SelectedPredecessorType?.Description, link.SelectedLagLeadType?.Description));
        _session.Act("tap " + PhoneSession.Translation("Done"));

        var screen = _session.Until("3 - Framing inspection / Mon, Dec 14, 2026");
        Assert.IsType<NewScheduleTaskDetailsPage>(_session.Phone.CurrentPage);
        Assert.Contains("PP / Paul Partner", screen);
        Assert.Contains("3 - Framing inspection / Mon, Dec 14, 2026", screen);

        var service = _session.Phone.Services.GetRequiredService<IScheduleService>();
        var tile = _session.Read(service.GetAllScheduleTaskItemsIncludingMileStones(101)).ScheduleTaskItemsList.Single(t => t.Name == "Tile");
        var saved = JsonConvert.DeserializeObject<ScheduleTaskDetailItem>(_session.Read(service.GetScheduleTaskDetails(tile.Id, 101)));
        Assert.False(Assert.Single(saved.TaskAssignmentList).IsConfirmed);
    }

    private void AddTile(params string[] assignees)
    {
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        _session.Act("tap 7");
        _session.Until(PhoneSession.Translation("NoAssignees"));
        _session.Act("type taskNameEntry = Tile", "tap " + PhoneSession.Translation("Edit"));
        _session.Until("Paul Partner");
        _session.Act([.. assignees.Select(a => "tap " + a), "tap " + PhoneSession.Translation("Done"), "tap " + PhoneSession.Translation("Done")]);
        _session.Until("==== 5 Tile ====");
    }

    private ScheduleTaskDetailItem Stored(string name)
    {
        var service = _session.Phone.Services.GetRequiredService<IScheduleService>();
        var task = _session.Read(service.GetAllScheduleTaskItemsIncludingMileStones(101)).ScheduleTaskItemsList.Single(t => t.Name == name);
        return JsonConvert.DeserializeObject<ScheduleTaskDetailItem>(_session.Read(service.GetScheduleTaskDetails(task.Id, 101)));
    }

    [Fact]
    public void OnASavedTasksEditOnlyThePartnerHasAConfirmationAndATapOnItSaves()
    {
        AddTile("Maria Manager", "Erik Employee", "Paul Partner");
        _session.Act("tap " + PhoneSession.Translation("Edit"));

        var edit = _session.Until(PhoneSession.Translation("EditScheduleTask"), "ic_confirmed.png");
        Assert.Single(Regex.Matches(edit, @"ic_(un)?confirmed\.png"));
        _session.Act("tap ic_confirmed.png", "tap " + PhoneSession.Translation("Done"));
        _session.Until("==== 5 Tile ====");
        Assert.False(Stored("Tile").TaskAssignmentList.Single(a => a.DisplayName == "Paul Partner").IsConfirmed);
    }

    [Fact]
    public void ASecondPredecessorKeepsTheFirstAndASavedOneCanBeDeleted()
    {
        AddTile();
        foreach (var task in new[] { "3 - Framing inspection", "1 - Demolition" })
        {
            _session.Act("tap Add predecessor");
            _session.Until(task);
            _session.Act("tap " + task, "tap " + PhoneSession.Translation("Done"));
        }
        Assert.Contains("3 - Framing inspection / Mon, Dec 14, 2026", _session.Until("1 - Demolition / Mon, Nov 30, 2026", "3 - Framing inspection / Mon, Dec 14, 2026"));

        _session.Act("tap 3 - Framing inspection / Mon, Dec 14, 2026", "tap Delete predecessor", "answer Delete");
        Assert.Equal([201], Stored("Tile").PredecessorList.Select(p => p.FromTaskOId));
    }

    /// A finish-to-start link with a lag moves the task after its predecessor's finish (Rough
    /// plumbing ends Fri Dec 11; two work days' lag starts Tile on Wed Dec 16, not Tue Dec 15).
    [Fact]
    public void APredecessorWithALagMovesTheTask()
    {
        AddTile();
        _session.Act("tap Add predecessor");
        _session.Until("2 - Rough plumbing");
        _session.Act("tap 2 - Rough plumbing", "type lagDaysEntry = 2", "tap " + PhoneSession.Translation("Done"));
        Assert.Contains("5 Tile / Wed, Dec 16, 2026 - Wed, Dec 16, 2026", _session.Until("Wed, Dec 16, 2026"));
    }

    /// A filter no task matches lists no task (Main Street Office has no completed task, and its
    /// Site survey stayed listed under All completed, above No results found).
    [Fact]
    public void AFilterNoTaskMatchesListsNoTask()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Main Street Office / 400 Main Street");
        _session.Act("tap Main Street Office / 400 Main Street");
        _session.Until("Schedule /");
        _session.Act("tap Schedule /");
        _session.Until("1 - Site survey");
        _session.Act("tap ic_list_unordered.png");
        _session.Until("1 Site survey");
        _session.Act("tap Filter");
        _session.Until("All completed");
        _session.Act("tap All completed");
        Assert.DoesNotContain("1 Site survey", _session.Until(PhoneSession.Translation("NoResultsFound")));
    }

    /// A task's edit page names the task it is below (Tile, added below Rough plumbing, was said
    /// to be below Framing inspection, the task after it).
    [Fact]
    public void ATasksEditNamesTheTaskItIsBelow()
    {
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        _session.Act("tap 7");
        _session.Until(PhoneSession.Translation("NoAssignees"));
        _session.Act("type taskNameEntry = Tile", "tap 4 Cabinets");
        _session.Until("2 Rough plumbing / Dec 07, 2026");
        _session.Act("tap 2 Rough plumbing / Dec 07, 2026 - Dec 11, 2026", "tap Done", "tap Done");
        _session.Until("==== 3 Tile ====");
        _session.Act("tap " + PhoneSession.Translation("Edit"));
        var edit = _session.Until(PhoneSession.Translation("MoveBelow"), "2 Rough plumbing");
        Assert.Contains("2 Rough plumbing", edit);
        Assert.DoesNotContain("Framing inspection", edit);
    }

    [Fact]
    public void APartnerMarksCompleteATaskTheManagerAssignedHim()
    {
        AddTile("Paul Partner");
        _session.Act("tap " + PhoneSession.Translation("Done"), "tap More", "tap Sign out", "type Email = partner@example.test", "type Password = partner1", "tap Sign In");
        OpenSchedule("Schedule");
        _session.Act("tap ic_list_unordered.png");
        _session.Until("5 Tile");
        _session.Act("tap 5 Tile");
        _session.Until("Mark complete");

        Assert.Contains("/ 100%", _session.Act("tap Mark complete"));
        Assert.Equal(100, Stored("Tile").PercentComplete);
    }

    [Fact]
    public void ATaskMarkedCompleteFromTheCalendarsDayListReadsCompleteThere()
    {
        OpenSchedule("partner@example.test", "partner1", "Schedule");
        _session.Act("tap 9 / 2 - Rough plumbing", "tap 9 / 2 - Rough plumbing");
        _session.Until("2 - Rough plumbing / 5 Days / 40%");
        _session.Act("tap 2 - Rough plumbing / 5 Days / 40%");
        _session.Until("Mark complete");
        _session.Act("tap Mark complete");
        _session.Until("/ 100%");
        _session.Act("tap Done");

        Assert.Contains("2 - Rough plumbing / 5 Days / 100%", _session.Until("2 - Rough plumbing / 5 Days / 100%"));
    }

    [Fact]
    public async Task ANewTaskGoesBelowTheLastPublishedTask()
    {
        // Framing inspection published last: the add page offers to add below it.
        await _session.RestartServerAsync(data => data.Replace("\"WorkDays\": 0, \"PercentComplete\": 0, \"PublishedDate\": \"2026-11-20",
            "\"WorkDays\": 0, \"PercentComplete\": 0, \"PublishedDate\": \"2026-11-21"));
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        _session.Act("tap 7");
        _session.Until(PhoneSession.Translation("AddBelow"), "3 Framing inspection");
        _session.Act("type taskNameEntry = Tile", "tap " + PhoneSession.Translation("Done"));

        Assert.Contains("==== 4 Tile ====", _session.Until("==== 4 Tile ===="));
    }

    [Fact]
    public void PickedStartAndFinishDatesSetTheWorkDays()
    {
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        // The add page's start date is its third target, the finish date its fifth.
        _session.Act("tap 7", "type taskNameEntry = Paint", "tap 9");
        _session.Act("tap " + Day(_session.Until("Selected:", "(disabled)"), 8), "tap Done", "tap 11");
        _session.Act("tap " + Day(_session.Until("Selected:", "(disabled)"), 9), "tap Done", "tap Done");

        Assert.Contains("5 Paint / Tue, Dec 08, 2026 - Wed, Dec 09, 2026 / 2 work days", _session.Until("==== 5 Paint ===="));
    }

    [Fact]
    public void WorkDaysTypedAndLeftMoveTheFinishDate()
    {
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        _session.Act("tap 7", "type taskNameEntry = Paint");
        // The finger enters the field, types and leaves it, as a tap elsewhere does on the phone
        // (the stand-in's typing does not move the focus).
        var workDays = (IView)_session.Phone.CurrentPage.GetVisualTreeDescendants().OfType<Entry>().Single(e => e.AutomationId == "workDaysEntry");
        workDays.IsFocused = true;
        _session.Act("type workDaysEntry = 3");
        workDays.IsFocused = false;
        _session.Until("button [11] Dec 17, 2026");
        _session.Act("tap Done");

        Assert.Contains("5 Paint / Tue, Dec 15, 2026 - Thu, Dec 17, 2026 / 3 work days", _session.Until("==== 5 Paint ===="));
    }

    /// Work days typed and saved with the toolbar's Done, the field never left, set the finish.
    [Fact]
    public void WorkDaysTypedAndSavedSetTheFinishDate()
    {
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        _session.Act("tap 7", "type taskNameEntry = Caulking", "tap 9");
        _session.Act("tap " + Day(_session.Until("Selected:", "(disabled)"), 28), "tap Done", "type workDaysEntry = 4", "tap Done");

        Assert.Contains("5 Caulking / Mon, Dec 28, 2026 - Thu, Dec 31, 2026 / 4 work days", _session.Until("==== 5 Caulking ===="));
    }

    /// Work days typed, then the same start day picked again, stay as typed (Erik typed 3 and
    /// picked Dec 15 again: the page read 1 work day to Dec 17, and saved so).
    [Fact]
    public void TypedWorkDaysStayWhenTheSameStartIsPickedAgain()
    {
        OpenSchedule("employee@northwind.test", "employee1", "Schedule /");
        _session.Act("tap ic_plus.png", "type taskNameEntry = Paint", "type workDaysEntry = 3", "done workDaysEntry", "tap 9");
        _session.Act("tap " + Day(_session.Until("Selected:", "(disabled)"), 15), "tap Done");

        var screen = _session.Until("button [11] Dec 17, 2026");
        Assert.Contains("workDaysEntry: 3", screen);
        Assert.Contains("button [11] Dec 17, 2026", screen);
    }

    /// The add page opened again after a sign-out knows the project's work days (Maria opened it
    /// and signed out; Erik's start-date calendar read every December day disabled).
    [Fact]
    public void TheAddPageAfterASignOutKeepsTheProjectsWorkDays()
    {
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        _session.Act("tap ic_plus.png");
        _session.Until(PhoneSession.Translation("NoAssignees"));
        _session.Act("back", "back", "back", "tap More", "tap Sign out", "type Email = employee@northwind.test", "type Password = employee1", "tap Sign In");
        OpenSchedule("Schedule /");
        _session.Act("tap ic_plus.png");
        _session.Until(PhoneSession.Translation("NoAssignees"));
        _session.Act("tap 9");

        Assert.NotEmpty(Day(_session.Until("Selected:", "(disabled)"), 15));
    }

    /// The add page opened again online after an offline visit knows the project's work days (3
    /// work days typed from Tue Dec 15 ran the finish date past the calendar's last day).
    [Fact]
    public void TheAddPageOpenedAgainOnlineAfterAnOfflineVisitKeepsTheProjectsWorkDays()
    {
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        _session.Act("network off", "tap ic_plus.png", "back", "network on", "tap ic_plus.png");
        _session.Until(PhoneSession.Translation("NoAssignees"));
        _session.Act("type workDaysEntry = 3", "done workDaysEntry");

        Assert.Contains("button [11] Dec 17, 2026", _session.Until("button [11] Dec 17, 2026"));
    }

    /// A new start, then the same finish picked again, is saved (Tile's start moved to Mon Dec 21,
    /// its finish picked again as Dec 21: the save saw no change and kept Dec 15).
    [Fact]
    public void ANewStartThenTheSameFinishPickedAgainIsSaved()
    {
        AddTile();
        _session.Act("tap " + PhoneSession.Translation("Edit"));
        _session.Until(PhoneSession.Translation("EditScheduleTask"));
        _session.Act("tap 4");
        _session.Act("tap " + Day(_session.Until("Selected:", "(disabled)"), 21), "tap Done", "tap 6");
        _session.Act("tap " + Day(_session.Until("Selected:", "(disabled)"), 21), "tap Done", "tap Done");
        _session.Until("==== 5 Tile ====");

        Assert.Equal(new DateTime(2026, 12, 21), Stored("Tile").StartDate.Date);
    }

    /// A new finish, then the same start picked again, is saved (Tile's finish moved to Wed Dec 16,
    /// its start picked again as Dec 15: the save saw no change and kept Dec 15).
    [Fact]
    public void ANewFinishThenTheSameStartPickedAgainIsSaved()
    {
        AddTile();
        _session.Act("tap " + PhoneSession.Translation("Edit"));
        _session.Until(PhoneSession.Translation("EditScheduleTask"));
        _session.Act("tap 6");
        _session.Act("tap " + Day(_session.Until("Selected:", "(disabled)"), 16), "tap Done", "tap 4");
        _session.Act("tap " + Day(_session.Until("Selected:", "(disabled)"), 15), "tap Done", "tap Done");
        _session.Until("==== 5 Tile ====");

        Assert.Equal(new DateTime(2026, 12, 16), Stored("Tile").FinishDate.Date);
    }

    /// A pull to refresh of the task list changes the list on the UI thread (it ran on a pool
    /// thread).
    [Fact]
    public void APullToRefreshChangesTheTaskListOnTheUIThread()
    {
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        _session.Act("tap ic_list_unordered.png");
        _session.Until("2 Rough plumbing");
        var model = (NewScheduleTasksPageViewModel)Assert.IsType<NewScheduleTasksPage>(_session.Phone.CurrentPage).Model;
        // A refresh within a second of the last load keeps the list.
        Thread.Sleep(1100);
        var threads = new List<int>();
        model.ScheduleTasksDisplayList.CollectionChanged += (_, _) => threads.Add(Environment.CurrentManagedThreadId);
        model.RefreshScheduleTasks.Execute(null);
        for (var waited = 0; model.IsRefreshing && waited < 50; waited++)
            _session.Phone.Pump();

        Assert.NotEmpty(threads);
        Assert.All(threads, thread => Assert.Equal(Environment.CurrentManagedThreadId, thread));
    }

    /// A pull to refresh of the task list stops its spinner (telling the details page to refresh
    /// failed on a key no details page has, and the spinner ran on).
    [Fact]
    public void APullToRefreshOfTheTaskListStopsItsSpinner()
    {
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        _session.Act("tap ic_list_unordered.png");
        _session.Until("2 Rough plumbing");
        var model = (NewScheduleTasksPageViewModel)Assert.IsType<NewScheduleTasksPage>(_session.Phone.CurrentPage).Model;
        model.RefreshScheduleTasks.Execute(null);
        _session.Phone.Pump();

        Assert.False(model.IsRefreshing);
    }

    private static string Day(string screen, int day) => Regex.Match(screen, $@"button \[(\d+)\] {day}$", RegexOptions.Multiline).Groups[1].Value;

    private string OpenPartnersTask()
    {
        OpenSchedule("partner@example.test", "partner1", "Schedule");
        // A partner's schedule opens on the calendar; its toolbar's list icon shows the list.
        _session.Act("tap ic_list_unordered.png");
        _session.Until("2 Rough plumbing");
        _session.Act("tap 2 Rough plumbing");
        return _session.Until("1 - Demolition");
    }

    [Fact]
    public void APartnerGetsTheTasksDetailsWithItsPredecessorsDates()
    {
        var screen = OpenPartnersTask();

        Assert.IsType<NewScheduleTaskDetailsPage>(_session.Phone.CurrentPage);
        Assert.Contains("1 - Demolition / Mon, Nov 30, 2026 - Fri, Dec 04, 2026 / 5 Days / 100%", screen);
    }

    [Fact]
    public void APartnersTappedPredecessorOpensNoEditPage()
    {
        OpenPartnersTask();
        _session.Act("tap 1 - Demolition / Mon, Nov 30, 2026 - Fri, Dec 04, 2026 / 5 Days / 100%");

        Assert.IsType<NewScheduleTaskDetailsPage>(_session.Phone.CurrentPage);
        Assert.DoesNotContain(PhoneSession.Translation("Delete_Predecessor"), _session.Screen.Render());
    }

    [Fact]
    public void ACommentPostedOnTheTaskShowsOnItsDetails()
    {
        OpenPartnersTask();
        var comments = PhoneSession.Translation("ViewAddCommentsLabelText");
        _session.Act($"tap {comments} (0)", "type Message = Pipes are in.", "tap Send", "back");

        var screen = _session.Until($"{comments} (1)");
        Assert.Contains($"{comments} (1)", screen);
        Assert.Contains("Pipes are in.", screen);
    }

    [Fact]
    public void TheCalendarListsADaysTasksAndOpensOne()
    {
        // A partner's schedule opens on the month view; a second tap on a day lists its tasks.
        var screen = OpenSchedule("partner@example.test", "partner1", "Schedule");
        Assert.Contains("December 2026", screen);
        _session.Act("tap 9 / 2 - Rough plumbing", "tap 9 / 2 - Rough plumbing");
        _session.Until("2 - Rough plumbing / 5 Days / 40%");
        _session.Act("tap 2 - Rough plumbing / 5 Days / 40%");

        Assert.Contains("==== 2 Rough plumbing ====", _session.Until("==== 2 Rough plumbing ===="));
        Assert.IsType<NewScheduleTaskDetailsPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public async Task TheTasksDetailsShowAnAssigneesConfirmation()
    {
        // Rough plumbing assigned to Paul Partner, who confirmed it.
        await _session.RestartServerAsync(data => data.Replace("\"TaskAssignmentList\": [], \"PredecessorList\": [ { \"PredecessorId\": 1,",
            "\"TaskAssignmentList\": [ { \"AssigneeOId\": 4, \"AssigneeUserId\": 4, \"AssigneeType\": \"Partner\", \"DisplayName\": \"Paul Partner\", \"AvatarText\": \"PP\", " +
            "\"IsConfirmed\": true } ], \"PredecessorList\": [ { \"PredecessorId\": 1,"));
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Tasks", "tap Filter", "tap Paul Partner", "tap Done");
        _session.Until("Rough plumbing / Lakeside Remodel / Mon, Dec 07, 2026 To Fri, Dec 11, 2026 / 40%");
        _session.Act("tap Rough plumbing / Lakeside Remodel / Mon, Dec 07, 2026 To Fri, Dec 11, 2026 / 40%");

        var screen = _session.Until("PP / Paul Partner", "(ic_confirmed.png)");
        Assert.IsType<NewScheduleTaskDetailsPage>(_session.Phone.CurrentPage);
        Assert.Contains("(ic_confirmed.png)", screen);
    }

    /// <summary>
    /// A task saved on its web page is listed as saved once the page closes (the server renames
    /// it while the page is open; the page then sends its message, as it does after a save).
    /// </summary>
    [Fact]
    public void ATaskChangedOnItsWebPageIsListedChangedWhenThePageCloses()
    {
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        _session.Act("tap ic_list_unordered.png");
        _session.Until("2 Rough plumbing");
        _session.Act("tap 2 Rough plumbing");
        Task.Run(() => _session.RestartServerAsync(data => data.Replace("\"TaskName\": \"Rough plumbing\"", "\"TaskName\": \"Rough-in plumbing\""))).Wait();

        _session.Phone.CurrentPage.GetVisualTreeDescendants().OfType<SyreRa.Components.Web.HybridWebView>().Single().CustomCommand.Execute("{\"Event\":\"close\"}");
        Assert.Contains("2 Rough-in plumbing", _session.Until("2 Rough-in plumbing"));
    }

    [Fact]
    public void TheContractorGetsTheTasksWebDetails()
    {
        // The contractor's schedule opens on the calendar; its toolbar's list icon shows the list.
        OpenSchedule("manager@northwind.test", "manager1", "Schedule /");
        _session.Act("tap ic_list_unordered.png");
        _session.Until("2 Rough plumbing");
        _session.Act("tap 2 Rough plumbing");

        Assert.IsType<TaskDetailsPage>(_session.Phone.CurrentPage);
        Assert.Contains("SchDetail.aspx%3Fid%3D202", _session.Screen.Render());
    }
}
