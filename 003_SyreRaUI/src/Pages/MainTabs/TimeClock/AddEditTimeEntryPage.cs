/*
 * A XAML-compiled page that hands its injected view model to the base page, then builds its
 * markup-defined controls.
 */
using SyreRa.UI.Entities.Interfaces.MainTabs.TimeClock;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.TimeClock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEditTimeEntryPage : BaseAppPage<IAddEditTimeEntryPageViewModel>
    {
        public AddEditTimeEntryPage(IAddEditTimeEntryPageViewModel viewModel) : base(viewModel)
        {
            // This runs after the base constructor has received the view model.
            InitializeComponent();
        }
    }
}
