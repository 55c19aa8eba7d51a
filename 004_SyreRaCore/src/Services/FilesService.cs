using SyreRa.Core.Entities.Interfaces.Http;
using SyreRa.Core.Entities.Interfaces.Services;
using SyreRa.Core.Entities.Requests.Projects.Photos;
using SyreRa.Core.Entities.Requests.Projects.Shared;
using SyreRa.Core.Entities.Responses.Projects.Photos;
using SyreRa.Core.Entities.Responses.Projects.Shared;

namespace SyreRa.Core.Services;

/// <summary>
/// Provides attachments and photo operations 
/// </summary>
/// <param name="httpHelper"></param>
public class FilesService(IHttpHelper httpHelper) : ServiceBase, IFilesService
{
    private readonly IHttpHelper _httpHelper = httpHelper;

    protected override string ControllerName => "FilesService";

    /// <summary>
    /// Sends the list of file attachments to the service to upload
    /// </summary>
    /// <param name="mediaAttachments"></param>
    /// <returns></returns>
    public async Task<MediaAttachmentListResponse> UploadMediaFiles(List<MediaAttachmentRequest> mediaAttachments)
    {
        var request = _httpHelper.GetBaseRequest<MediaAttachmentListRequest>();
        request.MediaAttachmentList = mediaAttachments;

        // Uploads use the max-timeout variant of the send call. The route is fixed to
        // "UploadFiles" and does not follow the method name.
        return await _httpHelper.SendRequestWithMaxTimeOut<MediaAttachmentListResponse, MediaAttachmentListRequest>(request, $"{ControllerName}/UploadFiles");
    }

    /// <summary>
    /// Fetches paginated photos for given Project Id and Photo Label Id
    /// </summary>
    /// <param name="projectId"></param>
    /// <param name="labelOid"></param>
    /// <param name="pageNumber"></param>
    /// <param name="pageSize"></param>
    /// <returns></returns>
    public async Task<PhotoListResponse> FetchPhotos(int projectId, int labelOid, int pageNumber, int pageSize)
    {
        var request = _httpHelper.GetBaseRequest<PhotoListRequest>();
        request.ProjectId = projectId;
        request.LabelOid = labelOid;
        // The page number and page size are passed through unchecked, so zero or negative values
        // reach the server unchanged.
        request.PageNumber = pageNumber;
        request.PageSize = pageSize;

        return await _httpHelper.SendRequest<PhotoListResponse, PhotoListRequest>(request, $"{ControllerName}/{nameof(FetchPhotos)}");
    }

    /// <summary>
    /// Fetches Active Photo Labels for given Project
    /// </summary>
    /// <param name="projectOid"></param>
    /// <returns></returns>
    public async Task<PhotoLabelsResponse> FetchActivePhotoLabels(int projectOid)
    {
        var request = _httpHelper.GetBaseRequest<PhotoLabelsRequest>();
        request.ProjectOid = projectOid;

        return await _httpHelper.SendRequest<PhotoLabelsResponse, PhotoLabelsRequest>(request, $"{ControllerName}/{nameof(FetchActivePhotoLabels)}");
    }
}
