/*
 * Runs the server program in process on a loopback port and drives it through the app's real
 * HttpHelper, AuthService and TimeClockService. InitializeAsync starts the server on port 0 so a
 * free port is chosen, then points the URL resolver at the first bound address plus /api/. Secured
 * storage is backed by a local variable, so the token saved at sign-in is read back on later
 * requests. The tests cover password checks, opening and closing an entry, overlap rules on edits,
 * and rejection of an unknown token.
 */
using System.Net;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using SyreRa.Core.Data;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Exceptions;
using SyreRa.Core.Entities.Interfaces.BackgroundServices;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.Core.Entities.Shared;
using SyreRa.Core.Http;
using SyreRa.Core.Repositories.Auth;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;

namespace SyreRa.Tests.Server;

/// <summary>
/// The app's own AuthService and TimeClockService, through HttpHelper, against the server
/// stand-in started on a free loopback port with its data file.
/// </summary>
public class ServerTests : IAsyncLifetime
{
    private WebApplication _server;
    private readonly UserDataHelper _userData = new();
    private AuthService _auth;
    private TimeClockService _timeClock;

    public async Task InitializeAsync()
    {
        // Port 0 lets the system choose a free port. The real address is read from _server.Urls
        // only after StartAsync has bound it.
        _server = SyreRa.Server.Program.Build(["http://127.0.0.1:0"]);
        await _server.StartAsync();

        // Sets a Debug configuration only when none is set yet, so any earlier value stays in
        // place.
        ClientConstants.BuildConfiguration ??= new MSBuildConfiguration { Configuration = BuildConfigurations.Debug };
        var analytics = Fake<IAnalyticsService>.Create().Object;
        var appStatus = Fake<IAppStatusHelper>.Create().Object;
        // The platform message handler is a plain HttpClientHandler, so requests go straight to
        // the loopback server.
        var nativeHandler = Fake<INativeHandler>.Create().On("get_" + nameof(INativeHandler.MessageHandler), _ => new HttpClientHandler());
        var urlResolver = Fake<IUrlResolver>.Create().Returns(nameof(IUrlResolver.GetApiUrl), _server.Urls.First() + "/api/");
        var http = new HttpHelper(analytics, nativeHandler.Object, _userData, urlResolver.Object, appStatus);

        // Holds whatever PersistKeyToSecuredStorageAsync stored (args[1]).
        // GetValueFromSecuredStorageAsync returns it, and it is null before any sign-in.
        string key = null;
        // GetObject always returns the caller's default, so only the secured key survives between
        // calls.
        var persisted = Fake<IPersistedDataWrapper>.Create()
            .On(nameof(IPersistedDataWrapper.GetObject), args => args[1])
            .On(nameof(IPersistedDataWrapper.PersistKeyToSecuredStorageAsync), args => { key = (string)args[1]; return Task.FromResult(true); })
            .On(nameof(IPersistedDataWrapper.GetValueFromSecuredStorageAsync), _ => Task.FromResult(key))
            .Returns(nameof(IPersistedDataWrapper.PersistAuthData), true);
        var localDb = Fake<ILocalDBProxy>.Create().Returns(nameof(ILocalDBProxy.InitializeDatabase), true);
        var storage = new DataStorageServices(persisted.Object, appStatus, analytics, localDb.Object);
        _auth = new AuthService(storage, analytics, Fake<IDevice>.Create().Object, http, persisted.Object, _userData,
            Fake<SyreRa.Core.Entities.Interfaces.Http.IConnectivity>.Create().Object, Fake<ISyreRaJobManager>.Create().Object);
        _timeClock = new TimeClockService(analytics, http);
    }

    public async Task DisposeAsync() => await _server.DisposeAsync();

    [Fact]
    public async Task SignInChecksThePasswordAndLoadsTheUser()
    {
        // A wrong password and an unknown email both fail, and neither leaves user data behind.
        Assert.False(await _auth.SignIn("employee@northwind.test", "wrong"));
        Assert.False(await _auth.SignIn("nobody@northwind.test", "employee1"));
        Assert.Null(_userData.GetUserData());

        Assert.True(await _auth.SignIn("employee@northwind.test", "employee1"));
        // The employee account loads as user 2, the id the day-entries query below asks for.
        Assert.Equal(2, _userData.GetUserData().UserId);
        Assert.Equal("Erik Employee", _userData.GetUserData().UserInfo.DisplayName);
    }

    [Fact]
    public async Task ClockInOpensAnEntryTheListsShowAndClockOutClosesIt()
    {
        await _auth.SignIn("employee@northwind.test", "employee1");

        // A clock-in on project 101 with cost code 10 returns the new entry's id in ItemId, which
        // then appears as the open entry.
        var clockIn = await _timeClock.ClockIn(new TimeClockEntry { ProjectId = 101, CostCodeId = 10 });
        Assert.False(clockIn.ValidationError);
        var open = JsonConvert.DeserializeObject<TimeClockData>(await _timeClock.GetTimeClockData()).CurrentEntry;
        Assert.Equal(clockIn.ItemId, open.TimeEntryId);
        Assert.Equal("Lakeside Remodel", open.ProjectName);
        // Asks for today only, for user 2. The just-opened entry appears with no EndTime.
        var today = JsonConvert.DeserializeObject<TimeClockDayEntries>(await _timeClock.GetTimeClockDayEntries(DateTime.UtcNow.Date, DateTime.UtcNow.Date, [2]));
        Assert.Contains(today.EntryDayList.Single().EntryList, e => e.TimeEntryId == clockIn.ItemId && e.EndTime is null);

        // A second clock-in while an entry is open is refused with a validation error, not an
        // exception.
        Assert.True((await _timeClock.ClockIn(new TimeClockEntry { ProjectId = 102 })).ValidationError);

        var clockOut = await _timeClock.ClockOut(open);
        Assert.False(clockOut.ValidationError);
        Assert.Null(JsonConvert.DeserializeObject<TimeClockData>(await _timeClock.GetTimeClockData()).CurrentEntry);
        var closed = JsonConvert.DeserializeObject<TimeClockEntry>(await _timeClock.GetTimeClockEntryDetails(clockIn.ItemId));
        Assert.NotNull(closed.EndTime);
        // Clocking out an already closed entry is refused the same way.
        Assert.True((await _timeClock.ClockOut(open)).ValidationError);
    }

    [Fact]
    public async Task AnEditOverlappingAnotherEntryIsRefusedUnlessTheOtherIsAdjusted()
    {
        await _auth.SignIn("employee@northwind.test", "employee1");
        // Moves entry 1002 into a span that overlaps entry 1001.
        var edit = new TimeClockEntry { TimeEntryId = 1002, ProjectId = 102, StartTimeUtc = new DateTime(2026, 12, 10, 15, 0, 0, DateTimeKind.Utc), EndTime = new DateTime(2026, 12, 10, 17, 0, 0, DateTimeKind.Utc) };

        // With the last flag false, the overlapping edit is refused. With true it is accepted, and
        // entry 1001's end is moved to the edit's start.
        Assert.True((await _timeClock.UpdateTimeClockEntry(edit, "late start", false)).ValidationError);
        Assert.False((await _timeClock.UpdateTimeClockEntry(edit, "late start", true)).ValidationError);

        var other = JsonConvert.DeserializeObject<TimeClockEntry>(await _timeClock.GetTimeClockEntryDetails(1001));
        // EndTime is converted to UTC before it is compared with the UTC start of the edit.
        Assert.Equal(edit.StartTimeUtc, other.EndTime?.ToUniversalTime());
        // Entry 1002's change history then holds exactly one record.
        Assert.Single(JsonConvert.DeserializeObject<EntryHistoryList>(await _timeClock.GetTimeEntryChangeHistory(1002)).HistoryList);
    }

    [Fact]
    public async Task AnUnknownTokenIsRefusedWith401()
    {
        await _auth.SignIn("employee@northwind.test", "employee1");
        // Replaces the issued token in the shared user data that HttpHelper reads with one the
        // server never issued.
        _userData.GetUserData().ValidationToken = "not-issued";

        // The 401 comes back as a CustomHttpException carrying the status code, rather than as a
        // null result.
        var refused = await Assert.ThrowsAsync<CustomHttpException>(() => _timeClock.GetTimeClockData());
        Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
    }
}
