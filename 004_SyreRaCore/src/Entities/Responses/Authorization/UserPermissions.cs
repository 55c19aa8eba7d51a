/*
 * Permission flags for one user, covering contacts, financials and the time clock; each flag is
 * false unless it is set.
 */
namespace SyreRa.Core.Entities.Responses.Authorization;

public class UserPermissions
{
    public bool CanEditContacts { get; set; }

    public bool CanViewFinancials { get; set; }

    public bool CanEditFinancials { get; set; }

    public bool CanViewContacts { get; set; }

    public bool CanManageTimeClock { get; set; }
}
