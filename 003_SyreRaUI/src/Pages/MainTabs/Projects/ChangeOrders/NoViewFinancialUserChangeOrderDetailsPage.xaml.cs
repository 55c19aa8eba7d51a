/*
 * Code-behind for a XAML page; its constructor only loads the markup, and the base class is
 * parameterized with a view model interface.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

public partial class NoViewFinancialUserChangeOrderDetailsPage : BaseAppPage<INoViewFinancialUserChangeOrderDetailsPageViewModel>
{
    public NoViewFinancialUserChangeOrderDetailsPage()
    {
        // Builds the controls declared in the paired XAML, so none of them exist until this call
        // runs.
        InitializeComponent();
    }
}
