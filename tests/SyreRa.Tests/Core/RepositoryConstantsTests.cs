/*
 * Checks that a time clock entry's details document id is built from the entry number, and that it
 * differs from that entry's change history document id.
 */
using SyreRa.Core.Entities.Constants.Repository;

namespace SyreRa.Tests.Core;

public class RepositoryConstantsTests
{
    [Fact]
    public void TimeClockDocumentIdsAreKeptApartPerEntry()
    {
        Assert.Equal("timeClockEntryDetailsDocument_12", TimeClockRepositoryConstants.GetTimeClockEntryDetailsDocument(12));
        Assert.NotEqual(TimeClockRepositoryConstants.GetTimeClockEntryDetailsDocument(12),
            TimeClockRepositoryConstants.GetTimeEntryChangeHistorysDocument(12));
    }
}
