/*
 * Names the time clock documents. Six ids are fixed short codes, tc_001 to tc_006, and one more is
 * a fixed word, so each of these exists once. Entry details and change history are keyed per
 * entry, so entry 15's history is timeEntryChangeHistoryDocument_15.
 */
namespace SyreRa.Core.Entities.Constants.Repository;

public static class TimeClockRepositoryConstants
{
    public const string TimeClockDataDocumentId = "tc_001";

    public const string TimeClockEntriesDocumentId = "tc_002";

    public const string TimeEntryDetailsDocumentId = "tc_003";

    public const string TimeEntryHistoryDocumentId = "tc_004";

    public const string OfflineTimeClockEntriesDocumentId = "tc_005";

    public const string TimeClockQueueMessagesDocumentId = "tc_006";

    public const string OfflineTimeClockAccessDocumentId = "offlinetimeclockaccessdocument";

    private const string TimeClockEntryDetailsDocumentId = "timeClockEntryDetailsDocument";

    private const string TimeEntryChangeHistoryDocumentId = "timeEntryChangeHistoryDocument";

    public static string GetTimeClockEntryDetailsDocument(int timeEntryId) => $"{TimeClockEntryDetailsDocumentId}_{timeEntryId}";

    public static string GetTimeEntryChangeHistorysDocument(int entryId) => $"{TimeEntryChangeHistoryDocumentId}_{entryId}";
}
