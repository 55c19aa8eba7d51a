/*
 * Uploads a batch of media attachments, reads a project's photos by label, page number and page
 * size (default 50), and reads active photo labels.
 */
using SyreRa.Core.Entities.Requests.Projects.Shared;
using SyreRa.Core.Entities.Responses.Projects.Photos;
using SyreRa.Core.Entities.Responses.Projects.Shared;

namespace SyreRa.Core.Entities.Interfaces.Services;

public interface IFilesService
{
    Task<MediaAttachmentListResponse> UploadMediaFiles(List<MediaAttachmentRequest> mediaAttachments);
    Task<PhotoListResponse> FetchPhotos(int projectId, int labelOid, int pageNumber, int pageSize = 50);
    Task<PhotoLabelsResponse> FetchActivePhotoLabels(int projectOid);
}
