/*
 * Two app lifecycle states, sleeping and resumed, as plain enum values.
 */
namespace SyreRa.UI.Entities.Enums
{
	public enum AppState
	{
		OnSleep,
		OnResume
	}
}
