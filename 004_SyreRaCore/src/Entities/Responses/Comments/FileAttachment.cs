/*
 * One attached file, where the main file and its thumbnail can each be held as a remote URL, a
 * local storage path or in-memory bytes, along with visibility flags, size, upload date and other
 * metadata.
 */
using Newtonsoft.Json;
using SyreRa.Core.Entities.Enums;

namespace SyreRa.Core.Entities.Responses.Comments;

public class FileAttachment
{
    public bool IsPhoto { get; set; }

    public byte[] DataArray { get; set; }

    public string FileAttachmentUrl { get; set; }

    public string FileAttachmentName { get; set; }

    public string LocalMainFileStoragePath { get; set; }

    public byte[] ThumbnailDataArray { get; set; }

    public string ThumbNailFileUrl { get; set; }

    public string LocalThumbnailStoragePath { get; set; }

    public string Description { get; set; }

    public int UserFileOId { get; set; }

    public int StorageLevelOId { get; set; }

    public DateTime UploadDate { get; set; }

    public Guid FileAttachmentGuid { get; set; }

    public bool IsActiveItem { get; set; }

    public bool IsViewableByClients { get; set; }

    public bool IsViewableByTradePartners { get; set; }

    public bool LoadFromByteArray { get; set; }

    public SpecialFileType SpecialFileType { get; set; }

    public double SizeKB { get; set; }

    public string ValidationToken { get; set; }

    /// <summary>
    /// Newtonsoft.Json skips this delegate both when serializing and when deserializing, so it
    /// never travels with the data and is null on a freshly deserialized object.
    /// </summary>
    [JsonIgnore]
    public Func<View> PreloadedViewFactory { get; set; }

    public string TempFileName { get; set; }

    public string FileExtension { get; set; }

    public bool IsDeleted { get; set; }
}
