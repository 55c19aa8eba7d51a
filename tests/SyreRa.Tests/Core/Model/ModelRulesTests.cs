/*
 * Tests small model rules: date formatting by DateFormat, the notification source implied by a
 * project group choice, and typed reads from a loosely typed notification payload dictionary. The
 * date test pins CurrentCulture to the invariant culture and restores it afterwards, so month and
 * weekday names do not depend on the machine.
 */
using System.Globalization;
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Responses.Projects;

namespace SyreRa.Tests.Core.Model;

public class ModelRulesTests
{
    [Fact]
    public void DateFormatNamesForMonthFirstAndDayFirstShareTheirPattern()
    {
        var date = new DateTime(2026, 3, 9);
        var culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // With true, the month-first format shows no weekday, while the false cases below
            // start with the short weekday name.
            Assert.Equal("Mar 09, 2026", DateTimeExtensions.ToString(date, DateFormat.MM_DD_YYYY, true));
            Assert.Equal("Mon, 09 Mar 2026", DateTimeExtensions.ToString(date, DateFormat.DayMonthYear, false));
            Assert.Equal("Mon, Mar 09, 2026", DateTimeExtensions.ToString(date, DateFormat.Default, false));
            // A null date gives empty text.
            Assert.Equal(string.Empty, DateTimeExtensions.ToString(null, DateFormat.Mdy, true));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ProjectGroupChoiceGivesItsNotificationSource()
    {
        // Id 0 means no source and 1 means all of the user's projects; any other id, such as 57,
        // means that specific group.
        Assert.Equal(NotificationSourceType.None, new ProjectGroup { ContractorProjectGroupId = 0 }.ToNotificationSourceType());
        Assert.Equal(NotificationSourceType.AllUserProjects, new ProjectGroup { ContractorProjectGroupId = 1 }.ToNotificationSourceType());
        Assert.Equal(NotificationSourceType.ProjectGroup, new ProjectGroup { ContractorProjectGroupId = 57 }.ToNotificationSourceType());
    }

    [Fact]
    public void NotificationPayloadValuesConvertFromText()
    {
        // Values may arrive as text or in their real type; the text "42" is read as the int 42.
        var options = new Dictionary<string, object> { ["projectId"] = "42", ["IsShortcut"] = true, ["commentFK"] = "x" };

        Assert.Equal(42, options.GetValueFromGenericDictionary<int>("projectId"));
        Assert.True(options.GetValueFromGenericDictionary<bool>("IsShortcut"));
        // Text that does not parse and a missing key both give the type's default, 0.
        Assert.Equal(0, options.GetValueFromGenericDictionary<int>("commentFK"));
        Assert.Equal(0, options.GetValueFromGenericDictionary<int>("commentType"));
    }
}
