/*
 * Page whose view model type is IBidConversationsPageViewModel; its constructor only loads the
 * XAML layout.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;

namespace SyreRa.UI.Pages.MainTabs.Communications;

public partial class BidConversationsPage : BaseAppPage<IBidConversationsPageViewModel>
{
    public BidConversationsPage()
    {
        InitializeComponent();
    }
}
