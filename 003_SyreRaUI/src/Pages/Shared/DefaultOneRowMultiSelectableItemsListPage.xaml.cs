using SyreRa.UI.Entities.Interfaces.Shared;

namespace SyreRa.UI.Pages.Shared;

/// <summary>
/// Grouped multi-select list; rows toggle their selection and Done hands the selection back.
/// </summary>
public partial class DefaultOneRowMultiSelectableItemsListPage : BaseAppPage<IDefaultOneRowMultiSelectableItemsListPageViewModel>
{
    public DefaultOneRowMultiSelectableItemsListPage()
    {
        InitializeComponent();
    }
}
