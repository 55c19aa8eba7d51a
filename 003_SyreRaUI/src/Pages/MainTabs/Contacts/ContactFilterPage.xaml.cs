using SyreRa.UI.Entities.Interfaces.MainTabs.Contacts;

namespace SyreRa.UI.Pages.MainTabs.Contacts;

/// <summary>
/// The contact types to filter the contacts list by; the current one is checked.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ContactFilterPage : BaseAppPage<IContactFilterPageViewModel>
{
    public ContactFilterPage()
    {
        InitializeComponent();
    }
}
