namespace SyreRa.Core.Entities.Enums.MainTabs.Projects.Financials;

public enum MarkupMarginType
{
    Markup,
    Margin,
    ProfitsTax,
    SalesTax,
    // An extra charge on the estimate's last column, whose revised budget the user may set.
    LastColumn
}
