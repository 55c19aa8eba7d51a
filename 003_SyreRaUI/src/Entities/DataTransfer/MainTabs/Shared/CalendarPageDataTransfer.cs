using System;
using System.Collections.Generic;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.Shared;

/// <summary>
/// A task's dates and its project's work week passed to the calendar page.
/// </summary>
public class CalendarPageDataTransfer
{
	public DateTime StartDate { get; set; }

	public DateTime FinishDate { get; set; }

	public DateTime SelectedDate { get; set; }

	/// <summary>
	/// The project's work days; the other days of the week are its weekend.
	/// </summary>
	public List<DayOfWeek> AllowedDayOfWeeks { get; set; }

	public List<DateTime> Holidays { get; set; }

	public string PageTitle { get; set; }

	public string PromptLabelText { get; set; }

	public string SelectedDateTextFormat { get; set; }
}
