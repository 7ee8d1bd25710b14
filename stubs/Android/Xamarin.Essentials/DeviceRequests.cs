// Stands in for what the phone's other apps do with a request (maps, clipboard): each request is recorded for the host to print.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class DeviceRequests
    {
        static readonly List<string> all = new List<string>();

        /// <summary>Raised with each request as it is made.</summary>
        public static event Action<string> Made;

        /// <summary>Every request made so far, oldest first.</summary>
        public static IReadOnlyList<string> All
        {
            get { lock (all) return all.ToArray(); }
        }

        internal static void Add(string request)
        {
            lock (all)
                all.Add(request);
            Made?.Invoke(request);
        }
    }
}
