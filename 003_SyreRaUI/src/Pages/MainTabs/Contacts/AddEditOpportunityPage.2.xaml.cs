using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;

namespace SyreRa.UI.Pages.MainTabs.Contacts;

public sealed partial class AddEditOpportunityPage : BaseAppPage<IAddEditOpportunityPageViewModel>
{
    
}
