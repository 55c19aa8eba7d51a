/*
 * Wraps the MAUI Geolocation and Location APIs behind IGeoLocationProxy. GetLocationStatusAsync
 * probes the last known location and turns its outcome into a GeoLocationStatus: success sets all
 * three flags, each known platform exception sets the flags it implies, and any other exception
 * yields null. GetPositionAsync asks for a fresh fix with a five second timeout and returns null
 * on any failure. GetLastKnownLocationAsync has no handler, so its exceptions reach the caller.
 */
using SyreRa.Core.Entities.Interfaces.Proxies.GeoLocationService;
using SyreRa.Core.Entities.Responses.GeoLocationService;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;

namespace SyreRa.Core.Proxies.GeoLocationService;

public class GeoLocationProxy : IGeoLocationProxy
{
    /// <summary>
    /// Replaced on every GetLocationStatusAsync call, so it only ever holds the result of the
    /// latest probe.
    /// </summary>
    private GeoLocationStatus _geoLocationStatus;

    /// <summary>
    /// Distance uses the coordinates as given, and the units default to miles unless the caller
    /// passes another DistanceUnits value.
    /// </summary>
    public double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units = DistanceUnits.Miles)
    {
        return Location.CalculateDistance(latitudeStart, longitudeStart, latitudeEnd, longitudeEnd, units);
    }

    public async Task<Location> GetLastKnownLocationAsync()
    {
        return await Geolocation.GetLastKnownLocationAsync();
    }

    public async Task<Location> GetPositionAsync(GeolocationAccuracy accuracy = GeolocationAccuracy.Default)
    {
        try
        {
            // The request gives up after five seconds, and that timeout then surfaces through the
            // catch below as a null result.
            var request = new GeolocationRequest(accuracy, TimeSpan.FromSeconds(5));
            return await Geolocation.GetLocationAsync(request);
        }
        catch (Exception)
        {
            // Every failure, whether a timeout, a missing permission or a disabled or unsupported
            // feature, becomes null, so callers cannot tell the causes apart.
            return null;
        }
    }

    public async Task<GeoLocationStatus> GetLocationStatusAsync()
    {
        _geoLocationStatus = new GeoLocationStatus();
        Exception exception = null;

        try
        {
            var location = await Geolocation.GetLastKnownLocationAsync();
            // When the probe returns no location, none of the flags are set, so the status keeps
            // whatever a new GeoLocationStatus holds.
            if (location != null)
            {
                _geoLocationStatus.IsGeoLocationSupported = true;
                _geoLocationStatus.IsGeoLocationFeatureEnabled = true;
                _geoLocationStatus.IsPermissionGranted = true;
            }
        }
        catch (FeatureNotSupportedException ex)
        {
            _geoLocationStatus.IsGeoLocationSupported = false;
            exception = ex;
        }
        catch (FeatureNotEnabledException ex)
        {
            _geoLocationStatus.IsGeoLocationSupported = true;
            _geoLocationStatus.IsGeoLocationFeatureEnabled = false;
            exception = ex;
        }
        catch (PermissionException ex)
        {
            // A permission failure implies that the hardware exists and is switched on, so both of
            // those flags are set to true.
            _geoLocationStatus.IsPermissionGranted = false;
            _geoLocationStatus.IsGeoLocationSupported = true;
            _geoLocationStatus.IsGeoLocationFeatureEnabled = true;
            exception = ex;
        }
        catch (Exception ex)
        {
            // Any unexpected exception returns null instead of a status object, so callers must
            // check for null.
            _geoLocationStatus = null;
            exception = ex;
        }

        return _geoLocationStatus;
    }
}
