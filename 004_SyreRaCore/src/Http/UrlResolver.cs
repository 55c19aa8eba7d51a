using SyreRa.Core.Entities.Constants;
using SyreRa.Core.Entities.Interfaces.Http;

namespace SyreRa.Core.Http
{
    /// <summary>
    /// Used for resolving a base url for an api
    /// </summary>
    public class UrlResolver : IUrlResolver
    {
        /// <summary>
        /// Returns the API url that ClientConstants holds; it is empty or wrong unless
        /// ClientConstants.Init ran first.
        /// </summary>
        public string GetApiUrl()
        {
            return ClientConstants.SyreRaApiUrl;
        }
    }
}
