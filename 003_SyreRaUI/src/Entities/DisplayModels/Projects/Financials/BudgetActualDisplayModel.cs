/*
 * Holds one actual cost entry for display: amount, cost type, description, reference number,
 * transaction date and vendor. The data properties store through SetProperty from
 * ObservableObject, which raises a change notification when the value changes so bound views
 * refresh.
 */
using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Projects.Financials;

public class BudgetActualDisplayModel : ObservableObject
{
    private decimal _amount;
    private string _costType;
    private string _description;
    private string _referenceNumber;
    private string _transactionDate;
    private string _vendorName;

    public decimal Amount
    {
        get => _amount;
        set => SetProperty(ref _amount, value);
    }

    public string CostType
    {
        get => _costType;
        set => SetProperty(ref _costType, value);
    }

    /// <summary>
    /// Unlike the other properties, this one raises no change notification, so a view bound to it
    /// will not see later changes.
    /// </summary>
    public string CurrencySymbol { get; set; }

    public string Description
    {
        get => _description;
        set => SetProperty(ref _description, value);
    }

    public string ReferenceNumber
    {
        get => _referenceNumber;
        set => SetProperty(ref _referenceNumber, value);
    }

    public string TransactionDate
    {
        get => _transactionDate;
        set => SetProperty(ref _transactionDate, value);
    }

    public string VendorName
    {
        get => _vendorName;
        set => SetProperty(ref _vendorName, value);
    }
}
