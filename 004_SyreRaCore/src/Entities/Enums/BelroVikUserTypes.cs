namespace SyreRa.Core.Entities.Enums;

/// <summary>
/// User types by the BelroVik names the code compares a user's BelroVikUserType with; each is a
/// UserType.
/// </summary>
public static class BelroVikUserTypes
{
    public const UserType Contractor = UserType.Contractor;
}
