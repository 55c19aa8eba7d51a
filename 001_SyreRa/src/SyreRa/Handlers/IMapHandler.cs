/*
 * Contract for an Android map handler that exposes the cross-platform map view, the native MapView
 * and a settable GoogleMap, plus marker building from a CustomPin.
 */
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using SyreRa.Components.Maps;

namespace SyreRa.Handlers
{
    public interface IMapHandler : IViewHandler, IElementHandler
    {
        IDefaultMap VirtualView { get; }
        MapView PlatformView { get; }
        GoogleMap Map { get; set; }
        MarkerOptions CreateMarker(CustomPin customPin);
        void UpdateIsShowingUser();
    }
}
