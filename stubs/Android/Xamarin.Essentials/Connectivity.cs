// Stands in for Xamarin.Essentials.Connectivity: answers Internet unless the host or a test sets another state.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        /// <summary>The device's network state; the host or a test may set it (e.g. None for flight mode).</summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }
}
