using System.Text.Json.Serialization;

namespace SyreRa.UI.Entities.Implementations.Platform;

/// <summary>
/// The JSON serializer's generated context for the download cache's metadata file.
/// </summary>
[JsonSerializable(typeof(Meta))]
internal partial class AppJsonContext : JsonSerializerContext
{
}
