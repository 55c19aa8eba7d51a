/*
 * Checks the entries filter page model on its own. The test hands it three filter items, loads it
 * and selects one. It then inspects the grouping, the selection flags and the calls recorded on
 * the navigation helper.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Tests.Core;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.TimeClock;

namespace SyreRa.Tests.Screens.TimeClock;

public class EntriesFilterTests
{
    /// <summary>
    /// The entries tab sends its filters ("My Entries", "All Team Members", then the employees);
    /// the filter page groups them and hands the one tapped back to the entries tab.
    /// </summary>
    [Fact]
    public void TheChosenFilterIsCheckedAndSentBackToTheEntriesTab()
    {
        var navigation = Fake<INavigationHelper>.Create();
        var model = new TimeClockEntriesFilterPageViewModel(Fake<IAnalyticsService>.Create().Object, Fake<IUserDataHelper>.Create().Object, navigation.Object);
        var mine = new SelectableItemDisplayModel { GroupName = "1", TypeId = 1, Description = "My Entries", IsSelected = true };
        var erik = new SelectableItemDisplayModel { GroupName = "Team", TypeId = 2, Description = "Erik Employee" };
        // My Entries starts checked and shares group "1" with All Team Members (TypeId -2), so the
        // three items form two groups.
        model.TransferredData = new List<SelectableItemDisplayModel> { mine, new() { GroupName = "1", TypeId = -2, Description = "All Team Members" }, erik };

        model.Load.Execute(null);
        model.EmployeeSelected.Execute(erik);

        Assert.Equal(["1", "Team"], model.EmployeesList.Select(g => g.Key));
        Assert.True(erik.IsSelected);
        Assert.False(mine.IsSelected);
        // The item sent back must be the same instance that was tapped, and the page is then
        // popped.
        Assert.Contains(navigation.Calls, c => c.Name == nameof(INavigationHelper.SendDataToModel) && c.Args[0] == erik);
        Assert.Contains(navigation.Calls, c => c.Name == nameof(INavigationHelper.PopAsync));
    }
}
