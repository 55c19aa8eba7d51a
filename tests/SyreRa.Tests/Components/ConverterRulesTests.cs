/*
 * Tests the value converters and markup extensions used in bindings. Every call goes through the
 * Convert helper with the invariant culture and typeof(object) as the target type, so results
 * depend only on the converter, its settings and its parameter, not on the machine's culture.
 * Several converters take their parameter as a Label whose Text carries the setting, such as the
 * currency symbol or the name of a DateFormat member.
 */
using System.Globalization;
using SyreRa.Components.Converters;
using SyreRa.Components.Converters.Hours;
using SyreRa.Components.MarkupExtensions;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Tests.Components;

public class ConverterRulesTests
{
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>
    /// Fixes the culture and target type for every converter call in this class.
    /// </summary>
    private static object Convert(IValueConverter converter, object value, object parameter = null) =>
        converter.Convert(value, typeof(object), parameter, Invariant);

    [Fact]
    public void CurrencySymbolGoesBeforeTheAmountAndAfterAMinusSign()
    {
        var converter = new CurrencyConverter();
        var symbol = new Label { Text = "$" };

        // The symbol comes before the amount, with group separators and two decimals; for a
        // negative amount the minus sign comes before the symbol.
        Assert.Equal("$1,234.50", Convert(converter, 1234.5m, symbol));
        Assert.Equal("-$7.00", Convert(converter, -7m, symbol));
        // Input that is not a decimal, such as the int 3, comes back as plain text without the
        // symbol, and null becomes empty text.
        Assert.Equal("3", Convert(converter, 3, symbol));
        Assert.Equal(string.Empty, Convert(converter, null, symbol));
    }

    [Fact]
    public void CurrencyTextConvertsBackToTheSameAmount()
    {
        var converter = new CurrencyConverter();

        // ConvertBack undoes the formats shown above, removing the symbol and group separator and
        // keeping the sign.
        Assert.Equal(1234.5m, converter.ConvertBack("$1,234.50", typeof(string), null, Invariant));
        Assert.Equal(-7m, converter.ConvertBack("-$7.00", typeof(string), null, Invariant));
    }

    [Fact]
    public void CommentDatesFollowTheUserDateFormat()
    {
        var converter = new CommentDateTimeToUserDateFormatConverter();
        var date = new DateTime(2024, 3, 9, 14, 5, 0);

        // The Label's Text names a DateFormat member; the date is 9 March, so Mdy puts the month
        // first and Dmy the day first.
        Assert.Equal("3/9/24 2:05 PM ", Convert(converter, date, new Label { Text = nameof(DateFormat.Mdy) }));
        Assert.Equal("9/3/24 2:05 PM", Convert(converter, date, new Label { Text = nameof(DateFormat.Dmy) }));
        // DateTime.MinValue is treated as no date and shown as empty text.
        Assert.Equal(string.Empty, Convert(converter, DateTime.MinValue, new Label { Text = nameof(DateFormat.Mdy) }));
    }

    [Fact]
    public void EnumerableHasAnyPicksItsValueAndRefusesAParameter()
    {
        var converter = new EnumerableHasAnyToCustomValueConverter { ValueIfHasAny = "any", ValueIfEmpty = "empty" };

        Assert.Equal("any", Convert(converter, new[] { 1 }));
        Assert.Equal("empty", Convert(converter, Array.Empty<int>()));
        // Null counts as empty. A non-null parameter, or a value that is not a sequence such as
        // the int 5, throws ArgumentException.
        Assert.Equal("empty", Convert(converter, null));
        Assert.Throws<ArgumentException>(() => Convert(converter, new[] { 1 }, "x"));
        Assert.Throws<ArgumentException>(() => Convert(converter, 5));
    }

    [Fact]
    public void StringRulesOnLengthCasingAndEmptiness()
    {
        // The cutoff is inclusive: length 3 maps to ValueWhenLessOrEqual and length 4 to
        // ValueWhenMore.
        var length = new StringLengthToCustomValueConverter { CutoffValue = 3, ValueWhenLessOrEqual = "short", ValueWhenMore = "long" };
        Assert.Equal("short", Convert(length, "abc"));
        Assert.Equal("long", Convert(length, "abcd"));

        var upper = new StringToCasedStringConverter { CasingTypeOption = CasingType.UpperCase };
        Assert.Equal("ABC", Convert(upper, "abc"));
        // Whitespace-only text comes back unchanged.
        Assert.Equal("  ", Convert(upper, "  "));

        // For empty text the parameter is returned; otherwise the text itself is returned.
        Assert.Equal("#F2CB52", Convert(IsNullOrEmpty.StringConverter, "", "#F2CB52"));
        Assert.Equal("#000000", Convert(IsNullOrEmpty.StringConverter, "#000000", "#F2CB52"));
    }

    [Fact]
    public void SearchTextIsTheNewTextAndBlankGoesBackAsNothing()
    {
        var converter = new TextChangedToCommandConverter();

        // Convert takes the new text from the event args and ignores the old text.
        Assert.Equal("new", Convert(converter, new TextChangedEventArgs("old", "new")));
        // Whitespace-only text converts back to null rather than to a blank string.
        Assert.Null(converter.ConvertBack(" ", typeof(object), null, Invariant));
    }

    [Fact]
    public void VerticalOptionsMapToGridRows()
    {
        var converter = new VerticalOptionsToRowConverter();

        // Fill, Center and End map to rows 0, 1 and 2; a string is rejected even when it names an
        // option.
        Assert.Equal(0, Convert(converter, LayoutOptions.Fill));
        Assert.Equal(1, Convert(converter, LayoutOptions.Center));
        Assert.Equal(2, Convert(converter, LayoutOptions.End));
        Assert.Throws<ArgumentException>(() => Convert(converter, "Center"));
    }

    [Fact]
    public void EnumMappings()
    {
        // ViewOnly maps to its own configured value, and null gives false.
        var visibility = new ConversationVisibilityTypeBoolConverter { OnValue = true, OffValue = false, ViewOnlyValue = true, NotAvailableValue = false };
        Assert.Equal(true, Convert(visibility, ConversationVisibilityType.ViewOnly));
        Assert.Equal(false, Convert(visibility, null));

        var userType = new UserTypeToCustomValueConverter { ContractorValue = "c", ClientValue = "cl", PartnerValue = "p" };
        Assert.Equal("cl", Convert(userType, UserType.Client));
        // Null falls back to the PartnerValue.
        Assert.Equal("p", Convert(userType, null));

        var decorations = new TaskDisplayStatusToTextDecorationsConverter();
        Assert.Equal(TextDecorations.Strikethrough, Convert(decorations, TaskItemDisplayStatus.Completed));
        Assert.Equal(TextDecorations.None, Convert(decorations, TaskItemDisplayStatus.Pending));

        // The image converters return file names, and null gives the unconfirmed image.
        Assert.Equal("ic_confirmed.png", Convert(new BoolToAssigneeConfirmImageSourceConverter(), ScheduleTaskAssigneeConfirmationType.Confirmed));
        Assert.Equal("ic_unconfirmed.png", Convert(new BoolToConfirmationImageSourceConvertor(), null));
    }

    [Fact]
    public void NumbersAndTimesForDisplay()
    {
        // Decimals are rounded to two places with group separators; a double such as 12.5 is not
        // accepted and gives empty text.
        Assert.Equal("1,234.57", Convert(new BudgetHourValueToStringConverter(), 1234.567m));
        Assert.Equal(string.Empty, Convert(new BudgetHourValueToStringConverter(), 12.5));

        var time = new NullableTimeSpanToTimeSpanConverter();
        // Null becomes TimeSpan.Zero, and a value passes through unchanged.
        Assert.Equal(TimeSpan.Zero, Convert(time, null));
        Assert.Equal(TimeSpan.FromHours(9), Convert(time, (TimeSpan?)TimeSpan.FromHours(9)));
    }
}
