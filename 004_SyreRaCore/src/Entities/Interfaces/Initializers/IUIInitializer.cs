using Microsoft.Extensions.DependencyInjection;

namespace SyreRa.Core.Entities.Interfaces.Initializers;

/// <summary>Registers the UI implementations, then the pages once the provider is built.</summary>
public interface IUIInitializer
{
    void InitializeUIImplementations(IServiceCollection builder);
    void RegisterElements(IServiceProvider container);
}
