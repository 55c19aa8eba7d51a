/*
 * Time clock pick-list kinds; Description attributes hold the alternate names "Type" and
 * "TeamMember" for EntryType and Employee.
 */
using System.ComponentModel;

namespace SyreRa.UI.Entities.Enums
{
    public enum TimeClockSelectableItemType
    {
        Project,
        Activity,
        [Description("Type")]
        EntryType,
        [Description("TeamMember")]
        Employee,
    }
}
