using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Budgets;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.Calendar;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AddEditChangeOrderPage : BaseAppPage<IAddEditChangeOrderPageViewModel>
{
    private sealed partial class PageHelper
    {
    }
}
