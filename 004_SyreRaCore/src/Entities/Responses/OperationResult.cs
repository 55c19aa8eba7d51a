namespace SyreRa.Core.Entities.Responses;

public class OperationResult
{
    public bool ValidationError { get; set; }

    public int? ItemId { get; set; }

    public string ValidationErrorList { get; set; }
}
