/*
 * Contract for location: the current position at a chosen accuracy, the location status, and the
 * distance between two latitude/longitude points. The distance is in miles unless another unit is
 * passed.
 */
using SyreRa.Core.Entities.Responses.GeoLocationService;

namespace SyreRa.Core.Entities.Interfaces.Proxies.GeoLocationService;

public interface IGeoLocationProxy
{
    double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units = DistanceUnits.Miles);
    Task<Location> GetPositionAsync(GeolocationAccuracy accuracy = GeolocationAccuracy.Default);
    Task<GeoLocationStatus> GetLocationStatusAsync();
}
