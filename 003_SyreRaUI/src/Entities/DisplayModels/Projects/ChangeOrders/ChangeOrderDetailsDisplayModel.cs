/*
 * Binds a change order's detail page. Display-only values such as labels, formatted date strings,
 * totals and visibility flags live only in this model, while the editable fields are also written
 * through their setters into a ChangeOrderDetails object that GetChangeOrderDetailsToAddOrEdit
 * returns. That write-through runs on every assignment, even when SetProperty finds the value
 * unchanged and raises nothing. Only assignments made after SetChangeOrderDetailsToAddOrEdit reach
 * the installed object, so installing it after filling the properties leaves the earlier values
 * only in the replaced instance. None of the totals or tax figures are computed here; callers set
 * them.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;
using MvvmHelpers;
using System;

namespace SyreRa.UI.Entities.DisplayModels.Projects.ChangeOrders
{
    public class ChangeOrderDetailsDisplayModel : ObservableObject
    {
        /// <summary>
        /// Target of the write-through setters. SetChangeOrderDetailsToAddOrEdit replaces it
        /// wholesale, and GetChangeOrderDetailsToAddOrEdit returns it by reference.
        /// </summary>
        private ChangeOrderDetails _changeOrderDetails;
        private string _title;
        private string _createdDateString;
        private string _introNotes;
        private string _closingNotes;
        private string _priorCompletionDateString;
        private string _newCompletionDateString;
        private string _memoNotes;
        private string _termsNotes;
        private string _effectOnCompletionNotes;
        /// <summary>
        /// Backs StatusDisplayText, the text shown for the status; the typed status is kept
        /// separately in _changeOrderStatus.
        /// </summary>
        private string _status;
        private string _contractDateString;
        private string _name;
        private string _projectBasePriceLabelText;
        private string _projectTotalPriceLabelText;
        private string _totalFromCurrentChangeOrderLabelText;
        private string _viewNotificationsLabelText;
        private string _projectCurrency;
        private string _changeOrderTotalsHeader;
        private string _otherApprovedChangeOrdersText;
        private string _taxName;
        private string _contractorOtherInfo;
        private string _extraChargeDescription;
        private string _payPalEmail;
        private string _otherApprovedChangeOrderNames;
        private string _clearChoicesWhenCODeclinedHeaderText;
        private string _linkToAccountingSystemHeaderText;
        private string _taxRowSecondaryText;

        /// <summary>
        /// Each flag defaults to false until a caller sets it.
        /// </summary>
        private bool _isMemoNotesVisible;
        private bool _isSubtotalRowVisible;
        private bool _isOtherApprovedChangeOrdersRowVisible;
        private bool _isProjectBasePriceVisible;
        private bool _hasNotificationRecipients;
        private bool _areNotificationRecipientsVisible;
        private bool _clearChoicesWhenCODeclined;
        private bool _canLinkCOToAccountingSystem;
        private bool _isCOLinkedToAccountingSystem;
        private bool _isChangeOrderDetailsVisible;

        /// <summary>
        /// Amounts default to 0 until set.
        /// </summary>
        private decimal _changeOrderTotalAmount;
        private decimal _changeOrderSubtotalAmount;
        private decimal _otherApprovedChangeOrderAmount;
        private decimal _projectBasePrice;
        private decimal _totalAmountIncludingOtherApprovedChangeOrders;
        private decimal _taxAmount;
        private decimal _extraChargeAmount;
        private decimal _taxRate;

        /// <summary>
        /// The nullable dates are separate from the *DateString fields. Setting a date never
        /// updates its display string, so callers set both.
        /// </summary>
        private DateTime? _priorCompletionDate;
        private DateTime? _newCompletionDate;
        private DateTime? _contractDate;
        private ChangeOrderStatusType _changeOrderStatus;
        /// <summary>
        /// Null until a list is assigned; the constructor creates only the details object.
        /// </summary>
        private MvvmHelpers.ObservableRangeCollection<ChangeOrderLineItemDisplayModel> _lineItemList;

        public ChangeOrderDetailsDisplayModel()
        {
            // Gives the write-through setters a target before any details object is installed, so
            // setting properties on a fresh model does not throw.
            _changeOrderDetails = new ChangeOrderDetails();
        }

        /// <summary>
        /// Backed by _title and not written through.
        /// </summary>
        public string PageTitle
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// Display only: the currency text is not written into the details object.
        /// </summary>
        public string ProjectCurrency
        {
            get => _projectCurrency;
            set => SetProperty(ref _projectCurrency, value);
        }

        public string StatusDisplayText
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        public string CreatedDateString
        {
            get => _createdDateString;
            set => SetProperty(ref _createdDateString, value);
        }

        /// <summary>
        /// Mirrored to ChangeOrderDetails.IntroNotes; TermsNotes, Name, ClosingNotes,
        /// ContractorOtherInfo and PayPalEmail follow the same same-name pattern.
        /// </summary>
        public string IntroNotes
        {
            get => _introNotes;
            set
            {
                SetProperty(ref _introNotes, value);
                _changeOrderDetails.IntroNotes = value;
            }
        }

        /// <summary>
        /// Controls only whether the memo is shown; MemoNotes is mirrored whether it is shown or
        /// not.
        /// </summary>
        public bool IsMemoNotesVisible
        {
            get => _isMemoNotesVisible;
            set => SetProperty(ref _isMemoNotesVisible, value);
        }

        public string TermsNotes
        {
            get => _termsNotes;
            set
            {
                SetProperty(ref _termsNotes, value);
                _changeOrderDetails.TermsNotes = value;
            }
        }

        public string ContractDateString
        {
            get => _contractDateString;
            set => SetProperty(ref _contractDateString, value);
        }

        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value);
                _changeOrderDetails.Name = value;
            }
        }

        public string ProjectBasePriceLabelText
        {
            get => _projectBasePriceLabelText;
            set => SetProperty(ref _projectBasePriceLabelText, value);
        }

        /// <summary>
        /// Backed by _projectTotalPriceLabelText despite the shorter property name.
        /// </summary>
        public string TotalPriceLabelText
        {
            get => _projectTotalPriceLabelText;
            set => SetProperty(ref _projectTotalPriceLabelText, value);
        }

        public string TotalFromCurrentChangeOrderLabelText
        {
            get => _totalFromCurrentChangeOrderLabelText;
            set => SetProperty(ref _totalFromCurrentChangeOrderLabelText, value);
        }

        public string ViewNotificationsLabelText
        {
            get => _viewNotificationsLabelText;
            set => SetProperty(ref _viewNotificationsLabelText, value);
        }

        /// <summary>
        /// HasNotificationRecipients and AreNotificationRecipientsVisible are independent flags;
        /// neither setter changes the other.
        /// </summary>
        public bool HasNotificationRecipients
        {
            get => _hasNotificationRecipients;
            set => SetProperty(ref _hasNotificationRecipients, value);
        }

        public bool AreNotificationRecipientsVisible
        {
            get => _areNotificationRecipientsVisible;
            set => SetProperty(ref _areNotificationRecipientsVisible, value);
        }

        /// <summary>
        /// Mirrored under a different name, EffectOnCompletionDateNotes, on the details object.
        /// </summary>
        public string EffectOnCompletionNotes
        {
            get => _effectOnCompletionNotes;
            set
            {
                SetProperty(ref _effectOnCompletionNotes, value);
                _changeOrderDetails.EffectOnCompletionDateNotes = value;
            }
        }

        /// <summary>
        /// Display strings only; the matching DateTime? properties further down carry the values
        /// that are mirrored.
        /// </summary>
        public string PriorCompletionDateString
        {
            get => _priorCompletionDateString;
            set => SetProperty(ref _priorCompletionDateString, value);
        }

        public string NewCompletionDateString
        {
            get => _newCompletionDateString;
            set => SetProperty(ref _newCompletionDateString, value);
        }

        /// <summary>
        /// Replacing the collection notifies bindings, while adding or removing items raises the
        /// collection's own events instead. The line items are not copied into the details object
        /// here.
        /// </summary>
        public MvvmHelpers.ObservableRangeCollection<ChangeOrderLineItemDisplayModel> ChangeOrderLineItemList
        {
            get => _lineItemList;
            set => SetProperty(ref _lineItemList, value);
        }

        public string ClosingNotes
        {
            get => _closingNotes;
            set 
            {
                SetProperty(ref _closingNotes, value);
                _changeOrderDetails.ClosingNotes = value;
            }
        }

        /// <summary>
        /// Mirrored as InternalMemoNotes on the details object.
        /// </summary>
        public string MemoNotes
        {
            get => _memoNotes;
            set
            {
                SetProperty(ref _memoNotes, value);
                _changeOrderDetails.InternalMemoNotes = value;
            }
        }

        public string ChangeOrderTotalsHeader
        {
            get => _changeOrderTotalsHeader;
            set => SetProperty(ref _changeOrderTotalsHeader, value);
        }

        /// <summary>
        /// Callers set visibility flags like this one; nothing here derives them from the amounts.
        /// </summary>
        public bool IsSubtotalRowVisible
        {
            get => _isSubtotalRowVisible;
            set => SetProperty(ref _isSubtotalRowVisible, value);
        }

        public string OtherApprovedChangeOrdersText
        {
            get => _otherApprovedChangeOrdersText;
            set => SetProperty(ref _otherApprovedChangeOrdersText, value);
        }

        public string OtherApprovedChangeOrderNames
        {
            get => _otherApprovedChangeOrderNames;
            set => SetProperty(ref _otherApprovedChangeOrderNames, value);
        }

        /// <summary>
        /// The tax name, amount, rate and row text are display values and are not written through.
        /// </summary>
        public string TaxName
        {
            get => _taxName;
            set => SetProperty(ref _taxName, value);
        }

        public decimal TaxAmount
        {
            get => _taxAmount;
            set => SetProperty(ref _taxAmount, value);
        }

        /// <summary>
        /// Stored as given; nothing here converts it between a percent and a fraction.
        /// </summary>
        public decimal TaxRate
        {
            get => _taxRate;
            set => SetProperty(ref _taxRate, value);
        }

        public string ContractorOtherInfo
        {
            get => _contractorOtherInfo;
            set
            {
                SetProperty(ref _contractorOtherInfo, value);
                _changeOrderDetails.ContractorOtherInfo = value;
            }
        }

        public string TaxRowSecondaryText
        {
            get => _taxRowSecondaryText;
            set => SetProperty(ref _taxRowSecondaryText, value);
        }

        public bool IsOtherApprovedChangeOrdersRowVisible
        {
            get => _isOtherApprovedChangeOrdersRowVisible;
            set => SetProperty(ref _isOtherApprovedChangeOrdersRowVisible, value);
        }

        /// <summary>
        /// The extra charge description and amount are not mirrored into the details object either.
        /// </summary>
        public string ExtraChargeDescription
        {
            get => _extraChargeDescription;
            set => SetProperty(ref _extraChargeDescription, value);
        }

        public decimal ExtraChargeAmount
        {
            get => _extraChargeAmount;
            set => SetProperty(ref _extraChargeAmount, value);
        }

        public bool IsProjectBasePriceVisible
        {
            get => _isProjectBasePriceVisible;
            set => SetProperty(ref _isProjectBasePriceVisible, value);
        }

        public string PayPalEmail
        {
            get => _payPalEmail;
            set
            {
                SetProperty(ref _payPalEmail, value);
                _changeOrderDetails.PayPalEmail = value;
            }
        }

        /// <summary>
        /// A null date is written to the details object as GlobalAppConstants.MinDateValue, while
        /// this property keeps null; the two completion dates below follow the same rule.
        /// </summary>
        public DateTime? ContractDate
        {
            get => _contractDate;
            set
            {
                SetProperty(ref _contractDate, value);
                _changeOrderDetails.ContractDate = value ?? GlobalAppConstants.MinDateValue;
            }
        }

        public DateTime? PriorCompletionDate
        {
            get => _priorCompletionDate;
            set
            {
                SetProperty(ref _priorCompletionDate, value);
                // Mirrored as PriorSubstantialCompletionDate.
                _changeOrderDetails.PriorSubstantialCompletionDate = value ?? GlobalAppConstants.MinDateValue;
            }
        }

        public DateTime? NewCompletionDate
        {
            get => _newCompletionDate;
            set
            {
                SetProperty(ref _newCompletionDate, value);
                // Mirrored as NewSubstantialCompletionDate.
                _changeOrderDetails.NewSubstantialCompletionDate = value ?? GlobalAppConstants.MinDateValue;
            }
        }

        /// <summary>
        /// Typed status, while StatusDisplayText holds the shown text; it is not mirrored.
        /// </summary>
        public ChangeOrderStatusType ChangeOrderStatus
        {
            get => _changeOrderStatus;
            set => SetProperty(ref _changeOrderStatus, value);
        }

        /// <summary>
        /// Totals are plain stored values, and setting one never recalculates another. For example,
        /// setting ChangeOrderSubtotalAmount to 100 and TaxAmount to 13 leaves
        /// ChangeOrderTotalAmount unchanged until a caller sets it.
        /// </summary>
        public decimal ChangeOrderTotalAmount
        {
            get => _changeOrderTotalAmount;
            set => SetProperty(ref _changeOrderTotalAmount, value);
        }

        public decimal ChangeOrderSubtotalAmount
        {
            get => _changeOrderSubtotalAmount;
            set => SetProperty(ref _changeOrderSubtotalAmount, value);
        }

        public decimal OtherApprovedChangeOrderAmount
        {
            get => _otherApprovedChangeOrderAmount;
            set => SetProperty(ref _otherApprovedChangeOrderAmount, value);
        }

        public decimal ProjectBasePrice
        {
            get => _projectBasePrice;
            set => SetProperty(ref _projectBasePrice, value);
        }

        public decimal TotalAmountIncludingOtherApprovedChangeOrders
        {
            get => _totalAmountIncludingOtherApprovedChangeOrders;
            set => SetProperty(ref _totalAmountIncludingOtherApprovedChangeOrders, value);
        }

        public bool ClearChoicesWhenCODeclined
        {
            get => _clearChoicesWhenCODeclined;
            set
            {
                SetProperty(ref _clearChoicesWhenCODeclined, value);
                // Mirrored as ClearChoicesWhenDeclined.
                _changeOrderDetails.ClearChoicesWhenDeclined = value;
            }
        }

        /// <summary>
        /// Header texts for the option rows are display only.
        /// </summary>
        public string ClearChoicesWhenCODeclinedHeaderText
        {
            get => _clearChoicesWhenCODeclinedHeaderText;
            set => SetProperty(ref _clearChoicesWhenCODeclinedHeaderText, value);
        }

        public bool IsCOLinkedToAccountingSystem
        {
            get => _isCOLinkedToAccountingSystem;
            set 
            {
                SetProperty(ref _isCOLinkedToAccountingSystem, value);
                // Writes into the nested AccountingConfig, so the current details object needs a
                // non-null AccountingConfig or this setter throws NullReferenceException.
                _changeOrderDetails.AccountingConfig.IsCOLinkedToAccountingSystem = value;
            } 
        }

        /// <summary>
        /// Holds whether linking is offered; only IsCOLinkedToAccountingSystem is mirrored.
        /// </summary>
        public bool CanLinkCOToAccountingSystem
        {
            get => _canLinkCOToAccountingSystem;
            set => SetProperty(ref _canLinkCOToAccountingSystem, value);
        }

        public string LinkToAccountingSystemHeaderText
        {
            get => _linkToAccountingSystemHeaderText;
            set => SetProperty(ref _linkToAccountingSystemHeaderText, value);
        }

        public bool IsChangeOrderDetailsVisible
        {
            get => _isChangeOrderDetailsVisible;
            set => SetProperty(ref _isChangeOrderDetailsVisible, value);
        }

        /// <summary>
        /// Returns the live instance, not a copy, so later property assignments keep changing what
        /// the caller holds.
        /// </summary>
        public ChangeOrderDetails GetChangeOrderDetailsToAddOrEdit()
        {
            return _changeOrderDetails;
        }

        public void SetChangeOrderDetailsToAddOrEdit(ChangeOrderDetails changeOrderDetails)
        {
            // Swaps the target without copying current values into it and without raising change
            // notifications; the display properties keep their old values until reassigned.
            _changeOrderDetails = changeOrderDetails;
        }
    }
}
