/*
 * Exercises the conversations page's view model directly, without a phone. It uses the app's
 * CommunicationService over a signed-in server session and fakes for every other dependency. It
 * loads one project's conversations, checks their newest-first order and the page title, then runs
 * a search and checks the narrowed list.
 */
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.Screens.Start;
using SyreRa.UI.Entities.DataTransfer.MainTabs.Communications;
using SyreRa.UI.Entities.Interfaces;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Communications;

namespace SyreRa.Tests.Screens.Comms;

/// <summary>
/// A project's conversations with the app's own communication service against the server stand-in.
/// </summary>
public class ConversationsTests : IAsyncLifetime
{
    private ServerSession _session;

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        Assert.True(await _session.Auth.SignIn("manager@northwind.test", "manager1"));
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task ConversationsListTheServersCommentsNewestFirstAndSearchNarrowsThem()
    {
        // "get_" plus the property name is the getter's method name, so the fake answers reads of
        // RegisteredMobileDevice with a new, empty device record.
        var preferences = Fake<IPreferencesHelper>.Create().Returns("get_" + nameof(IPreferencesHelper.RegisteredMobileDevice), new MobileDeviceInformation());
        var model = new ConversationsPageViewModel(_session.Connectivity, new CommunicationService(_session.Http),
            Fake<ISettingsService>.Create().Object, Fake<IFeatureHelper>.Create().Object, preferences.Object,
            Fake<IPersistedDataWrapper>.Create().Object, _session.Analytics, Fake<IMessageDialogService>.Create().Object,
            _session.UserData, Fake<INavigationHelper>.Create().Object);
        // Project 101 is the project whose seeded comments are expected below.
        model.TransferredData = new ConversationsPageDataTransfer { ProjectId = 101, ProjectName = "Lakeside Remodel" };

        model.Load.Execute(null);
        // Polls every 20 ms for up to 10 seconds (10000 / 20 = 500 checks); on timeout the next
        // assertion fails and shows the list as loaded so far.
        for (var waited = 0; !model.LoadCompleted && waited < 10000; waited += 20)
            await Task.Delay(20);
        Assert.Equal(["Which tile colour for the backsplash?", "Can we see the quartz sample?", "Demolition starts Monday.", "We can build the cabinets for 9,800."],
            model.ProjectConversations.Select(c => c.CommentText));
        Assert.Equal("Lakeside Remodel", model.PageTitle);

        model.SearchConversations.Execute("quartz");
        // The search is awaited the same way, ending once exactly one conversation remains.
        for (var waited = 0; model.ProjectConversations.Count != 1 && waited < 10000; waited += 20)
            await Task.Delay(20);
        Assert.Equal("Can we see the quartz sample?", Assert.Single(model.ProjectConversations).CommentText);
    }
}
