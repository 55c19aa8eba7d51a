/*
 * Contract that returns the API's base URL as a string.
 */
namespace SyreRa.Core.Entities.Interfaces.Http;

public interface IUrlResolver
{
    string GetApiUrl();
}
