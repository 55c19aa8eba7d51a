/*
 * Two roles: Administrator at 0 and UserWithViewFinancials at 1.
 */
namespace SyreRa.Core.Entities.Enums;

public enum UserRole
{
    Administrator,
    UserWithViewFinancials
}
