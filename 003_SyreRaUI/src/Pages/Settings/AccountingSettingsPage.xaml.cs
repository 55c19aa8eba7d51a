/*
 * Page code-behind that turns off searching and cancels any typed search when the page disappears,
 * and cancels the search view's search on a page tap.
 */
using SyreRa.UI.Entities.Interfaces.Settings;

namespace SyreRa.UI.Pages.Settings
{
    public partial class AccountingSettingsPage
        : BaseAppPage<IAccountSettingsPageViewModel>
    {
        public AccountingSettingsPage()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Searching is switched off before the early return, so it happens even when no search
            // text was entered.
            Model.CanPerformSearch = false;

            if (Model.SearchBarText == string.Empty)
                return;

            Model.CancelSearch.CanExecute(null);
            Model.CancelSearch.Execute(null);
        }

        private void OnPageTapped(object sender, TappedEventArgs e)
        {
            SearchView.OnCancelSearch(sender, e);
        }
    }
}
