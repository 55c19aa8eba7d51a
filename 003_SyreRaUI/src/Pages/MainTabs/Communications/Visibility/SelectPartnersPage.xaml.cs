using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.Visibility;

namespace SyreRa.UI.Pages.MainTabs.Communications.Visibility;

/// <summary>
/// A searchable list of the project's trade partners; a tap checks or unchecks one.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SelectPartnersPage : BaseAppPage<ISelectPartnersPageViewModel>
{
    public SelectPartnersPage()
    {
        InitializeComponent();
    }
}
