using SyreRa.Tests.Start;
using SyreRa.UI.Pages.MainTabs.Projects.Schedule.NewScheduleTasks;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// A project's schedule on the phone stand-in against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class SchedulePhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("schedule");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    private string OpenSchedule(string email, string password, string row)
    {
        _session.SignIn(email, password);
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until(row);
        _session.Act("tap " + row);
        return _session.Until("4 Cabinets");
    }

    [Fact]
    public void ATaskIsAddedWithAnAssignee()
    {
        OpenSchedule("manager@northwind.test", "manager1", "Schedule / 1");
        // The list's toolbar: the calendar icon, then the add icon (after the five tabs).
        _session.Act("tap 7", "type taskNameEntry = Tile", "tap " + PhoneSession.Translation("Edit"));
        _session.Until("Maria Manager");
        _session.Act("tap Maria Manager", "tap " + PhoneSession.Translation("Done"), "tap " + PhoneSession.Translation("Done"));

        var screen = _session.Until("==== 5 Tile ====", "MM / Maria Manager");
        Assert.IsType<NewScheduleTaskDetailsPage>(_session.Phone.CurrentPage);
        Assert.Contains("MM / Maria Manager", screen);
    }
}
