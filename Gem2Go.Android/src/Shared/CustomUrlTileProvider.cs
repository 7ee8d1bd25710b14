using System;
using Android.Gms.Maps.Model;
using Java.Net;

namespace Gem2Go.Shared {
	
	/// <summary>
	/// Turns a URL template into per-tile URLs for Google Maps.
	/// </summary>
	public class CustomUrlTileProvider : UrlTileProvider {
        private string baseUrl;
        public CustomUrlTileProvider( int width, int height, string url) 
            : base(width, height) 
        {
            baseUrl = url;
        }
        public override URL GetTileUrl(int x, int y, int zoom) 
        {
            try
            {
                // With template {z}/{x}/{y}, zoom 4, x 3 and y 5 give 4/3/5.
                return new URL(baseUrl.Replace("{z}", zoom + "").Replace("{x}", x + "").Replace("{y}", y + ""));
            } catch (MalformedURLException) {
                    return null;
            }
        }
    }
}
