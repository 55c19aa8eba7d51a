using Microsoft.Extensions.DependencyInjection;

namespace SyreRa.Core.Entities.Interfaces.Initializers;

public interface IPlatformInitializer
{
    /// <summary>Registers the platform's own implementations before the core ones.</summary>
    void InitializePlatform(IServiceCollection builder);
}
