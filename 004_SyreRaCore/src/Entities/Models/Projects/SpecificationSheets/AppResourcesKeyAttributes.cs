/*
 * String keys for app resources; each constant equals its own name through nameof, so renaming a
 * constant also changes its key value.
 */
namespace SyreRa.Core.Entities.Models.Projects.SpecificationSheets;

public static class AppResourcesKeyAttributes
{
    public const string CreateACostLine = nameof(CreateACostLine);

    public const string EditCostLine = nameof(EditCostLine);

    public const string Rate = nameof(Rate);

    public const string Fixed = nameof(Fixed);

    public const string SaveSpecsAndSelsCostLineValidationMessageBodyPrefix = nameof(SaveSpecsAndSelsCostLineValidationMessageBodyPrefix);

    public const string Ok = nameof(Ok);
}
