using System.Globalization;
using Core.Entities.Shared;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.Core.Initializers;
using SyreRa.Host;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Pages;
using SyreRa.UI.Pages.Auth;

// MAUI's XAML loader gathers its xmlns definitions into a static list without a lock: tests in
// parallel collections that load XAML at once (controls, the scheduler) can corrupt it for the
// whole run, after which every page fails to load. One test at a time, the phone's collection
// still last: a phone leaves its dispatcher behind, which the view-model tests must not get.
[assembly: CollectionBehavior(MaxParallelThreads = 1)]

namespace SyreRa.Tests.Start;

static class TestProcess
{
    /// <summary>
    /// The server stand-in and the phone share this process's thread pool, which some of the app's
    /// waits block: on a two-core machine its few threads start the app's work late.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void GiveThreads() => ThreadPool.SetMinThreads(64, 64);
}

[CollectionDefinition(nameof(StartTests), DisableParallelization = true)]
public class StartCollection;

/// <summary>
/// The start as the README runs it: the server stand-in on a free loopback port, then
/// MauiProgram.CreateMauiApp() with the phone stand-in's platform set-up, the App's window and
/// the pages the app shows on it.
/// </summary>
[Collection(nameof(StartTests))]
public class StartTests : IAsyncLifetime
{
    private WebApplication _server;
    private Phone _phone;
    private Screen _screen;

    public async Task InitializeAsync()
    {
        _server = SyreRa.Server.Program.Build(["http://127.0.0.1:0"]);
        await _server.StartAsync();
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, _server.Urls.First());
        _phone = new Phone(Path.Combine(Path.GetTempPath(), "syrera-start-" + Guid.NewGuid().ToString("N")));
        _screen = new Screen(_phone);
    }

    public async Task DisposeAsync()
    {
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, null);
        await _server.DisposeAsync();
    }

    [Fact]
    public void StartBuildsTheAppOnceAndShowsItsFirstPage()
    {
        _phone.Start(Program.CreateMauiApp);

        Assert.Same(CoreInitializer.Container, _phone.Services);
        Assert.Same(_phone.App, Application.Current);
        Assert.NotNull(_phone.Services.GetService<INavigationHelper>());
        Assert.NotNull(_phone.CurrentPage);
        Assert.Contains("====", _screen.Render());
    }

    [Fact]
    public void AWrongPasswordShowsTheAppsOwnMessageOnTheSignInScreen()
    {
        SignIn("manager@northwind.test", "wrong");

        var refusal = Assert.Single(_phone.Dialogs);
        Assert.Equal(TranslateHelper.GetValue(CultureInfo.CurrentCulture, "InvalidEmailAddressOrPassword"), refusal.Title);
        Assert.True(Program.Do(_phone, _screen, "answer Ok"));
        _phone.Pump();
        Assert.Empty(_phone.Dialogs);
        Assert.IsType<SignInPage>(_phone.CurrentPage);
    }

    [Fact]
    public void SigningInShowsTheMainTabs()
    {
        SignIn("manager@northwind.test", "manager1");

        Assert.Empty(_phone.Dialogs);
        Assert.IsType<MainTabPage>(((NavigationPage)_phone.Window.Page).RootPage);
    }

    [Fact]
    public void TheMoreTabsNotificationSettingsAreSavedOnTheServerAndSigningOutGoesBackToSignIn()
    {
        SignIn("manager@northwind.test", "manager1");
        Act("tap More", "tap Notifications", "tap Types", "tap Where responded", "tap Done", "tap Projects / All", "tap Commercial");

        Assert.Contains("Where responded", _screen.Render());
        var saved = Await(_phone.Services.GetRequiredService<ISettingsService>().GetPushNotificationSettings());
        Assert.Equal([NotificationTriggerType.TypesWhereIResponded], saved.NotificationTriggerTypeList);
        Assert.Equal((NotificationSourceType.ProjectGroup, 2), (saved.NotificationSourceType, saved.NotificationProjectGroupId));

        Act("back", "tap Sign out");
        Assert.IsType<SignInPage>(_phone.CurrentPage);
    }

    [Fact]
    public void AClockInAndOutWithNotesShowsInTheEntriesTabAndTheEntrysDetails()
    {
        SignIn("employee@northwind.test", "employee1");
        // The phone shares no location; the app says so and clocks in and out without one.
        Act("tap Time clock", "tap Activity", "tap 02 Framing", "tap Clock in", "answer Ok",
            "tap Team member notes", "type notesEditor = Framed the east wall", "tap Done", "tap Clock out", "answer Ok", "tap Entries");

        var row = System.Text.RegularExpressions.Regex.Match(_screen.Render(), @"row \[(\d+)\] No project / 02 Framing");
        Assert.True(row.Success, _screen.Render());
        Act("tap " + row.Groups[1].Value);
        Assert.Contains("Framed the east wall", _screen.Render());
        Assert.IsType<SyreRa.UI.Pages.MainTabs.TimeClock.TimeEntryDetailsPage>(_phone.CurrentPage);
    }

    [Fact]
    public void AClockInMadeOfflineIsSentWhenTheJobsAlarmGoesOff()
    {
        SignIn("employee@northwind.test", "employee1");
        Act("tap Time clock", "tap Activity", "tap 02 Framing", "network off", "tap Clock in", "answer Ok", "network on");
        Assert.Contains("Clock out", _screen.Render());
        Assert.Null(OpenEntryOnServer());

        // The job waits a moment before it sends the queue.
        Act("alarm");
        var sent = OpenEntryOnServer();
        for (var waited = 0; sent == null && waited < 10; waited++, _phone.Pump())
            sent = OpenEntryOnServer();
        Assert.Equal(11, sent?.CostCodeId);
    }

    private TimeClockEntry OpenEntryOnServer() =>
        JsonConvert.DeserializeObject<TimeClockData>(Await(_phone.Services.GetRequiredService<ITimeClockService>().GetTimeClockData())).CurrentEntry;

    /// <summary>
    /// The app's own call, answered while the phone's UI thread runs.
    /// </summary>
    private T Await<T>(Task<T> call)
    {
        while (!call.IsCompleted) _phone.Pump();
        return call.Result;
    }

    /// <summary>
    /// Starts the app, waits for the sign-in screen, and types and taps on it as the user does.
    /// </summary>
    private void SignIn(string email, string password)
    {
        _phone.Start(Program.CreateMauiApp);
        for (var waited = 0; _phone.CurrentPage is not SignInPage && waited < 20; waited++)
            _phone.Pump();
        _screen.Render();
        Act($"type Email = {email}", $"type Password = {password}", "tap Sign In");
    }

    /// <summary>
    /// Acts on the screen as the user does: waits until what the action names is there, then
    /// lets the app settle.
    /// </summary>
    private void Act(params string[] actions)
    {
        foreach (var action in actions)
        {
            var done = Program.Act(_phone, _screen, action);
            for (var waited = 0; done == false && waited < 20; waited++)
            {
                _phone.Pump();
                _screen.Render();
                done = Program.Act(_phone, _screen, action);
            }
            Assert.True(done, $"{action} on\n{_screen.Render()}");
            _phone.Pump();
            _screen.Render();
        }
    }
}
