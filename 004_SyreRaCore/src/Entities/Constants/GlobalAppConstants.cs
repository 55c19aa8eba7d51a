/*
 * Holds fixed app-wide values: an earliest allowed date, -1 as the marker for no id, and one time
 * clock message name.
 */
namespace SyreRa.Core.Entities.Constants
{
    public static class GlobalAppConstants
    {
        public static readonly DateTime MinDateValue = new DateTime(1753, 1, 1);
        public const int DefaultNoIdValue = -1;

        //Time Clock
        public const string TimeClockQueueMessageServiceFinishedProcessing = "TimeClockQueueMessageServiceFinishedProcessing";
    }
}
