/*
 * Hosts a selectable-items page that clears its search state whenever it is hidden.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;

namespace SyreRa.UI.Pages.MainTabs.TimeClock;

public partial class TimeClockSelectableItemsPage : BaseAppPage<ITimeClockSelectableItemsPageViewModel>
{
    public TimeClockSelectableItemsPage()
    {
        InitializeComponent();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Resetting the text and no-matches flag keeps a stale search from showing on return.
        Model.SearchBarText = string.Empty;
        Model.ShowNoMatchesScreen = false;
    }

    void OnPageTapped(object sender, TappedEventArgs e)
    {
        // Forwards any page tap to the search view's cancel handler.
        SearchView.OnCancelSearch(sender, e);
    }
}
