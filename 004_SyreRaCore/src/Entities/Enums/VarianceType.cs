/*
 * Variance filter: Any at 0, NonVariance at 1 and Variance at 2.
 */
namespace SyreRa.Core.Entities.Enums;

public enum VarianceType
{
    Any,
    NonVariance,
    Variance
}
