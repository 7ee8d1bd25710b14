// Stands in for Xamarin.Essentials.Map (opens the maps app): the request is recorded in DeviceRequests.
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Map
    {
        public static Task OpenAsync(Location location)
        {
            DeviceRequests.Add(string.Format(CultureInfo.InvariantCulture, "map {0} {1}", location.Latitude, location.Longitude));
            return Task.CompletedTask;
        }
    }
}
