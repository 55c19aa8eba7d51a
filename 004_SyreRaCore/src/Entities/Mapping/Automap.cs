using AutoMapper;
using SyreRa.Core.Entities.Interfaces.Mapping;

namespace SyreRa.Core.Entities.Mapping;

/// <summary>
/// Builds the app's one mapper from a single configuration that the UI's mapping set fills.
/// </summary>
public class Automap(IAutomap uiAutomap)
{
    private readonly IAutomap _uiAutomap = uiAutomap;

    /// <summary>
    /// Null until Initialize has run.
    /// </summary>
    public IMapper Mapper { get; private set; }

    public void Initialize()
    {
        var cfg = new MapperConfigurationExpression();
        _uiAutomap.Initialize(cfg);
        Mapper = new MapperConfiguration(cfg).CreateMapper();
    }
}
