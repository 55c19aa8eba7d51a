namespace SyreRa.Core.Entities.Shared;

public class MSBuildConfiguration
{
    public string Platform { get; set; }

    public string Configuration { get; set; }
}
