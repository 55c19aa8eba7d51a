/*
 * Chooses the upload cell for an attachment: a FileAttachment with IsPhoto set uses
 * UploadPhotoTemplate, while non-photo attachments and items of any other type use
 * UploadFileTemplate.
 */
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.UI.Selectors.DeadEnds
{
    public class MediaTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? UploadPhotoTemplate { get; set; }
        public DataTemplate? UploadFileTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is FileAttachment content)
                if (content.IsPhoto)
                {
                    return UploadPhotoTemplate;
                }

            return UploadFileTemplate;
        }
    }
}
