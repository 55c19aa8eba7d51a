/*
 * Code-behind for a compiled XAML page whose base class is typed by the
 * INewMediaLabelsPageViewModel interface.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Shared;

namespace SyreRa.UI.Pages.MainTabs.Projects.Shared;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class NewMediaLabelsPage : BaseAppPage<INewMediaLabelsPageViewModel>
{
    public NewMediaLabelsPage()
    {
        // Builds the page's controls from its XAML markup, so it must run before they are
        // accessed.
        InitializeComponent();
    }
}
