/*
 * Runs the whole app on the test's own thread against a server started in the same process,
 * reaching threads through the Inbox. It checks a thread's contents, a post that shows after the
 * thread reopens, and a new message moved into a task with its client visibility off. The server
 * listens on port 0 so a free port is chosen, and its address is published in an environment
 * variable before any phone starts, then cleared when the test ends. Tap, Number and Do read the
 * rendered screen, pick a numbered target from it and perform one action each, pumping the phone
 * afterwards.
 */
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Host;
using SyreRa.Tests.Start;
using SyreRa.UI.Pages.Auth;
using SyreRa.UI.Pages.MainTabs.Communications;
using SyreRa.UI.Pages.MainTabs.Communications.Visibility;

namespace SyreRa.Tests.Screens.Comms;

/// <summary>
/// A conversation thread on the phone stand-in against the server stand-in, reached from the
/// Inbox tab as the user does, signed in as the contractor's manager.
/// </summary>
[Collection(nameof(StartTests))]
public class ConversationThreadTests : IAsyncLifetime
{
    private WebApplication _server;
    private Phone _phone;
    private Screen _screen;

    public async Task InitializeAsync()
    {
        _server = SyreRa.Server.Program.Build(["http://127.0.0.1:0"]);
        await _server.StartAsync();
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, _server.Urls.First());
    }

    public async Task DisposeAsync()
    {
        // Cleared before the server is disposed, so no later test in the collection is pointed at
        // a server that is gone.
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, null);
        await _server.DisposeAsync();
    }

    [Fact]
    public void AThreadListsTheServersCommentsWithTheirDatesAndAuthors()
    {
        OpenProjectMessages();
        Tap("Countertop / Can we see the quartz sample?");

        Assert.IsType<ConversationThreadPage>(_phone.CurrentPage);
        var screen = _screen.Render();
        Assert.Contains("==== Countertop ====", screen);
        Assert.Matches(@"Dec 02, 2026\s+tap \[\d+\] CC / Clara Client / 3:30 PM / Can we see the quartz sample\?", screen);
    }

    [Fact]
    public void ACommentPostedToTheThreadIsListedWhenTheThreadOpensAgain()
    {
        OpenProjectMessages();
        Tap("Lakeside Remodel / Demolition starts Monday.");
        Do("type Message = Skip is booked for Tuesday.");
        Do("tap Send");
        Do("back");
        // The conversations list row now shows the newest message, so the thread is reopened
        // through the text just sent.
        Tap("Lakeside Remodel / Skip is booked for Tuesday.");

        var screen = _screen.Render();
        Assert.Contains("Demolition starts Monday.", screen);
        Assert.Matches(@"tap \[\d+\] You / \d+:\d\d [AP]M / Skip is booked for Tuesday\.", screen);
    }

    [Fact]
    public void ANewMessageToAChosenProjectIsMovedToATaskAndHiddenFromTheClient()
    {
        SignInToTheInbox();
        Do("tap ic_plus.png");
        Tap("Lakeside Remodel / 12 Lake Road");
        Do("type Start a conversation = Skip arrives Friday.");
        Do($"tap {Number(@"button \[(\d+)\]")}");
        Assert.Contains("==== Messages ====", _screen.Render());
        // The message's time depends on when the test runs, so it is read back from the screen and
        // used to name the row exactly.
        Tap($"You / {Number(@"You / (\d+:\d\d [AP]M) / Skip arrives Friday\.")} / Skip arrives Friday.");

        Assert.IsType<CommentVisibilityPage>(_phone.CurrentPage);
        // Turns off the first switch that reads on, the one the final assertion expects to be the
        // client's visibility.
        Do($"tap {Number(@"switch \[(\d+)\] on")}");
        Do("tap Move comment");
        // The move page lists the dashboard, action items, daily log, punch list and tasks.
        Do($"tap {Regex.Matches(_screen.Render(), @"row \[(\d+)\]").Last().Groups[1].Value}");
        Tap("Schedule: Demolition");

        Assert.Contains("==== Schedule: Demolition ====", _screen.Render());
        // The app's answers come back on the phone's main thread, which this test is.
        var task = _phone.Services.GetRequiredService<ICommunicationService>().GetConversationThread(201, CommentType.ScheduleTask);
        // Up to 20 pumps let the call's continuations run on this thread before its result is
        // read.
        for (var waited = 0; !task.IsCompleted && waited < 20; waited++)
            _phone.Pump();
        var moved = Assert.Single(task.Result, c => c.CommentText == "Skip arrives Friday.");
        Assert.False(moved.IsVisibleToClient);
    }

    /// <summary>
    /// Starts the app on the test's own thread (the phone's main thread) and signs in.
    /// </summary>
    private void SignInToTheInbox()
    {
        // A fresh directory under the temp path, named by a GUID in N format (32 hex digits, no
        // dashes), keeps each phone's stored data apart.
        _phone = new Phone(Path.Combine(Path.GetTempPath(), "syrera-comms-" + Guid.NewGuid().ToString("N")));
        _screen = new Screen(_phone);
        _phone.Start(Program.CreateMauiApp);
        for (var waited = 0; _phone.CurrentPage is not SignInPage && waited < 20; waited++)
            _phone.Pump();
        foreach (var action in new[] { "type Email = manager@northwind.test", "type Password = manager1", "tap Sign In", "tap Inbox" })
            Do(action);
    }

    private void OpenProjectMessages()
    {
        SignInToTheInbox();
        Tap("Lakeside Remodel / You");
    }

    /// <summary>
    /// Taps the innermost target the screen names exactly so (a row's own view, not the page
    /// around it).
    /// </summary>
    private void Tap(string text)
    {
        // Every rendered "[n] text" line is a candidate, but only text equal after trimming
        // counts, so a longer row that merely contains it does not.
        var targets = Regex.Matches(_screen.Render(), @"\[(\d+)\] (.*)").Where(m => m.Groups[2].Value.Trim() == text).ToList();
        Assert.True(targets.Count > 0, $"no \"{text}\" on\n{_screen.Render()}");
        Do($"tap {targets.Last().Groups[1].Value}");
    }

    private string Number(string pattern)
    {
        var screen = _screen.Render();
        var match = Regex.Match(screen, pattern);
        // A missing pattern fails here with the whole screen in the message, instead of passing an
        // empty number on.
        Assert.True(match.Success, $"no {pattern} on\n{screen}");
        return match.Groups[1].Value;
    }

    private void Do(string action)
    {
        // Renders before acting so Program.Do works from the current page; the failure message
        // renders again to show what was there.
        _screen.Render();
        Assert.True(Program.Do(_phone, _screen, action), $"{action} on\n{_screen.Render()}");
        _phone.Pump();
    }
}
