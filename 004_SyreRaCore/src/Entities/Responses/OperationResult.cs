namespace SyreRa.Core.Entities.Responses;

/// <summary>
/// The server's answer to a change: the id of the item it made or changed, and whether it was
/// refused, with the refusal codes.
/// </summary>
public class OperationResult
{
    public int ItemId { get; set; }

    public bool ValidationError { get; set; }

    public List<int> ValidationErrorList { get; set; } = [];
}
