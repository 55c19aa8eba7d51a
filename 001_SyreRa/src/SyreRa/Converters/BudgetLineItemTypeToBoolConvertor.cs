using System.Globalization;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Converters
{
    /// <summary>
    /// Shows the chevron on budget line items that open a page when tapped: only change orders do
    /// (BudgetMoreDetailsPageViewModel.NavigateToBudgetLineItemDetailAsync).
    /// </summary>
    public class BudgetLineItemTypeToBoolConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is BudgetLineType.ChangeOrder ? "ic_chevron.png" : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
