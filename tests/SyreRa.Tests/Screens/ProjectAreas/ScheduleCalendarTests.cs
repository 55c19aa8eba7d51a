/*
 * Runs the schedule calendar view model with the real TasksRepository, built on TasksService over
 * the session's HTTP client and on DataStorageServices, while permissions, schedule services,
 * dialogs and navigation are fakes. InitializeAsync makes main-thread dispatch run inline on the
 * test thread and installs an Application with the two colour resources the calendar reads. The
 * test loads the calendar, checks that a task spans its days, then feeds a tap on a day within
 * that span and checks the agenda list for that day. The static container and Application.Current
 * are replaced, which is why the class runs in the serializing collection.
 */
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Data;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Repositories.Permissions;
using SyreRa.Core.Entities.Interfaces.Repositories.Schedule;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.Authorization;
using SyreRa.Core.Entities.Responses.Projects;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories.Schedule;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule;
using Syncfusion.Maui.Scheduler;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// The schedule calendar with the app's own tasks repository against the server stand-in.
/// </summary>
[Collection("CoreInitializer.Container")]
public class ScheduleCalendarTests : IAsyncLifetime
{
    private ServerSession _session;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        // The test thread stands for the main thread, as the phone's dispatcher would.
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic)
            .Invoke(null, [(Func<bool>)(() => true), (Action<Action>)(action => action())]);
        // The colours the calendar paints done and open tasks with, from the app's resources.
        Application.Current = new Application { Resources = { ["SwitchBorderColor"] = Colors.Green, ["Gray500"] = Colors.Gray } };
        // Sign-in comes after the main-thread and resource setup, so everything is in place before
        // any view model exists.
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task TheCalendarShowsTheTasksOnTheirDaysAndATapListsThatDay()
    {
        // The faked local database proxy answers true to InitializeDatabase, and storage is
        // initialized for user 1 before the repository uses it.
        var storage = new DataStorageServices(_session.Persisted, Fake<IAppStatusHelper>.Create().Object, _session.Analytics,
            Fake<ILocalDBProxy>.Create().Returns(nameof(ILocalDBProxy.InitializeDatabase), true).Object);
        storage.InitializeLocalDataStoreForUser("key", 1);
        var project = Fake<ICurrentProjectHelper>.Create().Returns("get_" + nameof(ICurrentProjectHelper.ProjectId), 101);
        // The permissions fake returns a default ProjectClientPermissions, so no client-specific
        // permission data is loaded.
        var permissions = Fake<IProjectClientPermissionsRepository>.Create()
            .Returns(nameof(IProjectClientPermissionsRepository.GetClientPermissionForProjectAsync), Task.FromResult(new ProjectClientPermissions()));
        var model = new ScheduleCalendarPageViewModel(_session.Persisted, permissions.Object, Fake<IScheduleRepository>.Create().Object,
            project.Object, new TasksRepository(new TasksService(_session.Http), storage), _session.Analytics,
            Fake<IMessageDialogService>.Create().Object, _session.UserData, Fake<INavigationHelper>.Create().Object, Fake<IScheduleService>.Create().Object)
        {
            TransferredData = new ProjectBasicInfo { ProjectId = 101 }
        };

        model.Load.Execute(null);
        // The wait polls the task list rather than LoadCompleted, so it ends as soon as tasks are
        // on the calendar, with the same 10000 ms cap.
        for (var waited = 0; !model.ScheduleTaskItemsList.Any() && waited < 10000; waited += 20)
            await Task.Delay(20);

        var rough = model.ScheduleTaskItemsList.Single(i => i.EventName == "2 - Rough plumbing");
        // Only the date parts are compared, so times of day on the task's start and end do not
        // matter.
        Assert.Equal((new DateTime(2026, 12, 7), new DateTime(2026, 12, 11)), (rough.From.Date, rough.To.Date));

        var tap = new SchedulerTappedEventArgs();
        // Date is set by reflection on the base SchedulerInteractionEventArgs property, to a day
        // that falls inside the task's span.
        typeof(SchedulerInteractionEventArgs).GetProperty(nameof(tap.Date)).SetValue(tap, new DateTime(2026, 12, 9));
        // The tapped day chooses which tasks go into SelectedDateScheduleTaskItemsList.
        model.ShouldShowAgendaView.Execute(tap);

        // Only the task whose span covers the tapped day is listed.
        Assert.Equal(["2 - Rough plumbing"], model.SelectedDateScheduleTaskItemsList.Select(i => i.EventName));
    }
}
