namespace SyreRa.Core.Entities.Requests;

public class BaseRequest
{
    public int CurrentUserId { get; set; }

    public int ContractorId { get; set; }
}
