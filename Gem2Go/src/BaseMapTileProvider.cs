using System;
using System.Collections.Generic;

namespace Gem2Go
{
    /// <summary>
    /// The tiles of the web map grid (x, y at zoom z) that cover an area, for downloading the
    /// base map for offline use.
    /// </summary>
    public class BaseMapTileProvider
    {
        public class Tile
        {
            public int x { get; set; }
            public int y { get; set; }
            public int z { get; set; }
        }

        /// <summary>
        /// The tiles covering the rectangle given by two corners (rows of longitude, latitude) at
        /// every zoom level from minZoom to maxZoom.
        /// </summary>
        public IEnumerable<Tile> GetTiles(double[,] lonLatRect, int minZoom, int maxZoom)
        {
            var minLon = Math.Min(lonLatRect[0, 0], lonLatRect[1, 0]);
            var maxLon = Math.Max(lonLatRect[0, 0], lonLatRect[1, 0]);
            var minLat = Math.Min(lonLatRect[0, 1], lonLatRect[1, 1]);
            var maxLat = Math.Max(lonLatRect[0, 1], lonLatRect[1, 1]);

            for (var z = minZoom; z <= maxZoom; z++)
            {
                var xFrom = TileX(minLon, z);
                var xTo = TileX(maxLon, z);
                var yFrom = TileY(maxLat, z);
                var yTo = TileY(minLat, z);
                for (var x = xFrom; x <= xTo; x++)
                {
                    for (var y = yFrom; y <= yTo; y++)
                    {
                        yield return new Tile { x = x, y = y, z = z };
                    }
                }
            }
        }

        private static int TileX(double lon, int zoom)
        {
            var n = 1 << zoom;
            return Math.Max(0, Math.Min(n - 1, (int)Math.Floor((lon + 180d) / 360d * n)));
        }

        private static int TileY(double lat, int zoom)
        {
            var n = 1 << zoom;
            var latRad = lat * Math.PI / 180d;
            var y = (1d - Math.Log(Math.Tan(latRad) + 1d / Math.Cos(latRad)) / Math.PI) / 2d * n;
            return Math.Max(0, Math.Min(n - 1, (int)Math.Floor(y)));
        }
    }
}
