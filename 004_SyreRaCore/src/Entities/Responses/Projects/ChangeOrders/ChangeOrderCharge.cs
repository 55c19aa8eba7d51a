/*
 * A change order charge column, made up of header text and a charge type ID.
 */
namespace SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

public class ChangeOrderCharge
{
    public string HeaderText { get; set; }

    public int ChargeTypeId { get; set; }
}
