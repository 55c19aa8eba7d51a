using System.Globalization;

namespace SyreRa.Core.Entities.Extensions;

/// <summary>
/// Number conversions and money and size texts.
/// </summary>
public static class NumberExtensions
{
    /// <summary>
    /// Rounds to the nearest int (halves to even).
    /// </summary>
    public static int ToInt(this double value) => Convert.ToInt32(value);

    /// <summary>
    /// The amount with two decimals and group separators behind the currency symbol; a negative
    /// amount puts its sign first: -1234.5 with "$" gives "-$1,234.50".
    /// </summary>
    public static string GetCurrencyString(this decimal value, string currencySymbol)
    {
        var amount = Math.Abs(value).ToString("N2", CultureInfo.CurrentCulture);
        return value < 0 ? $"-{currencySymbol}{amount}" : $"{currencySymbol}{amount}";
    }

    public static string GetCurrencyString(this int value, string currencySymbol) => ((decimal)value).GetCurrencyString(currencySymbol);

    /// <summary>
    /// No amount gives the currency string of zero.
    /// </summary>
    public static string GetCurrencyString(this decimal? value, string currencySymbol) => (value ?? 0m).GetCurrencyString(currencySymbol);

    /// <summary>
    /// A size in kilobytes as megabytes with up to two decimals: 1536 gives "1.5 MB".
    /// </summary>
    public static string ToMegaBytes(this double sizeInKiloBytes) =>
        $"{(sizeInKiloBytes / 1024).ToString("0.##", CultureInfo.CurrentCulture)} MB";
}
