using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;

namespace SyreRa.UI.Pages.MainTabs.Communications;

public partial class ConversationsPage : BaseAppPage<IConversationsPageViewModel>
{
    public ConversationsPage()
    {
        InitializeComponent();
    }
}
