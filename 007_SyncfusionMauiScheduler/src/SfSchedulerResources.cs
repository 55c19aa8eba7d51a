/*
 * Maps resource keys to display strings for the scheduler. GetLocalizedString first asks the base
 * accessor's resource manager for the key under the current UI culture, and falls back to
 * GetDefaultString when that yields nothing. GetDefaultString holds a fixed English text for each
 * known key. The culture is written to shared static state on every lookup, so later lookups
 * follow any change to the UI culture.
 */
using System.Globalization;
using System.Resources;
using Syncfusion.Maui.Core.Localization;

namespace Syncfusion.Maui.Scheduler
{
    public class SfSchedulerResources : LocalizationResourceAccessor
    {
        /// <summary>
        /// Gets the current culture info.
        /// </summary>
        internal static CultureInfo CultureInfo
        {
            // Read fresh on every access rather than cached, so a culture change made at run time
            // shows up at once.
            get
            {
                return System.Globalization.CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// Gets the localized string for the given resource key.
        /// </summary>
        /// <param name="resourceKey">The resource key.</param>
        /// <returns>Returns the value for the resource key.</returns>
        internal static string GetLocalizedString(string resourceKey)
        {
            // Starts empty so the default table is used when no resource manager is set.
            var resourceValue = string.Empty;
            if (ResourceManager != null)
            {
                // Set before each lookup so GetString resolves against the current UI culture
                // rather than whichever culture an earlier call left behind.
                Culture = System.Globalization.CultureInfo.CurrentUICulture;
                resourceValue = GetString(resourceKey);
            }

            // Covers both a missing resource manager and a key that has no entry, or an empty one,
            // in the localized resources.
            if (string.IsNullOrEmpty(resourceValue))
            {
                resourceValue = GetDefaultString(resourceKey);
            }

            return resourceValue;
        }

        /// <summary>
        /// Gets the default string value of scheduler.
        /// </summary>
        /// <param name="resourceKey">The resource key.</param>
        private static string GetDefaultString(string resourceKey)
        {
            var defaultString = string.Empty;

            // Matching is exact and case-sensitive; for example "forward" matches but "Forward"
            // falls through and returns an empty string.
            switch (resourceKey)
            {
                case "Day":
                    defaultString = "Day";
                    break;
                case "Month":
                    defaultString = "Month";
                    break;
                case "TimelineDay":
                    defaultString = "Timeline Day";
                    break;
                case "TimelineMonth":
                    defaultString = "Timeline Month";
                    break;
                case "TimelineWeek":
                    defaultString = "Timeline Week";
                    break;
                case "TimelineWorkWeek":
                    defaultString = "Timeline Work Week";
                    break;
                case "Week":
                    defaultString = "Week";
                    break;
                case "WorkWeek":
                    defaultString = "Work Week";
                    break;
                case "Today":
                    defaultString = "Today";
                    break;
                case "Agenda":
                    defaultString = "Agenda";
                    break;
                // Some keys differ from their text, for example "NoEvents" gives "No Events", so
                // the key cannot stand in for the display text.
                case "NoEvents":
                    defaultString = "No Events";
                    break;
                case "AllowedViews":
                    defaultString = "Allowed views";
                    break;
                case "AllDay":
                    defaultString = "All Day";
                    break;
                case "WeekNumber":
                    defaultString = "Week Number";
                    break;
                case "BlackoutDate":
                    defaultString = "Blackout Date";
                    break;
                case "SpecialTimeRegion":
                    defaultString = "Special Time Region";
                    break;
                case "ShowMoreAlldayAppointments":
                    defaultString = "Show More Allday Appointments";
                    break;
                case "CollapseMoreAlldayAppointments":
                    defaultString = "Collapse More Allday Appointments";
                    break;
                case "forward":
                    defaultString = "forward";
                    break;
                case "backward":
                    defaultString = "backward";
                    break;
                // Sentence keys map to identical text, so a missing translation still shows
                // readable English.
                case "Go back to the previous month":
                    defaultString = "Go back to the previous month";
                    break;
                case "Go forward to the next month":
                    defaultString = "Go forward to the next month";
                    break;
                case "Go":
                    defaultString = "Go";
                    break;
                case "one day":
                    defaultString = "one day";
                    break;
                case "one week":
                    defaultString = "one week";
                    break;
                case "day":
                    defaultString = "day";
                    break;
                case "days":
                    defaultString = "days";
                    break;
                case "to":
                    defaultString = "to";
                    break;
            }

            // An unknown key yields an empty string, never null, so callers get an empty label
            // rather than an exception.
            return defaultString;
        }
    }
}
