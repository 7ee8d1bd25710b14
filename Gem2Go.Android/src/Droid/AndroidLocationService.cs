/*
 * Runs a foreground service that shows an ongoing notification and registers a listener for GPS
 * location updates. This keeps location access alive while the app is not in front. OnCreate
 * obtains the location manager and the listener, and OnStartCommand moves the service to the
 * foreground before it requests updates. OnDestroy unregisters that same listener and removes the
 * notification. NotificationHelper builds the notification and, on Android 8.0 and later, creates
 * the channel it is posted to, whose id is derived from the messaging service's channel id.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using System;
using Android.Graphics;
using AndroidX.Core.App;
using Gem2Go.Shared;

namespace Gem2Go.Droid
{
    /// <summary>
    /// The location foreground-service type declares the purpose a foreground service needs when it
    /// uses location on newer Android versions.
    /// </summary>
    [Service(ForegroundServiceType = ForegroundService.TypeLocation)]
    public class AndroidLocationService : Service
    {
        /// <summary>
        /// Fixed id passed to StartForeground, so the notification stays tied to the service while
        /// it is in the foreground.
        /// </summary>
        public const int SERVICE_RUNNING_NOTIFICATION_ID = 10001;

        TorreviaLocationListener _locListener;
        LocationManager _locManager;
        /// <summary>
        /// The service is started, never bound, so returning null refuses every bind request.
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
        /// <summary>
        /// Runs once per service instance and before any OnStartCommand, so both fields are set
        /// before OnStartCommand and OnDestroy use them.
        /// </summary>
        public override void OnCreate()
        {
            _locListener = new TorreviaLocationListener();
            _locManager = (LocationManager)GetSystemService(LocationService);
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            NotificationHelper notificationHelper = new NotificationHelper();
            Notification notification = notificationHelper.GetServiceStartedNotification();
            // StartForeground is called first, so the service is already in the foreground when
            // the location request is made.
            StartForeground(SERVICE_RUNNING_NOTIFICATION_ID, notification);

            try
            {
                // Requests GPS updates at most every 5000 ms and only after a move of at least 1
                // metre. A missing permission or provider throws here, and the exception is logged
                // before the service stops itself.
                _locManager.RequestLocationUpdates(LocationManager.GpsProvider, 5000, 1, _locListener);
            }
            catch (System.Exception ex)
            {
                Android.Util.Log.Error(nameof(AndroidLocationService), ex.ToString());
                StopSelf();
                // NotSticky keeps the system from recreating a service whose location request
                // failed. A successful start returns Sticky, so the system may recreate the
                // service after killing its process.
                return StartCommandResult.NotSticky;
            }
            return StartCommandResult.Sticky;
        }
        public override void OnDestroy()
        {
            // Removes the same listener instance that was passed to RequestLocationUpdates, which
            // ends those updates.
            _locManager.RemoveUpdates(_locListener);
            // The flags overload starts at API 24. Older versions use the boolean form, where true
            // also removes the notification.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 24) // 24   Android.OS.Build.VERSION_CODES.N Android 7.0 
            {
                StopForeground(StopForegroundFlags.Remove);
            }
            else
            {
                StopForeground(true);
            }
            StopSelf();
            base.OnDestroy();
        }
        
    }
    #region location listener
    /// <summary>
    /// Receives the updates the service requests. Every callback has an empty body, so fixes are
    /// delivered but not processed here.
    /// </summary>
    public class TorreviaLocationListener : Java.Lang.Object, ILocationListener
    {
        public void OnLocationChanged(Location location)
        {
        }
        public void OnProviderDisabled(string provider)
        {
        }
        public void OnProviderEnabled(string provider)
        {
        }
        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }
    }
    #endregion

    class NotificationHelper
    {
        /// <summary>
        /// Static, so it is computed once per process. The "9" prefix keeps it from being equal to
        /// FBMessagingService.channelId.
        /// </summary>
        static string foregroundChannelId = "9" + FBMessagingService.channelId;
        /// <summary>
        /// The application context is captured once at class initialization, so building a
        /// notification needs no activity.
        /// </summary>
        static Context context = Android.App.Application.Context;

        public Notification GetServiceStartedNotification()
        {
            Intent resultIntent = new Intent(context, typeof(MainActivity));
            resultIntent.AddFlags(ActivityFlags.SingleTop);
            // Tapping the notification opens MainActivity, and SingleTop reuses that activity if
            // it is already on top. UpdateCurrent refreshes an existing PendingIntent with request
            // code 0 instead of creating another one.
            PendingIntent resultPendingIntent = PendingIntent.GetActivity(context, 0, resultIntent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);

            // SetOngoing stops the user from swiping the notification away while the service runs.
            NotificationCompat.Builder builder = new NotificationCompat.Builder(context, foregroundChannelId)
                .SetContentTitle(AppResourceTexts.appTitle)
                .SetContentText(AppResourceTexts.lblTrackPosition)
                .SetColor(Color.Rgb(224, 0, 52))
                .SetSmallIcon(Resource.Drawable.notification)
                .SetOngoing(true)
                .SetContentIntent(resultPendingIntent);

            // 26   Android.OS.Build.VERSION_CODES.O Android 8.0 
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                // Channels exist only from API 26. Creating a channel whose id already exists adds
                // no duplicate, so repeated starts reuse one channel.
                NotificationChannel notificationChannel = new NotificationChannel(foregroundChannelId, AppResourceTexts.lblStandortOnly,
                    NotificationImportance.High);
                notificationChannel.Importance = NotificationImportance.High;
                notificationChannel.EnableLights(true);
                notificationChannel.EnableVibration(true);
                notificationChannel.SetShowBadge(true);
                notificationChannel.SetVibrationPattern(new long[] { 100, 200, 300 });
                NotificationManager notificationManager = context.GetSystemService(Service.NotificationService) as NotificationManager;
                if (notificationManager != null)
                {
                    // The channel id is set again only once the channel has been created. If the
                    // manager is unavailable, the builder still carries the id from its
                    // constructor.
                    builder.SetChannelId(foregroundChannelId);
                    notificationManager.CreateNotificationChannel(notificationChannel);
                }
            }

            return builder.Build();
        }
    }
}
