/*
 * Drives a signed-in phone session through the Inbox with scripted taps and checks the text each
 * screen renders. Each test starts its own session under the "topics" name, can pass an edit that
 * rewrites the session's data text before start, and then signs in. Steps given to Act run in
 * order, and Until waits for text to appear before a later step relies on it. The session is
 * disposed after every test.
 */
using SyreRa.Tests.Start;

namespace SyreRa.Tests.Screens.Comms;

/// <summary>
/// The Inbox's conversations and topics, and who sees a bid's message, on the phone stand-in
/// against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class InboxTopicsTests : IAsyncLifetime
{
    /// <summary>
    /// Set by SignInAsync rather than InitializeAsync, and every test here calls SignInAsync first,
    /// so DisposeAsync has a session to dispose.
    /// </summary>
    private PhoneSession _session;

    /// <summary>
    /// Nothing starts here because the session needs the per-test data edit, which only SignInAsync
    /// receives.
    /// </summary>
    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync() => await _session.DisposeAsync();

    /// <summary>
    /// editData is passed straight to StartAsync; the tests use it to splice extra entries into the
    /// data text with string replacements.
    /// </summary>
    private async Task SignInAsync(string email, string password, Func<string, string> editData = null)
    {
        _session = await PhoneSession.StartAsync("topics", editData);
        _session.SignIn(email, password);
    }

    [Fact]
    public async Task TheComposeTopicsProjectMessagesAndRfiConversationOpenTheProjectsThreadAndTheQuestion()
    {
        // Appends "RequestForInformation" to the list that ends with "CEOReport", which enables
        // the RFI conversation topic tapped in the second half.
        await SignInAsync("manager@northwind.test", "manager1", data => data.Replace("\"CEOReport\" ]", "\"CEOReport\", \"RequestForInformation\" ]"));
        _session.Act("tap Inbox", "tap ic_plus.png", "tap Lakeside Remodel / 12 Lake Road", "tap Project messages");
        _session.Until("row [3] Lakeside Remodel");
        // "tap 4" taps the element rendered as [4], so the preceding Until must have let the list
        // render first.
        Assert.Contains("Demolition starts Monday.", _session.Act("tap 4"));

        // Two backs return to the topics list that the compose button opened.
        _session.Act("back", "back", "tap RFI conversation");
        _session.Until("Question: Which tile colour for the backsplash?");
        Assert.Contains("==== Question: Which tile colour for the backsplash? ====", _session.Act("tap 4"));
    }

    [Fact]
    public async Task AToDosConversationIsTitledWithTheToDo()
    {
        await SignInAsync("manager@northwind.test", "manager1", data => data.Replace("\"Comments\": [", "\"Comments\": [ { \"CommentOId\": 505, \"CommentFK\": 1301, "
            + "\"CommentTypeId\": \"ToDo\", \"CommentText\": \"Hardware to match the pulls\", \"CommentDateTime\": \"2026-11-20T10:00:00\" },"));
        _session.Act("tap Inbox", "tap Lakeside Remodel / You");

        Assert.Contains("Order cabinet hardware / Hardware to match the pulls", _session.Until("Hardware to match the pulls"));
    }

    [Fact]
    public async Task ABidMessageSentToAllBiddersShowsForTheTradePartner()
    {
        await SignInAsync("manager@northwind.test", "manager1");
        _session.Act("tap Inbox", "tap Lakeside Remodel / You", "tap Lakeside Remodel / We can build the cabinets for 9,800.");
        _session.Act("tap Send to all bidders", "type Message = Site visit Friday.", "tap Send");
        _session.Until("M / Site visit Friday.");
        // The same session signs out and signs back in as the trade partner; the two backs leave
        // the conversation first.
        _session.Act("back", "back", "tap More", "tap Sign out", "type Email = partner@example.test", "type Password = partner1", "tap Sign In");
        _session.Until("Lakeside Remodel / 12 Lake Road", "[2] Inbox");

        // The partner finds the conversation under the sender's name instead of under "You".
        _session.Act("tap Inbox", "tap Lakeside Remodel / Maria Manager");
        Assert.Contains("Lakeside Remodel / Site visit Friday.", _session.Until("Site visit Friday."));
    }
}
