/*
 * MAUI page for adding or editing a change order, typed to its view model through the generic base
 * page, which blocks the system back button.
 */
using System.Runtime.CompilerServices;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using Microsoft.Maui.Controls.Xaml;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEditChangeOrderPage : BaseAppPage<IAddEditChangeOrderPageViewModel>
    {
        public AddEditChangeOrderPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the system back button never pops
        /// this page.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
