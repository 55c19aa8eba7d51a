namespace SyreRa.Core.Entities.Requests.Projects.ChangeOrders;

/// <summary>
/// Selections added to a change order that is cancelled: clear their choices or delete them.
/// </summary>
public class ClearChangeOrderLineItemsRequest : ProjectBaseRequest
{
    public int ChangeOrderId { get; set; }
    public List<int> SelectionIds { get; set; }
    public bool ShouldClearChoices { get; set; }
    public bool ShouldDeleteSelections { get; set; }
}
