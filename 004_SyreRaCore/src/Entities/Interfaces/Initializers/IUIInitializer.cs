using Microsoft.Extensions.DependencyInjection;

namespace SyreRa.Core.Entities.Interfaces.Initializers;

public interface IUIInitializer
{
    /// <summary>Registers the UI implementations, then the pages once the provider is built.</summary>
    void InitializeUIImplementations(IServiceCollection builder);
    void RegisterElements(IServiceProvider container);
}
