/*
 * Describes one purchase order line: quantity, unit cost and total as decimals, with links to a
 * cost code, a variance code and a unit of measure by id and display name.
 */
namespace SyreRa.Core.Entities.Responses.Projects.PurchaseOrders;

public class PurchaseOrderLineItem
{
    public decimal Total { get; set; }

    public decimal Quantity { get; set; }

    public string UnitType { get; set; }

    public Guid POLineTempId { get; set; }

    public string Description { get; set; }

    public decimal UnitCost { get; set; }

    public int PurchaseOrderLineId { get; set; }

    public int DisplayOrder { get; set; }

    public int CostCodeOId { get; set; }

    public string CostCodeDisplayName { get; set; }

    public int ContractorVarianceCodeId { get; set; }

    public string VarianceCodeDisplayName { get; set; }

    public int ContractorUnitOfMeasureId { get; set; }
}
