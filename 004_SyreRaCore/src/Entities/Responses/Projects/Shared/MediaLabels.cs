/*
 * Names one media label with its id and label type name.
 */
namespace SyreRa.Core.Entities.Responses.Projects.Shared;

public class MediaLabels
{
    public string Name { get; set; }

    public int LabelOId { get; set; }

    public string LabelTypeName { get; set; }
}
