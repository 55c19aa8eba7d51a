using System.Globalization;
using Core.Entities.Shared;
using Microsoft.AspNetCore.Builder;
using SyreRa.Core.Entities.Constants;
using SyreRa.Host;
using SyreRa.UI.Pages.Auth;

namespace SyreRa.Tests.Screens;

/// <summary>
/// The joined program for a screen test: the server stand-in on a free loopback port and the app
/// on the phone stand-in pointed at it, driven through the phone's screen as the user does. Tests
/// using it join the StartTests collection, and sign in on the test's own thread, which becomes
/// the phone's UI thread.
/// </summary>
public sealed class PhoneSession : IAsyncDisposable
{
    public WebApplication Server { get; private set; }
    public Phone Phone { get; private set; }
    public Screen Screen { get; private set; }

    /// <summary>
    /// The server's data file, a copy of its seed (edited, if the test asks) in the session's own
    /// folder, where the server keeps its sign-in tokens beside it.
    /// </summary>
    private string _serverData;

    public static async Task<PhoneSession> StartAsync(string name, Func<string, string> editData = null)
    {
        var folder = Path.Combine(Path.GetTempPath(), $"syrera-{name}-" + Guid.NewGuid().ToString("N"));
        var session = new PhoneSession { _serverData = Path.Combine(folder + "-server", "server-data.json") };
        session.Server = await session.StartServerAsync("http://127.0.0.1:0", editData);
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, session.Server.Urls.First());
        session.Phone = new Phone(folder);
        session.Screen = new Screen(session.Phone);
        return session;
    }

    private async Task<WebApplication> StartServerAsync(string url, Func<string, string> editData)
    {
        var seed = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server-data.json"));
        Directory.CreateDirectory(Path.GetDirectoryName(_serverData));
        File.WriteAllText(_serverData, editData?.Invoke(seed) ?? seed);
        var server = SyreRa.Server.Program.Build([url, "--data", _serverData]);
        await server.StartAsync();
        return server;
    }

    /// <summary>
    /// A second start, as the README's command makes one: the server stand-in again on its
    /// address (its seed edited, if the test asks) and the app again on the same phone.
    /// </summary>
    public async Task RestartAsync(Func<string, string> editData = null)
    {
        await RestartServerAsync(editData);
        Phone = new Phone(Phone.DataDirectory);
        Screen = new Screen(Phone);
        Phone.Start(Program.CreateMauiApp);
        Screen.Render();
    }

    /// <summary>
    /// The server stand-in alone started again on its address (its seed edited, if the test asks),
    /// the app running on.
    /// </summary>
    public async Task RestartServerAsync(Func<string, string> editData = null)
    {
        var url = Server.Urls.First();
        await Server.DisposeAsync();
        Server = await StartServerAsync(url, editData);
    }

    /// <summary>
    /// Starts the app, waits for the sign-in screen and signs in there.
    /// </summary>
    public void SignIn(string email, string password)
    {
        Phone.Start(Program.CreateMauiApp);
        for (var waited = 0; Phone.CurrentPage is not SignInPage && waited < 20; waited++)
            Phone.Pump();
        Screen.Render();
        Act($"type Email = {email}", $"type Password = {password}", "tap Sign In");
    }

    /// <summary>
    /// Acts on the screen, letting the app settle after each action; returns the screen after the
    /// last one (with what the phone showed outside the page, which a print shows once).
    /// </summary>
    public string Act(params string[] actions)
    {
        var shown = "";
        foreach (var action in actions)
        {
            Assert.True(Program.Do(Phone, Screen, action), action);
            Phone.Pump();
            shown = Screen.Render();
        }
        return shown;
    }

    /// <summary>
    /// Lets the app work until the screen shows all the texts (its calls to the server can
    /// outlast a quiet spell of the phone's pump on a busy machine), at most 20 pumps; returns
    /// the last screen.
    /// </summary>
    public string Until(params string[] texts)
    {
        var shown = Screen.Render();
        for (var pumps = 0; !texts.All(shown.Contains) && pumps < 20; pumps++)
        {
            Phone.Pump();
            shown = Screen.Render();
        }
        return shown;
    }

    /// <summary>
    /// The result of an app call made on the phone's UI thread, which runs while it waits.
    /// </summary>
    public T Read<T>(Task<T> call)
    {
        while (!call.IsCompleted) Phone.Pump();
        return call.Result;
    }

    public static string Translation(string key) => TranslateHelper.GetValue(CultureInfo.CurrentCulture, key);

    public async ValueTask DisposeAsync()
    {
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, null);
        await Server.DisposeAsync();
    }
}
