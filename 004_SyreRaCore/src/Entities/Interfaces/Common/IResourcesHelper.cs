/*
 * Contract that turns a list of error codes, a prefix and a fallback code into one message string.
 */
namespace SyreRa.Core.Entities.Interfaces.Common;

public interface IResourcesHelper
{
    string GetErrorMessage(List<int> errorCodes, string prefix, int defaultErrorCode);
}
