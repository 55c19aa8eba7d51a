namespace SyreRa.Core.Entities.Enums;

public enum BelroVikUserTypes
{
    Contractor
}
