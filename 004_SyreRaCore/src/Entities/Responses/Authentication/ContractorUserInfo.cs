/*
 * The contractor's name and the date format used to show dates.
 */
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Authentication;

public class ContractorUserInfo
{
    public DateFormat DateFormat { get; set; }

    public string ContractorName { get; set; }
}
