/*
 * Page whose view model type is IAddSelectionItemOptionsPageViewModel; its code only loads the
 * XAML layout.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

public partial class AddSelectionItemOptionsPage : BaseAppPage<IAddSelectionItemOptionsPageViewModel>
{
    public AddSelectionItemOptionsPage()
    {
        // Builds the controls declared in the paired XAML file.
        InitializeComponent();
    }
}
