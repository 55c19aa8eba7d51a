/*
 * Splits attachment rows between two templates: a DefaultMediaAttachmentDisplayModel with
 * IsNewlyUploadedMedia set uses NewMediaTemplate, while existing attachments and items of any
 * other type use ExistingMediaTemplate.
 */
using SyreRa.UI.Entities.DisplayModels.Defaults;

namespace SyreRa.UI.Selectors.DeadEnds
{
    public class ExistingAndNewFileAttachmentListItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate? NewMediaTemplate { get; set; }
        public DataTemplate? ExistingMediaTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is DefaultMediaAttachmentDisplayModel content &&
                content.IsNewlyUploadedMedia)
            {
                return NewMediaTemplate;
            }
            else
            {
                return ExistingMediaTemplate;
            }
        }
    }
}
