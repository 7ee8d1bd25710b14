// Stands in for Xamarin.Essentials' Android platform hook: Platform.Init(activity, bundle) and CurrentActivity.
using System;
using System.IO;
using System.Threading;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>The activity handed to Init; the host's MainActivity.</summary>
        public static object CurrentActivity { get; private set; }

        /// <summary>Remembers the activity and the calling thread's SynchronizationContext as the main thread.</summary>
        public static void Init(object activity, object bundle)
        {
            CurrentActivity = activity;
            MainThread.Attach(SynchronizationContext.Current);
        }

        /// <summary>The device's folder: GEM2GO_DEVICE_DIR, else a folder under the temp path.</summary>
        internal static string DeviceDirectory(string sub)
        {
            var root = Environment.GetEnvironmentVariable("GEM2GO_DEVICE_DIR");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Path.GetTempPath(), "gem2go-device");
            var dir = Path.Combine(root, sub);
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
