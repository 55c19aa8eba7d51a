/*
 * Three colour states, gray, red and green, for budgeted-hours status.
 */
namespace SyreRa.UI.Entities.Enums.MainTabs.Projects.Hours
{
	public enum BudgetHourStatus
	{
		Gray,
		Red,
		Green
	}
}
