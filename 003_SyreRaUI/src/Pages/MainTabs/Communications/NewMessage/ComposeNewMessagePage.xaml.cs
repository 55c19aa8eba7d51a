using SyreRa.UI.Entities.Interfaces.MainTabs.Communications.NewMessage;

namespace SyreRa.UI.Pages.MainTabs.Communications.NewMessage;

/// <summary>
/// A new message to the chosen project: the kinds of conversation it can go to, its visibility,
/// and the message box with its send button.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ComposeNewMessagePage : BaseAppPage<IComposeNewMessagePageViewModel>
{
    public ComposeNewMessagePage()
    {
        InitializeComponent();
    }
}
