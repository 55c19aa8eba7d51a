/*
 * Supplies an AndroidClientHandler that follows redirects, decompresses gzip and deflate
 * responses, and uses the system proxy.
 */
using SyreRa.Core.Entities.Interfaces.Platform;
using Xamarin.Android.Net;

namespace SyreRa.Core.Android.Platform;

public class NativeHandler : INativeHandler
{
    /// <summary>
    /// Every read of this property builds a new handler, so a caller that needs one shared instance
    /// must keep its own reference.
    /// </summary>
    public HttpMessageHandler MessageHandler => new AndroidClientHandler
    {
        AllowAutoRedirect = true,
        AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate,
        UseProxy = true
    };
}
