namespace SyreRa.Core.Entities.Enums.MainTabs.Projects.Financials;

public enum MarkupMarginType
{
    Markup,
    Margin,
    ProfitsTax,
    SalesTax
}
