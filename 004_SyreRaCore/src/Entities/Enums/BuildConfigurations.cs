/*
 * Names five build configurations, numbered from Debug at 0 to Production at 4.
 */
namespace SyreRa.Core.Entities.Enums;

public enum BuildConfigurations
{
    Debug,
    Release,
    AppCenterTests,
    Staging,
    Production
}
