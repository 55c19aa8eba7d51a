using SyreRa.Core.Entities.Responses;

namespace SyreRa.Components.DisplayModels;

/// <summary>
/// A map pin as the pages hold it, apart from the map control: MapsExtensions turns it into a
/// CustomPin and back. Type is a PinType value by number.
/// </summary>
public class CustomPinDisplayModel
{
    public string Id { get; set; }

    public string Address { get; set; }

    public string Label { get; set; }

    public string ImageSource { get; set; }

    public Color PinColor { get; set; }

    public int Type { get; set; }

    public Position Position { get; set; }
}
