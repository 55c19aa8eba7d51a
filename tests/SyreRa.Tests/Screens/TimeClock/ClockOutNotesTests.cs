using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses.TimeClock;
using SyreRa.Tests.Core;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;

namespace SyreRa.Tests.Screens.TimeClock;

/// <summary>
/// Checks that SaveNotes on the clock-out notes page stores the notes under LastSavedNotes through
/// PersistValue, sends the text to the clock tab and pops the page. Persisted data is a Fake whose
/// PersistValue writes into a dictionary, and navigation records its calls. Two cases: ordinary
/// text is kept as typed, and text of only spaces is kept as an empty string.
/// </summary>
public class ClockOutNotesTests
{
    /// <summary>
    /// Done keeps the notes for the next visit (blank ones as empty) and hands the text as typed
    /// to the clock tab, then closes the page.
    /// </summary>
    [Theory]
    [InlineData("Left early for the inspection", "Left early for the inspection")]
    [InlineData("   ", "")]
    public void DoneKeepsTheNotesAndSendsThemToTheClockTab(string typed, string kept)
    {
        var stored = new Dictionary<string, object>();
        var persisted = Fake<IPersistedDataWrapper>.Create()
            .On(nameof(IPersistedDataWrapper.PersistValue), args => { stored[(string)args[0]] = args[1]; return true; });
        var navigation = Fake<INavigationHelper>.Create();
        var model = new ClockOutNotesPageViewModel(persisted.Object, Fake<IAnalyticsService>.Create().Object,
            Fake<IUserDataHelper>.Create().Object, navigation.Object);
        // The page works on transferred clock data; only the current entry's project name is
        // filled and the lists are empty.
        model.TransferredData = new TimeClockData { CurrentEntry = new TimeClockEntry { ProjectName = "Lakeside Remodel" }, Activities = [], EntryTypes = [] };

        model.NotesText = typed;
        model.SaveNotes.Execute(null);

        Assert.Equal(kept, stored["LastSavedNotes"]);
        // The clock tab gets the text exactly as typed, spaces included.
        Assert.Contains(navigation.Calls, c => c.Name == nameof(INavigationHelper.SendDataToModel) && (string)c.Args[0] == typed);
        Assert.Contains(navigation.Calls, c => c.Name == nameof(INavigationHelper.PopAsync));
    }
}
