/*
 * Drives the whole app on a PhoneSession against a local server through text commands such as tap,
 * type, answer, back and wait, and asserts on the rendered screen text and the current page type.
 * Each test creates its own session, mostly through SignInAsync, and DisposeAsync ends it. The
 * seed data is JSON text, so tests alter it with literal string replacements passed to StartAsync
 * or RestartAsync. RestartServerAsync, Server.StopAsync and RestartAsync let a test change the
 * server or start the app again partway through. Sharing the StartTests collection keeps these
 * tests from running in parallel with those.
 */
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Tests.Start;
using SyreRa.UI.Pages.Auth;
using SyreRa.UI.Pages.DeadEnds;
using SyreRa.UI.Pages.MainTabs.CeoDashboard;
using SyreRa.UI.Pages.MainTabs.Projects.JobLogs;
using SyreRa.UI.Pages.MainTabs.Projects.Questions;
using SyreRa.UI.Pages.MainTabs.Projects.ToDosAndWarranty;
using SyreRa.UI.Pages.Settings;

namespace SyreRa.Tests.Screens.Start;

/// <summary>
/// The start's dead ends, a second start, and the settings (More) tab's rows on the phone
/// stand-in against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class SettingsPhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync() => await _session.DisposeAsync();

    /// <summary>
    /// Starts a session on the settings data set, optionally editing its seed text first, then
    /// signs in.
    /// </summary>
    private async Task SignInAsync(string email, string password, Func<string, string> editData = null)
    {
        _session = await PhoneSession.StartAsync("settings", editData);
        _session.SignIn(email, password);
    }

    [Fact]
    public async Task UnderMaintenanceAPhoneSignedInBeforeOffersRetryAndSignOutAndRetryEntersOnceMaintenanceEnds()
    {
        await SignInAsync("manager@northwind.test", "manager1");
        // Flips the maintenance flag in the seed text; Replace is literal, so the spacing must
        // match exactly or nothing changes.
        await _session.RestartAsync(data => data.Replace("\"SiteUnderMaintenance\": false", "\"SiteUnderMaintenance\": true"));

        // The buttons' numbers vary, so only their order is checked: Retry, then Sign out.
        Assert.Matches(@"button \[\d+\] Retry\s+button \[\d+\] Sign out", _session.Until("The site is under maintenance"));
        Assert.IsType<MaintenancePage>(_session.Phone.CurrentPage);
        _session.Act("tap Retry");
        _session.Until("The site is under maintenance");
        Assert.IsType<MaintenancePage>(_session.Phone.CurrentPage);
        // Restarting the server without an edit clears maintenance, so the next retry reaches the
        // tabs, with More in slot 5 and the seeded project listed.
        await _session.RestartServerAsync();
        _session.Act("tap Retry");
        Assert.Contains("[5] More", _session.Until("[5] More", "Lakeside Remodel"));
    }

    [Fact]
    public async Task SigningOutOfTheMaintenancePageOnceMaintenanceEndsSignsInAgain()
    {
        await SignInAsync("manager@northwind.test", "manager1");
        await _session.RestartAsync(data => data.Replace("\"SiteUnderMaintenance\": false", "\"SiteUnderMaintenance\": true"));
        _session.Until("The site is under maintenance");
        await _session.RestartServerAsync();

        // Only the password is typed, so the sign-in form must still hold the email after this
        // sign-out.
        _session.Act("tap Sign out", "type Password = manager1", "tap Sign In");
        Assert.Contains("[5] More", _session.Until("[5] More", "Lakeside Remodel"));
    }

    [Fact]
    public async Task SigningOutAfterAServerRestartLetsTheNextSignInLastAndAFailedSignOutSaysSo()
    {
        await SignInAsync("manager@northwind.test", "manager1");
        await _session.RestartAsync();
        _session.Act("tap More", "tap Sign out", "type Password = manager1", "tap Sign In");
        // A second restart after the fresh sign-in must still land on the tabs, not on sign-in.
        await _session.RestartAsync();
        Assert.Contains("[5] More", _session.Until("[5] More", "Lakeside Remodel"));

        _session.Act("tap More");
        // With the server stopped, sign-out fails: the default error alert shows and the phone
        // stays on AppSettingsPage.
        await _session.Server.StopAsync();
        Assert.Contains($"alert: {PhoneSession.Translation("Default_Error_Title")}", _session.Act("tap Sign out"));
        Assert.IsType<AppSettingsPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public async Task ASecondStartKeepsThePhoneSignedIn()
    {
        await SignInAsync("manager@northwind.test", "manager1");
        await _session.RestartAsync();

        // After a restart, opening a conversation must show its row without the default error
        // body.
        _session.Act("tap Inbox");
        var screen = _session.Until("Lakeside Remodel / You");
        Assert.Contains("Lakeside Remodel / You", screen);
        Assert.DoesNotContain("Default error body", screen);
    }

    [Fact]
    public async Task TheForceUpdatePagesButtonOpensTheStore()
    {
        // Adding a breaking 9.0.0 release to the seeded version list puts the app behind a
        // required update, so it opens ForceAppUpdatePage.
        await SignInAsync("manager@northwind.test", "manager1", data => data.Replace("{ \"Version\": \"1.0.0\", \"IsBreaking\": false }",
            "{ \"Version\": \"1.0.0\", \"IsBreaking\": false }, { \"Version\": \"9.0.0\", \"IsBreaking\": true }"));

        Assert.IsType<ForceAppUpdatePage>(_session.Phone.CurrentPage);
        // The store button is the first button rendered, so its number is taken from the first
        // match.
        var store = Regex.Match(_session.Screen.Render(), @"button \[(\d+)\]").Groups[1].Value;
        Assert.Contains("[browser] https://play.google.com/store/apps/details?id=", _session.Act($"tap {store}"));
    }

    [Fact]
    public async Task SigningOutOfTheForceUpdatePageOfAPhoneNeverSignedInOpensSignIn()
    {
        // Here the only seeded version becomes breaking, and the app is started directly without
        // signing in.
        _session = await PhoneSession.StartAsync("settings", data => data.Replace("\"Version\": \"1.0.0\", \"IsBreaking\": false", "\"Version\": \"9.0.0\", \"IsBreaking\": true"));
        _session.Phone.Start(SyreRa.Host.Program.CreateMauiApp);
        _session.Until("Update required");

        Assert.DoesNotContain("alert", _session.Act("tap Sign out"));
        Assert.IsType<SignInPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public async Task TheMoreTabShowsTheUsersCardAndAddsTheContractorsShortcut()
    {
        await SignInAsync("manager@northwind.test", "manager1");

        Assert.Matches(@"MM\s+Maria Manager\s+manager@northwind.test", _session.Act("tap More"));
        // The server's port varies per run; the shortcut link carries the contractor's id, 1.
        Assert.Matches(@"\[home screen shortcut\] Northwind Builders -> http://127.0.0.1:\d+/mobile/applink.aspx\?contractorid=1",
            _session.Act("tap Add to homescreen"));
    }

    [Fact]
    public async Task APartnersSettingsShowItsCardWithoutTheShortcut()
    {
        await SignInAsync("partner@example.test", "partner1");

        var screen = _session.Act("tap Settings");
        Assert.Matches(@"PP\s+Paul Partner\s+partner@example.test", screen);
        Assert.DoesNotContain("Add to homescreen", screen);
    }

    [Fact]
    public async Task AProjectGroupPickedForNotificationsShowsAndRestoringTheDefaultsResetsIt()
    {
        await SignInAsync("manager@northwind.test", "manager1");

        Assert.Contains("Projects / Residential", _session.Act("tap More", "tap Notifications", "tap Projects / All", "tap Residential"));
        Assert.IsType<NotificationSettingsPage>(_session.Phone.CurrentPage);
        // Restoring the defaults needs the Ok answer to the confirmation, after which the project
        // group is back to All.
        Assert.Contains("Projects / All", _session.Act("tap Restore notification defaults", "answer Ok"));
    }

    [Fact]
    public async Task TheNotificationTypesAndProjectsPagesKeepTheirTitlesAfterATabSwitch()
    {
        await SignInAsync("manager@northwind.test", "manager1");
        // tap 1 and tap 5 pick tabs by number, so the pages' titles are checked after leaving the
        // More tab and coming back to it.
        _session.Act("tap More", "tap Notifications", "tap Types / All", "tap 1");

        Assert.Contains("==== Types ====", _session.Act("tap 5"));
        _session.Act("back", "tap Projects / All", "tap 1");
        Assert.Contains("==== Projects ====", _session.Act("tap 5"));
        Assert.IsType<ProjectSettingsPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public async Task NotificationsTurnedOffStayOffAtTheNextStart()
    {
        await SignInAsync("manager@northwind.test", "manager1");
        // The first switch on the notifications screen is the toggle; its number is read from the
        // screen.
        var toggle = Regex.Match(_session.Act("tap More", "tap Notifications"), @"switch \[(\d+)\]").Groups[1].Value;
        _session.Act($"tap {toggle}");
        await _session.RestartAsync();
        _session.Until("[5] More");

        // The lookahead fails if an alert appears anywhere after the switch.
        Assert.Matches(@"switch \[\d+\] off(?![\s\S]*alert)", _session.Act("tap More", "tap Notifications"));
    }

    [Fact]
    public async Task NotificationsTurnedOffArePausedOnTheServer()
    {
        await SignInAsync("manager@northwind.test", "manager1");
        var toggle = Regex.Match(_session.Act("tap More", "tap Notifications"), @"switch \[(\d+)\]").Groups[1].Value;
        // wait lets the save reach the server before the setting is read back through
        // ISettingsService.
        _session.Act($"tap {toggle}", "wait");

        Assert.True(_session.Read(_session.Phone.Services.GetRequiredService<ISettingsService>().GetPushNotificationSettings()).NotificationPaused);
    }

    [Fact]
    public async Task NotificationTypesChosenFromTheProjectsConversationsReadSoWhenOpenedAgain()
    {
        await SignInAsync("client@example.test", "client1");
        // The client visits the notifications screen once, before the restart that precedes
        // choosing None.
        _session.Act("tap Settings", "tap Notifications");
        await _session.RestartAsync();
        _session.Until("Messages");
        _session.Act("tap Messages", "tap ic_settings.png", "tap None", "tap Done");

        Assert.Matches(@"tap \[\d+\] None\s+\(ic_check.png\)", _session.Act("tap ic_settings.png"));
    }

    [Fact]
    public async Task NotificationsTurnedOffAndOnAfterTheServerStartsAgainSaveWithoutAnError()
    {
        await SignInAsync("manager@northwind.test", "manager1");
        var toggle = Regex.Match(_session.Act("tap More", "tap Notifications"), @"switch \[(\d+)\]").Groups[1].Value;
        // The toggle's number is read before the server restart, then the toggle is tapped twice,
        // off and back on.
        await _session.RestartServerAsync();

        // The switch must end on, with no alert after it.
        Assert.Matches(@"switch \[\d+\] on(?![\s\S]*alert)", _session.Act($"tap {toggle}", $"tap {toggle}"));
    }

    [Fact]
    public async Task TheProjectsSearchBarShowsItsPlaceholderAndTheCommunitysBackArrowItsIconAndGoesBackToMore()
    {
        await SignInAsync("manager@northwind.test", "manager1");

        // The projects tab shows first after sign-in, so its search field is checked before any
        // tap.
        Assert.Matches(@"field \[\d+\] Search: ", _session.Screen.Render());
        Assert.Matches(@"tap \[\d+\] ic_back_android.png\s+Community", _session.Act("tap More", "tap Community"));
        _session.Act("tap ic_back_android.png");
        Assert.IsType<AppSettingsPage>(_session.Phone.CurrentPage);
    }

    [Fact]
    public async Task PerformanceAndTheProjectsWebViewMenuItemsOpenTheirPages()
    {
        await SignInAsync("manager@northwind.test", "manager1");

        _session.Act("tap More", "tap Performance");
        Assert.IsType<CeoDashboardPage>(_session.Phone.CurrentPage);
        _session.Act("back", "tap Projects", "tap Lakeside Remodel / 12 Lake Road");
        _session.Until("My Tasks");
        // Each row of the project's menu must open its page type, and back returns to the menu
        // before the next row.
        foreach (var (row, page) in new[] { ("To-Do's", typeof(ToDoListPage)), ("Warranty", typeof(WarrantyListPage)),
                     ("Daily Logs", typeof(JobLogListPage)), ("Questions", typeof(QuestionListPage)), ("My Tasks", typeof(PartnerMyTasksPage)) })
        {
            _session.Act($"tap {row}");
            Assert.IsType(page, _session.Phone.CurrentPage);
            _session.Act("back");
        }
    }
}
