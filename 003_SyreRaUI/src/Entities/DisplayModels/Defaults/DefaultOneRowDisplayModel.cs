/*
 * Plain single-line row data; although it derives from ObservableObject, none of its properties
 * raise change notifications.
 */
using MvvmHelpers;

namespace SyreRa.UI.Entities.DisplayModels.Defaults
{
    public class DefaultOneRowDisplayModel : ObservableObject
    {
        public int ItemId { get; set; }
        public string? PrimaryText { get; set; }
        public string? ChevronText { get; set; }
        public bool IsRowSeparatorVisible { get; set; } = true;

        public string IconImageSource { get; set; } = string.Empty;
    }
}
