/*
 * Downloads remote files, base64 payloads and byte arrays into the MAUI cache directory, then
 * hands the result to platform subclasses through three abstract hooks: completion,
 * open-from-cache and interruption. URL downloads go through DownloadFileToCacheAsync. It checks a
 * cached copy against a HEAD request and a JSON sidecar, resumes ".part" files with Range and
 * If-Range headers, and retries transient HTTP failures. It can also verify a SHA-256 digest
 * before renaming the part file into place. The public wrappers add snackbar feedback and
 * analytics logging, and they report failures through OnDownloadInterrupted.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Platform;
using SyreRa.Core.Initializers;
using SyreRa.UI.Entities.Implementations.Common;
using SyreRa.UI.Entities.Interfaces.Platform;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Storage;

#nullable enable

namespace SyreRa.UI.Entities.Implementations.Platform;

/// <summary>
/// Subclasses supply clipboard copying and the three notification hooks, while the base class does
/// the network and file work.
/// </summary>
public abstract class BaseFileDownloadService : IFileDownloadService
{
    #region Lifecycle

    private readonly IHttpHelper _httpHelper;
    /// <summary>
    /// Expression-bodied, so each use asks the helper for a client again; nothing in this class
    /// caches it.
    /// </summary>
    private HttpClient _httpClient => _httpHelper.GetClient();

    protected BaseFileDownloadService(IHttpHelper httpHelper) => _httpHelper = httpHelper;

    #endregion Lifecycle



    #region Public Methods

    public async Task DownloadFileAndOpenItAsync(
        string url,
        string fileName,
        bool openFromCache = false,
        IProgress<(long downloaded, long? total)>? progress = null,
        CancellationToken ct = default)
    {
        // The linked source can be cancelled by the snackbar helper it is handed, and cancellation
        // of the caller's token also flows into its token.
        using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(ct);
        // Declared before the try so the finally block can dismiss it; it stays null if showing
        // the snackbar throws.
        var snackbar = null as CommunityToolkit.Maui.Core.ISnackbar;
        try
        {
            snackbar = await SnackbarHelper.ShowCancelableAsync(openFromCache ? "Buffering the file..." : "Downloading the file...", linkedCts);
            // Only the linked token is passed on, so either cancellation source stops the
            // download. No expected hash is given, so no SHA-256 check runs.
            var result = await DownloadFileToCacheAsync(url, fileName, progress: progress, ct: linkedCts.Token);
            // DownloadFileToCacheAsync reports retry-loop failures through Success=false rather
            // than throwing. Cancellation and exceptions raised outside its loop, such as from its
            // HEAD requests, reach the catch blocks below instead.
            if (!result.Success || string.IsNullOrEmpty(result.FilePath))
            {
                OnDownloadInterrupted(fileName, result.Error ?? "Download failed.");
                return;
            }

            // OpenFromCache receives the full cached path, while OnDownloadComplete receives only
            // the file name.
            if (openFromCache) OpenFromCache(result.FilePath);
            else OnDownloadComplete(fileName);
        }
        catch (OperationCanceledException)
        {
            // TaskCanceledException derives from OperationCanceledException, so an HttpClient
            // timeout is also reported here as cancelled.
            OnDownloadInterrupted(fileName, "Download cancelled.");
        }
        catch (Exception ex)
        {
            // GetService returns null when no analytics service is registered, and the
            // null-conditional call then skips logging.
            CoreInitializer.Container.GetService<IAnalyticsService>()?.LogException(ex);
            OnDownloadInterrupted(fileName, "Download failed.");
        }
        finally
        {
            await SnackbarHelper.DismissAsync(snackbar);
        }
    }

    /// <summary>
    /// Downloads the Base64 and saves it to file.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="openFromCache">if set to <c>true</c> [open from cache].</param>
    /// <param name="progress">The progress.</param>
    /// <param name="ct">The ct.</param>
    public async Task DownloadBase64AndOpenItAsync(
        string data,
        bool openFromCache = false,
        IProgress<(long downloaded, long? total)>? progress = null,
        CancellationToken ct = default)
    {
        // Null or empty input is reported with an empty file name before any decoding or file
        // access.
        if (string.IsNullOrEmpty(data))
        {
            OnDownloadInterrupted(string.Empty, "Nothing to download");
            return;
        }

        try
        {
            var result = DecodeBase64Image.Decode(data);

            // When decoding yields no value, the method returns without calling any hook.
            if (result.HasValue)
            {
                var (bytes, ext, generatedName) = result.Value;

                if (bytes is null)
                {
                    // A bare exception routes a null payload to the catch below, which reports
                    // "Failed to save image".
                    throw new Exception();
                }

                // Add extension if missing
                if (!Path.HasExtension(generatedName))
                    generatedName = Path.ChangeExtension(generatedName, ext);

                // For example, a generated name "photo" with ext "png" becomes "photo.png" in the
                // cache directory. An existing file with that name is overwritten.
                var finalPath = GetFilePath(generatedName);

                await File.WriteAllBytesAsync(finalPath, bytes!, ct);

                // The bytes are already in memory, so progress gets a single report with
                // downloaded equal to total.
                progress?.Report((bytes.Length, bytes.Length));

                if (openFromCache) OpenFromCache(finalPath);
                else OnDownloadComplete(generatedName);
            }
        }
        catch (Exception)
        {
            // Any failure, including cancellation of ct during the write, ends here with the same
            // message and an empty file name.
            OnDownloadInterrupted(string.Empty, "Failed to save image");
        }
    }

    /// <summary>
    /// Downloads the photo and copies to clipboard.
    /// </summary>
    /// <param name="url">The URL.</param>
    public async Task DownloadPhotoAndCopyToClipboardAsync(string url)
    {
        // No token is passed, so this download can't be cancelled from here. A null or empty
        // result covers invalid URLs, non-success statuses and logged exceptions alike.
        byte[]? data = await DownloadPhotoAsync(url);
        if (data == null || data.Length == 0)
        {
            OnDownloadInterrupted(string.Empty, "Failed to download image.");
            return;
        }

        // Copying to the clipboard is left entirely to the platform subclass.
        DownloadBytesAndCopyToClipboard(data);
    }

    /// <summary>
    /// Downloads the photo and open it.
    /// </summary>
    /// <param name="url">The URL.</param>
    public async Task DownloadPhotoAndOpenItAsync(string url)
    {
        byte[]? data = await DownloadPhotoAsync(url);
        if (data == null || data.Length == 0)
        {
            OnDownloadInterrupted(string.Empty, "Failed to download image.");
            return;
        }
        // Default arguments apply, so the bytes are saved under a timestamped .png name and
        // OnDownloadComplete is called rather than OpenFromCache.
        await DownloadBytesAsync(data);
    }

    /// <summary>
    /// Download the photo and copies to clipboard
    /// </summary>
    /// <param name="data"></param>
    public abstract void DownloadBase64AndCopyToClipboard(string data);

    /// <summary>
    /// Download the bytes and copies to clipboard
    /// </summary>
    /// <param name="data"></param>
    public abstract void DownloadBytesAndCopyToClipboard(byte[] data);

    /// <summary>
    /// Download File to cache
    /// </summary>
    /// <param name="url">The url</param>
    /// <param name="fileName">The file name</param>
    /// <param name="expectedSha256">The expected Sha256 digest</param>
    /// <param name="progress">The progress</param>
    /// <param name="maxAttempts">The max attempts</param>
    /// <param name="ct">The Cancellation Token</param>
    public async Task<FileDownloadResult> DownloadFileToCacheAsync(
        string url,
        string fileName,
        string? expectedSha256 = null,
        IProgress<(long downloaded, long? total)>? progress = null,
        int maxAttempts = 3,
        CancellationToken ct = default)
    {
        // The three paths share the final name. For "report.pdf", bytes stream into
        // "report.pdf.part" and metadata goes to "report.pdf.json". Only a finished, verified part
        // file is renamed to "report.pdf".
        var cacheDir = FileSystem.CacheDirectory;
        var finalPath = Path.Combine(cacheDir, fileName);
        var partPath = finalPath + ".part";
        var metaPath = finalPath + ".json";

        // Supplies the error message returned after the loop. It stays null when maxAttempts is
        // zero or less, since the loop never runs, and the result then says "Download failed".
        Exception? lastError = null;

        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
        {
            // FilePath is filled even on failure, so callers must check Success before using it.
            return new FileDownloadResult { FilePath = finalPath, Success = false, Error = $"Invalid URL: {url}" };
        }

        // If cached and valid, short-circuit
        if (File.Exists(finalPath))
        {
            // Exceptions from this HEAD request are outside the retry loop's try and propagate to
            // the caller. A non-success status gives null, which counts as stale even if the file
            // would pass a hash check.
            var head = await HeadAsync(uri, ct);
            if (head != null && IsCacheValid(finalPath, head, metaPath, expectedSha256))
            {
                // A valid cache returns at once, with no download and no progress reports.
                return new FileDownloadResult { FilePath = finalPath, Success = true };
            }

            // Stale cache; remove
            TryDelete(finalPath);
            // Removing the part file as well makes the download below start from zero instead of
            // resuming onto a stale entity.
            TryDelete(partPath);
            TryDelete(metaPath);
        }

        // Pull server facts up front (best-effort; continue even if HEAD fails)
        var headInfo = await HeadAsync(uri, ct).ConfigureAwait(false);
        // Seeds the total used in progress reports; response headers below may replace it, and
        // null means the size is unknown.
        long? total = headInfo?.ContentLength;

        // Only an HttpRequestException before the last attempt leads to another try. Any other
        // non-cancellation exception, or an HTTP failure on the last attempt, ends the loop at
        // once.
        for (int attempt = 1; attempt <= maxAttempts; attempt++)
        {
            try
            {
                // Resume offset
                long offset = File.Exists(partPath) ? new FileInfo(partPath).Length : 0;

                // A new request is built on each attempt because an HttpRequestMessage can't be
                // sent twice.
                using var req = new HttpRequestMessage(HttpMethod.Get, uri);
                req.Headers.Accept.ParseAdd("*/*");

                // Example: a 40000-byte part file yields "Range: bytes=40000-". If-Range carries
                // the HEAD's ETag, or else its Last-Modified, so a changed entity should come back
                // whole with 200 instead of 206.
                if (offset > 0)
                {
                    // Conditional resume: only accept 206 if entity hasn't changed
                    req.Headers.Range = new RangeHeaderValue(offset, null);
                    if (!string.IsNullOrEmpty(headInfo?.ETag))
                    {
                        req.Headers.IfRange = new RangeConditionHeaderValue(new System.Net.Http.Headers.EntityTagHeaderValue(headInfo!.ETag));
                    }
                    else if (headInfo?.LastModified is DateTimeOffset lm)
                    {
                        // Convert to HTTP-date (UTC)
                        req.Headers.IfRange = new RangeConditionHeaderValue(lm.ToUniversalTime());
                    }
                }

                // ResponseHeadersRead returns once headers arrive, so the body is streamed in
                // chunks rather than buffered.
                using var resp = await _httpClient.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);

                // Decide whether we started from scratch or actually resumed
                bool resumed = offset > 0 && resp.StatusCode == System.Net.HttpStatusCode.PartialContent;
                // A resume that didn't get 206 discards the part file and starts over from zero.
                // In this branch the status of resp is not checked.
                if (offset > 0 && !resumed)
                {
                    // Server ignored If-Range or returned 200 -> discard partial
                    TryDelete(partPath);
                    offset = 0;
                    // Reset total before re-acquiring
                    total = null;
                }
                else
                {
                    // Throws HttpRequestException for a non-success status, which the retry catch
                    // below handles.
                    resp.EnsureSuccessStatusCode();
                }

                // Robust total length discovery
                if (resp.Content.Headers.ContentRange?.Length is long clTotal)
                {
                    total = clTotal; // from 206 Content-Range
                }
                else if (!resumed && resp.Content.Headers.ContentLength is long clLen)
                {
                    total = clLen;   // from 200 Content-Length
                }
                else if (total is null && headInfo?.ContentLength is long hLen)
                {
                    total = hLen;    // from earlier HEAD
                }
                // else keep total = null (unknown)

                using var rs = resumed
                    ? await resp.Content.ReadAsStreamAsync(ct).ConfigureAwait(false)
                    : await (await _httpClient.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false)).EnsureSuccessStatusCode().Content.ReadAsStreamAsync(ct).ConfigureAwait(false);

                // Append keeps the bytes already on disk on a genuine resume, and Create truncates
                // otherwise. When not resumed, the body read below comes from a second plain GET
                // of the URI rather than from resp, and that GET's status is checked on its own.
                using var fs = new FileStream(partPath, resumed ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read, 64 * 1024, useAsync: true);

                // A hasher exists only when an expected hash was given, so the digest and the
                // sidecar's Sha256 stay null otherwise.
                using var sha = expectedSha256 is not null
                    ? SHA256.Create()
                    : null;

                var buffer = new byte[64 * 1024];
                // Starting at offset makes progress cover the whole file. Resuming at 40000 of
                // 100000 reports 40000 plus each chunk, against a total of 100000.
                long readTotal = offset;
                int read;

                if (sha is not null && resumed && offset > 0)
                {
                    // When resuming, we need to hash the *whole* file; easiest is to prime the hasher
                    // by reading the existing part first (one-time cost).
                    using var priming = new FileStream(partPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete, 64 * 1024, useAsync: true);
                    int pb;
                    while ((pb = await priming.ReadAsync(buffer.AsMemory(0, buffer.Length), ct).ConfigureAwait(false)) > 0)
                        sha.TransformBlock(buffer, 0, pb, null, 0);
                }

                // Each chunk is written, hashed and counted in arrival order, so the digest
                // matches the bytes on disk.
                while ((read = await rs.ReadAsync(buffer.AsMemory(0, buffer.Length), ct).ConfigureAwait(false)) > 0)
                {
                    await fs.WriteAsync(buffer.AsMemory(0, read), ct).ConfigureAwait(false);

                    sha?.TransformBlock(buffer, 0, read, null, 0);

                    readTotal += read;
                    progress?.Report((readTotal, total));
                }

                await fs.FlushAsync(ct).ConfigureAwait(false);
                // Disposed explicitly so the handle is closed before the part file is renamed; the
                // using declaration would close it only when the block ends.
                fs.Dispose();

                // Integrity
                string? digest = null;
                if (sha is not null)
                {
                    // Finishes the hash over every byte fed in. The digest is lowercase hex, and
                    // the comparison below ignores case anyway.
                    sha.TransformFinalBlock([], 0, 0);
                    digest = Convert.ToHexString(sha.Hash!).ToLowerInvariant();
                    if (expectedSha256 is not null &&
                        !string.Equals(digest, expectedSha256, StringComparison.OrdinalIgnoreCase))
                    {
                        // Thrown inside the try, so the general catch ends the loop without a
                        // retry and returns this message.
                        throw new InvalidOperationException("Downloaded file failed integrity check.");
                    }
                }

                // Move .part -> final (atomically replace)
                File.Move(partPath, finalPath, overwrite: true);

                // Save cache metadata (ETag / Last-Modified / SHA256 if computed)
                var meta = new Meta
                {
                    ETag = headInfo?.ETag,
                    LastModified = headInfo?.LastModified ?? (resp.Content.Headers.LastModified is DateTimeOffset lastModified ? lastModified : (DateTimeOffset?)null),
                    Sha256 = digest
                };
                // The sidecar records the HEAD ETag, plus the Last-Modified value from HEAD or
                // else from the GET response. IsCacheValid later compares these against a fresh
                // HEAD.
                await File.WriteAllTextAsync(metaPath, JsonSerializer.Serialize(meta, AppJsonContext.Default.Meta), ct).ConfigureAwait(false);

                return new FileDownloadResult { FilePath = finalPath, Success = true };
            }
            catch (HttpRequestException httpEx) when (attempt < maxAttempts)
            {
                lastError = httpEx;
                // Backoff grows linearly: 300 ms after attempt 1, then 600 ms after attempt 2.
                // Cancellation during the delay propagates out of this catch.
                await Task.Delay(TimeSpan.FromMilliseconds(300 * attempt), ct).ConfigureAwait(false);
                continue;
            }
            catch (OperationCanceledException)
            {
                // Rethrown so that cancellation never counts as a failed attempt.
                throw; // user cancelled
            }
            catch (Exception ex)
            {
                lastError = ex;
                break;
            }
        }

        // Reports the last recorded exception's message, or a generic one when none was recorded.
        return new FileDownloadResult { FilePath = finalPath, Success = false, Error = lastError?.Message ?? "Download failed" };
    }


    /// <summary>
    /// Downloads the bytes and open it.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="openFromCache">if set to <c>true</c> [open from cache].</param>
    /// <param name="progress">The progress.</param>
    /// <param name="ct">The ct.</param>
    public async Task DownloadBytesAsync(
        byte[] data,
        bool openFromCache = false,
        IProgress<(long downloaded, long? total)>? progress = null,
        CancellationToken ct = default)
    {
        // Null or empty input is reported before any file is touched, with an empty file name.
        if (data == null || data.Length == 0)
        {
            OnDownloadInterrupted(string.Empty, "Nothing to download");
            return;
        }
        // Names have one-second resolution, so two saves in the same second target the same path
        // and the later one overwrites the earlier.
        var fileName = $"file_{DateTime.Now:yyyyMMdd_HHmmss}.png";
        var finalPath = GetFilePath(fileName);

        try
        {
            await File.WriteAllBytesAsync(finalPath, data, ct);

            progress?.Report((data.Length, data.Length));

            if (openFromCache) OpenFromCache(finalPath);
            else OnDownloadComplete(fileName);
        }
        catch (Exception)
        {
            // Any failure, including cancellation of ct, is reported under the generated name.
            OnDownloadInterrupted(fileName, "Failed to save file");
        }
    }

    /// <summary>
    /// Downloads the photo.
    /// </summary>
    /// <param name="url">The URL.</param>
    /// <param name="ct">The ct.</param>
    public async Task<byte[]?> DownloadPhotoAsync(string url, CancellationToken ct = default)
    {
        // A relative or malformed URL returns null before any request is made.
        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return null;

        try
        {
            // GetAsync reads the whole body by default, so ReadAsByteArrayAsync returns from
            // buffered content.
            using var resp = await _httpClient.GetAsync(uri, ct);
            if (!resp.IsSuccessStatusCode) return null;
            return await resp.Content.ReadAsByteArrayAsync(ct);
        }
        catch (OperationCanceledException)
        {
            // A TaskCanceledException from an HttpClient timeout also matches here and is
            // rethrown.
            throw;// user cancelled
        }
        catch (Exception ex)
        {
            CoreInitializer.Container.GetService<IAnalyticsService>()?.LogException(ex);
            // Other errors are logged and become null, the same result as a non-success status.
            return null;
        }
    }

    /// <summary>
    /// Gets the file path.
    /// </summary>
    /// <param name="fileName">The name of the file.</param>
    public string GetFilePath(string fileName)
    {
        // Uses the same directory as DownloadFileToCacheAsync, so a given name maps to the same
        // full path in both.
        return Path.Combine(FileSystem.CacheDirectory, fileName);
    }

    #endregion Public Methods



    #region Abstract Methods

    /// <summary>
    /// OnDownloadComplete gets a file name and OpenFromCache a full path. OnDownloadInterrupted
    /// gets a message plus a file name that is empty in the base64, photo and empty-input cases.
    /// </summary>
    protected abstract void OnDownloadComplete(string fileName);
    protected abstract void OpenFromCache(string filePath);
    protected abstract void OnDownloadInterrupted(string fileName, string message);

    #endregion Abstract Methods

    #region Private Methods

    private static void TryDelete(string path)
    {
        // Swallows every exception, so a locked file stays in place and the caller carries on.
        try { if (File.Exists(path)) File.Delete(path); } catch { /* ignore */ }
    }
    /// <summary>
    /// Holds only the three response headers that the cache check and resume logic read.
    /// </summary>
    private sealed class HeadInfo
    {
        public string? ETag { get; init; }
        public DateTimeOffset? LastModified { get; init; }
        public long? ContentLength { get; init; }
    }
    /// <summary>
    /// Returns null for any non-success status, while exceptions from SendAsync propagate.
    /// ResponseHeadersRead suffices because a HEAD response has no body.
    /// </summary>
    private async Task<HeadInfo?> HeadAsync(Uri uri, CancellationToken ct)
    {
        using var req = new HttpRequestMessage(HttpMethod.Head, uri);
        using var resp = await _httpClient.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
        if (!resp.IsSuccessStatusCode) return null;

        return new HeadInfo
        {
            ETag = resp.Headers.ETag?.Tag,
            LastModified = resp.Content.Headers.LastModified,
            ContentLength = resp.Content.Headers.ContentLength
        };
    }

    /// <summary>
    /// Checks run in order: expected hash, then ETag, then Last-Modified. Different ETags on both
    /// sides give false, a missing ETag with equal Last-Modified values gives true, and no sidecar
    /// gives false.
    /// </summary>
    private static bool IsCacheValid(string filePath, HeadInfo head, string metaPath, string? expectedSha256)
    {
        try
        {
            if (!File.Exists(filePath)) return false;

            // If hash was expected, don't trust HEAD; verify hash.
            if (!string.IsNullOrEmpty(expectedSha256))
            {
                // With an expected hash, the whole cached file is read and hashed synchronously on
                // every check.
                using var fs = File.OpenRead(filePath);
                using var sha = SHA256.Create();
                var digest = Convert.ToHexString(sha.ComputeHash(fs)).ToLowerInvariant();
                return string.Equals(digest, expectedSha256, StringComparison.OrdinalIgnoreCase);
            }

            // Otherwise, compare with a small meta blob if we saved it, else fall back to HEAD.
            if (File.Exists(metaPath))
            {
                var json = File.ReadAllText(metaPath);
                var meta = JsonSerializer.Deserialize<Meta>(json, AppJsonContext.Default.Meta);
                if (meta is null) return false;
                if (!string.IsNullOrEmpty(head.ETag) && !string.IsNullOrEmpty(meta.ETag))
                    return string.Equals(head.ETag, meta.ETag, StringComparison.Ordinal);
                if (head.LastModified.HasValue && meta.LastModified.HasValue)
                    return head.LastModified.Value == meta.LastModified.Value;
            }

            // If we have neither, treat as potentially stale (force refresh)
            return false;
        }
        catch
        {
            // An unreadable or malformed sidecar, or any I/O error, counts as stale and forces a
            // fresh download.
            return false;
        }
    }
    #endregion Private Methods
}

/// <summary>
/// Shape of the .json sidecar written after each completed download and read back by IsCacheValid,
/// serialized through the AppJsonContext source-generated context.
/// </summary>
internal class Meta
{
    public string? ETag { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public string? Sha256 { get; set; }
}
