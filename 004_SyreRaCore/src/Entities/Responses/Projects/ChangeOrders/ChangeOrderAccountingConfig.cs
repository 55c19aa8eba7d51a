namespace SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

/// <summary>
/// How a change order stands with the contractor's accounting system.
/// </summary>
public class ChangeOrderAccountingConfig
{
    public bool IsCOLinkedToAccountingSystem { get; set; }
}
