using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.Tests.Start;
using SyreRa.UI.Pages.MainTabs.TimeClock;

namespace SyreRa.Tests.Screens.TimeClock;

/// <summary>
/// The time clock on the phone stand-in against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class TimeClockPhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("time-clock");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    private string OpenTimeClock(string user)
    {
        _session.SignIn($"{user}@northwind.test", $"{user}1");
        _session.Until("Time clock");
        _session.Act("tap Time clock");
        return _session.Until("Clock");
    }

    private TimeClockData ServerTimeClockData() => JsonConvert.DeserializeObject<TimeClockData>(
        _session.Read(_session.Phone.Services.GetRequiredService<ITimeClockService>().GetTimeClockData()));

    [Fact]
    public void AnEntryAddedAndEditedOnItsPageKeepsItsHours()
    {
        OpenTimeClock("employee");
        _session.Act("tap ic_plus.png");
        Assert.IsType<AddEditTimeEntryPage>(_session.Phone.CurrentPage);
        // Without clock times the page says what is missing and stays open.
        Assert.Contains("---- alert: " + PhoneSession.Translation("Oops_Error_Title"), _session.Act("tap Done"));

        _session.Act("answer Ok", "tap Date", $"answer {DateTime.Today.AddDays(-1):yyyy-MM-dd}",
            "tap Clock in", "answer 17:00", "tap Clock out", "answer 18:30", "tap Done");
        Assert.IsType<TimeEntryDetailsPage>(_session.Phone.CurrentPage);
        Assert.Contains("Total hours / 1:30", _session.Until("Total hours / 1:30"));

        _session.Act("tap Edit", "tap Clock out", "answer 19:00", "type reasonForChangeEditor = Stayed late", "tap Done");
        Assert.Contains("Total hours / 2:00", _session.Until("Total hours / 2:00"));
    }

    /// <summary>
    /// The entry's timer starts at 00:00; Switch, offered while clocked in, closes the entry and
    /// opens one with the activity chosen.
    /// </summary>
    [Fact]
    public void ASwitchToAnotherActivityChangesTheOpenEntryOnTheServer()
    {
        OpenTimeClock("employee");
        _session.Act("tap Clock in", "answer Ok");
        var shown = _session.Until("Clock out");
        Assert.Matches(@"Clocked in\s+00:00", shown);

        _session.Act("tap " + SwitchButton(shown), "tap Activity / 01 Site work", "tap 02 Framing");
        _session.Act("tap " + SwitchButton(_session.Until("02 Framing")), "answer Ok", "answer Ok");
        _session.Until("Clock out");

        Assert.Equal(11, ServerTimeClockData().CurrentEntry.CostCodeId);
    }

    /// <summary>
    /// The number of the (start or complete) Switch button on the screen.
    /// </summary>
    private static string SwitchButton(string screen) =>
        Regex.Match(screen, $@"button \[(\d+)\] {Regex.Escape(PhoneSession.Translation("Switch"))}$", RegexOptions.Multiline).Groups[1].Value;
}
