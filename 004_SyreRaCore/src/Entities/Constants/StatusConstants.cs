/*
 * Holds five status names, each a string equal to its constant's name: restricted internet, local
 * only, offline, online and site under maintenance.
 */
namespace SyreRa.Core.Entities.Constants;

public class StatusConstants
{
    public const string RestrictedInternet = "RestrictedInternet";
    public const string LocalOnly = "LocalOnly";
    public const string Offline = "Offline";
    public const string Online = "Online";
    public const string SiteUnderMaintenance = "SiteUnderMaintenance";
}
