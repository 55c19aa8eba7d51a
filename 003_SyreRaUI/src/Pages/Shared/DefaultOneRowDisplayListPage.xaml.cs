using SyreRa.UI.Entities.Interfaces.Shared;

namespace SyreRa.UI.Pages.Shared;

/// <summary>
/// One-row list that a screen fills through DefaultOneRowDisplayListPageDataTransfer; picking a
/// row hands it back to that screen.
/// </summary>
public partial class DefaultOneRowDisplayListPage : BaseAppPage<IDefaultOneRowDisplayListPageViewModel>
{
    public DefaultOneRowDisplayListPage()
    {
        InitializeComponent();
    }
}
