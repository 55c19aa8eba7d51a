/*
 * Runs the schedule task assignees view model with the real ContractorListServiceRepository over
 * the session's HTTP client, while dialogs and navigation are fakes. Load fetches the assignable
 * users from the server; picking one and leaving the page sends the selection back through
 * SendDataToModel. Each test starts a fresh signed-in session and an empty static container, in
 * the collection that serializes tests setting that static.
 */
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Initializers;
using SyreRa.Core.Repositories.ContractorListServices;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DisplayModels.Defaults;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Schedule;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// A schedule task's assignees screen with the app's own list service against the server
/// stand-in: the assignable users come from the server, a picked one goes back to the task.
/// </summary>
[Collection("CoreInitializer.Container")]
public class ScheduleAssigneesTests : IAsyncLifetime
{
    private ServerSession _session;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task APickedAssigneeGoesBackToTheTask()
    {
        var navigation = Fake<INavigationHelper>.Create();
        var model = new EditScheduleTaskAssigneesPageViewModel(
            new ContractorListServiceRepository(new ContractorListService(_session.Http), _session.UserData),
            _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData, navigation.Object)
        {
            // An empty incoming list means the task starts with no assignees selected.
            TransferredData = new List<SelectableUserDisplayModel>()
        };

        model.Load.Execute(null);
        for (var waited = 0; !model.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);

        // AssignableUserList is grouped, so it is flattened before the users are searched.
        var users = model.AssignableUserList.SelectMany(group => group).ToList();
        // Order() makes the check independent of grouping and list order: the server offers users
        // 1, 2 and 4.
        Assert.Equal([1, 2, 4], users.Select(u => u.AssigneeId).Order());
        model.AssigneeSelected.Execute(users.Single(u => u.AssigneeId == 2));
        // Leaving the page records SendDataToModel on the navigation fake instead of navigating.
        model.PopoutToEditSchedule.Execute(null);

        // The first argument is the selection sent back to the task: a single user, id 2, marked
        // as selected.
        var sent = (List<SelectableUserDisplayModel>)navigation.Calls.Single(c => c.Name == nameof(INavigationHelper.SendDataToModel)).Args[0];
        Assert.Equal(2, sent.Single().AssigneeId);
        Assert.True(sent.Single().IsSelected);
    }
}
