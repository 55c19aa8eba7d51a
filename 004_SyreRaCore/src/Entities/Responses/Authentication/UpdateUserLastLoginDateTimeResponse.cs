/*
 * Operation result that also returns a ValidationToken string.
 */
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Core.Entities.Responses.Authentication;

public class UpdateUserLastLoginDateTimeResponse : OperationResult
{

    public string ValidationToken { get; set; }
}
