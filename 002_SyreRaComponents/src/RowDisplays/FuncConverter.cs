namespace SyreRa.Components.RowDisplays;

/// <summary>
/// One-way converter from a function, for the rows' show-when-set bindings.
/// </summary>
internal class FuncConverter : IValueConverter
{
    private readonly Func<object, object> _convert;

    public FuncConverter(Func<object, object> convert)
    {
        _convert = convert;
    }

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => _convert(value);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
