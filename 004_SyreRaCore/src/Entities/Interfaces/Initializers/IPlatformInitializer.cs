using Microsoft.Extensions.DependencyInjection;

namespace SyreRa.Core.Entities.Interfaces.Initializers;

/// <summary>Registers the platform's own implementations before the core ones.</summary>
public interface IPlatformInitializer
{
    void InitializePlatform(IServiceCollection builder);
}
