/*
 * Plain settable data for one displayed leaf item.
 */
namespace SyreRa.Components.Accordion;

public class AccordionLeafDisplayModel
{
    public string Name { get; set; }

    public int Id { get; set; }

    public int Count { get; set; }

    /// <summary>
    /// True only for positive counts; zero or negative gives false.
    /// </summary>
    public bool ShowCount => Count > 0;

    public bool IsCompleted { get; set; }
}
