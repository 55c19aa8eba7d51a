/*
 * Drives the app's Inbox through scripted taps, typing and sheet answers on a phone session whose
 * server is seeded under the name "inbox", then checks the rendered screen text, the current page
 * type or the server's stored threads. Each test gets its own session from InitializeAsync, and
 * DisposeAsync ends whichever session the field holds at the end. Screen text is searched with
 * regular expressions for the numbers of tap targets, which are fed back into later steps. Several
 * tests also read the server directly through the app's registered ICommunicationService to
 * confirm what was saved.
 */
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Tests.Start;
using SyreRa.UI.Pages.MainTabs.Communications;
using SyreRa.UI.Pages.MainTabs.Communications.NewMessage;
using SyreRa.UI.Pages.MainTabs.Communications.Visibility;

namespace SyreRa.Tests.Screens.Comms;

/// <summary>
/// The Inbox's topic menus, a comment's visibility and move, and a bid's conversation, on the
/// phone stand-in against the server stand-in, signed in as the contractor's manager.
/// </summary>
[Collection(nameof(StartTests))]
public class InboxPhoneTests : IAsyncLifetime
{
    /// <summary>
    /// Assigned fresh for every test; a test that needs different seed data disposes it and
    /// replaces it, so DisposeAsync cleans up the replacement.
    /// </summary>
    private PhoneSession _session;

    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("inbox");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    /// <summary>
    /// Signs in as the contractor's manager, opens the Inbox tab and runs any further steps in
    /// order, returning what Act returns for the last of them, which callers treat as the screen
    /// text.
    /// </summary>
    private string SignInToTheInbox(params string[] then)
    {
        _session.SignIn("manager@northwind.test", "manager1");
        // The collection expression puts "tap Inbox" first and spreads the caller's steps after
        // it, so the Inbox is always open before they run.
        return _session.Act(["tap Inbox", .. then]);
    }

    /// <summary>
    /// Opens the Countertop comment thread through the project's conversations; tests then read the
    /// Clara Client row's tap number from the returned screen.
    /// </summary>
    private string OpenCountertopComment() => SignInToTheInbox("tap Lakeside Remodel / You", "tap Countertop / Can we see the quartz sample?");

    /// <summary>
    /// Returns the first capture group of the first match; when nothing matches, Groups[1].Value is
    /// an empty string rather than null, so a missed pattern yields a step such as "tap " with no
    /// number.
    /// </summary>
    private string Number(string screen, string pattern) => Regex.Match(screen, pattern).Groups[1].Value;

    [Fact]
    public void AClientsProjectMessagesListTheConversations()
    {
        _session.SignIn("client@example.test", "client1");
        _session.Act("tap Messages");

        Assert.Contains("Can we see the quartz sample?", _session.Until("Can we see the quartz sample?"));
    }

    [Fact]
    public void ACommentsVisibilityReopensWithThePartnerAttachedToIt()
    {
        var screen = OpenCountertopComment();
        // Opens the comment's visibility page through its author's row, attaches Paul Partner as a
        // trade partner, then backs out three times so the next tap reopens the thread from its
        // list.
        _session.Act($"tap {Number(screen, @"tap \[(\d+)\] CC / Clara Client")}", "tap Update trade partners", "tap Paul Partner", "back", "back", "back");
        screen = _session.Act("tap Countertop / Can we see the quartz sample?");
        screen = _session.Act($"tap {Number(screen, @"tap \[(\d+)\] CC / Clara Client")}");

        Assert.IsType<CommentVisibilityPage>(_session.Phone.CurrentPage);
        // The partner switch must read on with the partner's initials and name after it, showing
        // the attachment was kept rather than only shown once.
        Assert.Matches(@"Trade partner\s+switch \[\d+\] on\s+PP\s+Paul Partner", screen);
    }

    [Fact]
    public void AHiddenMessagesVisibilityOpenedAfterAVisibleOnesKeepsItHidden()
    {
        // Messages in a thread are listed as "You / h:mm AM / text", so waiting for "M / Supplier
        // margin..." matches the sent row whatever the hour, for example "You / 3:05 PM / Supplier
        // margin is 18 percent".
        SignInToTheInbox("tap Lakeside Remodel / You", "tap Lakeside Remodel / Demolition starts Monday.", "type Message = Supplier margin is 18 percent", "tap Send");
        _session.Until("M / Supplier margin is 18 percent");
        var screen = _session.Act("tap Supplier margin is 18 percent");
        // Turns the Client switch off, then opens and leaves a different message's visibility page
        // before returning, so the hidden state must survive another message's page being shown in
        // between.
        _session.Act($"tap {Number(screen, @"Client\s+switch \[(\d+)\] on")}", "back", "tap Demolition starts Monday.", "back");

        Assert.Matches(@"Client\s+switch \[\d+\] off", _session.Act("tap Supplier margin is 18 percent"));
        // Reads project 101's message thread from the server so the check covers the saved flag,
        // not only the switch on screen.
        var thread = _session.Read(_session.Phone.Services.GetRequiredService<ICommunicationService>().GetConversationThread(101, CommentType.ProjectMessage));
        Assert.False(thread.Single(c => c.CommentText == "Supplier margin is 18 percent").IsVisibleToClient);
    }

    [Fact]
    public void AThreadWhoseReloadAfterACommentsVisibilityFailsOffersRetryWhichListsItAgain()
    {
        var screen = OpenCountertopComment();
        screen = _session.Act($"tap {Number(screen, @"tap \[(\d+)\] CC / Clara Client")}");
        // The save goes out as the switch is tapped; the network drops before the thread reloads.
        Assert.True(SyreRa.Host.Program.Do(_session.Phone, _session.Screen, $"tap {Number(screen, @"Client\s+switch \[(\d+)\] on")}"));
        // Act runs its steps in order, so back, which reloads the thread, happens while the
        // network is off and the reload fails.
        _session.Act("network off", "back", "network on");

        Assert.Contains("Retry", _session.Until("Retry"));
        // Retry must reload the thread and list the comment again with its author, time and text.
        Assert.Contains("CC / Clara Client / 3:30 PM / Can we see the quartz sample?", _session.Act("tap Retry"));
    }

    [Fact]
    public void AMessageSwitchedHiddenFromTheClientShowsTheClientsOffIconInTheThread()
    {
        var screen = SignInToTheInbox("tap Lakeside Remodel / You", "tap Lakeside Remodel / Demolition starts Monday.", "tap Demolition starts Monday.");
        _session.Act($"tap {Number(screen, @"Client\s+switch \[(\d+)\] on")}", "back");

        // Looks inside the thread's MessagesStack for image files; the cast with as gives null for
        // images that are not file sources, so only file images can match the clients-off icon.
        var messages = _session.Phone.CurrentPage.FindByName<VerticalStackLayout>("MessagesStack");
        Assert.Contains("ic_clients_off.png", messages.GetVisualTreeDescendants().OfType<Image>().Select(i => (i.Source as FileImageSource)?.File));
    }

    /// <summary>
    /// A client reads who sees the builder's message without switches, and the server refuses her
    /// hiding it from clients: it stays in her thread.
    /// </summary>
    [Fact]
    public void AClientCannotHideTheBuildersMessageFromClients()
    {
        _session.SignIn("client@example.test", "client1");
        // Waits for both the client's project row and the Inbox tab before tapping, since the
        // client signs in without going through the manager's helper.
        _session.Until("Lakeside Remodel / 12 Lake Road", "[2] Inbox");
        _session.Act("tap Inbox", "tap Lakeside Remodel / Maria Manager", "tap Lakeside Remodel / Demolition starts Monday.");
        _session.Until("9:00 AM / Demolition starts Monday.");
        _session.Act("tap Demolition starts Monday.");
        // A client's visibility page shows who sees the message but no switch controls.
        Assert.DoesNotContain("switch", _session.Until("Trade partner"));

        var comms = _session.Phone.Services.GetRequiredService<ICommunicationService>();
        // Asks the server directly to hide the message from clients; the result is read so the
        // call completes, and the check that follows is that the message is still in the client's
        // thread.
        _session.Read(comms.UpdateCommentClientVisibility(101, 501, CommentType.ProjectMessage, 101, false));
        Assert.Contains(_session.Read(comms.GetConversationThread(101, CommentType.ProjectMessage)), c => c.CommentText == "Demolition starts Monday.");
    }

    [Fact]
    public void TheComposeTopicsReadTheirNamesUnderTheProjectsTitle()
    {
        // The plus button opens the project picker, titled Projects.
        Assert.Contains("==== Projects ====", SignInToTheInbox("tap ic_plus.png"));
        Assert.IsType<SelectProjectPage>(_session.Phone.CurrentPage);

        var screen = _session.Act("tap Lakeside Remodel / 12 Lake Road");
        // After picking a project, the compose topics must appear in this order, with the general
        // assistance entry carrying its life ring icon.
        Assert.Matches(@"General project assistance\s+\(ic_life_ring.png\)[\s\S]*Partner account[\s\S]*Project messages[\s\S]*Change orders", screen);
    }

    [Fact]
    public void AThreadsNotificationBellTurnedOffAndOnAgainReadsSoWhenTheThreadReopens()
    {
        OpenCountertopComment();
        // The thread's bell is the first toolbar target; turning it off, leaving and reopening
        // checks that the setting is stored rather than only toggled on screen.
        Assert.Contains("toolbar [1] ic_notifications_on.png", _session.Until("ic_notifications_"));
        _session.Act("tap ic_notifications_on.png", "back", "tap Countertop / Can we see the quartz sample?");
        Assert.Contains("toolbar [1] ic_notifications_off.png", _session.Until("ic_notifications_"));

        // Turning the bell back on must also survive reopening the thread.
        _session.Act("tap ic_notifications_off.png", "back", "tap Countertop / Can we see the quartz sample?");
        Assert.Contains("toolbar [1] ic_notifications_on.png", _session.Until("ic_notifications_"));
    }

    [Fact]
    public void APhotoSentWithoutTextIsListedWithItsTimeAndOpensAsThePhoto()
    {
        // "answer Choose picture" picks that option from the attachment sheet and "choose
        // photo.png" supplies the file, so the message goes out with a photo and no text.
        SignInToTheInbox("tap Lakeside Remodel / You", "tap Lakeside Remodel / Demolition starts Monday.", "tap +", "answer Choose picture", "choose photo.png");

        // The wait step lets the upload finish before the screen is read for the new row.
        var screen = _session.Act("tap Send", "wait");
        Assert.Matches(@"tap \[\d+\] You / \d+:\d\d [AP]M", screen);
        // Takes the tap number of the row whose next line is the clients-on icon, which is the
        // photo message row just sent.
        screen = _session.Act($"tap {Number(screen, @"tap \[(\d+)\] [^\n]*\n\s*tap \[\d+\] ic_clients_on.png")}");
        // Downloads the address shown after "web page" once the photo opens, using a new
        // HttpClient outside the app.
        var photo = _session.Read(new HttpClient().GetByteArrayAsync(Number(screen, @"web page (\S+)")));
        // A PNG file starts with one byte then the letters PNG, so bytes 1 to 3, the range 1..4,
        // must equal those letters.
        Assert.Equal("PNG"u8.ToArray(), photo[1..4]);
    }

    [Fact]
    public void AnAnsweredQuestionsBellTurnedOffReadsOffFromTheProjectsConversations()
    {
        SignInToTheInbox("tap Lakeside Remodel / You", "tap RFI conversation");
        _session.Until("Question: Which tile colour for the backsplash?");
        _session.Act("tap Question: Which tile colour for the backsplash?", "type Message = White please", "tap Send");
        // Waits for both the bell and the reply row before turning the bell off on the answered
        // question.
        _session.Until("ic_notifications_on.png", "M / A / White please");
        _session.Act("tap ic_notifications_on.png", "back", "back");

        // Reopens the question from the project's conversations by the row that now shows the
        // reply as its last message, so the bell state is read from that route.
        _session.Act($"tap {Number(_session.Until("White please"), @"tap \[(\d+)\] Lakeside Remodel / White please")}");
        Assert.Contains("toolbar [1] ic_notifications_off.png", _session.Until("ic_notifications_"));
    }

    [Fact]
    public void TappingAQuestionsQRowOpensNoVisibilityPage()
    {
        SignInToTheInbox("tap Lakeside Remodel / You", "tap RFI conversation");
        _session.Until("Question: Which tile colour for the backsplash?");
        _session.Act("tap Question: Which tile colour for the backsplash?");
        _session.Until("Q / Which tile colour");
        // Tapping the question's own row must leave the thread open, not move to a visibility
        // page.
        _session.Act("tap You / 10:00 AM / Q / Which tile colour for the backsplash?");

        Assert.IsType<ConversationThreadPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public void AMessageMentioningErikIsListedWithItsTimeAndTheNextMessageMentionsNobody()
    {
        // Typing a partial mention brings up matching people, whose row number is read from the
        // returned screen.
        var screen = SignInToTheInbox("tap Lakeside Remodel / You", "tap Lakeside Remodel / Demolition starts Monday.", "type Message = Hi @Eri");
        // After picking Erik, the full text is typed again so the sent message holds the complete
        // mention.
        _session.Act($"tap {Number(screen, @"\[(\d+)\] Erik Employee")}", "type Message = Hi @Erik Employee see this", "tap Send");
        Assert.Matches(@"tap \[\d+\] You / \d+:\d\d [AP]M / Hi @Erik Employee see this", _session.Until("M / Hi @Erik"));

        _session.Act("type Message = Plain one", "tap Send");
        _session.Until("M / Plain one");
        var thread = _session.Read(_session.Phone.Services.GetRequiredService<ICommunicationService>().GetConversationThread(101, CommentType.ProjectMessage));
        // The server must store one mention with user id 2 for the first message and none for the
        // next, so a mention is not carried into later messages.
        Assert.Equal([2], thread.Single(c => c.CommentText == "Hi @Erik Employee see this").MentionList.Select(m => m.UserId));
        Assert.Empty(thread.Single(c => c.CommentText == "Plain one").MentionList);
    }

    [Fact]
    public void AMessageSentAfterReturningFromACommentsVisibilityIsListedWithItsText()
    {
        var screen = OpenCountertopComment();
        // Returns from the author's visibility page before typing, so sending must still work on
        // the thread page after that round trip.
        _session.Act($"tap {Number(screen, @"tap \[(\d+)\] CC / Clara Client")}", "back", "type Message = After visibility", "tap Send");

        Assert.Matches(@"tap \[\d+\] You / \d+:\d\d [AP]M / After visibility", _session.Until("M / After visibility"));
    }

    [Fact]
    public void AThreadOpenedAfterThePictureSheetWasCancelledInAnotherListsItsOwnMessages()
    {
        OpenCountertopComment();
        // Cancelling the picture sheet and leaving must not keep the first thread's state when
        // another thread opens.
        _session.Act("tap +", "answer Cancel", "back", "tap Lakeside Remodel / Demolition starts Monday.");

        Assert.Contains("Demolition starts Monday.", _session.Until("Demolition starts Monday."));
        // Render is read again after the wait so the whole current screen is checked for the other
        // thread's message.
        Assert.DoesNotContain("Can we see the quartz sample?", _session.Screen.Render());
    }

    [Fact]
    public void TheBackKeyOnAThreadWithAnUnsentMessageAsksBeforeLeavingIt()
    {
        OpenCountertopComment();
        // Back with unsent text shows a prompt; Continue must keep the typed text in the Message
        // field, and Leave must return to the conversations list.
        Assert.Contains("Your message has not been sent yet.", _session.Act("type Message = Sample due Friday", "back"));

        Assert.Matches(@"field \[\d+\] Message: Sample due Friday", _session.Act("answer Continue"));
        _session.Act("back", "answer Leave");
        Assert.IsType<ConversationsPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public void AProjectsConversationsOfferTheTopicMenuWhoseEntriesOpenTheirLists()
    {
        var screen = SignInToTheInbox("tap Lakeside Remodel / You");
        // The settings toolbar item comes first, then the topic entries in this order.
        Assert.Matches(@"toolbar \[\d+\] ic_settings.png[\s\S]*Contractor inquiry[\s\S]*Project messages[\s\S]*Change orders[\s\S]*Bids[\s\S]*RFI conversation[\s\S]*Selections", screen);

        _session.Act("tap Change orders");
        Assert.Contains("Change order: Add pantry shelving", _session.Until("Change order: Add pantry shelving"));
    }

    [Fact]
    public async Task AProjectWithoutConversationsStartsOneOnTheComposePage()
    {
        // Restarts the server with a seed whose Schedule menu item, a raw string literal, is
        // swapped for a Discussion item named Messages, giving that project a Messages entry with
        // no conversations.
        await _session.RestartServerAsync(seed => seed.Replace("""[ { "MenuItemType": "Schedule", "Name": "Schedule", "WebAppUrl": "shared/schedule.aspx?projectoid=102" } ]""",
            """[ { "MenuItemType": "Discussion", "Name": "Messages" } ]"""));
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Act("tap Main Street Office / 400 Main Street", "tap Messages");
        _session.Until("Start a conversation");

        _session.Act("tap Start a conversation");
        Assert.IsType<ComposeNewMessagePage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public void ACommentMovedToATaskOpensThatTasksThreadWhichTakesTheNextPost()
    {
        var screen = OpenCountertopComment();
        _session.Act("type Message = Quartz sample is in the van.", "tap Send");
        // The row number is read from a fresh render because the screen returned when the thread
        // opened predates the message just sent.
        screen = _session.Act($"tap {Number(_session.Screen.Render(), @"tap \[(\d+)\] CC / Clara Client")}", "tap Move comment");
        // Move comment lists its destinations in this order, with Tasks last and carrying its
        // icon.
        Assert.Matches(@"Messages[\s\S]*Action items[\s\S]*Daily log[\s\S]*Punch list[\s\S]*Tasks\s+\(ic_tasks.png\)", screen);

        Assert.Contains("==== Schedule ====", _session.Act("tap Tasks"));
        Assert.IsType<CommunicationSelectableItemsPage>(_session.Phone.CurrentPage);
        screen = _session.Act("tap Schedule: Demolition");
        Assert.Contains("==== Schedule: Demolition ====", screen);
        Assert.Contains("Can we see the quartz sample?", screen);
        // Only the chosen comment moves: the target thread shows it but not the message sent
        // before the move.
        Assert.DoesNotContain("Quartz sample is in the van.", screen);

        _session.Act("type Message = Demolition leaves room for it.", "tap Send");
        // Reads the schedule task thread 201 from the server to confirm the post made after the
        // move was saved there.
        var thread = _session.Read(_session.Phone.Services.GetRequiredService<ICommunicationService>().GetConversationThread(201, CommentType.ScheduleTask));
        Assert.Contains(thread, c => c.CommentText == "Demolition leaves room for it.");
    }

    [Fact]
    public void ATopicChosenAfterAMoveWasLeftOpensItsThreadAndMovesNothing()
    {
        var screen = OpenCountertopComment();
        // Starts a move, picks Tasks, then backs out four times without choosing a task, and opens
        // the Selections topic instead.
        _session.Act($"tap {Number(screen, @"tap \[(\d+)\] CC / Clara Client")}", "tap Move comment", "tap Tasks", "back", "back", "back", "back", "tap Selections");
        _session.Until("Selection: Vanity");

        Assert.Contains("==== Selection: Vanity ====", _session.Act("tap Selection: Vanity"));
        // Reads the selection's thread 311 from the server and checks for the countertop comment.
        var thread = _session.Read(_session.Phone.Services.GetRequiredService<ICommunicationService>().GetConversationThread(311, CommentType.SpecAndSelection));
        Assert.Contains(thread, c => c.CommentText == "Can we see the quartz sample?");
    }

    [Fact]
    public void ACommentMovedToAPunchListOpensThatToDosThread()
    {
        var screen = OpenCountertopComment();
        _session.Act($"tap {Number(screen, @"tap \[(\d+)\] CC / Clara Client")}", "tap Move comment");
        // Choosing Punch list lists the To-Do's.
        Assert.Contains("==== To-Do's ====", _session.Act("tap Punch list"));

        screen = _session.Until("To-do: Order cabinet hardware");
        // The to-do's own tap number sits on the line after its row, so the pattern captures that
        // next number rather than the row's.
        Assert.Contains("==== To-do: Order cabinet hardware ====", _session.Act($"tap {Number(screen, @"row \[\d+\] To-do: Order cabinet hardware\n\s*tap \[(\d+)\]")}"));
        // The moved comment must be in the to-do's thread 1301 on the server.
        var thread = _session.Read(_session.Phone.Services.GetRequiredService<ICommunicationService>().GetConversationThread(1301, CommentType.ToDo));
        Assert.Contains(thread, c => c.CommentText == "Can we see the quartz sample?");
    }

    [Fact]
    public void ABidsConversationOpensFromTheProjectsConversations()
    {
        var screen = SignInToTheInbox("tap Lakeside Remodel / You", "tap Lakeside Remodel / We can build the cabinets for 9,800.");

        Assert.IsType<ConversationThreadPage>(_session.Phone.CurrentPage);
        // A bid thread offers sending to all bidders as well as showing the partner's bid message.
        Assert.Matches(@"PP / Paul Partner / 11:00 AM / We can build the cabinets for 9,800\.[\s\S]*Send to all bidders", screen);
    }

    [Fact]
    public void ABiddersRowOpensTheBiddersThreadWithTheBidsMessages()
    {
        // Opens one bidder's thread through Bids, the bid and the bidder's row.
        SignInToTheInbox("tap Lakeside Remodel / You", "tap Bids", "tap Bid: Lakeside Remodel", "tap Paul Partner");
        Assert.Contains("PP / Paul Partner / 11:00 AM / We can build the cabinets for 9,800.", _session.Until("We can build"));

        _session.Act("type Message = Hello Paul", "tap Send");
        Assert.Matches(@"tap \[\d+\] You / \d+:\d\d [AP]M / Hello Paul", _session.Until("M / Hello Paul"));
    }

    [Fact]
    public void ABidMessageToABidderIsNotShownToTheClient()
    {
        SignInToTheInbox("tap Lakeside Remodel / You", "tap Bids", "tap Bid: Lakeside Remodel", "tap Paul Partner");
        _session.Until("We can build");
        _session.Act("type Message = Could you start the cabinets on Jan 4?", "tap Send");
        _session.Until("M / Could you start the cabinets on Jan 4?");
        // Four backs leave the bidder's thread for the tab bar before signing out and signing in
        // as the client.
        _session.Act("back", "back", "back", "back", "tap More", "tap Sign out", "type Email = client@example.test", "type Password = client1", "tap Sign In");
        _session.Until("Lakeside Remodel / 12 Lake Road", "[2] Inbox");
        _session.Act("tap Inbox", "tap Lakeside Remodel / Maria Manager");

        Assert.DoesNotContain("Jan 4", _session.Until("Demolition starts Monday."));
        _session.Act("tap Bids");
        // The client's Bids topic must show no conversation for the bid at all.
        Assert.DoesNotContain("Bid: Lakeside Remodel", _session.Until("No conversations yet"));
    }

    [Fact]
    public async Task AMessageInOneBiddersThreadIsNotListedForAnotherBidder()
    {
        // The default session is ended first so only one phone and server run at a time.
        await _session.DisposeAsync();
        // Inserts a second partner at the head of the seeded Users list, on project 101, so the
        // bid has two bidders.
        _session = await PhoneSession.StartAsync("inbox", data => data.Replace("\"Users\": [", "\"Users\": [ { \"UserId\": 5, \"Email\": \"petra@example.test\", "
            + "\"Password\": \"petra1\", \"UserType\": \"Partner\", \"FirstName\": \"Petra\", \"LastName\": \"Partner\", \"ProjectIds\": [ 101 ] },"));
        SignInToTheInbox("tap Lakeside Remodel / You", "tap Bids", "tap Bid: Lakeside Remodel", "tap Petra Partner");
        _session.Act("type Message = Petra, please confirm your crew size.", "tap Send");
        _session.Until("M / Petra, please confirm your crew size.");
        // Signs in as the other partner, who must not see the message sent to Petra.
        _session.Act("back", "back", "back", "back", "tap More", "tap Sign out", "type Email = partner@example.test", "type Password = partner1", "tap Sign In");
        _session.Until("Lakeside Remodel / 12 Lake Road", "[2] Inbox");
        _session.Act("tap Inbox");

        Assert.Contains("Lakeside Remodel / You", _session.Until("Lakeside Remodel / You"));
        _session.Act("tap Lakeside Remodel / You", "tap Lakeside Remodel / We can build the cabinets for 9,800.");
        Assert.DoesNotContain("crew size", _session.Until("We can build"));
    }

    [Fact]
    public void TheBidsOwnMessageNotSentToAllBiddersIsNotListedInABiddersThread()
    {
        SignInToTheInbox("tap Lakeside Remodel / You", "tap Lakeside Remodel / We can build the cabinets for 9,800.");
        // Sends from the bid's own thread, not from a bidder's thread or to all bidders.
        _session.Act("type Message = Could your crew begin February 2?", "tap Send");
        _session.Until("M / Could your crew begin February 2?");
        _session.Act("back", "tap Bids", "tap Bid: Lakeside Remodel");

        Assert.Contains("Paul Partner / We can build the cabinets for 9,800.", _session.Until("Paul Partner / We can build"));
        _session.Act("tap Paul Partner");
        // The bidder's thread still shows the bid but not the message sent only in the bid's
        // thread.
        Assert.DoesNotContain("February", _session.Until("We can build"));
    }

    [Fact]
    public void APartnersReplyToTheBidIsListedInTheBidsThread()
    {
        // Signs in as the partner, whose Inbox opens the bid thread through the project's
        // conversations.
        _session.SignIn("partner@example.test", "partner1");
        _session.Act("tap Inbox", "tap Lakeside Remodel / You", "tap Lakeside Remodel / We can build the cabinets for 9,800.");
        _session.Act("type Message = Ready to start", "tap Send");

        Assert.Matches(@"tap \[\d+\] You / \d+:\d\d [AP]M / Ready to start", _session.Until("M / Ready to start"));
    }

    [Fact]
    public void ABidMessageWithAPhotoAndAMentionIsListedWithItsTimeAndPhoto()
    {
        SignInToTheInbox("tap Lakeside Remodel / You", "tap Bids", "tap Bid: Lakeside Remodel", "tap Paul Partner");
        _session.Until("We can build");
        // Attaches a photo before typing a partial mention, so both are sent in one message.
        var screen = _session.Act("tap +", "answer Choose picture", "choose photo.png", "type Message = Hi @Eri");
        _session.Act($"tap {Number(screen, @"\[(\d+)\] Erik Employee")}", "type Message = Hi @Erik Employee see the hinge", "tap Send");

        Assert.Matches(@"tap \[\d+\] You / \d+:\d\d [AP]M / Hi @Erik Employee see the hinge", _session.Until("M / Hi @Erik"));
        var messages = _session.Phone.CurrentPage.FindByName<VerticalStackLayout>("MessagesStack");
        // The photo appears as a cached image loaded from an address whose path starts with
        // /files/, matched with a property pattern on the image source.
        Assert.Contains(messages.GetVisualTreeDescendants().OfType<FFImageLoading.Maui.CachedImage>(), i => i.Source is UriImageSource { Uri.AbsolutePath: var path } && path.StartsWith("/files/"));
    }
}
