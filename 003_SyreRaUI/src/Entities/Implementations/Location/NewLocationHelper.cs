/*
 * Provides the same map helpers as LocationHelper on the core Position type, plus a permission
 * check and a position read that keep no state between calls. The permission check requests
 * permission itself when it is not yet granted. The position read returns accuracy inside the
 * Position rather than storing it on the helper. GetVisibleRegion combines GetDistanceTo and
 * CalculateMidPoint to size a map around the pins.
 */
using SyreRa.Core.Entities.Extensions;
using SyreRa.Core.Entities.Responses;
using SyreRa.UI.Entities.Interfaces.Location;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Interfaces.Proxies.GeoLocationService;
using SyreRa.UI.Entities.Constants;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Maps;
using Position = SyreRa.Core.Entities.Responses.Position;

namespace SyreRa.UI.Entities.Implementations.Location;

public class NewLocationHelper : INewLocationHelper
{
	/// <summary>
	/// Radius in miles; multiplied by the zoom factor it gives 0.19425 miles, the smallest radius
	/// GetVisibleRegion returns.
	/// </summary>
	private const double DefaultDistanceFromCenter = 0.185;
	private const double DefaultZoomFactor = 1.05;
	private const double MileToMeterConversion = 1609.34;
	private readonly IGeoLocationProxy _geoLocationProxy;

	public NewLocationHelper(IGeoLocationProxy geoLocationProxy)
	{
		_geoLocationProxy = geoLocationProxy;
	}

	public Microsoft.Maui.Devices.Sensors.Location CalculateMidPoint(Position start, Position end)
	{
		var latitude = (start.Latitude + end.Latitude) / 2;
		var longitude = (start.Longitude + end.Longitude) / 2;
		return new Microsoft.Maui.Devices.Sensors.Location(latitude, longitude);
	}

	/// <summary>
	/// Any status other than Granted leads straight to a permission request, so calling this can
	/// show the system prompt. A failure in either step gives Unknown.
	/// </summary>
	public async Task<PermissionStatus> CheckLocationPermissionsAsync()
	{
		try
		{
			var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
			if (status == PermissionStatus.Granted)
			{
				return status;
			}

			status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
			return status;
		}
		catch (Exception)
		{
			return PermissionStatus.Unknown;
		}
	}
	
	public async Task<Position> GetCurrentUserLocation()
	{
		try
		{
			// Uses default accuracy. A null reading or an exception gives null, and a missing
			// accuracy value becomes 0 in the result.
			var devicePosition = await _geoLocationProxy.GetPositionAsync(GeolocationAccuracy.Default);
			
			if (devicePosition == null)
			{
				return null;
			}

			var accuracy = 0d;
			if (devicePosition.Accuracy != null)
			{
				accuracy = (double)devicePosition.Accuracy;
			}

			return new Position
			{
				Latitude = devicePosition.Latitude,
				Longitude = devicePosition.Longitude,
				Accuracy = accuracy,
			};
		}
		catch(Exception)
		{
			return null;
		}
	}
	
	public double ConvertMilesToMeters(double miles)
	{
		return miles * MileToMeterConversion;
	}
	
	/// <summary>
	/// Type is always 1 and Address is always empty; a null pinId gives a null Id.
	/// </summary>
	public CustomPinDisplayModel GetCustomPin(object?pinId, string pinName, Position pinPosition, string pinImageSource)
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
	
	/// <summary>
	/// Units default to miles, which GetVisibleRegion relies on when it feeds the result to
	/// Distance.FromMiles.
	/// </summary>
	public double GetDistanceTo(Position start, Position end, DistanceUnits units = DistanceUnits.Miles)
	{
		var endLatitude = end.Latitude;
		var startLatitude = start.Latitude;
		var endLongitude = end.Longitude;
		var startLongitude = start.Longitude;

		return _geoLocationProxy.CalculateDistance(startLatitude, startLongitude, endLatitude, endLongitude, units);
	}

	/// <summary>
	/// With zero or one pin, the map centers on the first pin if IsAssigned accepts it, or
	/// otherwise on a fixed fallback coordinate, using the default radius. With more pins, the
	/// farthest pair's midpoint is the center and their distance times 1.05 is the radius, never
	/// below the default.
	/// </summary>
	public MapSpan GetVisibleRegion(IReadOnlyCollection<CustomPinDisplayModel> pins)
	{
		var maxDistance = 0.0;
		var maxZoom = DefaultDistanceFromCenter * DefaultZoomFactor;
		var pinCenter = pins.FirstOrDefault();
		var centerPoint = pinCenter.IsAssigned()
			? new Microsoft.Maui.Devices.Sensors.Location(pinCenter.Position.Latitude, pinCenter.Position.Longitude)
			: new Microsoft.Maui.Devices.Sensors.Location(40.713276, -74.005974);

		if (pins.Count <= 1)
		{
			return MapSpan.FromCenterAndRadius(centerPoint, Distance.FromMiles(maxZoom));
		}

		foreach (var startPoint in pins)
		{
			var startPosition = new Position
			{
				Latitude = startPoint.Position.Latitude,
				Longitude = startPoint.Position.Longitude,
			};

			foreach (var endPoint in pins)
			{
				var endPosition = new Position
				{
					Latitude = endPoint.Position.Latitude,
					Longitude = endPoint.Position.Longitude,
				};

				// Every ordered pair is compared, self-pairs included, so n pins make n² proxy
				// calls; only a strictly larger distance moves the center.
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

	public bool IsPositionValid(Position position)
	{
		// A null position fails the check, and because Convert.ToInt32 rounds, coordinates such as
		// -0.7 or -1.3 count as -1 and fail too.
		return position != null && Convert.ToInt32(position.Longitude) != -1 && Convert.ToInt32(position.Latitude) != -1;
	}
}
