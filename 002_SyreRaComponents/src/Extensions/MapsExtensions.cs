/*
 * Converts map pins and coordinates between the display-model types and the MAUI map types, in
 * both directions. The pin converters call the coordinate converters for the position field, so a
 * round trip keeps latitude and longitude unchanged.
 */
using SyreRa.Components.DisplayModels;
using SyreRa.Components.Maps;
using SyreRa.Core.Entities.Responses;

namespace SyreRa.Components.Extensions;

public static class MapsExtensions
{
    /// <summary>
    /// Type is cast straight from int to PinType, so the display model's number must match the
    /// enum's numeric values; no range check is made.
    /// </summary>
    public static CustomPin ConvertToCustomPin(this CustomPinDisplayModel model)
    {
        var customPin = new CustomPin
        {
            Address = model.Address,
            MarkerId = model.Id,
            ImageSource = model.ImageSource,
            Label = model.Label,
            PinColor = model.PinColor,
            Type = (Microsoft.Maui.Controls.Maps.PinType)model.Type,
            Location = model.Position.ConvertToMapsPosition()
        };

        return customPin;
    }
    
    public static CustomPinDisplayModel ConvertToCustomPinDisplayModel(this CustomPin model)
    {
        // MarkerId is cast to string, so a marker id holding any non-string object throws
        // InvalidCastException here.
        var customPinDisplayModel = new CustomPinDisplayModel
        {
            Address = model.Address,
            Id = (string)model.MarkerId,
            ImageSource = model.ImageSource,
            Label = model.Label,
            PinColor = model.PinColor,
            Type = (int)model.Type,
            Position = model.Location.ConvertToPosition()
        };

        return customPinDisplayModel;
    }

    public static Microsoft.Maui.Devices.Sensors.Location ConvertToMapsPosition(this Position position)
    {
        return new Microsoft.Maui.Devices.Sensors.Location(position.Latitude, position.Longitude);
    }
    
    public static Position ConvertToPosition(this Microsoft.Maui.Devices.Sensors.Location position)
    {
        return new Position(position.Latitude, position.Longitude);
    }
}
