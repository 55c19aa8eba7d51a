using AutoMapper;

namespace SyreRa.Core.Entities.Interfaces.Mapping;

/// <summary>A set of mappings that adds itself to the app's one mapper configuration.</summary>
public interface IAutomap
{
    IMapper Mapper { get; }
    void Initialize(MapperConfigurationExpression cfg);
}
