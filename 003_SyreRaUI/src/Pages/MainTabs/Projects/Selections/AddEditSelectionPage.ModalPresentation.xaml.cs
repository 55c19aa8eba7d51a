/*
 * Builds the add/edit selection page and has Shell present it as an animated modal.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using SyreRa.UI.Pages;

namespace SyreRa.UI.Pages.MainTabs.Projects.Selections;

public partial class AddEditSelectionPage : BaseAppPage<IAddEditSelectionPageViewModel>
{
    public AddEditSelectionPage()
    {
        InitializeComponent();
        // Shell reads this attached property when it navigates to the page.
        Shell.SetPresentationMode(this, PresentationMode.ModalAnimated);
    }
}
