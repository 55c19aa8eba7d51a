/*
 * Drives the schedule-task add/edit page model and the predecessor page model directly, with a
 * ScheduleService on a signed-in ServerSession's HTTP client, and reads every result back through
 * that service. Each test gets its own session from InitializeAsync and disposes it afterwards.
 * SaveAsync loads a page model, sets the name, lets the caller push screen results into it, runs
 * the save command, then polls the recorded navigation calls until the page would close. It then
 * finds the saved task by name in the project's full list and fetches its details. Every polling
 * loop gives up after ten seconds, so a stuck command ends in a failed assertion.
 */
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Entities.Responses.Projects.Schedule;
using SyreRa.Core.Entities.Shared.TaskAssignments;
using SyreRa.Core.Initializers;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.DisplayModels.Projects.ScheduleTasks;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule.NewScheduleTasks;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// A schedule task added, given an assignee, moved, renamed and given a predecessor through the
/// add/edit and predecessor screens, with the app's schedule service against the server stand-in.
/// </summary>
[Collection("CoreInitializer.Container")]
public class ScheduleTaskTests : IAsyncLifetime
{
    private ServerSession _session;
    private ScheduleService _service;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        // Reset to an empty provider before sign-in so no registrations from another test carry
        // over; the collection attribute keeps classes that set this static from running in
        // parallel.
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
        _service = new ScheduleService(_session.Http);
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task ATaskIsAddedEditedAssignedMovedAndGivenAPredecessor()
    {
        // The same day is used for start and finish with WorkDays 1, so the new task spans a
        // single day.
        var day = new DateTime(2026, 12, 21);
        // TaskId -1 with IsFromAddNewTask gives a new task; the move sent below decides where it
        // lands, not the closest task at sequence 4.
        var added = await SaveAsync(new AddEditScheduleTaskDataTransfer
        {
            ScheduleTaskToEdit = new ScheduleTaskDetailItem { TaskId = -1, StartDate = day, FinishDate = day, WorkDays = 1,
                TaskAssignmentList = [], PublicNote = "", PrivateNote = "", CanUpdateSchedulePermission = true },
            ProjectId = 101, IsFromAddNewTask = true, NeedRefresh = true,
            ClosestScheduleTask = new PublishedScheduleTaskBasicInfo { PublishedTaskId = 204, SequenceNumber = 4, Name = "Cabinets" }
        }, "Tile", model =>
        {
            // ReceiveData hands the page what the assignee and move screens would return; the
            // selected user with AssigneeId 2 becomes the task's only assignment, checked through
            // AssigneeOId below.
            model.ReceiveData<IEditScheduleTaskAssigneesPageViewModel>(new List<SelectableUserDisplayModel>
                { new() { AssigneeId = 2, TypeId = 2, Description = "Sam Field", IsSelected = true } });
            model.ReceiveData<IMoveScheduleTaskSequencePageViewModel>(new ScheduleTaskDetailListItemDisplayModel { ItemId = 201, PrimaryText = "1 Demolition" });
        });
        // Moving to item 201, "1 Demolition", leaves the new task at sequence 2.
        Assert.Equal((2, "Tile"), (added.SequenceNumber, added.TaskName));
        Assert.Equal([2], added.TaskAssignmentList.Select(a => a.AssigneeOId));

        // The saved task itself is passed back in, so its TaskId is kept; moving it to item 203,
        // "4 Framing inspection", ends at sequence 4, as asserted.
        var edited = await SaveAsync(new AddEditScheduleTaskDataTransfer
        {
            ScheduleTaskToEdit = added, ProjectId = 101, NeedRefresh = true,
            ClosestScheduleTask = new PublishedScheduleTaskBasicInfo { PublishedTaskId = 202, SequenceNumber = 3, Name = "Rough plumbing" }
        }, "Tile and grout", model => model.ReceiveData<IMoveScheduleTaskSequencePageViewModel>(
            new ScheduleTaskDetailListItemDisplayModel { ItemId = 203, PrimaryText = "4 Framing inspection" }));
        Assert.Equal((added.TaskId, "Tile and grout", 4), (edited.TaskId, edited.TaskName, edited.SequenceNumber));

        // Built like the add/edit page model; PredecessorId -1 gives a new link from task 203 to
        // the edited task.
        var predecessors = new NewEditScheduleTaskPredecessorPageViewModel(Fake<IValidationHelper>.Create().Object, _service, _session.Analytics,
            Fake<IMessageDialogService>.Create().Object, _session.UserData, Fake<INavigationHelper>.Create().Object)
        {
            TransferredData = new EditScheduleTaskPredecessorDataTransfer
            {
                ScheduleTaskToEdit = edited, ProjectId = 101,
                PredecessorToAddEdit = new ScheduleTaskPredecessor { PredecessorId = -1, FromTaskOId = 203, FromTaskName = "Framing inspection",
                    FromSequenceNumber = 4, ToTaskOId = edited.TaskId, FromTaskStartDate = new DateTime(2026, 12, 14), FromTaskFinishDate = new DateTime(2026, 12, 14) }
            }
        };
        // Load and UpdatePredecessor run back to back, and the outcome is read from the server
        // rather than from the page model.
        predecessors.Load.Execute(null);
        predecessors.UpdatePredecessor.Execute(null);
        // Polls the task's details every 50 ms for up to ten seconds until a predecessor is
        // stored; "is not > 0" also keeps polling while the list is null.
        for (var waited = 0; (await DetailAsync(edited.TaskId)).PredecessorList?.Count is not > 0 && waited < 10000; waited += 50)
            await Task.Delay(50);

        Assert.Equal([203], (await DetailAsync(edited.TaskId)).PredecessorList.Select(p => p.FromTaskOId));
    }

    [Fact]
    public async Task TheSevenDayFilterListsOpenTasksStartingWithinAWeek()
    {
        // The expected names and their order are those the server returns for project 101 under
        // EverythingStartingToday.
        var tasks = await new TasksService(_session.Http).GetScheduleTaskItemsList(101, TaskItemDueDateFilterType.EverythingStartingToday);

        Assert.Equal(["Rough plumbing", "Framing inspection", "Cabinets"], tasks.ScheduleTaskItemsList.Select(t => t.Name));
    }

    /// <summary>
    /// Returns the task as the server stores it, not as the page model holds it; tasks are looked
    /// up by name, so a name must be unique in project 101 or Single throws.
    /// </summary>
    private async Task<ScheduleTaskDetailItem> SaveAsync(AddEditScheduleTaskDataTransfer transfer, string name, Action<AddEditScheduleTaskPageViewModel> edit)
    {
        var navigation = Fake<INavigationHelper>.Create();
        var model = new AddEditScheduleTaskPageViewModel(Fake<IValidationHelper>.Create().Object, _service, _session.Analytics,
            Fake<IMessageDialogService>.Create().Object, _session.UserData, navigation.Object) { TransferredData = transfer };
        // The page is fully loaded before the name and received data are set, so the edits are
        // made on a loaded page.
        model.Load.Execute(null);
        for (var waited = 0; !model.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);

        model.TaskName = name;
        edit(model);
        model.SaveScheduleTask.Execute(null);
        // The save counts as done once the page asks navigation either to pop or to replace itself
        // with a modal; the loop accepts either call.
        for (var waited = 0; navigation.Calls.All(c => c.Name is not (nameof(INavigationHelper.PopAsync) or nameof(INavigationHelper.NavigateModalAndRemovePreviousAsync))) && waited < 10000; waited += 20)
            await Task.Delay(20);

        // Milestones are included so the lookup by name sees every task of project 101.
        var tasks = (await _service.GetAllScheduleTaskItemsIncludingMileStones(101)).ScheduleTaskItemsList;
        return await DetailAsync(tasks.Single(t => t.Name == name).Id);
    }

    /// <summary>
    /// The details come back as a JSON string, deserialized here into the detail item.
    /// </summary>
    private async Task<ScheduleTaskDetailItem> DetailAsync(int taskId) =>
        JsonConvert.DeserializeObject<ScheduleTaskDetailItem>(await _service.GetScheduleTaskDetails(taskId, 101));
}
