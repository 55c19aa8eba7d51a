/*
 * Adds a GMT offset, a double that can hold a fractional value, and DST observance.
 */
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Entities.Responses.TimeClock;

public class TimeClockUser : GenericListItem
{
    public double GMTOffset { get; set; }

    public bool ObservesDST { get; set; }
}
