/*
 * Holds the outcome of one file download; every property is init-only, so it cannot change after
 * the object is built.
 */
using System;

namespace SyreRa.UI.Entities.Interfaces.Platform;

public sealed class FileDownloadResult
{
    public bool Success { get; init; }
    public string FilePath { get; init; }
    public bool FromCache { get; init; }
    public string? ETag { get; init; }
    public DateTimeOffset? LastModified { get; init; }
    public string Error { get; init; }
}
