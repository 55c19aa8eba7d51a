using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Host;
using SyreRa.Tests.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// A schedule task's details page on the phone stand-in, opened as the Tasks tab opens it, with
/// the task from the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class ScheduleTaskDetailsPageTests : IAsyncLifetime
{
    private WebApplication _server;
    private Phone _phone;

    public async Task InitializeAsync()
    {
        _server = SyreRa.Server.Program.Build(["http://127.0.0.1:0"]);
        await _server.StartAsync();
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, _server.Urls.First());
        _phone = new Phone(Path.Combine(Path.GetTempPath(), "syrera-schedule-" + Guid.NewGuid().ToString("N")));
    }

    public async Task DisposeAsync()
    {
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, null);
        await _server.DisposeAsync();
    }

    [Fact]
    public void ATasksDetailsPageOpensWithTheTask()
    {
        var screen = new Screen(_phone);
        _phone.Start(Program.CreateMauiApp);
        _phone.Pump();
        screen.Render();
        foreach (var action in new[] { "type Email = manager@northwind.test", "type Password = manager1", "tap Sign In" })
        {
            Assert.True(Program.Do(_phone, screen, action), action);
            _phone.Pump();
            screen.Render();
        }

        var navigation = _phone.Services.GetRequiredService<INavigationHelper>();
        _phone.Dispatcher.Dispatch(async () => await navigation.NavigateModalAsync<INewScheduleTaskDetailsPageViewModel>(_phone.CurrentPage.Navigation,
            new TaskItemDetailDataTransfer { TaskId = 202, TaskItemType = ItemType.Task, ProjectId = 101 }, true, ParentPageKey.Tasks));
        _phone.Pump();

        Assert.IsType<NewScheduleTaskDetailsPage>(_phone.CurrentPage);
        Assert.Contains("Demolition", screen.Render());
        Assert.Contains("40%", screen.Render());
    }
}
