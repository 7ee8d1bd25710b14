/*
 * One point of a route or trail polygon, read from the server's polygon string ("lat,lng;lat,lng;…"),
 * and distance helpers on WGS84 coordinates in degrees.
 */
using System;
using System.Globalization;

namespace zentero.data
{
    public class gpsLocation
    {
        public string Title { get; set; }
        public double Latitude { get; set; } = double.NaN;
        public double Longitude { get; set; } = double.NaN;

        /// <summary>
        /// Reads one point "lat,lng" (invariant culture); returns false and leaves the point unset
        /// when the text holds no two numbers.
        /// </summary>
        public bool readFromString(string position)
        {
            if (string.IsNullOrWhiteSpace(position))
            {
                return false;
            }
            var parts = position.Split(',');
            if (parts.Length < 2 ||
                !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double lat) ||
                !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double lng))
            {
                return false;
            }
            Latitude = lat;
            Longitude = lng;
            return true;
        }
    }

    public static class gpsTools
    {
        const double EarthRadiusKm = 6371.0;

        /// <summary>
        /// Great-circle distance between two points in kilometres; double.MaxValue when a point has
        /// no coordinates (NaN), which the callers skip.
        /// </summary>
        public static double Distance2Postition(double lat1, double lng1, double lat2, double lng2)
        {
            if (double.IsNaN(lat1) || double.IsNaN(lng1) || double.IsNaN(lat2) || double.IsNaN(lng2))
                return double.MaxValue;
            double dLat = ToRad(lat2 - lat1);
            double dLng = ToRad(lng2 - lng1);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                       Math.Cos(ToRad(lat1)) * Math.Cos(ToRad(lat2)) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return EarthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        /// <summary>
        /// True when the second point lies within radiusKm of the first; a negative radius means no
        /// limit (the radius filter is not set).
        /// </summary>
        public static bool InRange(double lat, double lng, double targetLat, double targetLng, double radiusKm)
        {
            if (radiusKm < 0)
            {
                return true;
            }
            return Distance2Postition(lat, lng, targetLat, targetLng) <= radiusKm;
        }

        static double ToRad(double deg)
        {
            return deg * Math.PI / 180.0;
        }
    }
}
