/*
 * Handles Firebase Cloud Messaging callbacks. A new registration token becomes the app's device id
 * and is stored in the local SQLite settings. Incoming messages are checked against earlier
 * message ids and then turned into local notifications. The static id list lasts for the process
 * lifetime and is shared by every message callback.
 */
using Android.App;
using zentero.data;
using zentero.data.sql;
using Firebase.Messaging;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;

namespace Gem2Go.Droid
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]

    public partial class FBMessagingService : FirebaseMessagingService
    {
        // NotificationHelper also reads this value to derive its foreground channel id.
        public static string channelId = "YOUR_FCM_SENDER_ID";
        public static int NOTIFICATION_ID = 1;

        public static List<pushmsg> storedMessages = null;
        // Ids of messages already handled in this process. The list is created on the first
        // message that carries an id.
        public static List<string> msgIds = null;

        public override void OnNewToken(string token)
        {
            SendRegistrationToServer(token);
        }

        void SendRegistrationToServer(string token)
        {
            try
            {
                // The comparison must happen before the overwrite, otherwise a changed token could
                // never be detected.
                bool bArrivedTokenChanged = Gem2GoHttpConnection.AppDeviceId != token;
                Gem2GoHttpConnection.AppDeviceId = token;
				
				// The token callback can arrive before the app has opened its database, so the
				// database file in MyDocuments is opened here. The second argument is true when
				// the file does not exist yet.
				if (!SqlDatabase.IsInitialized())
                {
                    string _dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "sqlite.db");
                    SqlDatabase.openDatabase(_dbPath, !File.Exists(_dbPath));
                }
				SqlDatabase.setSetting(0, userSetting.SettingType.deviceToken, token);
                if (bArrivedTokenChanged)
                {
                    // Only a changed token sets this flag. An unchanged token leaves the stored
                    // value as it is.
                    SqlDatabase.setSetting(0, userSetting.SettingType.neverSentToken, true);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a database failure does not escape the
                // token callback.
                Android.Util.Log.Error("FBMessagingService", "Storing push token failed: " + ex);
            }
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            // Messages without an id skip the duplicate check and are always passed on.
            if (message != null && string.IsNullOrEmpty(message.MessageId) == false)
            {
                if (msgIds == null)
                    msgIds = new List<string>();
                if (msgIds.Contains(message.MessageId))
                    return;
                msgIds.Add(message.MessageId);
            }
            // A notification payload supplies only its body. A data message supplies the alert,
            // link and foto keys, and each one defaults to an empty string when absent.
            if (message.GetNotification() != null)
            {
                SendNotification(message.GetNotification().Body, "", "");
            }
            else
            {
                SendNotification(
                    message.Data.ContainsKey("alert") ? message.Data["alert"] : "",
                    message.Data.ContainsKey("link") ? message.Data["link"] : "",
                    message.Data.ContainsKey("foto") ? message.Data["foto"] : ""
                );
            }
        }
    }
}
