/*
 * Key strings, each matching its own constant name, for user and contractor attributes.
 */
namespace SyreRa.Core.Entities.Constants;

public static class AnalyticsConstants
{
    public const string ContractorId = "ContractorId";
    public const string CurrentUserType = "CurrentUserType";
    public const string UserId = "UserId";
}
