/*
 * Variance choices: Any at 0, None at 1 and Variance at 2.
 */
namespace SyreRa.Core.Entities.Enums;

public enum PurchaseOrderVarianceType
{
    Any,
    None,
    Variance
}
