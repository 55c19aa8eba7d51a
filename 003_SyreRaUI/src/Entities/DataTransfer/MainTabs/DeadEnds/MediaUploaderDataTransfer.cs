using SyreRa.Core.Entities.Enums;
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.UI.Entities.DataTransfer.MainTabs.DeadEnds
{
    /// <summary>
    /// Sent to the media uploader: what to upload (photos or files), what it is attached to and in
    /// which project, whether the uploader pops itself afterwards, and the callback that receives
    /// the uploaded attachments.
    /// </summary>
    public class MediaUploaderDataTransfer
    {
        public MediaType SelectedMediaType { get; set; }

        public MediaAssociationType SelectedFileAssociationType { get; set; }

        public int ProjectId { get; set; }

        public bool RequiresCustomPopAfterFileUploads { get; set; }

        public Func<List<FileAttachment>, Task> FilesUploadSuccessfullCallback { get; set; }
    }
}
