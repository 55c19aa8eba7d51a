using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.NewMessage;

namespace SyreRa.UI.Pages.MainTabs.Communications.NewMessage;

/// <summary>
/// First step of a new message: a searchable list of the user's projects; a tap opens the
/// composer for that project.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SelectProjectPage : BaseAppPage<ISelectProjectPageViewModel>
{
    public SelectProjectPage()
    {
        InitializeComponent();
    }
}
