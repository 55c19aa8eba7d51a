namespace SyreRa.Components.DataEntry;

/// <summary>
/// A numeric entry row for a whole percentage: NumericEntryFieldCell with the "%" sign beside the
/// value.
/// </summary>
public class PercentageEntryFieldCell : NumericEntryFieldCell
{
    public PercentageEntryFieldCell()
    {
        CurrencySymbol = "%";
    }
}
