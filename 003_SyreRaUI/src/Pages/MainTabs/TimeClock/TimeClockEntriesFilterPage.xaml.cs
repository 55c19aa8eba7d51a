/*
 * Page code-behind typed to ITimeClockEntriesFilterPageViewModel; its constructor only loads the
 * page's XAML.
 */
using SyreRa.Components.MarkupExtensions;
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;

namespace SyreRa.UI.Pages.MainTabs.TimeClock;

public partial class TimeClockEntriesFilterPage : BaseAppPage<ITimeClockEntriesFilterPageViewModel>
{
    public TimeClockEntriesFilterPage()
    {
        // Builds the controls declared in the XAML; without this call the page shows nothing.
        InitializeComponent();
    }
}
