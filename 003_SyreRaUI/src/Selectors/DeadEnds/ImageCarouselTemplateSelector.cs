/*
 * Chooses how a carousel shows a FileAttachment. Any other item is rejected with an
 * InvalidOperationException that names the item's runtime type.
 */
using SyreRa.Core.Entities.Responses.Comments;

namespace SyreRa.UI.Selectors.DeadEnds
{
    public class ImageCarouselTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? LoadFromURLTemplate { get; set; }
        public DataTemplate? LoadFromByteArrayTemplate { get; set; }
        public DataTemplate? LoadIntoWebViewTemplate { get; set; }


        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is FileAttachment attachment)
            {
                // The arms are tried in order. A URL starting with ClientConstants.SyreRaBaseUri
                // goes to the web view only when LoadFromByteArray is false. After that,
                // byte-array loading is checked, and plain URL loading is the fallback.
                return attachment switch
                {
                    { LoadFromByteArray: false, FileAttachmentUrl: var url } when url.StartsWith(Core.Entities.Constants.ClientConstants.SyreRaBaseUri.AbsoluteUri) => LoadIntoWebViewTemplate,
                    { LoadFromByteArray: true } => LoadFromByteArrayTemplate,
                    _ => LoadFromURLTemplate
                };
            }
            throw new InvalidOperationException($"'{item.GetType()}' file type is not supported!");
        }
    }
}
