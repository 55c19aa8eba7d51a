namespace SyreRa.Core.Entities.Interfaces.Platform;

/// <summary>The platform's own HTTP message handler, used by Release builds.</summary>
public interface INativeHandler
{
    HttpMessageHandler MessageHandler { get; }
}
