/*
 * Picks a value or runs an action depending on Device.RuntimePlatform. The generic overload
 * returns its third argument for every platform other than iOS and Android. The Action overload
 * runs the matching action and stops; if that action is null, or the platform is not iOS, Android
 * or WPF, it runs Default when one is given.
 */
using System;
using Xamarin.Forms;

namespace Gem2Go
{
    public static class DeviceExtensions
    {
        public static T OnPlatform<T>(T iOS, T Android, T WinPhoneUWP)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return Android;
                default:
                    return WinPhoneUWP;
            }
        }

        public static void OnPlatform(Action iOS = null, Action Android = null, Action WinPhone = null, Action Default = null)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    if (iOS != null)
                    {
                        iOS();
                        return;
                    }
                    break;
                case Device.Android:
                    if (Android != null)
                    {
                        Android();
                        return;
                    }
                    break;
                // WinPhone is matched to Device.WPF only, so UWP falls through to Default.
                case Device.WPF:
                    if (WinPhone != null)
                    {
                        WinPhone();
                        return;
                    }
                    break;
            }

            if (Default != null)
            {
                Default();
            }
        }
    }
}
