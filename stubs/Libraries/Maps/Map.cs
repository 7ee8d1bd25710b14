// Stands in for Xamarin.Forms.Maps: Map keeps its map type, pins and the region it was moved to; no tiles are drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// Map keeps what it is given: MoveToRegion sets VisibleRegion at once and raises its change,
    /// and pins take the map as Parent. MapType and IsShowingUser are only stored, with no renderer
    /// or location service acting on them.
    /// </summary>
    public enum MapType
    {
        Street,
        Satellite
    }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            Longitude = longitude < -180 || longitude > 180 ? ((longitude % 360) + 540) % 360 - 180 : longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override string ToString() => FormattableString.Invariant($"{Latitude}, {Longitude}");
    }

    public struct Distance
    {
        public Distance(double meters) => Meters = meters;

        public double Meters { get; }
    }

    public sealed class MapSpan
    {
        // Mean length of one degree of latitude.
        const double MetersPerDegree = 111_320.0;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(Math.Abs(latitudeDegrees), 90.0);
            LongitudeDegrees = Math.Min(Math.Abs(longitudeDegrees), 180.0);
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        /// <summary>Half the shorter side of the span.</summary>
        public Distance Radius
        {
            get
            {
                double latMeters = LatitudeDegrees * MetersPerDegree;
                double lngMeters = LongitudeDegrees * MetersPerDegree * Math.Cos(Center.Latitude * Math.PI / 180.0);
                return new Distance(Math.Min(latMeters, lngMeters) / 2);
            }
        }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double latDegrees = 2 * radius.Meters / MetersPerDegree;
            double cos = Math.Max(Math.Cos(center.Latitude * Math.PI / 180.0), 1e-6);
            return new MapSpan(center, latDegrees, latDegrees / cos);
        }
    }

    public class Pin : Element
    {
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin), default(string));
        public static readonly BindableProperty AddressProperty = BindableProperty.Create(nameof(Address), typeof(string), typeof(Pin), default(string));
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(Position), typeof(Pin), default(Position));

        public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public string Address { get => (string)GetValue(AddressProperty); set => SetValue(AddressProperty, value); }
        public Position Position { get => (Position)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
    }

    public class Map : View
    {
        public static readonly BindableProperty MapTypeProperty = BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);
        public static readonly BindableProperty IsShowingUserProperty = BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        readonly ObservableCollection<Pin> pins = new ObservableCollection<Pin>();

        public Map()
        {
            // Adding or removing a pin only sets or clears its Parent; the Xamarin.Forms.Maps map
            // also throws ArgumentException when an added pin has a null Label, which this stub
            // does not check.
            pins.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (Pin pin in e.NewItems)
                        pin.Parent = this;
                if (e.OldItems != null)
                    foreach (Pin pin in e.OldItems)
                        pin.Parent = null;
            };
        }

        public Map(MapSpan region) : this() => MoveToRegion(region);

        public MapType MapType { get => (MapType)GetValue(MapTypeProperty); set => SetValue(MapTypeProperty, value); }
        public bool IsShowingUser { get => (bool)GetValue(IsShowingUserProperty); set => SetValue(IsShowingUserProperty, value); }
        public IList<Pin> Pins => pins;

        /// <summary>The region last moved to; a device would report it once the camera settles.</summary>
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }
}
