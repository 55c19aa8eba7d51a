/*
 * Turns a budget line type into translated text. A Label passed as ConverterParameter holds, in
 * its Text, a boolean that chooses between the specification and selection wording.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using SyreRa.Core.Entities.Enums;
using static SyreRa.Components.MarkupExtensions.TranslateExtension;

namespace SyreRa.Components.Converters
{
    public class BudgetLineItemTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value gives null, while a missing Label parameter gives an empty string.
            if (value == null)
                return null;
            var convertParameter = parameter as Label;
            if (convertParameter == null)
                return string.Empty;
            // Enum.Parse accepts the value's member name or number as text and throws when it
            // matches no BudgetLineType. bool.Parse likewise throws unless the Label text reads
            // true or false, in any letter case.
            var convertValueAsBudgetLineType = Enum.Parse(typeof(BudgetLineType), value.ToString());
            var isSpecification = bool.Parse(convertParameter.Text);

            string strType = "";
            // CostToCost and Income share the Other text. All, and any type without a case, leave
            // strType as an empty string.
            switch (convertValueAsBudgetLineType)
            {
                case BudgetLineType.All:
                    strType = string.Empty;
                    break;
                case BudgetLineType.ChangeOrder:
                    strType = GetValue("Change_Order");
                    break;
                case BudgetLineType.CostToCost:
                    strType = GetValue("Other");
                    break;
                case BudgetLineType.Income:
                    strType = GetValue("Other");
                    break;
                case BudgetLineType.Other:
                case BudgetLineType.Recurring:
                    strType = isSpecification ? GetValue("Specification") : GetValue("Selection");
                    break;
            }
            return strType;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
