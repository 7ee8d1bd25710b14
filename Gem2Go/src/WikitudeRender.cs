/*
 * Holds map pins in a public list and serializes them with Newtonsoft.Json each time JsonPins is
 * read.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;
using Newtonsoft.Json;

namespace Gem2Go
{
    public class WikitudeRender : View
    {

        public PinClickCallback PinClick;
        public delegate void PinClickCallback(object sender, EventArgs e);

        public List<mapViewDataPin> pins;
        public string JsonPins
        {
            get
            {
                // A null or empty list gives "" rather than "[]", so consumers must treat an empty
                // string as no pins.
                if (pins != null && pins.Any())
                    return JsonConvert.SerializeObject(pins, Formatting.Indented);
                else
                    return "";
            }
        }


        public WikitudeRender() : base()
        {

        }
    }
}
