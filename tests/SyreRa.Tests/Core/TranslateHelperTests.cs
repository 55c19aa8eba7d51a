using System.Globalization;
using Core.Entities.Shared;

namespace SyreRa.Tests.Core;

public class TranslateHelperTests
{
    [Fact]
    public void KeysReadTheirTextFromTheResources()
    {
        Assert.Equal("Please try again", TranslateHelper.GetValue(CultureInfo.InvariantCulture, "PleaseTryAgain"));
        Assert.Equal("PLEASE TRY AGAIN", TranslateHelper.GetValue(CultureInfo.InvariantCulture, "PleaseTryAgain", allCaps: true));
    }
}
