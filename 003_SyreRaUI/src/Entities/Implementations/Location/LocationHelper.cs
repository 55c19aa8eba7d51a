/*
 * Works out the location permission state, reads the device position, and computes map helpers for
 * a set of pins. CheckLocationPermissions stores whether geolocation is available and enabled in
 * two fields. GetCurrentUserLocation calls it first and reads those fields to decide whether to
 * prompt and whether to fetch. On Android, a refused prompt is persisted under
 * "LastLocationSetting", and later permission checks read it to tell an earlier refusal from a
 * first-time state.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Responses;
using SyreRa.UI.Entities.Interfaces.Location;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Interfaces.Data;
using SyreRa.Core.Entities.Interfaces.Proxies.GeoLocationService;
using SyreRa.Core.Entities.Responses.GeoLocationService;
using SyreRa.UI.Entities.Constants;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Maps;

namespace SyreRa.UI.Entities.Implementations.Location;

public class LocationHelper : ILocationHelper
{
	/// <summary>
	/// "Available" means supported and enabled. Both fields are set only when the proxy returns a
	/// status, and otherwise keep their earlier values (false at first).
	/// </summary>
	private bool _isLocationAvailable;
	private bool _isGeolocationEnabled;

	/// <summary>
	/// Radius in miles; multiplied by the zoom factor it gives 0.19425 miles, the smallest radius
	/// GetVisibleRegion returns.
	/// </summary>
	private const double DefaultDistanceFromCenter = 0.185;
	private const double DefaultZoomFactor = 1.05;
	private const double MileToMeterConversion = 1609.34;
	private readonly IGeoLocationProxy _geoLocationProxy;
	private readonly IPersistedDataWrapper _persistedData;

	public LocationHelper(IPersistedDataWrapper persistedData, IGeoLocationProxy geoLocationProxy)
	{
		_persistedData = persistedData;
		_geoLocationProxy = geoLocationProxy;
	}

	/// <summary>
	/// Set from the last fetched position; it is left unchanged when a position arrives without an
	/// accuracy value, and reset to 0 when none arrives.
	/// </summary>
	public double Accuracy { get; private set; }
	
	private bool IsAndroid => DeviceInfo.Platform == DevicePlatform.Android;

	private bool IsiOS => DeviceInfo.Platform == DevicePlatform.iOS;
	
	public Microsoft.Maui.Devices.Sensors.Location CalculateMidPoint(Microsoft.Maui.Devices.Sensors.Location start, Microsoft.Maui.Devices.Sensors.Location end)
	{
		// A plain average of the coordinates: (10, 20) and (12, 24) give (11, 22).
		var latitude = (start.Latitude + end.Latitude) / 2;
		var longitude = (start.Longitude + end.Longitude) / 2;

		return new Microsoft.Maui.Devices.Sensors.Location(latitude, longitude);
	}

	public async Task<PermissionStatus> CheckLocationPermissions()
	{
		try
		{
			var permissionStatus = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
			// When the proxy returns a status, it overrides the OS check, and the result becomes
			// Granted or Denied from IsPermissionGranted alone. Other states survive only when the
			// proxy returns null.
			var locationStatus = await _geoLocationProxy.GetLocationStatusAsync();

			if (locationStatus != null)
			{
				_isLocationAvailable = locationStatus.IsGeoLocationSupported && locationStatus.IsGeoLocationFeatureEnabled;
				_isGeolocationEnabled = locationStatus.IsGeoLocationFeatureEnabled;
				permissionStatus = locationStatus.IsPermissionGranted
					? PermissionStatus.Granted : PermissionStatus.Denied;
			}

			switch (permissionStatus)
			{
				// On iOS, a granted permission is reported as Disabled unless location is both
				// available and enabled.
				case PermissionStatus.Granted when IsiOS:
					
					if (_isLocationAvailable && _isGeolocationEnabled)
					{
						return PermissionStatus.Granted;
					}

					return PermissionStatus.Disabled;

				case PermissionStatus.Granted when IsAndroid:
					
					if (_isLocationAvailable)
					{
						return _isGeolocationEnabled ? PermissionStatus.Granted : PermissionStatus.Disabled; 
					}

					return permissionStatus;

				case PermissionStatus.Unknown when IsiOS:

					if (_isLocationAvailable && !_isGeolocationEnabled)
					{
						return  PermissionStatus.Disabled;
					}

					return permissionStatus;

				// When location is unavailable and no earlier refusal is stored, Denied becomes
				// Unknown, which lets GetCurrentUserLocation prompt on Android when forced. Once a
				// refusal is stored, this stays Denied.
				case PermissionStatus.Denied when IsAndroid:

					if (!_isLocationAvailable && !_isGeolocationEnabled && !_persistedData.GetValueOrDefault("LastLocationSetting", "").Equals("Denied"))
					{
						return PermissionStatus.Unknown;
					}

					if (_isLocationAvailable && _isGeolocationEnabled)
					{
						return PermissionStatus.Denied;
					}

					return permissionStatus;

				default:
					return permissionStatus;
			}
		}
		catch (Exception)
		{
			// Any exception from the OS check or the proxy is reported as Unknown.
			return PermissionStatus.Unknown;
		}
	}

	/// <summary>
	/// For example, 2 miles gives 3218.68 meters.
	/// </summary>
	public double ConvertMilesToMeters(double miles)
	{
		return miles * MileToMeterConversion;
	}
	
	public async Task<Position?> GetCurrentUserLocation(bool shouldForceRequestLocationPermission = false)
	{
		// This call refreshes the availability fields used below. They are not re-read after a
		// prompt, so a granted prompt still depends on the state seen here.
		var checkPermissions = await CheckLocationPermissions();
		switch (checkPermissions)
		{
			case PermissionStatus.Granted:
				
				return await GetCurrentLocation();

			case PermissionStatus.Unknown when IsiOS:
				
				// iOS prompts only when location is already available and enabled and the caller
				// forces the request; otherwise the result is null without a prompt.
				if (_isLocationAvailable && _isGeolocationEnabled && shouldForceRequestLocationPermission)
				{
					var permissionsResultLimited = await PromptUserForLocationPermission();

					if (permissionsResultLimited==PermissionStatus.Granted && _isGeolocationEnabled && _isLocationAvailable)
					{
						return await GetCurrentLocation();
					}
				}

				return await Task.FromResult((Position?)null);

			case PermissionStatus.Unknown when IsAndroid:
				
				if (shouldForceRequestLocationPermission)
				{
					var permissionResult = await PromptUserForLocationPermission();

					if (permissionResult==PermissionStatus.Granted && _isGeolocationEnabled && _isLocationAvailable)
					{
						return await GetCurrentLocation();
					}
					
					// The stored refusal keeps later checks at Denied instead of Unknown, so this
					// path does not prompt again.
					if (permissionResult == PermissionStatus.Denied)
					{
						_persistedData.PersistValue("LastLocationSetting", "Denied");
					}
				}

				return null;

			default:
				return null;
		}
	}
	
	public CustomPinDisplayModel GetCustomPin(object? pinId, string pinName, Microsoft.Maui.Devices.Sensors.Location pinPosition, string pinImageSource)
	{
		return new CustomPinDisplayModel
		{
			Address = string.Empty,
			Id = pinId?.ToString(),
			ImageSource = pinImageSource,
			Label = pinName,
			Position = new Position(pinPosition.Latitude, pinPosition.Longitude),
			Type = 1,
		};
	}
	
	public double GetDistanceTo(Microsoft.Maui.Devices.Sensors.Location start, Microsoft.Maui.Devices.Sensors.Location end, DistanceUnits units = DistanceUnits.Miles)
	{
		var endLatitude = end.Latitude;
		var startLatitude = start.Latitude;
		var endLongitude = end.Longitude;
		var startLongitude = start.Longitude;

		// Units default to miles, which GetVisibleRegion relies on when it passes the result to
		// Distance.FromMiles.
		return _geoLocationProxy.CalculateDistance(startLatitude, startLongitude, endLatitude, endLongitude, units);
	}

	/// <summary>
	/// With two or more pins, the map is centered on the midpoint of the farthest pair, and the
	/// radius is their full distance times 1.05, never below the default. For example, pins 2 miles
	/// apart give a 2.1-mile radius.
	/// </summary>
	public MapSpan GetVisibleRegion(IReadOnlyCollection<CustomPinDisplayModel> pins)
	{
		var maxDistance = 0.0;
		var maxZoom = DefaultDistanceFromCenter * DefaultZoomFactor;
		var pinCenter = pins.FirstOrDefault();
		// With zero or one pin, the map centers on the first pin if IsAssigned accepts it, and
		// otherwise on a fixed fallback coordinate.
		var centerPoint = pinCenter.IsAssigned()
			? new Microsoft.Maui.Devices.Sensors.Location(pinCenter.Position.Latitude, pinCenter.Position.Longitude)
			: new Microsoft.Maui.Devices.Sensors.Location(40.713276, -74.005974);

		if (pins.Count <= 1)
		{
			return MapSpan.FromCenterAndRadius(centerPoint, Distance.FromMiles(maxZoom));
		}

		foreach (var startPoint in pins)
		{
			var startPosition = new Microsoft.Maui.Devices.Sensors.Location
			{
				Latitude = startPoint.Position.Latitude,
				Longitude = startPoint.Position.Longitude,
			};

			// Every ordered pair is measured, self-pairs included, so n pins cost n² proxy calls.
			// Only a strictly larger distance moves the center, so on ties the first pair found
			// wins.
			foreach (var endPoint in pins)
			{
				var endPosition = new Microsoft.Maui.Devices.Sensors.Location
				{
					Latitude = endPoint.Position.Latitude,
					Longitude = endPoint.Position.Longitude,
				};

				var midDistance = GetDistanceTo(startPosition, endPosition);

				if (midDistance <= maxDistance)
				{
					continue;
				}

				maxDistance = midDistance;
				centerPoint = CalculateMidPoint(startPosition, endPosition);
			}

			maxZoom = Math.Max(maxZoom, maxDistance * DefaultZoomFactor);
		}

		return MapSpan.FromCenterAndRadius(centerPoint, Distance.FromMiles(maxZoom));
	}

	public bool IsPositionValid(Microsoft.Maui.Devices.Sensors.Location position)
	{
		// Convert.ToInt32 rounds to the nearest integer, so coordinates such as -0.7 or -1.3 count
		// as -1 and fail the check.
		return position != null && Convert.ToInt32(position.Longitude) != -1 && Convert.ToInt32(position.Latitude) != -1;
	}

	public async Task<PermissionStatus> PromptUserForLocationPermission()
	{
		try
		{
			PermissionStatus locationPermissionRequest = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
			
			return locationPermissionRequest;
		}
		catch (Exception)
		{
			return PermissionStatus.Unknown;
		}
	}
	
	private async Task<Position> GetCurrentLocation()
	{
		try
		{
			// A null reading gives null; an exception also gives null and leaves Accuracy
			// unchanged.
			var devicePosition = await _geoLocationProxy.GetPositionAsync(GeolocationAccuracy.Best);
			
			if (devicePosition != null)
			{
				if (devicePosition.Accuracy != null)
				{
					Accuracy = (double)devicePosition.Accuracy;
				}

				return new Position
				{
					Latitude = devicePosition.Latitude,
					Longitude = devicePosition.Longitude,
				};
			}

			Accuracy = 0;

			return null;
		}
		catch(Exception)
		{
			return null;
		}
	}
}
