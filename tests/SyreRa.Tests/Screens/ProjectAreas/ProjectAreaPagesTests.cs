/*
 * Boots the real server in process and the real MAUI app on a Phone, then drives pages with
 * Program.Do actions and reads their text from a Screen. InitializeAsync binds the server to port
 * 0, publishes its actual URL in the environment variable named by
 * ClientConstants.ServerAddressVariable, and gives the phone a unique temporary folder;
 * DisposeAsync clears the variable and stops the server. Each test signs in as the manager and
 * reaches a page either by taps or by calling INavigationHelper on the phone's dispatcher through
 * Open. After every action the phone is pumped and the screen re-rendered, so assertions see the
 * settled UI.
 */
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Host;
using SyreRa.Tests.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Tasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Pages.MainTabs.Projects;
using SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;
using SyreRa.UI.Pages.MainTabs.Projects.Selections;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// Pages of a project's areas on the phone stand-in (their XAML is read when they open), signed
/// in against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class ProjectAreaPagesTests : IAsyncLifetime
{
    private WebApplication _server;
    private Phone _phone;

    public async Task InitializeAsync()
    {
        // Port 0 lets the operating system pick a free port.
        _server = SyreRa.Server.Program.Build(["http://127.0.0.1:0"]);
        await _server.StartAsync();
        // The URL is read only after StartAsync, because only then is the bound port known.
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, _server.Urls.First());
        // The "N" format gives 32 hex digits with no hyphens, so every test gets a folder of its
        // own.
        _phone = new Phone(Path.Combine(Path.GetTempPath(), "syrera-areas-" + Guid.NewGuid().ToString("N")));
    }

    public async Task DisposeAsync()
    {
        // Cleared before the server stops, so nothing later in the collection picks up this test's
        // address.
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, null);
        await _server.DisposeAsync();
    }

    [Fact]
    public void ATasksDetailsPageOpensWithTheTask()
    {
        var screen = SignIn();
        // Opens task 202 of project 101 modally from the current page, without going through the
        // task list.
        Open<INewScheduleTaskDetailsPageViewModel>(navigation => navigation.NavigateModalAsync<INewScheduleTaskDetailsPageViewModel>(_phone.CurrentPage.Navigation,
            new TaskItemDetailDataTransfer { TaskId = 202, TaskItemType = ItemType.Task, ProjectId = 101 }, true, ParentPageKey.Tasks));

        Assert.IsType<NewScheduleTaskDetailsPage>(_phone.CurrentPage);
        Assert.Contains("Demolition", screen.Render());
        // Render is called again for each check and returns the screen's current text.
        Assert.Contains("40%", screen.Render());
    }

    [Fact]
    public void TheNewSelectionPageTakesANameACategoryAndADescription()
    {
        var screen = SignIn();
        Act(screen, "tap Lakeside Remodel / 12 Lake Road");
        Open<IAddEditSelectionPageViewModel>(navigation => navigation.NavigateAsync<IAddEditSelectionPageViewModel>(_phone.CurrentPage.Navigation));
        // "tap Category" opens the category choices and "tap Kitchen" picks one before the
        // description is typed.
        Act(screen, "type selectionNameEntry = Backsplash", "tap Category", "tap Kitchen", "type choiceDescriptionEntry = Subway tile");

        Assert.IsType<AddEditSelectionPage>(_phone.CurrentPage);
        Assert.Contains("Kitchen", screen.Render());
        Assert.Contains("Subway tile", screen.Render());
    }

    [Fact]
    public void TheProjectInfoPageShowsTheProjectsAddressAndMilestone()
    {
        var screen = SignIn();
        Act(screen, "tap Lakeside Remodel / 12 Lake Road", "tap Project Info");

        Assert.IsType<NewProjectInfoPage>(_phone.CurrentPage);
        Assert.Contains("Seattle, WA 98101", screen.Render());
        Assert.Contains("Framing inspection / 0% / Dec 14", screen.Render());
    }

    [Fact]
    public void AnOptionChosenOnItsDetailsIsMarkedOnTheSelectionWhichClosesWithDone()
    {
        var screen = SignIn();
        Act(screen, "tap Lakeside Remodel / 12 Lake Road", "tap Selections");
        // The branch's header opens it, the option row's own display opens the option.
        Act(screen, Innermost(screen, "Kitchen"), "tap Countertop");
        Act(screen, Innermost(screen, "Option 1 / Laminate / 2,500.00"));
        Assert.IsType<SelectionOptionDetailsPage>(_phone.CurrentPage);
        Assert.Contains("4,000.00", screen.Render());

        // Make Selection followed by back returns to the selection, where the chosen option now
        // shows the success icon.
        Act(screen, "tap Make Selection", "back");
        Assert.Matches(@"Laminate / 2,500.00\s+\(ic_success_rounded.png\)", screen.Render());
        Act(screen, "tap Done");
        Assert.IsType<SpecAndSelectionsPage>(_phone.CurrentPage);
    }

    /// <summary>
    /// Taps the innermost of the tappable things showing this text (a row's own display, not the row).
    /// </summary>
    private static string Innermost(Screen screen, string text) =>
        "tap " + Regex.Matches(screen.Render(), $@"tap \[(\d+)\] {Regex.Escape(text)}$", RegexOptions.Multiline)[^1].Groups[1].Value;

    private Screen SignIn()
    {
        var screen = new Screen(_phone);
        // The phone starts the app from Program.CreateMauiApp, and Pump runs the pending work so
        // the sign-in page exists before the first Render.
        _phone.Start(Program.CreateMauiApp);
        _phone.Pump();
        screen.Render();
        Act(screen, "type Email = manager@northwind.test", "type Password = manager1", "tap Sign In");
        return screen;
    }

    private void Act(Screen screen, params string[] actions)
    {
        foreach (var action in actions)
        {
            // The action string is the failure message, so a step that Program.Do cannot perform
            // names itself.
            Assert.True(Program.Do(_phone, screen, action), action);
            _phone.Pump();
            screen.Render();
        }
    }

    /// <summary>
    /// Navigates on the phone's main thread, as a tap does.
    /// </summary>
    private void Open<T>(Func<INavigationHelper, Task> navigate)
    {
        var navigation = _phone.Services.GetRequiredService<INavigationHelper>();
        // Dispatch only queues the navigation; the Pump that follows runs it on the phone's main
        // thread.
        _phone.Dispatcher.Dispatch(async () => await navigate(navigation));
        _phone.Pump();
    }
}
