// Stands in for Xamarin.Essentials.DeviceInfo and DeviceDisplay: an Android device named after this machine.
using System;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public bool Equals(DevicePlatform other) => name == other.name;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public override string ToString() => name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        /// <summary>
        /// Gives this machine's name, where Xamarin.Essentials gives the device's model.
        /// </summary>
        public static string Model => Environment.MachineName;
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// Only stored here; nothing keeps the screen awake.
        /// </summary>
        public static bool KeepScreenOn { get; set; }
    }
}
