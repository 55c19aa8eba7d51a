/*
 * Thirteen named environments, from ARA at 0 to Production at 12; each name is a separate value.
 */
namespace SyreRa.Core.Entities.Enums;

public enum EnvironmentConfigurations
{
    ARA,
    ARA2,
    Core,
    Core2,
    Core3,
    ProdTest,
    Quality,
    PT,
    CloudDawgs,
    Shield,
    DeltaForce,
    DeltaForce2,
    Production
}
