/*
 * A project's estimate settings: whether cost codes are used, the user columns, the markup-by-row
 * display flag, the estimate ID and the change order charges.
 */
using SyreRa.Core.Entities.Responses.Projects.ChangeOrders;

namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class ProjectEstimateInfoResponse
{
    public bool UsesCostCodes { get; set; }

    public List<EstimateUserColumn> EstimateUserColumnList { get; set; }

    public bool ShowMarkUpByRow { get; set; }

    public int EstimateId { get; set; }

    public List<ChangeOrderCharge> ChangeOrderChargeList { get; set; }
}
