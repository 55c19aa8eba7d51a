namespace SyreRa.Core.Entities.Interfaces.Platform;

public interface INativeHandler
{
    /// <summary>The platform's own HTTP message handler, used by Release builds.</summary>
    HttpMessageHandler MessageHandler { get; }
}
