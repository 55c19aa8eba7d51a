/*
 * Page typed on ICommunicationsPageViewModel through BaseAppPage; the constructor only loads its
 * XAML layout.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Communications;

namespace SyreRa.UI.Pages.MainTabs.Communications;

public partial class CommunicationsPage : BaseAppPage<ICommunicationsPageViewModel>
{
    public CommunicationsPage()
    {
        InitializeComponent();
    }
}
