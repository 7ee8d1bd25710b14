// Stands in for Xamarin.Essentials.Vibration (the phone's vibrator): the request is recorded in DeviceRequests.
using System.Globalization;

namespace Xamarin.Essentials
{
    public static class Vibration
    {
        public static void Vibrate(double milliseconds)
        {
            DeviceRequests.Add(string.Format(CultureInfo.InvariantCulture, "vibrate {0} ms", milliseconds));
        }
    }
}
