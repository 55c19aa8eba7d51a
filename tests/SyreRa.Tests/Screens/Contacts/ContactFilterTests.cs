using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Entities.Interfaces.Repositories;
using SyreRa.Core.Entities.Responses;
using SyreRa.Core.Repositories;
using SyreRa.Tests.Core;
using SyreRa.UI.Entities.Interfaces.Navigation;
using SyreRa.UI.Entities.PageModels.MainTabs.Contacts;

namespace SyreRa.Tests.Screens.Contacts;

public class ContactFilterTests
{
    /// <summary>
    /// The filter page lists the contact types the contacts list loaded with the current one
    /// checked; the type tapped becomes the contact helper's filter, which the list applies.
    /// </summary>
    [Fact]
    public void TheTappedContactTypeBecomesTheContactsFilter()
    {
        var helper = new CurrentContactHelper();
        helper.AvailableContactTypes.AddRange([new GenericListItem { ItemId = -9999, ItemText = "All Contact Types" }, new GenericListItem { ItemId = 5, ItemText = "Lead" }]);
        helper.CurrentFilterType = helper.AvailableContactTypes[0];
        var model = new ContactFilterPageViewModel(helper, Fake<IAnalyticsService>.Create().Object, Fake<IUserDataHelper>.Create().Object,
            Fake<INavigationHelper>.Create().Object);

        model.Load.Execute(null);
        model.ContactTypeSelected.Execute(model.ContactTypes[1]);

        Assert.Equal([true, false], model.ContactTypes.Select(t => t.IsSelected));
        Assert.Equal(5, helper.CurrentFilterType.ItemId);
    }
}
