/*
 * Page typed on ISpecAndSelectionsPageViewModel through BaseAppPage; its constructor only loads
 * the XAML layout.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;

namespace SyreRa.UI.Pages.MainTabs.Projects.Selections;

public partial class SpecAndSelectionsPage : BaseAppPage<ISpecAndSelectionsPageViewModel>
{
    public SpecAndSelectionsPage()
    {
        InitializeComponent();
    }
}
