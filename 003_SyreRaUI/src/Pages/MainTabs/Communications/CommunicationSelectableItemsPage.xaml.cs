using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;

namespace SyreRa.UI.Pages.MainTabs.Communications;

/// <summary>
/// One kind of conversation of a project (messages, change orders, ...): a searchable list of its
/// items, each opening its thread.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CommunicationSelectableItemsPage : BaseAppPage<ICommunicationSelectableItemsPageViewModel>
{
    public CommunicationSelectableItemsPage()
    {
        InitializeComponent();
    }
}
