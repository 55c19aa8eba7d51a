/*
 * Builds a media attachment display model from a file attachment response, carrying over ids,
 * names, thumbnails, byte data and upload info. When the attachment has no special file type, one
 * is inferred from the file name by the private helper. A file extension is derived for non-photo
 * files only.
 */
using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Responses.Comments;
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Entities.Extensions.Shared;

public static class MediaConversionExtensions
{
     /// <summary>
     /// A non-null secondaryText, including an empty one, replaces the attachment's description.
     /// MediaExtension is the text after the last dot, so "plan.v2.pdf" gives "pdf". Photos, names
     /// without a dot, and names ending in a dot all give an empty string.
     /// </summary>
     public static DefaultMediaAttachmentDisplayModel GetMediaAttachmentDisplayModel(this FileAttachment fileAttachment, bool isNewlyUploadedMedia = false, string secondaryText = null) => new()
     {
         ItemId = fileAttachment.UserFileOId,
         PrimaryText = fileAttachment.FileAttachmentName,
         SecondaryText = secondaryText ?? fileAttachment.Description,
         MediaThumbnailSource = fileAttachment.ThumbNailFileUrl,
         ChevronText = fileAttachment.SizeKB.ToMegaBytes(),
         SpecialFileType = fileAttachment.SpecialFileType == SpecialFileType.None 
             ? GetMediaAttachmentDisplayModel(fileAttachment.FileAttachmentName, fileAttachment.IsPhoto)
             : fileAttachment.SpecialFileType,
         ProjectOrContractorId = fileAttachment.StorageLevelOId,
         IsPhoto = fileAttachment.IsPhoto,
         IsNewlyUploadedMedia = isNewlyUploadedMedia,
         UploadedDate = fileAttachment.UploadDate,
         MainImageWithBytes = fileAttachment.DataArray,
         NewlyUploadedMediaGuid = fileAttachment.FileAttachmentGuid,
         MediaExtension = !string.IsNullOrEmpty(fileAttachment.FileAttachmentName) && 
                          fileAttachment.FileAttachmentName.Contains('.') 
                          && !fileAttachment.IsPhoto
             ? fileAttachment.FileAttachmentName[(fileAttachment.FileAttachmentName.LastIndexOf('.') + 1)..]
             : string.Empty,
         ThumbnailImageWithBytes = fileAttachment.ThumbnailDataArray,
     };

     /// <summary>
     /// Tests the name in a fixed order and the first match wins. isPhoto is consulted only after
     /// every name test fails, so a photo whose name passes the PDF test is typed PDF. If nothing
     /// matches, the result is None.
     /// </summary>
     private static SpecialFileType GetMediaAttachmentDisplayModel(string fileName, bool isPhoto)
        => fileName switch
        {
            _ when fileName.IsPdfFile() => SpecialFileType.PDF,
            _ when fileName.IsDocumentFile() => SpecialFileType.WordDoc,
            _ when fileName.IsVideoFile() => SpecialFileType.Video,
            _ when fileName.IsPresentationFile() => SpecialFileType.Presentation,
            _ when fileName.IsSpreadsheetFile() => SpecialFileType.Spreadsheet,
            _ when isPhoto => SpecialFileType.Image,
            _ => SpecialFileType.None
        };
}
