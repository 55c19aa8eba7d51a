/*
 * Downloads remote files, base64 strings or raw bytes, then opens them, caches them or copies them
 * to the clipboard. The longer calls take an optional progress reporter, which reports bytes
 * downloaded and a nullable total, plus a cancellation token.
 */
namespace SyreRa.UI.Entities.Interfaces.Platform
{
    public interface IFileDownloadService
    {
        Task DownloadFileAndOpenItAsync(string url,
            string fileName,
            bool openFromCache = false,
            IProgress<(long downloaded, long? total)> progress = null,
            CancellationToken ct = default);

        Task DownloadBase64AndOpenItAsync(
            string data,
            bool openFromCache = false,
            IProgress<(long downloaded, long? total)> progress = null,
            CancellationToken ct = default);

        /// <summary>
        /// This is the only call that returns a FileDownloadResult. It takes an optional expected
        /// SHA-256 and a maximum attempt count that defaults to three.
        /// </summary>
        Task<FileDownloadResult> DownloadFileToCacheAsync(string url,
            string fileName,
            string expectedSha256 = null,
            IProgress<(long downloaded, long? total)> progress = null,
            int maxAttempts = 3,
            CancellationToken ct = default);

        Task DownloadBytesAsync(byte[] data,
            bool openFromCache = false,
            IProgress<(long downloaded, long? total)> progress = null,
            CancellationToken ct = default);

        Task DownloadPhotoAndOpenItAsync(string url);

        Task DownloadPhotoAndCopyToClipboardAsync(string url);

        void DownloadBase64AndCopyToClipboard(string data);

        void DownloadBytesAndCopyToClipboard(byte[] data);

        Task<byte[]> DownloadPhotoAsync(string url,
            CancellationToken ct = default);
    }
}
