using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Initializers;
using SyreRa.Host;
using SyreRa.UI.Entities.Interfaces.Navigation;

namespace SyreRa.Tests.Start;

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
}
