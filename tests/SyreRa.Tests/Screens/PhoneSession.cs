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

    public static async Task<PhoneSession> StartAsync(string name)
    {
        var server = SyreRa.Server.Program.Build(["http://127.0.0.1:0"]);
        await server.StartAsync();
        Environment.SetEnvironmentVariable(ClientConstants.ServerAddressVariable, server.Urls.First());
        var phone = new Phone(Path.Combine(Path.GetTempPath(), $"syrera-{name}-" + Guid.NewGuid().ToString("N")));
        return new PhoneSession { Server = server, Phone = phone, Screen = new Screen(phone) };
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
