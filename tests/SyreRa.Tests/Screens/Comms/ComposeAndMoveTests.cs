/*
 * Drives the app's compose and move-comment flows through a scripted phone session, and checks
 * both the rendered screen text and what the server stored. Each test signs in, then passes text
 * actions to Act, which returns the rendered screen. Bracketed numbers in that text are pulled out
 * with regular expressions and fed back as tap or type targets. Until waits for text to appear.
 * Read waits for a call made through the phone's own communication service, so the server's state
 * is checked with the app's client code.
 */
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Tests.Start;
using SyreRa.UI.Pages.MainTabs.Communications.NewMessage;

namespace SyreRa.Tests.Screens.Comms;

/// <summary>
/// Composing a new message and moving a comment into the project's messages, on the phone
/// stand-in against the server stand-in, signed in as the contractor's manager.
/// </summary>
[Collection(nameof(StartTests))]
public class ComposeAndMoveTests : IAsyncLifetime
{
    private PhoneSession _session;

    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own session here and
    /// DisposeAsync ends it.
    /// </summary>
    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("compose");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public void TheComposePageOffersTheContractorsTopicsAndASendButtonAndItsChangeOrdersTopicListsTheChangeOrders()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        var screen = _session.Act("tap Inbox", "tap ic_plus.png", "tap Lakeside Remodel / 12 Lake Road");

        var page = Assert.IsType<ComposeNewMessagePage>(_session.Phone.CurrentPage);
        // Only the first four menu entries are compared, and in this order; later entries can
        // follow without failing the test.
        Assert.Equal([ItemType.GeneralProjectAssistance, ItemType.PartnerAccount, ItemType.ProjectMessages, ItemType.ChangeOrders],
            page.Model.MenuItems.Take(4));
        // Before any text is typed, the Send button must render as disabled.
        Assert.Matches(@"button \[\d+\] Send \(disabled\)", screen);

        _session.Act("tap Change orders");
        Assert.Contains("Change order: Add pantry shelving", _session.Until("Change order: Add pantry shelving"));
    }

    /// <summary>
    /// A message whose send fails (the server cannot be reached) keeps its Send button usable for
    /// another try once the error is answered.
    /// </summary>
    [Fact]
    public void AMessageWhoseSendFailsCanBeSentAgain()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        var screen = _session.Act("tap Inbox", "tap ic_plus.png", "tap Lakeside Remodel / 12 Lake Road");
        // Types into the field by the number it was rendered with, found through its placeholder
        // text.
        _session.Act($"type {Regex.Match(screen, @"field \[(\d+)\] Start a conversation").Groups[1].Value} = Hello there");
        // Task.Run starts the stop on the thread pool, so blocking this thread with Wait does not
        // hold up the stop's own continuations; with the server gone, the next send fails.
        Task.Run(() => _session.Server.StopAsync()).Wait();

        _session.Act("tap Send");
        _session.Until("---- alert");
        screen = _session.Act("answer Ok");
        Assert.Matches(@"button \[\d+\] Send", screen);
        Assert.DoesNotMatch(@"button \[\d+\] Send \(disabled\)", screen);
    }

    [Fact]
    public void TheComposeVisibilityAttachesTheProjectsTradePartner()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        var screen = _session.Act("tap Inbox", "tap ic_plus.png", "tap Lakeside Remodel / 12 Lake Road", "tap Visibility", "tap Update trade partners");
        screen = _session.Until("Paul Partner");
        // The partner's row is followed on the next rendered line by its tap target, whose number
        // is captured; back then returns to the visibility page.
        screen = _session.Act($"tap {Regex.Match(screen, @"row \[\d+\] Paul Partner\n\s*tap \[(\d+)\]").Groups[1].Value}", "back");
        Assert.Matches(@"Who can see this[\s\S]*Trade partner\s+switch \[\d+\] off\s+Paul Partner", screen);

        screen = _session.Act($"tap {Regex.Match(screen, @"Trade partner\s+switch \[(\d+)\]").Groups[1].Value}", "back");
        _session.Act($"type {Regex.Match(screen, @"field \[(\d+)\] Start a conversation").Groups[1].Value} = For the partner.", "tap Send");
        var thread = _session.Read(_session.Phone.Services.GetRequiredService<ICommunicationService>().GetConversationThread(101, CommentType.AllConversations));
        Assert.Contains(thread, c => c.CommentText == "For the partner." && c.IsVisibleToPartner);
    }

    [Fact]
    public void ACommentMovedToTheMessagesIsInTheThreadTheMoveOpens()
    {
        _session.SignIn("manager@northwind.test", "manager1");
        var screen = _session.Act("tap Inbox", "tap Lakeside Remodel / You", "tap Countertop / Can we see the quartz sample?");
        screen = _session.Act($"tap {Regex.Match(screen, @"tap \[(\d+)\] CC / Clara Client").Groups[1].Value}", "tap Move comment");
        // The first row, offered for a comment that is not yet a message, moves it to the messages.
        _session.Act($"tap {Regex.Match(screen = _session.Screen.Render(), @"row \[\d+\].*\n\s*tap \[(\d+)\]").Groups[1].Value}");

        Assert.Contains("==== Messages ====", _session.Until("==== Messages ===="));
        var thread = _session.Read(_session.Phone.Services.GetRequiredService<ICommunicationService>().GetConversationThread(101, CommentType.Message));
        Assert.Contains(thread, c => c.CommentText == "Can we see the quartz sample?");
    }
}
