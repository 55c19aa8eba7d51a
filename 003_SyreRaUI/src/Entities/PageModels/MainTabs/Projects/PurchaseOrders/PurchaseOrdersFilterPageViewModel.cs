/*
 * Backs the purchase order filter page. TransferredData receives the current filter, which
 * rebuilds the status and variance choice lists and reselects the entries that match it. The
 * assignee picker is opened with the current assignee id, and the user it returns through
 * ReceiveData is written into the existing SelectedAssignee object. Returning to the purchase
 * orders page packs the three selections into a new transfer object and sends it to that page's
 * view model before the page is popped. Both commands that read the selections expect
 * TransferredData to have been set first, since SelectedAssignee stays null until then.
 */
namespace SyreRa.UI.Entities.PageModels.MainTabs.Projects.PurchaseOrders
{
    #region Library
    using SyreRa.Components.DisplayModels;
    using SyreRa.Core.Entities.Enums;
    using SyreRa.Core.Entities.Interfaces.Platform;
    using SyreRa.Core.Entities.Interfaces.Repositories;
    using SyreRa.UI.Entities.Commands;
    using SyreRa.UI.Entities.DataTransfer.MainTabs.Projects.PurchaseOrders;
    using SyreRa.UI.Entities.DisplayModels.Defaults;
    using SyreRa.UI.Entities.Interfaces.Common;

    using SyreRa.UI.Entities.Interfaces.Navigation;
    using SyreRa.UI.Entities.Interfaces.MainTabs.Projects.PurchaseOrders;

    using MvvmHelpers;

    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using static SyreRa.UI.Entities.PageModels.Base.NavigatingViewModel;
    using SyreRa.UI.Entities.Interfaces;
    #endregion

    public class PurchaseOrdersFilterPageViewModel : Base.NavigatingViewModel, IPurchaseOrdersFilterPageViewModel
    {
        #region Backing Field(s)
        private SelectableItemDisplayModel _selectedStatusType;
        private SelectableItemDisplayModel _selectedVarianceType;
        private SelectableItemDisplayModel _selectedAssignee;
        /// <summary>
        /// Holds the filter received from, or last sent to, the purchase orders page.
        /// SetPreviousSelectedFilters reads its Status, Variance and Assignee, so all three must be
        /// non-null when data arrives.
        /// </summary>
        private PurchaseOrdersFilterDataTransfer _selectedFilterData;
        #endregion

        #region Protected Methods
        /// <summary>
        /// Returns a completed task and clears nothing, so the selections and lists survive
        /// whatever triggers a clear.
        /// </summary>
        protected override async Task ClearModelData()
        {
            await Task.CompletedTask;
        }
        #endregion
        #region Constructor(s)
        public PurchaseOrdersFilterPageViewModel(IAnalyticsService analyticsService, IMessageDialogService dialogService, IUserDataHelper userDataHelper, INavigationHelper navigationHelper)
        : base(analyticsService, dialogService, userDataHelper, navigationHelper)
        {
            // Load and Retry both run LoadDataAsync, which fetches nothing. The lists are built
            // when data is transferred instead.
            Load = BaseCommand.FromTask(async () => await LoadDataAsync());
            Retry = BaseCommand.FromTask(async () => await LoadDataAsync());
            PopoutToPurchaseOrdersPage = BaseCommand.FromTask(async () => await PopoutToPurchaseOrdersPageAsync());
            NavigateToAssigneeFilterPage = BaseCommand.FromTask(async () => await NavigateToAssigneeFilterPageAsync());
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// These collections are refilled with ReplaceRange on each transfer rather than
        /// reassigned, so bound views keep observing the same instances.
        /// </summary>
        public ObservableRangeCollection<SelectableItemDisplayModel> PurchaseOrderStatusTypeList { get; set; } = new ObservableRangeCollection<SelectableItemDisplayModel>();
        public ObservableRangeCollection<SelectableItemDisplayModel> VarianceTypeList { get; set; } = new ObservableRangeCollection<SelectableItemDisplayModel>();

        public SelectableItemDisplayModel SelectedPurchaseOrderStatusType
        {
            get => _selectedStatusType;
            set => SetProperty(ref _selectedStatusType, value);
        }

        public SelectableItemDisplayModel SelectedVarianceType
        {
            get => _selectedVarianceType;
            set => SetProperty(ref _selectedVarianceType, value);
        }

        /// <summary>
        /// ReceiveData edits this object's fields in place without assigning a new one, so those
        /// edits do not go through this setter or its SetProperty change notification.
        /// </summary>
        public SelectableItemDisplayModel SelectedAssignee
        {
            get => _selectedAssignee;
            set => SetProperty(ref _selectedAssignee, value);
        }
        #endregion

        #region Commands
        public ICommand PopoutToPurchaseOrdersPage { get; }
        public ICommand NavigateToAssigneeFilterPage { get; }
        #endregion Commands

        #region Receive Data Methods
        public override object TransferredData
        {
            set
            {
                // Values of any other type are ignored, which leaves the previous filter, lists
                // and selections unchanged.
                if (value is not PurchaseOrdersFilterDataTransfer data)
                    return;
                // The data is stored before SetUIElements runs because SetPreviousSelectedFilters
                // reads the stored filter.
                _selectedFilterData = data;
                SetUIElements();
            }
        }
        #endregion
        #region Private Helper Method(s)

        private async Task LoadDataAsync()
        {
            // Only clears the busy flag and marks loading as complete.
            IsBusy = false;
            LoadCompleted = true;
            await Task.CompletedTask;
        }

        private void SetUIElements()
        {
            // The lists must be filled before SetPreviousSelectedFilters looks up the received
            // selections in them.
            BuildPurchaseOrderStatusFilters();
            BuildVarianceFilters();
            SetPreviousSelectedFilters();
        }

        private void BuildPurchaseOrderStatusFilters()
        {
            List<SelectableItemDisplayModel> supportedStatuses = new()
            {
                new SelectableItemDisplayModel
                {
                    // The entry described as "Any" uses TypeId -1. A received Status.TypeId of -1
                    // therefore reselects it, while the variance list's equivalent entry uses
                    // VarianceType.Any instead.
                    Description = $"{GetTranslation("Any", false, false)} {GetTranslation("Status", false, true)}",
                    TypeId = -1
                },
                new SelectableItemDisplayModel
                {
                    Description = $"{GetTranslation("Draft", false, false)}",
                    TypeId = (int)StatusIdType.Draft
                },
                new SelectableItemDisplayModel
                {
                    Description = $"{GetTranslation("Released", false, false)}",
                    TypeId = (int)StatusIdType.Released
                },
                new SelectableItemDisplayModel
                {
                    Description = $"{GetTranslation("Accepted", false, false)}",
                    TypeId = (int)StatusIdType.Accepted
                },
                new SelectableItemDisplayModel
                {
                    Description = $"{GetTranslation("Billed", false, false)}",
                    TypeId = (int)StatusIdType.Billed
                },
                new SelectableItemDisplayModel
                {
                    Description = $"{GetTranslation("ReadyToPay", false, false)}",
                    TypeId = (int)StatusIdType.ReadyToPay
                },
                new SelectableItemDisplayModel
                {
                    Description = $"{GetTranslation("Paid", false, false)}",
                    TypeId = (int)StatusIdType.Paid
                },
                new SelectableItemDisplayModel
                {
                    Description = $"{GetTranslation("CreditUsed", false, false)}",
                    TypeId = (int)StatusIdType.CreditUsed
                },
                new SelectableItemDisplayModel
                {
                    Description = $"{GetTranslation("Declined", false, false)}",
                    TypeId = (int)StatusIdType.Declined
                },
                new SelectableItemDisplayModel
                {
                    Description = $"{GetTranslation("Voided", false, false)}",
                    TypeId = (int)StatusIdType.Voided
                }
            };

            // Ten entries replace whatever the list held before, so repeated transfers do not
            // accumulate duplicates.
            PurchaseOrderStatusTypeList.ReplaceRange(supportedStatuses);
        }

        private void BuildVarianceFilters()
        {
            List<SelectableItemDisplayModel> supportedStatuses = new()
            {
                new SelectableItemDisplayModel
                {
                    Description = $"{GetTranslation("Any", false, false)} {GetTranslation("Type", false, true)}",
                    TypeId = (int)VarianceType.Any
                },
                new SelectableItemDisplayModel
                {
                    Description = $"{GetTranslation("Non", false, false)}-{GetTranslation("Variance", false, false).ToLowerInvariant()}",
                    TypeId = (int)VarianceType.NonVariance
                },
                new SelectableItemDisplayModel
                {
                    Description = $"{GetTranslation("Variance", false, false)}",
                    TypeId = (int)VarianceType.Variance
                }
            };

            VarianceTypeList.ReplaceRange(supportedStatuses);
        }

        private void SetPreviousSelectedFilters()
        {
            // FirstOrDefault yields null when no list entry has the received TypeId, which leaves
            // that selection empty. For example, a Status.TypeId of -1 selects the first status
            // entry.
            SelectedPurchaseOrderStatusType = PurchaseOrderStatusTypeList.FirstOrDefault(status => status.TypeId == _selectedFilterData.Status.TypeId);
            SelectedVarianceType = VarianceTypeList.FirstOrDefault(status => status.TypeId == _selectedFilterData.Variance.TypeId);

            // The assignee is copied into a fresh object, so ReceiveData's in-place edits do not
            // alter the Assignee held by the received transfer object.
            SelectedAssignee = new SelectableItemDisplayModel
            {
                Description = _selectedFilterData.Assignee.Description,
                TypeId = _selectedFilterData.Assignee.TypeId
            };
        }

        private async Task PopoutToPurchaseOrdersPageAsync()
        {
            // The stored filter is replaced, not edited. The three selected display model objects
            // are shared with the new transfer object, not copied.
            _selectedFilterData = new PurchaseOrdersFilterDataTransfer()
            {
                Assignee = SelectedAssignee,
                Status = SelectedPurchaseOrderStatusType,
                Variance = SelectedVarianceType
            };  

            // The filter is sent before the pop, so it is handed to the purchase orders page view
            // model before this page leaves the navigation stack.
            NavigationHelper.SendDataToModel<IPurchaseOrdersFilterPageViewModel, IPurchaseOrdersPageViewModel>(_selectedFilterData);
            await NavigationHelper.PopAsync(Navigation);
        }

        private async Task NavigateToAssigneeFilterPageAsync()
        {
            // Only the current assignee's TypeId is passed to the picker, with no description,
            // status or variance. SelectedAssignee must already have been set by an earlier
            // transfer.
            PurchaseOrdersFilterDataTransfer transferDataToSend = new()
            {
                Assignee = new SelectableItemDisplayModel { TypeId = SelectedAssignee.TypeId }
            };

            await NavigationHelper.NavigateAsync<IPurchaseOrdersAssigneeFilterPageViewModel>(Navigation, transferDataToSend);
        }
        #endregion
        #region IPurchaseOrdersAssigneeFilterPageViewModel Methods
        public override void ReceiveData<T>(object dataToReceive)
        {
            // Only a SelectableUserDisplayModel sent for the assignee filter page view model type
            // is accepted, and anything else is ignored. The user's AssigneeId becomes the
            // selection's TypeId, and PopoutToPurchaseOrdersPageAsync later sends it back to the
            // purchase orders page.
            if (typeof(T) == typeof(IPurchaseOrdersAssigneeFilterPageViewModel) && dataToReceive is SelectableUserDisplayModel data)
            {
                SelectedAssignee.Description = data.Description;
                SelectedAssignee.TypeId = data.AssigneeId;
            }
        }
        #endregion
    }
}
