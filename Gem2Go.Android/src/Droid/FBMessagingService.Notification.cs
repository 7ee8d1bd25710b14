using Android.App;
using Android.Content;
using Android.Graphics;
using AndroidX.Core.App;
using System;
using System.Net.Http;

namespace Gem2Go.Droid
{
    public partial class FBMessagingService
    {
        /// <summary>
        /// Shows a push message (or a local message of the app) as a notification; its tap brings
        /// MainActivity back with the link as the intent's data, which loads the linked content.
        /// A picture url, when given, is shown as the big picture of the notification.
        /// </summary>
        public void SendNotification(string message, string link, string picture)
        {
            Context context = Android.App.Application.Context;
            Intent intent = new Intent(context, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            if (!string.IsNullOrEmpty(link))
            {
                intent.SetData(Android.Net.Uri.Parse(link));
            }
            int notificationId = NOTIFICATION_ID++;
            PendingIntent pendingIntent = PendingIntent.GetActivity(context, notificationId, intent, PendingIntentFlags.Immutable | PendingIntentFlags.UpdateCurrent);

            NotificationCompat.Builder builder = new NotificationCompat.Builder(context, channelId)
                .SetContentTitle(AppResourceTexts.appTitle)
                .SetContentText(message)
                .SetSmallIcon(Resource.Drawable.notification)
                .SetAutoCancel(true)
                .SetPriority(NotificationCompat.PriorityMax)
                .SetContentIntent(pendingIntent);

            Bitmap bitmap = null;
            if (!string.IsNullOrEmpty(picture))
            {
                try
                {
                    using (HttpClient client = new HttpClient())
                    {
                        bitmap = BitmapFactory.DecodeStream(client.GetStreamAsync(picture).Result);
                    }
                }
                catch (Exception)
                {
                }
            }
            if (bitmap != null)
            {
                builder.SetLargeIcon(bitmap);
                builder.SetStyle(new NotificationCompat.BigPictureStyle().BigPicture(bitmap));
            }
            else
            {
                builder.SetStyle(new NotificationCompat.BigTextStyle().BigText(message));
            }

            NotificationManagerCompat.From(context).Notify(notificationId, builder.Build());
        }
    }
}
