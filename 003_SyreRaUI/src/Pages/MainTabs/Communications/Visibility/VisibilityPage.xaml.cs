using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;

namespace SyreRa.UI.Pages.MainTabs.Communications.Visibility;

/// <summary>
/// Who a new message is visible to: clients, trade partners and the chosen partners.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class VisibilityPage : BaseAppPage<IVisibilityPageViewModel>
{
    public VisibilityPage()
    {
        InitializeComponent();
    }
}
