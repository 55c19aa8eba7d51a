/*
 * Builds one time-entry history row by copying four text values from a display model into its
 * labels.
 */
using SyreRa.UI.Entities.DisplayModels.TimeClock;

namespace SyreRa.UI.Pages.MainTabs.TimeClock.Views;

public partial class TimeEntryHistoryCell : ContentView
{
	public TimeEntryHistoryCell(TimeEntryHistoryDisplayModel h)
	{
		// This must run first, because it creates the named labels that are assigned below.
		InitializeComponent();
		
		ChangesMadeByText.Text = h.ChangeMadeBy;

		ChangesText.Text = h.Changes;

		ReasonText.Text = h.Reason;

		TimeStampText.Text = h.TimeStamp;
	}
}
