/*
 * Page code-behind that keeps its charge type and tax calculation pickers in step with the view
 * model, and flags when the model's appearing command should be skipped. On each appearance it
 * subscribes to the view model's "ChargeTypesReady" message and drops that on disappearing. The
 * app-state and tab subscriptions stay until PageCleanUp.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.UI.Entities.Enums;
using SyreRa.UI.Entities.EventArgs;
using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.ChangeOrders;
using SyreRa.UI.Entities.PageModels;
using SyreRa.UI.Entities.PageModels.MainTabs.Projects.ChangeOrders;

namespace SyreRa.UI.Pages.MainTabs.Projects.ChangeOrders
{
    public partial class COAddEditExtraChargePage : BaseAppPage<ICOAddEditExtraChargePageViewModel>
    {
        public COAddEditExtraChargePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The handler ignores the sender and reads only from Model, so AvailableChargeTypes
            // and TaxCalculations must be filled before the view model sends the message.
            MessagingCenter.Instance.Subscribe<COAddEditExtraChargePageViewModel>(this, "ChargeTypesReady", s =>
            {
                // The picker updates are marshalled to the main thread whatever thread sent the
                // message.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // A picker given its items clears its selection, which reaches the model.
                    var (chargeType, taxCalculation) = (Model.SelectedChargeType, Model.SelectedTaxCalculation);
                    // Sources are assigned before the saved items are written back, so the new
                    // source cannot wipe the restored selection.
                    chargeTypePicker.PickerSource = Model.AvailableChargeTypes;
                    chargeTypePicker.SelectedItem = chargeType!;
                    taxCalculationsPicker.PickerSource = Model.TaxCalculations;
                    taxCalculationsPicker.SelectedItem = taxCalculation!;
                });
            });
            base.OnAppearing();
            SubscribeToPageEvents();
        }

        protected override void OnDisappearing()
        {
            
            MessagingCenter.Instance.Unsubscribe<COAddEditExtraChargePageViewModel>(this, "ChargeTypesReady");
            base.OnDisappearing();
        }

        private void SubscribeToPageEvents()
        {
            MessagingCenter.Instance.Subscribe<MainTabPage, AppStateChangeEventArgs>(this, "AppStateChanged", (_, e) =>
            {
                // Only OnSleep sets the flag; other states leave it unchanged.
                if (e.AppState == AppState.OnSleep)
                    Model.BlockExecutingAppearingCommand = true;
            });

            // When the main tab position changed - exclude the current page from the operation
         MessagingCenter.Instance.Subscribe<MainTabPageViewModel, string>(this,
                "MainTabPositionChanged",
                (sender, tabName) =>
                {
                     // A blank tab name or "ProjectsPage" leaves the flag unchanged, and any other
                     // tab sets it.
                     if ((tabName.IsBlank() || tabName == nameof(ProjectsPage)))
                    {
                        return;
                    }
                    Model.BlockExecutingAppearingCommand = true;
                });
        }

        /// <summary>
        /// Removes the app-state and tab subscriptions, which OnDisappearing leaves in place.
        /// </summary>
        protected override void PageCleanUp()
        {
            UnSubscribeToPageEvents();
            base.PageCleanUp();
        }

        private void UnSubscribeToPageEvents()
        {
            MessagingCenter.Instance.Unsubscribe<MainTabPage, AppStateChangeEventArgs>(this, "AppStateChanged");
            MessagingCenter.Instance.Unsubscribe<MainTabPageViewModel, string>(this, "MainTabPositionChanged");
        }
    }
}
