// Stand-in for Microsoft.Maui.Controls.Maps and Microsoft.Maui.Maps: a map view keeping its pins and visible region, with MapSpan and Distance.
using System.Collections.ObjectModel;
using Microsoft.Maui.Maps;

namespace Microsoft.Maui.Maps
{
	public enum MapType
	{
		Street,
		Satellite,
		Hybrid
	}

	public readonly struct Distance
	{
		private const double MetersPerMile = 1609.344;

		public Distance(double meters) => Meters = meters;

		public double Meters { get; }
		public double Miles => Meters / MetersPerMile;
		public double Kilometers => Meters / 1000;

		public static Distance FromMiles(double miles) => new(miles * MetersPerMile);
	}

	/// <summary>A region of the map: a centre and how many degrees of latitude and longitude it spans.</summary>
	public sealed class MapSpan
	{
		private const double KilometersPerDegreeOfLatitude = 111.32;

		public MapSpan(Location center, double latitudeDegrees, double longitudeDegrees)
		{
			Center = center;
			LatitudeDegrees = Math.Min(latitudeDegrees, 90.0);
			LongitudeDegrees = Math.Min(longitudeDegrees, 180.0);
		}

		public Location Center { get; }
		public double LatitudeDegrees { get; }
		public double LongitudeDegrees { get; }

		public static MapSpan FromCenterAndRadius(Location center, Distance radius)
		{
			var latitudeDegrees = 2 * radius.Kilometers / KilometersPerDegreeOfLatitude;
			var longitudeDegrees = latitudeDegrees / Math.Max(Math.Cos(center.Latitude * Math.PI / 180), 0.0001);
			return new MapSpan(center, latitudeDegrees, longitudeDegrees);
		}

		public override string ToString() => $"{Center.Latitude:F5},{Center.Longitude:F5} ±{LatitudeDegrees / 2:F4}°";
	}
}

namespace Microsoft.Maui.Controls.Maps
{
	public enum PinType
	{
		Generic,
		Place,
		SavedPin,
		SearchResult
	}

	public class Pin : Element
	{
		public static readonly BindableProperty TypeProperty =
			BindableProperty.Create(nameof(Type), typeof(PinType), typeof(Pin), PinType.Generic);

		public static readonly BindableProperty LocationProperty =
			BindableProperty.Create(nameof(Location), typeof(Location), typeof(Pin));

		public static readonly BindableProperty AddressProperty =
			BindableProperty.Create(nameof(Address), typeof(string), typeof(Pin), string.Empty);

		public static readonly BindableProperty LabelProperty =
			BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin));

		public PinType Type
		{
			get => (PinType)GetValue(TypeProperty);
			set => SetValue(TypeProperty, value);
		}

		public Location Location
		{
			get => (Location)GetValue(LocationProperty);
			set => SetValue(LocationProperty, value);
		}

		public string Address
		{
			get => (string)GetValue(AddressProperty);
			set => SetValue(AddressProperty, value);
		}

		public string Label
		{
			get => (string)GetValue(LabelProperty);
			set => SetValue(LabelProperty, value);
		}

		public object MarkerId { get; set; }
	}

	/// <summary>A map view: it holds its pins and shows the region last moved to.</summary>
	public class Map : View
	{
		public static readonly BindableProperty MapTypeProperty =
			BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

		private readonly ObservableCollection<Pin> _pins = new();

		public Map()
		{
			_pins.CollectionChanged += (_, e) =>
			{
				foreach (Pin pin in e.OldItems ?? Array.Empty<Pin>()) pin.Parent = null;
				foreach (Pin pin in e.NewItems ?? Array.Empty<Pin>()) pin.Parent = this;
			};
		}

		public MapType MapType
		{
			get => (MapType)GetValue(MapTypeProperty);
			set => SetValue(MapTypeProperty, value);
		}

		public IList<Pin> Pins => _pins;

		public MapSpan VisibleRegion { get; private set; }

		/// <summary>
		/// Nothing is drawn and no platform reports panning, so VisibleRegion changes only through
		/// this call; in MAUI the map's handler also updates it as the user moves the map.
		/// </summary>
		public void MoveToRegion(MapSpan mapSpan)
		{
			ArgumentNullException.ThrowIfNull(mapSpan);
			VisibleRegion = mapSpan;
			OnPropertyChanged(nameof(VisibleRegion));
		}
	}
}
