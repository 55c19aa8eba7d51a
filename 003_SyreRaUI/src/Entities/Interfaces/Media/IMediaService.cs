/*
 * Wraps camera, gallery and file picking. The gallery call's task has no result, so the picked
 * images reach callers only through the FinishedPickingImages event, as byte arrays.
 */
using SyreRa.UI.Entities.Platform;

namespace SyreRa.UI.Entities.Interfaces.Media
{
    public interface IMediaService
    {
        event EventHandler<List<byte[]>> FinishedPickingImages;
        Task<byte[]> TakePhotoAsync();
        Task OpenGalleryAsync(int maxImageCount = 1);
        Task<List<FileData>> PickFilesAsync(string[] allowedTypes = null);
    }
}
