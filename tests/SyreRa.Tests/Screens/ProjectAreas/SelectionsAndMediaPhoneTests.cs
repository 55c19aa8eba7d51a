using System.Text.RegularExpressions;
using SyreRa.Tests.Start;
using SyreRa.UI.Pages.MainTabs.Projects.Selections;

namespace SyreRa.Tests.Screens.ProjectAreas;

/// <summary>
/// A project's selections, files and photos on the phone stand-in against the server stand-in.
/// </summary>
[Collection(nameof(StartTests))]
public class SelectionsAndMediaPhoneTests : IAsyncLifetime
{
    private PhoneSession _session;

    public async Task InitializeAsync() => _session = await PhoneSession.StartAsync("selections-media");

    public async Task DisposeAsync() => await _session.DisposeAsync();

    [Fact]
    public void ACostLineKeepsItsAmountUnitAndCostTypeWhenOpenedAgainAndCanBeDeleted()
    {
        OpenProjectItem("Change Orders");
        // The list's add toolbar item and the line item's add-cost-line button show no text here.
        _session.Act(Number(_session.Until("Add pantry shelving"), "toolbar"), "tap Create line item");
        var costLine = _session.Act(Number(_session.Until("COST LINES"), "button"));
        var pickers = Regex.Matches(costLine, @"picker \[(\d+)\]");
        _session.Act("type costLineDescriptionEntry = Pendant lights", "type quantityEntry = 2", "type unitEntry = 12.5",
            $"pick {pickers[0].Groups[1].Value} = Hour", $"pick {pickers[1].Groups[1].Value} = Material", "tap Accounting code");
        _session.Act("tap 01 Site work");
        _session.Act("tap Done");

        var edit = _session.Act("tap Pendant lights / 25.00");
        Assert.IsType<AddEditSpecAndSelectionCostLinePage>(_session.Phone.CurrentPage);
        Assert.Contains("unitEntry: 12.5", edit);
        Assert.Equal(["Hour", "Material"], ((IElementController)_session.Phone.CurrentPage).Descendants().OfType<Picker>()
            .Select(p => p.SelectedIndex < 0 ? "" : p.Items[p.SelectedIndex]));

        Assert.DoesNotContain("Pendant lights", _session.Act("tap Delete cost line"));
        Assert.IsType<AddEditSelectionPage>(_session.Phone.CurrentPage);
    }

    /// <summary>
    /// Signs in as the manager and opens an item of Lakeside Remodel's menu.
    /// </summary>
    private void OpenProjectItem(string item)
    {
        _session.SignIn("manager@northwind.test", "manager1");
        _session.Until("Lakeside Remodel / 12 Lake Road");
        _session.Act("tap Lakeside Remodel / 12 Lake Road");
        _session.Until(item);
        _session.Act("tap " + item);
    }

    /// <summary>
    /// "tap N" for the first toolbar item or button on the screen.
    /// </summary>
    private static string Number(string screen, string kind) => "tap " + Regex.Match(screen, kind + @" \[(\d+)\]").Groups[1].Value;
}
