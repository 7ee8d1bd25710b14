using System;
using System.Collections.Generic;

namespace Gem2Go
{
    /// <summary>
    /// What a map shows: its pins and, for a route, the points of its line.
    /// </summary>
    public class mapViewData
    {
        public List<mapViewDataPin> Pins { get; set; }
        public List<mapViewDataPin> Route { get; set; }
    }

    /// <summary>
    /// One pin of a map: position, title, icon and what a tap on it opens.
    /// </summary>
    public class mapViewDataPin
    {
        public enum PinType
        {
            PinDefault,
            PinMyLocation
        }

        public PinType TypeOfPin { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string PinTitle { get; set; }
        public string PinDescription { get; set; }
        public string PinIcon { get; set; }
        public string PinIconDesc { get; set; }
        public string PinFoto { get; set; }
        /// <summary>
        /// The text of the pin's info window; tapping it raises ClickActionData (a
        /// LoadContentEventArgs or another switch request).
        /// </summary>
        public string ClickInfo { get; set; }
        public EventArgs ClickActionData { get; set; }
    }
}
