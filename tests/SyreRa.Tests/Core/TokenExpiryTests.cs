/*
 * Checks IsValidationTokeExpired on UserData. A token refreshed one hour ago is still live, one
 * refreshed 25 hours ago has expired, and an empty token always counts as expired.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Responses.Authentication;

namespace SyreRa.Tests.Core;

public class TokenExpiryTests
{
    [Theory]
    [InlineData("token", 1, false)]
    [InlineData("token", 25, true)]
    [InlineData("", 1, true)]
    public void TokenExpiresADayAfterItsRefreshOrWhenMissing(string token, int hoursSinceRefresh, bool expired)
    {
        var user = new UserData { ValidationToken = token, LastRefreshTime = DateTime.UtcNow.AddHours(-hoursSinceRefresh) };

        Assert.Equal(expired, user.IsValidationTokeExpired());
    }
}
