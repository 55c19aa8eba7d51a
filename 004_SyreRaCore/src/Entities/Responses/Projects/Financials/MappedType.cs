/*
 * A plain pair of an ID and a description.
 */
namespace SyreRa.Core.Entities.Responses.Projects.Financials;

public class MappedType
{
    public int Id { get; set; }

    public string Description { get; set; }
}
