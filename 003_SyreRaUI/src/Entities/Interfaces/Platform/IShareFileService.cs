/*
 * Shares content through the platform from a file URL, a photo URL, a base64 string or raw bytes.
 * File sharing by URL can report download progress, with a nullable total.
 */
using System.Threading;
using System.Threading.Tasks;

namespace SyreRa.UI.Entities.Interfaces.Platform
{
    public interface IShareFileService
    {
        Task ShareFileAsync(string url,
            string fileName,
            IProgress<(long downloaded, long? total)> progress = null,
            CancellationToken ct = default);

        Task SharePhotoAsync(string url);

        Task ShareBase64Async(
            string data,
            CancellationToken ct = default);

        Task ShareBytesAsync(
            byte[] bytes,
            CancellationToken ct = default);
    }
}
