/*
 * Kinds of status banner: offline with or without data, maintenance, and failed update.
 */
namespace SyreRa.UI.Entities.Enums
{
	public enum BannerType
	{
		OfflineWithData,
		OfflineWithoutData,
		SiteUnderMaintenance,
		UpdateFailed
	}
}
