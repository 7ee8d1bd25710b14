// Stands in for Xamarin.Essentials.Permissions: a permission is unknown until requested, then the device grants it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }

    public static class Permissions
    {
        static readonly Dictionary<Type, PermissionStatus> granted = new Dictionary<Type, PermissionStatus>();

        public abstract class BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
        {
            lock (granted)
                return Task.FromResult(granted.TryGetValue(typeof(TPermission), out var status) ? status : PermissionStatus.Unknown);
        }

        /// <summary>
        /// Always grants without asking, unlike Xamarin.Essentials, where the user may deny the
        /// request.
        /// </summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            lock (granted)
                granted[typeof(TPermission)] = PermissionStatus.Granted;
            DeviceRequests.Add("permission " + typeof(TPermission).Name);
            return Task.FromResult(PermissionStatus.Granted);
        }
    }
}
