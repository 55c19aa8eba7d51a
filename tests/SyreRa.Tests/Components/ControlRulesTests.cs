/*
 * Tests the app's custom controls and behaviours. Each test builds a control in memory, sets a
 * property or text the way a user or a binding would, and checks the state the control derives
 * from it. Tests whose controls need app resources or a dispatcher call TestDispatcher.Install
 * first. The culture test also replaces Application.Current and CultureInfo.CurrentCulture, which
 * are process-wide, and puts both back in a finally block so later tests see the original values.
 */
using System.Globalization;
using Components.Chat;
using Components.Shimmer;
using SyreRa.Components.Behaviors;
using SyreRa.Components.DataEntry;
using SyreRa.Components.Enums;
using SyreRa.Components.Layouts;
using SyreRa.Components.ListViews;
using SyreRa.Components.Search;
using SyreRa.Components.Toolbar;
using SyreRa.Tests.Scheduler;

namespace SyreRa.Tests.Components;

public class ControlRulesTests
{
    /// <summary>
    /// There are two cases: when not reversed the command receives true unchanged, and when
    /// reversed it receives the negation, so setting IsToggled to true delivers false.
    /// </summary>
    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void ASwitchRunsItsCommandWithTheNewStateOrItsReverse(bool isReversed, bool expected)
    {
        // Stays null unless the command actually runs, so a missed invocation fails the comparison
        // with a bool.
        object received = null;
        var toggle = new Switch();
        SwitchCommand.SetCommand(toggle, new Command<object>(value => received = value));
        SwitchCommand.SetIsReversed(toggle, isReversed);

        // The command and the reverse flag are attached before the toggle, so this single change
        // is the one the command observes.
        toggle.IsToggled = true;

        Assert.Equal(expected, received);
    }

    [Fact]
    public void EntryTextIsCutToMaxLength()
    {
        var entry = new Entry();
        entry.Behaviors.Add(new MaxLengthCheckValidator { MaxLength = 3 });

        // Six characters against a MaxLength of 3: the text is cut to its first three characters,
        // not rejected.
        entry.Text = "abcdef";

        Assert.Equal("abc", entry.Text);
    }

    /// <summary>
    /// The cases trace the rule: non-digits are dropped ("4a2%" keeps "42"), values over 100 are
    /// clamped to "100", and text with no digits gives empty text.
    /// </summary>
    [Theory]
    [InlineData("42", "42")]
    [InlineData("4a2%", "42")]
    [InlineData("250", "100")]
    [InlineData("x", "")]
    public void WorkProgressIsAWholePercentUpTo100(string typed, string kept)
    {
        Assert.Equal(kept, NewScheduleTaskWorkProgressValidationBehavior.Validate(typed));
    }

    [Fact]
    public void InitialsAreTheUpperCaseFirstLettersOfBothNames()
    {
        var view = new TwoLettersInitialsView { CustomerFirstName = "ada", CustomerLastName = "lovelace" };
        Assert.Equal("AL", view.Text);

        // Clearing one name leaves only the other initial, rather than empty text or an error.
        view.CustomerLastName = null;
        Assert.Equal("A", view.Text);
    }

    [Fact]
    public void TheExpanderShowsItsContentOnlyWhileExpanded()
    {
        var inner = new Label();
        var expander = new Expander { Header = new Label(), InnerContent = inner };
        // The expander's Content is a layout, and the inner content is added to its children only
        // once IsExpanded turns true.
        var stack = (Layout)expander.Content;

        Assert.DoesNotContain(inner, stack.Children);
        expander.IsExpanded = true;
        Assert.Contains(inner, stack.Children);
    }

    /// <summary>
    /// Each case types with the separator the device culture does not use for decimals, so "1.5"
    /// under a comma culture and "1,5" under a dot culture must both read as 1.5.
    /// </summary>
    [Theory]
    [InlineData(",", ".", "1.5")]
    [InlineData(".", ",", "1,5")]
    public void ADecimalTypedWithEitherSeparatorKeepsItsValueInAnyCulture(string decimalSeparator, string groupSeparator, string typed)
    {
        TestDispatcher.Install();
        var app = Application.Current;
        var culture = CultureInfo.CurrentCulture;
        // The cell looks up these resource keys, so a bare Application holding them is installed;
        // the previous one was saved above and is restored in finally.
        Application.Current = new Application { Resources = {
            ["Color10"] = Colors.White, ["BorderGray"] = Colors.Gray, ["DefaultRowTitleBoldStyle"] = new Style(typeof(Label)),
            ["SpecialCharStyle"] = new Style(typeof(Label)), ["FieldEntryStyle"] = new Style(typeof(Entry)),
            ["StringHasValueToTrue"] = new SyreRa.Components.Converters.StringHasValueToCustomValueConverter() } };
        // Cloning the invariant culture gives a writable NumberFormat whose separators can be
        // changed.
        var device = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        device.NumberFormat.NumberDecimalSeparator = decimalSeparator;
        device.NumberFormat.NumberGroupSeparator = groupSeparator;
        CultureInfo.CurrentCulture = device;
        try
        {
            var cell = new NumericEntryFieldCell { IsDecimalNumber = true, RoundPlacesTo = 2 };

            // Input goes through the inner entry named TextEntry, as typing would, and the cell's
            // TextEntryText must follow it.
            cell.FindByName<Entry>("TextEntry").Text = typed;

            Assert.Equal(1.5m, cell.TextEntryText);
            // In the other direction, a whole value is shown without a fractional part even though
            // RoundPlacesTo is 2.
            cell.TextEntryText = 7m;
            Assert.Equal("7", cell.FindByName<Entry>("TextEntry").Text);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
            Application.Current = app;
        }
    }

    [Fact]
    public void TheContactsListTakesItsCachingStrategyFromXaml()
    {
        TestDispatcher.Install();
        const string xaml = "<ContentView xmlns=\"http://schemas.microsoft.com/dotnet/2021/maui\" " +
                            "xmlns:listViews=\"clr-namespace:SyreRa.Components.ListViews;assembly=Components\">" +
                            "<listViews:ScrollDetectingListView CachingStrategy=\"RecycleElement\" /></ContentView>";

        // The list is built by the XAML loader, so the check covers CachingStrategy set as an
        // attribute.
        var list = (ScrollDetectingListView)new ContentView().LoadFromXaml(xaml).Content;

        Assert.Equal(ListViewCachingStrategy.RecycleElement, list.CachingStrategy);
    }

    [Fact]
    public void TheFilterListShowsItsEmptyTextUntilItemsCome()
    {
        TestDispatcher.Install();
        var items = new System.Collections.ObjectModel.ObservableCollection<string>();
        var list = new FilterListView { EmptyText = "No Schedule Tasks", ItemsSource = items };
        // The second child is the label shown while the list has no items.
        var emptyLabel = (Label)list.Children[1];

        Assert.True(emptyLabel.IsVisible);
        // Only adding to the observable collection, without reassigning ItemsSource, must hide the
        // label.
        items.Add("task");
        Assert.False(emptyLabel.IsVisible);
    }

    [Fact]
    public void TheShimmerDrawsOneRowPerItemWithTheBarsAskedFor()
    {
        var shimmer = new ShimmerView { ItemCount = 3, IsSecondRowVisible = true };
        var rows = (Layout)shimmer.Content;
        // The first child of the first row holds the bars; with IsSecondRowVisible there are two
        // of them.
        var bars = (Layout)((Layout)rows.Children[0]).Children[0];

        Assert.Equal(3, rows.Children.Count);
        Assert.Equal(2, bars.Children.Count);
    }

    [Fact]
    public void TheReturnKeyFollowsTheCustomReturnKeyType()
    {
        var entry = new CustomReturnEntry { ReturnKeyType = CustomReturnKeyType.Next };
        // The custom enum value must map onto the platform ReturnType.
        Assert.Equal(ReturnType.Next, entry.ReturnType);
    }

    /// <summary>
    /// Start is the index of the "@" and Search is the text after it. A trailing space ends the
    /// mention, an "@" inside a word such as "mail@host" is not one, and a lone "@" at index 0
    /// counts with an empty search.
    /// </summary>
    [Theory]
    [InlineData("Hi @ad", 3, "ad")]
    [InlineData("@", 0, "")]
    [InlineData("Hi @ad ", -1, null)]
    [InlineData("mail@host", -1, null)]
    public void AMentionIsAnAtSignAfterWhiteSpaceWithNoSpaceTypedSince(string text, int start, string search)
    {
        var mention = ChatMessageInput.FindMention(text);

        // A missing mention becomes start -1, so found and not-found cases share one assertion.
        Assert.Equal(start, mention?.Start ?? -1);
        Assert.Equal(search, mention?.Search);
    }
}
