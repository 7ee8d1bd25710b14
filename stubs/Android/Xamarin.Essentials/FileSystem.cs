// Stands in for Xamarin.Essentials.FileSystem: the app's folders under the device folder (GEM2GO_DEVICE_DIR or temp).
namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string CacheDirectory => Platform.DeviceDirectory("cache");
    }
}
