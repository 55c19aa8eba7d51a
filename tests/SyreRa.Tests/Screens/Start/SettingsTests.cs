/*
 * Checks two settings view models against a ServerSession signed in as one user. InitializeAsync
 * starts the session, resets the shared service container, signs in and loads the user's info,
 * then builds a SettingsService on the session's analytics, device and HTTP client, so saves and
 * reads reach the same server. Navigation goes through a recording proxy, whose recorded call
 * names the tests poll and inspect. Each test starts a command, polls in 20 ms steps for up to ten
 * seconds, then asserts on what the server or model reports.
 */
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Initializers;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using SyreRa.Tests.UI;
using SyreRa.UI.Entities.DataTransfer.Settings;
using SyreRa.UI.Entities.Interfaces.Common;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.Interfaces.Platform;
using SyreRa.UI.Entities.Interfaces.Settings;
using SyreRa.UI.Entities.PageModels.Settings;

namespace SyreRa.Tests.Screens.Start;

/// <summary>
/// A settings screen's view model saving through the app's SettingsService to the server
/// stand-in, signed in as a user of its data.
/// </summary>
[Collection("CoreInitializer.Container")]
public class SettingsTests : IAsyncLifetime
{
    private ServerSession _session;
    private SettingsService _settings;
    /// <summary>
    /// The generated proxy derives from RecordingProxy, so every navigation call a view model makes
    /// is kept in its Calls list as a readable name.
    /// </summary>
    private readonly INavigationHelper _navigation = DispatchProxy.Create<INavigationHelper, NavigatingViewModelTests.RecordingProxy>();

    public async Task InitializeAsync()
    {
        _session = await ServerSession.StartAsync();
        // CoreInitializer.Container is static and shared by the collection, so each test replaces
        // it with an empty provider before any view model is built.
        CoreInitializer.Container = new ServiceCollection().BuildServiceProvider();
        Assert.True(await _session.Auth.SignIn("employee@northwind.test", "employee1"));
        await _session.Auth.UpdateUserInfo();
        _settings = new SettingsService(_session.Analytics, _session.Device, _session.Http);
    }

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public async Task TheNotificationTypesChosenAreSavedAndTheServerReturnsThem()
    {
        var model = new TypesSettingsPageViewModel(_settings, _session.Analytics, Fake<IMessageDialogService>.Create().Object,
            _session.UserData, _navigation);
        var current = await _settings.GetPushNotificationSettings();
        // Hands the page the server's current settings as the notification page would; the Single
        // lookups below expect the trigger types to be listed after this call.
        model.ReceiveData<INotificationSettingsPageViewModel>(new TypesSettingsDataTransfer
        {
            NotificationSettings = current, NotificationTriggerTypeList = current.NotificationTriggerTypeList, UserType = UserType.Contractor
        });

        // UpdateTypes saves asynchronously and the page pops itself when done, so a recorded
        // PopAsync marks the end of the save.
        model.ToggleType.Execute(model.NotificationTriggerTypes.Single(t => t.TypeId == (int)NotificationTriggerType.TypesAtMentionsOnly));
        model.ToggleType.Execute(model.NotificationTriggerTypes.Single(t => t.TypeId == (int)NotificationTriggerType.TypesWhereIResponded));
        model.UpdateTypes.Execute(null);
        var calls = ((NavigatingViewModelTests.RecordingProxy)(object)_navigation).Calls;
        // At most 500 polls of 20 ms, about ten seconds; on timeout the asserts below still run
        // and fail on what the server holds.
        for (var waited = 0; !calls.Contains("PopAsync") && waited < 10000; waited += 20)
            await Task.Delay(20);

        // Reads back from the server, expecting both toggled types in this order.
        Assert.Equal([NotificationTriggerType.TypesWhereIResponded, NotificationTriggerType.TypesAtMentionsOnly],
            (await _settings.GetPushNotificationSettings()).NotificationTriggerTypeList);
        // The page also hands its result back to the notification settings page.
        Assert.Contains($"SendDataToModel<{nameof(ITypesSettingsPageViewModel)},{nameof(INotificationSettingsPageViewModel)}>", calls);
    }

    [Fact]
    public async Task TheSettingsTabShowsTheUsersWorkspaceAndTheCommunityTheServerOffers()
    {
        var model = new AppSettingsPageViewModel(_session.Auth, _session.Device, Fake<ILauncherShortcut>.Create().Object,
            _settings, _session.Analytics, Fake<IMessageDialogService>.Create().Object, _session.UserData,
            Fake<IVersionHelper>.Create().Object, _navigation);

        model.Load.Execute(null);
        // Stops on either outcome, so a failed load shows up as ShowErrorScreen instead of a
        // ten-second wait.
        for (var waited = 0; !model.LoadCompleted && !model.ShowErrorScreen && waited < 10000; waited += 20)
            await Task.Delay(20);

        Assert.False(model.ShowErrorScreen);
        // The workspace name and the community flag both come from the signed-in user's data on
        // the server.
        Assert.Equal("Northwind Builders", model.CurrentWorkSpaceDisplayModel.PrimaryText);
        Assert.True(model.IsCommunityVisible);
    }
}
