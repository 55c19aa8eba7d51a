/*
 * Two location contracts over MAUI sensor, permission and map types. ILocationHelper works on
 * Location values: it checks or prompts for permission, gets the user's position (optionally
 * forcing a permission request), measures distance in miles by default, converts miles to meters,
 * finds a midpoint, validates positions, and fits a MapSpan around custom pins. INewLocationHelper
 * offers a smaller set of these operations on Position values, with an async permission check and
 * no prompt.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SyreRa.Components.DisplayModels;
using SyreRa.Core.Entities.Responses;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Maps;

namespace SyreRa.UI.Entities.Interfaces.Location
{
    using Location = Microsoft.Maui.Devices.Sensors.Location;

    public interface ILocationHelper
    {
        double Accuracy { get; }
        Location CalculateMidPoint(Location start, Location end);
        Task<PermissionStatus> CheckLocationPermissions();
        double ConvertMilesToMeters(double miles);
        Task<Position> GetCurrentUserLocation(bool shouldForceRequestLocationPermission = false);
        CustomPinDisplayModel GetCustomPin(object pinId, string pinName, Location pinPosition, string pinImageSource);
        double GetDistanceTo(Location start, Location end, DistanceUnits units = DistanceUnits.Miles);
        MapSpan GetVisibleRegion(IReadOnlyCollection<CustomPinDisplayModel> pins);
        bool IsPositionValid(Location position);
        Task<PermissionStatus> PromptUserForLocationPermission();
    }
    
    public interface INewLocationHelper
    {
        Task<Position> GetCurrentUserLocation();
        double ConvertMilesToMeters(double miles);
        CustomPinDisplayModel GetCustomPin(object pinId, string pinName, Position pinPosition, string pinImageSource);
        MapSpan GetVisibleRegion(IReadOnlyCollection<CustomPinDisplayModel> pins);
        double GetDistanceTo(Position start, Position end, DistanceUnits units = DistanceUnits.Miles);
        bool IsPositionValid(Position position);
        Task<PermissionStatus> CheckLocationPermissionsAsync();
        Location CalculateMidPoint(Position start, Position end);
    }
}
