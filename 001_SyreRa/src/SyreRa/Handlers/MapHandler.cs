/*
 * Connects a MAUI map view to an Android Google Maps MapView. The mapper routes pin and show-user
 * changes to static methods, and a listener on the pin collection does the same on any change. The
 * GoogleMap arrives asynchronously, so updates return early until the ready callback stores it and
 * runs the first redraw. Each redraw clears the map, adds one marker per pin and animates the
 * camera at zoom 15.
 */
using System;
using System.Linq;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using SyreRa.Core.Entities.Extensions;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.Runtime;
using SyreRa.Components.Maps;
using Microsoft.Maui;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Handlers;
using CameraUpdate = Android.Gms.Maps.CameraUpdate;
using CameraUpdateFactory = Android.Gms.Maps.CameraUpdateFactory;
using Exception = System.Exception;
using Object = Java.Lang.Object;

namespace SyreRa.Handlers;

public class MapHandler : ViewHandler<IDefaultMap, MapView>, IMapHandler
{
    public static IPropertyMapper<IDefaultMap, IMapHandler> Mapper =
        new PropertyMapper<IDefaultMap, IMapHandler>(ViewHandler.ViewMapper)
        {
            [nameof(IDefaultMap.CustomPins)] = MapCustomPins,
            [nameof(IDefaultMap.IsShowingUser)] = MapIsShowingUser
        };

    public MapHandler() : base(Mapper)
    {
    }

    IDefaultMap IMapHandler.VirtualView => VirtualView;

    MapView IMapHandler.PlatformView => PlatformView;

    public GoogleMap? Map { get; set; }

    protected override MapView CreatePlatformView()
    {
        var mapView = new MapView(Context);
        // MapView needs its host lifecycle calls forwarded; the null bundle means no saved state,
        // and resuming here lets the map start drawing.
        mapView.OnCreate(null);
        mapView.OnResume();

        // The map arrives later, so Map stays null until then, and pin or user updates before that
        // return early and are applied once it arrives.
        mapView!.GetMapAsync(new OnMapReadyCallback(googleMap =>
        {
            Map = googleMap;
            // Zoom buttons, pan gestures and the my-location button are turned off, so the user
            // cannot pan the map.
            googleMap.UiSettings.ZoomControlsEnabled = false;
            googleMap.UiSettings.ScrollGesturesEnabled = false;
            googleMap.UiSettings.MyLocationButtonEnabled = false;
            googleMap.SetInfoWindowAdapter(new CustomInfoWindowAdapter());
            googleMap.MyLocationChange += GoogleMap_MyLocationChange;

            // The typed VirtualView throws once the handler is disconnected; the interface one
            // gives null, so a map that arrives after the page has gone is left alone.
            if (((IViewHandler)this).VirtualView is not null)
            {
                MapCustomPins(this, VirtualView);
                UpdateIsShowingUser();
            }
        }));

        return mapView;
    }

    public static void MapCustomPins(IMapHandler handler, IDefaultMap map)
    {
        // Nothing happens before the map is ready or when there is no pin collection.
        if (handler.Map is null || map.CustomPins is null)
            return;


        // The map is cleared before every redraw, so emptying the collection removes the old
        // markers from the map.
        handler.Map.Clear();

        foreach (var customPin in map.CustomPins)
        {
            var marker = handler.CreateMarker(customPin);
            handler.Map.AddMarker(marker);
        }
    }

    public static void MapIsShowingUser(IMapHandler handler, IDefaultMap map)
    {
        handler.UpdateIsShowingUser();
    }

    /// <summary>
    /// A null pin yields an empty MarkerOptions. Otherwise the marker takes the pin's location,
    /// label as title, address as snippet and its named drawable as icon, and the camera is
    /// animated to it; with several pins the last request targets the last pin.
    /// </summary>
    public MarkerOptions CreateMarker(CustomPin customPin)
    {
        if (customPin == null)
            return new MarkerOptions();

        var latlng = new LatLng(
            customPin.Location.Latitude,
            customPin.Location.Longitude);

        var marker = new MarkerOptions();
        marker.SetPosition(latlng);
        marker.SetTitle(customPin.Label);
        marker.SetSnippet(customPin.Address);

        var icon = BitmapDescriptorFactory.FromBitmap(LoadImage(customPin.ImageSource));
        marker.SetIcon(icon);

        UpdateCameraView(latlng);

        return marker;
    }

    protected override void ConnectHandler(MapView mapView)
    {
        base.ConnectHandler(mapView);

        // Removing before adding keeps a single subscription if the handler connects again.
        VirtualView.CustomPins.CollectionChanged -= OnPinsChanged;
        VirtualView.CustomPins.CollectionChanged += OnPinsChanged;
    }

    protected override void DisconnectHandler(MapView mapView)
    {
        VirtualView.CustomPins.CollectionChanged -= OnPinsChanged;

        base.DisconnectHandler(mapView);
    }

    /// <summary>
    /// The change details are ignored; the whole pin set is redrawn and the user layer rechecked.
    /// Before the map is ready nothing happens here.
    /// </summary>
    private void OnPinsChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (Map is not null)
        {
            MapCustomPins(this, VirtualView);
            UpdateIsShowingUser();
        }
    }

    /// <summary>
    /// Each position fix from the location layer moves the camera there at zoom 15; a null location
    /// is ignored.
    /// </summary>
    private void GoogleMap_MyLocationChange(object? sender, GoogleMap.MyLocationChangeEventArgs e)
    {
        if (e.Location is null)
            return;
        UpdateCameraView(new LatLng(e.Location.Latitude, e.Location.Longitude));
    }

    public void UpdateCameraView(LatLng location)
    {
        Map?.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(location, 15));
    }

    /// <summary>
    /// Only a DefaultMap with IsShowingUser true turns the location layer on; any other map or a
    /// false flag turns it off. Without fine-location permission, a request with code 1 is made and
    /// the layer stays as it was; a later call after the grant enables it.
    /// </summary>
    public void UpdateIsShowingUser()
    {
        if (Map is null || VirtualView is null)
            return;


        if (VirtualView is DefaultMap iosMap && iosMap.IsShowingUser)
        {
            if (ContextCompat.CheckSelfPermission(Context!, Manifest.Permission.AccessFineLocation) == global::Android.Content.PM.Permission.Granted)
                Map.MyLocationEnabled = true;
            else
                ActivityCompat.RequestPermissions(Context! as Activity, new[] {Manifest.Permission.AccessFineLocation}, 1);
            return;
        }

        Map.MyLocationEnabled = false;
    }

    /// <summary>
    /// Looks the pin image up by name among the app's drawables and rasterises it for the marker
    /// icon.
    /// </summary>
    private Bitmap LoadImage(string imageName)
    {
        // The pin image is one of the app's drawables, read at once by its file name, so the
        // bitmap is ready when the marker is made.
        var drawable = ContextCompat.GetDrawable(Context, Microsoft.Maui.Platform.ContextExtensions.GetDrawableId(Context, imageName));

        return DrawableToBitmap(drawable!)!;
    }

    /// <summary>
    /// Uses a BitmapDrawable's bitmap directly, rasterises any other drawable, and gives null for a
    /// null result or value.
    /// </summary>
    public Bitmap? ConvertToBitmap(IImageSourceServiceResult<Drawable>? imageSourceResult)
    {
        var drawable = imageSourceResult?.Value;

        if (drawable is BitmapDrawable bitmapDrawable)
            return bitmapDrawable.Bitmap;

        if (drawable is not null)
            return DrawableToBitmap(drawable);

        return null;
    }

    private Bitmap? DrawableToBitmap(Drawable drawable)
    {
        if (drawable is BitmapDrawable bitmapDrawable)
            return bitmapDrawable.Bitmap;

        // Other drawables are drawn at their intrinsic size onto a new ARGB_8888 bitmap, with
        // bounds filling the whole canvas.
        var bitmap = Bitmap.CreateBitmap(drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Argb8888!);
        var canvas = new Canvas(bitmap);
        drawable.SetBounds(0, 0, canvas.Width, canvas.Height);
        drawable.Draw(canvas);

        return bitmap;
    }

    /// <summary>
    /// Adapts a C# delegate to the Java callback interface; deriving from Java.Lang.Object lets it
    /// be handed to Java.
    /// </summary>
    class OnMapReadyCallback : Object, IOnMapReadyCallback
    {
        readonly Action<GoogleMap> onMapReady;

        public OnMapReadyCallback(Action<GoogleMap> onMapReady)
        {
            this.onMapReady = onMapReady;
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            onMapReady(googleMap);
        }
    }

    /// <summary>
    /// Both methods return null, which makes Google Maps fall back to its default info window for a
    /// marker.
    /// </summary>
    class CustomInfoWindowAdapter : Object, GoogleMap.IInfoWindowAdapter
    {
        public global::Android.Views.View? GetInfoContents(Marker? marker)
        {
            return null;
        }

        public global::Android.Views.View? GetInfoWindow(Marker? marker)
        {
            return null;
        }
    }
}
