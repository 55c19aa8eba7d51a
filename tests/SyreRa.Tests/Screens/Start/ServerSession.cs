/*
 * Starts the server program on a free loopback port with its own copy of the seed data, and wires
 * the app's HttpHelper and AuthService to it for a test. The API url comes from the server's bound
 * url, the device id is fixed, and connectivity always reports connected. Persisted data is kept
 * in memory: secured storage holds one key in a closure, and GetObject hands back its second
 * argument. Disposing the session disposes the server.
 */
using Microsoft.AspNetCore.Builder;
using SyreRa.Core.Data;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Interfaces.BackgroundServices;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Proxies.LocalDatabase;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Shared;
using SyreRa.Core.Http;
using SyreRa.Core.Repositories.Auth;
using SyreRa.Core.Services;
using SyreRa.Tests.Core;
using IConnectivity = SyreRa.Core.Entities.Interfaces.Http.IConnectivity;

namespace SyreRa.Tests.Screens.Start;

/// <summary>
/// The server stand-in on a free loopback port and the app's own HttpHelper and AuthService
/// talking to it, as the start screens' view models take them.
/// </summary>
public sealed class ServerSession : IAsyncDisposable
{
    public WebApplication Server { get; private set; }
    public UserDataHelper UserData { get; } = new();
    public IAnalyticsService Analytics { get; } = Fake<IAnalyticsService>.Create().Object;
    public IConnectivity Connectivity { get; } = Fake<IConnectivity>.Create().Returns("get_" + nameof(IConnectivity.IsConnected), true).Object;
    public IDevice Device { get; } = Fake<IDevice>.Create().Returns("get_" + nameof(IDevice.DeviceId), "test-device").Object;
    public IPersistedDataWrapper Persisted { get; private set; }
    public HttpHelper Http { get; private set; }
    public AuthService Auth { get; private set; }

    public static async Task<ServerSession> StartAsync()
    {
        // A copy of the seed in the session's own folder, where the server keeps its tokens and
        // the test device's push settings, so no other session or run sees them.
        var data = Path.Combine(Path.GetTempPath(), "syrera-server-" + Guid.NewGuid().ToString("N"), "server-data.json");
        Directory.CreateDirectory(Path.GetDirectoryName(data));
        // The seed file is copied from the test output folder, so every session starts from the
        // same data.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "server-data.json"), data);
        // Port 0 lets the operating system pick a free port; the real address is read back from
        // server.Urls once the server has started.
        var server = SyreRa.Server.Program.Build(["http://127.0.0.1:0", "--data", data]);
        await server.StartAsync();
        // The build configuration is set only if it is still null, so every later session in the
        // process keeps the first value.
        ClientConstants.BuildConfiguration ??= new MSBuildConfiguration { Configuration = BuildConfigurations.Debug };

        // This variable holds the one secured-storage key: persisting overwrites it, and reading
        // returns the latest value, or null before any write.
        string key = null;
        var persisted = Fake<IPersistedDataWrapper>.Create()
            .On(nameof(IPersistedDataWrapper.GetObject), args => args[1])
            .On(nameof(IPersistedDataWrapper.PersistKeyToSecuredStorageAsync), args => { key = (string)args[1]; return Task.FromResult(true); })
            .On(nameof(IPersistedDataWrapper.GetValueFromSecuredStorageAsync), _ => Task.FromResult(key))
            .Returns(nameof(IPersistedDataWrapper.PersistAuthData), true).Object;
        var session = new ServerSession { Server = server, Persisted = persisted };
        var appStatus = Fake<IAppStatusHelper>.Create().Object;
        var nativeHandler = Fake<INativeHandler>.Create().On("get_" + nameof(INativeHandler.MessageHandler), _ => new HttpClientHandler());
        // The API url is built from the first bound url, which is known only after StartAsync.
        var urlResolver = Fake<IUrlResolver>.Create().Returns(nameof(IUrlResolver.GetApiUrl), server.Urls.First() + "/api/");
        session.Http = new HttpHelper(session.Analytics, nativeHandler.Object, session.UserData, urlResolver.Object, appStatus);
        // AuthService gets storage whose local database reports itself initialised.
        var storage = new DataStorageServices(persisted, appStatus, session.Analytics,
            Fake<ILocalDBProxy>.Create().Returns(nameof(ILocalDBProxy.InitializeDatabase), true).Object);
        session.Auth = new AuthService(storage, session.Analytics, session.Device, session.Http, persisted, session.UserData,
            session.Connectivity, Fake<ISyreRaJobManager>.Create().Object);
        return session;
    }

    /// <summary>
    /// Only the server is disposed here.
    /// </summary>
    public ValueTask DisposeAsync() => Server.DisposeAsync();
}
