using Android.App;
using Android.Content;
using Android.Gms.Tasks;
using Xamarin.Google.Android.Play.Core.AppUpdate;

namespace Gem2Go.Droid
{
    /// <summary>
    /// Answer of the store's update check (of the given update manager): when a newer version is
    /// available, the store page of the app is opened so that the user can update.
    /// </summary>
    public class TorreviaUpdateManagerSuccess : Java.Lang.Object, IOnSuccessListener
    {
        //UpdateAvailability.UPDATE_AVAILABLE
        private const int UpdateAvailable = 2;

        private readonly Activity activity;

        public TorreviaUpdateManagerSuccess(IAppUpdateManager appUpdateManager, Activity activity)
        {
            this.activity = activity;
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            AppUpdateInfo info = result as AppUpdateInfo;
            if (info != null && info.UpdateAvailability == UpdateAvailable)
            {
                try
                {
                    activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + activity.PackageName)));
                }
                catch (ActivityNotFoundException)
                {
                    activity.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=" + activity.PackageName)));
                }
            }
        }
    }
}
