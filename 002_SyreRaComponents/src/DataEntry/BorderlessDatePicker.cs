namespace SyreRa.Components.DataEntry;

/// <summary>
/// Date picker drawn without underline whose value may be empty: NullableDate is null until a
/// date is chosen, and CleanDate empties it again; the platform shows PlaceHolder meanwhile.
/// </summary>
public class BorderlessDatePicker : DatePicker
{
    public static readonly BindableProperty NullableDateProperty = BindableProperty.Create(nameof(NullableDate),
        typeof(DateTime?), typeof(BorderlessDatePicker), null, BindingMode.TwoWay, propertyChanged: OnNullableDateChanged);

    public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create(nameof(PlaceHolder),
        typeof(string), typeof(BorderlessDatePicker), default(string));

    public DateTime? NullableDate
    {
        get => (DateTime?)GetValue(NullableDateProperty);
        set => SetValue(NullableDateProperty, value);
    }

    public string PlaceHolder
    {
        get => (string)GetValue(PlaceHolderProperty);
        set => SetValue(PlaceHolderProperty, value);
    }

    public void CleanDate()
    {
        NullableDate = null;
    }

    private static void OnNullableDateChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (newValue is DateTime date) ((BorderlessDatePicker)bindable).Date = date;
    }
}
