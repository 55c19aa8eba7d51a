/*
 * Checks the tasks list and its filter page together, with the real TasksService on a
 * ServerSession signed in as the manager. Both view models share one persisted-data Fake backed by
 * a dictionary, so a filter saved by the filter page is read by the list on its next load.
 * Navigation is a call-recording Fake, and the test takes the data handed to NavigateAsync and
 * gives it to the filter model itself. ListAfterLoad reloads the list and returns its first labels
 * sorted, so assertions don't depend on list order.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Initializers;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Mapping;
using SyreRa.UI.Entities.PageModels.MainTabs.Tasks;

namespace SyreRa.Tests.Screens.Tasks;

/// <summary>
/// The tasks list and its filter with the app's own tasks service against the server stand-in.
/// </summary>
[Collection("CoreInitializer.Container")]
public class TasksTests : IAsyncLifetime
{
    private ServerSession _session;
    /// <summary>
    /// A recording Fake: its calls are inspected by name and arguments, and no page is ever opened.
    /// </summary>
    private readonly Fake<INavigationHelper> _navigation = Fake<INavigationHelper>.Create();

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task TheListShowsTheServersWorkItemsAndTheAssigneeFilterNarrowsIt()
    {
        // The filters persist between the two screens as the app's persisted data does.
        var stored = new Dictionary<string, object>();
        // GetObject returns the stored value or the caller's default, PersistObject always reports
        // success, and RemoveValue reports whether the key existed.
        var persisted = Fake<IPersistedDataWrapper>.Create()
            .On(nameof(IPersistedDataWrapper.GetObject), args => stored.GetValueOrDefault((string)args[0], args[1]))
            .On(nameof(IPersistedDataWrapper.PersistObject), args => { stored[(string)args[0]] = args[1]; return true; })
            .On(nameof(IPersistedDataWrapper.RemoveValue), args => stored.Remove((string)args[0])).Object;
        var service = new TasksService(_session.Http);
        var dialogs = Fake<IMessageDialogService>.Create().Object;
        var automap = new Automap();
        // The mapper is set up before the filter model receives it.
        automap.Initialize(new MapperConfigurationExpression());
        var tasks = new TasksPageViewModel(service, persisted, _session.Analytics, dialogs, _session.UserData, _navigation.Object);
        var filter = new TasksFilterPageViewModel(service, persisted, _session.Analytics, dialogs, _session.UserData, _navigation.Object, automap.Mapper);

        async Task<string[]> ListAfterLoad()
        {
            // A load counts as finished once the header text differs from before; if it never
            // changes the wait runs the full ten seconds.
            var header = tasks.ListHeaderLabelText;
            tasks.Load.Execute(true);
            for (var waited = 0; tasks.ListHeaderLabelText == header && waited < 10000; waited += 20)
                await Task.Delay(20);
            return [.. tasks.TasksDisplayList.Select(t => t.FirstLabelText).Order()];
        }

        // By default the list shows the signed-in user's own work items.
        Assert.Equal(["Confirm permit"], await ListAfterLoad());

        tasks.NavigateToTasksFilterPage.Execute(null);
        var opened = Assert.Single(_navigation.Calls, c => c.Name == nameof(INavigationHelper.NavigateAsync));
        // Does the navigation's job by handing the filter page the data the list sent.
        filter.TransferredData = Assert.IsType<TaskFilterItemDataTransfer>(opened.Args[1]);
        filter.Load.Execute(true);
        for (var waited = 0; !filter.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);
        var assignees = filter.TaskItemsFilterDisplayList.Single(g => g.Key == "Assignee").ToList();
        // The first assignee entry starts selected.
        Assert.True(assignees[0].IsSelected);

        // Persisting All or None makes the next load list every assignee's items.
        filter.PersistTaskFilter.Execute(assignees.Single(a => a.Description == "All or None"));
        Assert.Equal(["Confirm permit", "Order cabinet hardware", "Rough plumbing"], await ListAfterLoad());

        // A schedule item shows its progress and opens the schedule task's details with its dates.
        var plumbing = tasks.TasksDisplayList.Single(t => t.FirstLabelText == "Rough plumbing");
        // Schedule items show their percent complete as chevron text.
        Assert.Equal("40%", plumbing.ChevronText);
        tasks.NavigateToTaskDetails.Execute(plumbing);
        var details = Assert.IsType<TaskItemDetailDataTransfer>(Assert.Single(_navigation.Calls, c => c.Name == nameof(INavigationHelper.NavigateModalAsync)).Args[1]);
        // Details open modally with the schedule task's id and finish date.
        Assert.Equal((202, new DateTime(2026, 12, 11)), (details.TaskId, details.FinishDate));

        // Choosing the assignee whose TypeId is 2 narrows the list to that assignee's items.
        filter.PersistTaskFilter.Execute(assignees.Single(a => a.TypeId == 2));
        Assert.Equal(["Order cabinet hardware"], await ListAfterLoad());
    }
}
