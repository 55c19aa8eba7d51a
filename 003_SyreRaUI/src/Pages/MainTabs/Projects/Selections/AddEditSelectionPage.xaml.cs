/*
 * Code-behind for a build-time compiled XAML page whose base page is typed with the add-or-edit
 * selection view model interface.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.Selections;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Projects.Selections
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEditSelectionPage : BaseAppPage<IAddEditSelectionPageViewModel>
    {
        public AddEditSelectionPage()
        {
            // Builds the page's XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
