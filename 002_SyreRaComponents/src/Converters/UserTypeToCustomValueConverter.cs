/*
 * Returns one of three configurable objects depending on the user type of the bound value, so one
 * converter can supply text, colours or images per user type.
 */
namespace SyreRa.Components.Converters
{
    using SyreRa.Core.Entities.Enums;
    using Microsoft.Maui.Controls;

    public class UserTypeToCustomValueConverter : IValueConverter
    {
        public object ContractorValue { get; set; }
        public object ClientValue { get; set; }
        public object PartnerValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo language)
        {
            // A null value returns PartnerValue, while an unlisted enum value returns
            // ContractorValue.
            if (value != null)
            {
                // The value is unboxed without a type check, so a non-null value of an unrelated
                // type throws rather than falling back.
                var userType = (UserType)value;

                switch (userType)
                {
                    case UserType.Contractor:
                        return ContractorValue;
                    case UserType.Client:
                        return ClientValue;
                    case UserType.Partner:
                        return PartnerValue;
                    default:
                        return ContractorValue;
                }
            }

            return PartnerValue;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo language)
        {
            // ConvertBack passes the value through unchanged rather than mapping it back to a
            // UserType.
            return value;
        }
    }
}
