using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Gem2Go
{
    /// <summary>
    /// The app's map: shows the pins of pinData (a tap on one calls PinClick with the pin's data
    /// as sender and its ClickActionData as arguments), the lines of routesData and, where the
    /// user may place one (UseMapMarker), the marker of markerData. Street, satellite or the
    /// municipality's base map (ShowBaseMap, where HasBaseMap); zoom up to MaxZoomLevel.
    /// OnMapReady is raised once the map is shown, MapClick on a tap on the map (on a static map
    /// also on a tap on a pin); the platform's
    /// map reports taps through SendPinClicked and SendMapClicked.
    /// </summary>
    public class MapViewRender : Map
    {
        public delegate void PinClickCallback(object sender, EventArgs e);

        public PinClickCallback PinClick;
        public event EventHandler MapClick;
        public event EventHandler OnMapReady;

        private List<mapViewDataPin> _pinData;
        private List<List<mapViewDataPin>> _routesData;
        private mapViewDataPin _markerData;
        private Pin markerPin;
        private readonly Dictionary<Pin, mapViewDataPin> pinsData = new Dictionary<Pin, mapViewDataPin>();
        private bool mapReady;

        public MapViewRender(bool hasBaseMap, float maxZoomLevel, MapSpan region = null)
        {
            HasBaseMap = hasBaseMap;
            MaxZoomLevel = maxZoomLevel;
            if (region != null)
            {
                MoveToRegion(region);
            }
        }

        public bool HasBaseMap { get; set; }

        public bool ShowBaseMap { get; set; }

        public float MaxZoomLevel { get; }

        /// <summary>
        /// A map that only shows (no zoom or pan by the user); a tap opens the full map.
        /// </summary>
        public bool ShowAsStaticMap { get; set; }

        public bool UseMapMarker { get; set; }

        public bool ZoomControlsEnabled { get; set; }

        public bool IsDisposed { get; private set; }

        public List<mapViewDataPin> pinData
        {
            get => _pinData;
            set
            {
                _pinData = value;
                foreach (var pin in pinsData.Keys)
                {
                    Pins.Remove(pin);
                }
                pinsData.Clear();
                foreach (var item in value ?? Enumerable.Empty<mapViewDataPin>())
                {
                    var pin = new Pin { Label = item.PinTitle, Address = item.PinDescription, Position = new Position(item.Latitude, item.Longitude) };
                    pinsData[pin] = item;
                    Pins.Add(pin);
                }
            }
        }

        /// <summary>
        /// The lines to draw, each a list of points in order.
        /// </summary>
        public List<List<mapViewDataPin>> routesData
        {
            get => _routesData;
            set => _routesData = value;
        }

        /// <summary>
        /// The position the user marked (null: none).
        /// </summary>
        public mapViewDataPin markerData
        {
            get => _markerData;
            set
            {
                _markerData = value;
                if (markerPin != null)
                {
                    Pins.Remove(markerPin);
                    markerPin = null;
                }
                if (value != null)
                {
                    markerPin = new Pin { Label = value.PinTitle, Position = new Position(value.Latitude, value.Longitude) };
                    Pins.Add(markerPin);
                }
            }
        }

        public void SendPinClicked(Pin pin)
        {
            if (ShowAsStaticMap)
            {
                MapClick?.Invoke(this, EventArgs.Empty);
            }
            else if (pinsData.TryGetValue(pin, out var item))
            {
                PinClick?.Invoke(item, item.ClickActionData ?? EventArgs.Empty);
            }
        }

        /// <summary>
        /// A tap on the map: with UseMapMarker it places the marker there.
        /// </summary>
        public void SendMapClicked(Position position)
        {
            if (UseMapMarker)
            {
                markerData = new mapViewDataPin { Latitude = position.Latitude, Longitude = position.Longitude, PinTitle = AppResourceTexts.lblMarker };
            }
            MapClick?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null)
            {
                IsDisposed = mapReady;
            }
            else if (!mapReady)
            {
                mapReady = true;
                Device.BeginInvokeOnMainThread(() => OnMapReady?.Invoke(this, EventArgs.Empty));
            }
        }
    }

    /// <summary>
    /// The map on devices with Huawei's mobile services.
    /// </summary>
    public class HuaweiMapViewRender : MapViewRender
    {
        public HuaweiMapViewRender(bool hasBaseMap, float maxZoomLevel, MapSpan region = null) : base(hasBaseMap, maxZoomLevel, region)
        {
        }
    }

    /// <summary>
    /// The map on devices with Google's services.
    /// </summary>
    public class TorreviaMapViewRender : MapViewRender
    {
        public TorreviaMapViewRender(bool hasBaseMap, float maxZoomLevel, MapSpan region = null) : base(hasBaseMap, maxZoomLevel, region)
        {
        }
    }
}
