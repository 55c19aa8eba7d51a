/*
 * Android class for IShareFileService whose ShareFileAsync takes a content disposition, a URL and
 * a file-name parsing flag.
 */
using SyreRa.UI.Entities.Interfaces.Platform;


namespace SyreRa.Android.Platform
{
    public class ShareFileService : IShareFileService
    {
        public Task ShareFileAsync(string contentDisposition, string url, bool shouldParseFileName = false)
        {
            throw new NotImplementedException();
        }
    }
}
