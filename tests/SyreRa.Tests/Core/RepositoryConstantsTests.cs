/*
 * Checks that time clock document ids are built from the entry number, and that the contractor
 * change-choice URL template fills its three placeholders in order.
 */
using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Constants.Repository;

namespace SyreRa.Tests.Core;

public class RepositoryConstantsTests
{
    [Fact]
    public void TimeClockDocumentIdsAreKeptApartPerEntry()
    {
        Assert.Equal("timeClockEntryDetailsDocument_12", TimeClockRepositoryConstants.GetTimeClockEntryDetailsDocument(12));
        // Both ids take entry 12, so only their prefixes keep the details and the change history
        // apart.
        Assert.NotEqual(TimeClockRepositoryConstants.GetTimeClockEntryDetailsDocument(12),
            TimeClockRepositoryConstants.GetTimeEntryChangeHistorysDocument(12));
    }

    [Fact]
    public void TheMakeChangeChoicePageGetsTheProjectId() =>
        Assert.Equal("shared/makeselection.aspx?cid=7&sid=8&projectOID=101",
            string.Format(SyreRaUrlConstants.ContractorUrlConstants.ContractorMakeChangeChoice, 7, 8, 101));
}
