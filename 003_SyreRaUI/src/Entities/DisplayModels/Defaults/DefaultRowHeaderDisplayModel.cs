/*
 * Plain holder for a list header's left and right texts.
 */
namespace SyreRa.UI.Entities.DisplayModels.Defaults
{
    public class DefaultRowHeaderDisplayModel
    {
        public string? LeftHeaderText { get; set; }
        public string? RightHeaderText { get; set; }
    }
}
