namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class ProjectEstimateInfoResponse
{
    public bool UsesCostCodes { get; set; }

    public string ChangeOrderChargeList { get; set; }

    public List<EstimateUserColumn> EstimateUserColumnList { get; set; }

    public int EstimateId { get; set; }

    public bool ShowMarkUpByRow { get; set; }
}
