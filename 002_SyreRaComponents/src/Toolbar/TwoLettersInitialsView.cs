/*
 * A label whose Text is recomputed from both name properties whenever either one changes. The work
 * is done by GetInitials, which is public and static, so it can also be called without a view.
 */
namespace SyreRa.Components.Toolbar;

/// <summary>
/// Shows a person's initials: the first letter of CustomerFirstName and of CustomerLastName,
/// upper case.
/// </summary>
public class TwoLettersInitialsView : Label
{
    public static readonly BindableProperty CustomerFirstNameProperty = BindableProperty.Create(nameof(CustomerFirstName),
        typeof(string), typeof(TwoLettersInitialsView), null, propertyChanged: OnNameChanged);

    public static readonly BindableProperty CustomerLastNameProperty = BindableProperty.Create(nameof(CustomerLastName),
        typeof(string), typeof(TwoLettersInitialsView), null, propertyChanged: OnNameChanged);

    public TwoLettersInitialsView()
    {
        HorizontalTextAlignment = TextAlignment.Center;
        VerticalTextAlignment = TextAlignment.Center;
    }

    public string CustomerFirstName
    {
        get => (string)GetValue(CustomerFirstNameProperty);
        set => SetValue(CustomerFirstNameProperty, value);
    }

    public string CustomerLastName
    {
        get => (string)GetValue(CustomerLastNameProperty);
        set => SetValue(CustomerLastNameProperty, value);
    }

    public static string GetInitials(string firstName, string lastName)
    {
        // A null or whitespace name gives an empty string. Otherwise the name is trimmed and its
        // first character kept, so " ada " gives "a".
        static string First(string name) => string.IsNullOrWhiteSpace(name) ? string.Empty : name.Trim()[..1];

        // Example: " ada " and "lovelace" give "AL". null and "smith" give "S". Two blank names
        // give an empty string. Upper-casing uses the current culture.
        return (First(firstName) + First(lastName)).ToUpper(CultureInfo.CurrentCulture);
    }

    private static void OnNameChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var view = (TwoLettersInitialsView)bindable;
        view.Text = GetInitials(view.CustomerFirstName, view.CustomerLastName);
    }
}
