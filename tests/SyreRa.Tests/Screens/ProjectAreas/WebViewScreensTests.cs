/*
 * Checks the project's web-view screens in two ways: page models built directly against a
 * signed-in ServerSession, and a PhoneSession whose network is switched off and on. For the page
 * models, the server's first URL is put in an environment variable and ClientConstants is
 * initialized with the Debug configuration before sign-in; the variable is cleared again on
 * disposal. Each page model is given project 101 and loaded, then its Url is fetched over HTTP and
 * the page returned must name the screen's route for that project. The phone test checks that a
 * load made offline offers Retry, and that retrying once the network is back shows the page.
 */
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Shared;
using SyreRa.Core.Initializers;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.Tests.Start;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Files;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.JobLogs;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.Questions;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.ToDosAndWarranty;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// The project's web-view screens (to-dos, warranty, questions, files, partner tasks, job logs):
/// each, opened for a project, loads its route for that project from the server stand-in, signed
/// in with the user's token.
/// </summary>
[Collection("CoreInitializer.Container")]
public class WebViewScreensTests : IAsyncLifetime
{
    private ServerSession _session;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, _session.Server.Urls.First());
        ClientConstants.Init(new MSBuildConfiguration { Configuration = BuildConfigurations.Debug });
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync()
    {
        // Cleared so later tests do not pick up this session's server address.
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, null);
        await _session.DisposeAsync();
    }

    [Fact]
    public async Task EachWebViewScreenLoadsItsRouteForTheProject()
    {
        var dialogs = Fake<IMessageDialogService>.Create().Object;
        var navigation = Fake<INavigationHelper>.Create().Object;
        // Screens and routes are paired by index, so the two arrays must stay in the same order.
        WebPageViewModel[] screens =
        [
            new ToDoListPageViewModel(_session.Analytics, dialogs, _session.UserData, navigation),
            new WarrantyListPageViewModel(_session.Analytics, dialogs, _session.UserData, navigation),
            new QuestionListPageViewModel(_session.Analytics, dialogs, _session.UserData, navigation),
            new FilesListPageViewModel(_session.Analytics, dialogs, _session.UserData, navigation),
            new PartnerMyTasksPageViewModel(_session.Analytics, dialogs, _session.UserData, navigation),
            new JobLogListPageViewModel(_session.Analytics, dialogs, _session.UserData, navigation)
        ];
        string[] routes = ["shared/todolist.aspx", "shared/warrantylist.aspx", "shared/questionlist.aspx", "shared/files.aspx",
            "partner/WorkItemList.aspx", "shared/jobloglist.aspx"];

        using var browser = new HttpClient();
        for (var i = 0; i < screens.Length; i++)
        {
            // The project id is passed as transferred data; Url and ValidationToken are read right
            // after Execute, so the test relies on Load setting them before it returns.
            screens[i].TransferredData = 101;
            screens[i].Load.Execute(null);

            // The screen must carry the signed-in user's token.
            Assert.Equal(_session.UserData.GetUserData().ValidationToken, screens[i].ValidationToken);
            var page = await browser.GetStringAsync(screens[i].Url);
            // The fetched page must mention the route with project 101; the comparison ignores
            // case.
            Assert.Contains($"mobile/{routes[i]}?projectoid=101", page, StringComparison.OrdinalIgnoreCase);
        }
    }
}

/// <summary>
/// A project's web-view screen on the phone stand-in against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class WebViewScreensPhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("web-view-screens");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public void AScreenThatFailedOfflineLoadsOnRetryOnceOnline()
    {
        _session.SignIn("client@example.test", "client1");
        _session.Until("Files");
        // The network is turned off just before Files is opened, so its load fails and the screen
        // offers Retry.
        _session.Act("network off", "tap Files");
        _session.Until("Retry");

        _session.Act("network on", "tap Retry");
        var shown = _session.Until("[web page loaded]");
        Assert.Contains("[web page loaded]", shown);
        // Retry must replace the error screen with the loaded page, so Retry is gone from the
        // screen.
        Assert.DoesNotContain("Retry", shown);
    }
}
