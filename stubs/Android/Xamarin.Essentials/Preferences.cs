// Stands in for Xamarin.Essentials.Preferences (Android shared preferences): values kept in a file in the app's folder.
using System.Globalization;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly KeyValueFile store = new KeyValueFile("preferences.json");

        public static int Get(string key, int defaultValue)
        {
            var value = store.Get(key);
            return value != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        }

        public static void Set(string key, int value) => store.Set(key, value.ToString(CultureInfo.InvariantCulture));
    }
}
