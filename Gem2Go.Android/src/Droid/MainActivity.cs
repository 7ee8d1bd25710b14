/*
 * Sets up and runs the Android entry activity. OnCreate opens the local SQLite settings database
 * first, because later steps read from it: kiosk delay, update check, font scale, theme and device
 * ids. It then configures the static HTTP connection fields, layout metrics, culture, file caching
 * and notification channel. Next it assigns platform implementations to the static delegates on
 * App (permissions, photo picking and capture, GPS polling, contacts, calendar, beacons, dialogs,
 * analytics) before it constructs and loads App. Results of started activities and permission
 * requests return through OnActivityResult and OnRequestPermissionsResult, which call the callback
 * stored in photoCallback or permCallback. Links and push clicks that arrive while the activity
 * runs go through OnNewIntent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Graphics;
using Android.Widget;
using Android.Media;
using Android.Provider;
using Android.Locations;
using Android.Runtime;
using Android.Database;
using Android.Text;
using Android.Text.Method;
using Android.Webkit;
using Android.Gms.Extensions;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Facebook.AppEvents;
using Firebase.Analytics;

using ZXing.Net.Mobile.Forms.Android;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Syncfusion.SfPdfViewer.XForms.Android;
using Plugin.NFC;
using ZXingBarcode = ZXing;
using zentero.data;
using zentero.data.sql;
using SettingType = zentero.data.sql.userSetting.SettingType;
using System.Globalization;
using AndroidX.AppCompat.App;
using Gem2Go.Shared;
using zentero.data.json;
using Xamarin.Google.Android.Play.Core.AppUpdate;
using Java.Sql;
using static Gem2Go.Droid.MainActivity;


namespace Gem2Go.Droid
{
    /// <summary>
    /// VIEW intents with the gem2go scheme from browsers open this activity. With LaunchMode
    /// SingleTop, a running top instance gets them in OnNewIntent instead of a new instance.
    /// Because ConfigurationChanges lists ScreenSize and Orientation, rotation calls
    /// OnConfigurationChanged instead of recreating the activity.
    /// </summary>
    [IntentFilter(new[] { Intent.ActionView }, DataScheme = "gem2go", Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    [Activity(Label = "GEM2GO", Icon = "@drawable/icon",Theme = "@style/MyTheme", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, HardwareAccelerated = true,
        ScreenOrientation = ScreenOrientation.SensorPortrait, ResizeableActivity=true, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity, ActivityCompat.IOnRequestPermissionsResultCallback
    {
        // These are the request codes passed to StartActivityForResult. OnActivityResult turns the
        // int back into this enum through its string form, so an unlisted code such as 7 parses to
        // the undefined value 7 and reaches the default branch.
        enum ActivityResultCode
        {
            None = 0,
            ChoosePhoto = 1,
            TakePhoto = 2
        }
        #region OldClassForDatabaseConverting
        // Row shape for favourites read during database conversion, as the enclosing region says.
        // The property names are kept exactly as stored.
        private class oldFavorites
        {
            public int id { get; set; }
            public string ortname { get; set; }
            public bool aktiv { get; set; }
        }
        // Row shape for push entries read during database conversion. The property names must
        // match the stored column names.
        private class oldPush //Snap
        {
            public int gnr { get; set; }
            public string bez { get; set; }
            public int onr { get; set; }
            public int onrgnr { get; set; }
            public int funktiontypid { get; set; }
            public string kachelgid { get; set; }
            public double objdate { get; set; }
            public int vorlaufzeit { get; set; }
        }
        #endregion

        // Both loggers are static and are only created on the first LogEvent call, so every later
        // event from any activity instance uses the same pair.
        private static Xamarin.Facebook.AppEvents.AppEventsLogger facebookLogger;
        private static Firebase.Analytics.FirebaseAnalytics firebaseLogger;
        // Read from ANDROID_KIOSK_GNR in OnCreate. Any value above 0 turns on kiosk behaviour: the
        // startup delay, automatic cache clearing, the daily update check and a default font scale
        // of 0.875.
        private int kioskGnr;
        // True only during the 7.5 second sleep in OnCreate. While it is true,
        // OnConfigurationChanged leaves the current container size untouched.
        private bool delay = false; //needed for kiosk mode (delay beim start, um überholte browser komponente auszutauschen)
        // Assigned when the first GPS listener starts the location service, and used by
        // RemoveGpsListener to stop it. It stays null if the location permission was missing at
        // that moment.
        private Intent locationServiceIntent;
        private App mainApp;
        private LocationManager locationManager;
        // Written by the polling loop started in AddGpsListener about every 5 seconds.
        // GetGpsLocation(true) returns it, so it is null until the first poll and whenever no
        // provider had a fix.
        private App.GpsLocation location = null;
        // Reference count of active GPS listeners. The service and the polling loop start only
        // when the count goes from 0 to 1, and the loop ends once the count is back at 0.
        private int GpsListenerCnt = 0;
        // Static, so the one scanner created by the first successful AddBeaconListener is reused
        // across calls and activity instances.
        private static BeaconScanner beaconScanner = null;
        // Set by the photo and camera launchers just before they start the external activity.
        // OnActivityResult calls it with the resulting image and leaves it set afterwards.
        private App.FotoLauncherCallback photoCallback = null;
        // Assigned only when CheckPermission gets a non-null callback. It is not reset after use,
        // so every later permission result also reaches the most recently registered callback.
        private App.PermissionCheckCallback permCallback = null;
        // Absolute path of the file the camera app is asked to write. It is set only when a camera
        // activity resolves, and the TakePhoto result branch reads it back.
        private string cameraFile = null;

        // Installed as FileInfo.NativeFile in OnCreate and resolves every name under
        // ApplicationData/cache. WriteTime mode only fills LastWriteTime, which stays
        // DateTime.MinValue for a missing file. Read mode opens a stream only when the file
        // exists, so a missing file leaves FileStream unset. Write mode creates or truncates the
        // file and records maxAge. Streams are returned open, so the caller has to dispose them.
        private zentero.data.FileInfo.NativeFileInfo CacheFile(zentero.data.FileInfo.StreamMode mode, string fileName, int maxAge)
        {
            zentero.data.FileInfo.NativeFileInfo result = new zentero.data.FileInfo.NativeFileInfo();
            result.LastWriteTime = DateTime.MinValue;
            result.FileName = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "cache", fileName);
            result.FileExists = System.IO.File.Exists(result.FileName);
            if (mode == zentero.data.FileInfo.StreamMode.WriteTime && result.FileExists)
            {
                result.LastWriteTime = new System.IO.FileInfo(result.FileName).LastWriteTime;
            }
            if (mode == zentero.data.FileInfo.StreamMode.Read && result.FileExists)
            {

                result.FileStream = System.IO.File.OpenRead(result.FileName);
            }
            // File.Create overwrites an existing file, so Write mode always starts from an empty
            // file. It would throw if the cache directory did not exist, which is why OnCreate
            // creates that directory before it installs this delegate.
            if (mode == zentero.data.FileInfo.StreamMode.Write)
            {
                result.MaxAge = maxAge;
                result.FileStream = System.IO.File.Create(result.FileName);
            }
            return result;
        }

        // Any App.AppPermission without a case here returns null. CheckPermission skips null
        // results, so such a permission never blocks a feature and is never requested.
        string GetAndroidPermission(App.AppPermission permission)
        {
            switch (permission)
            {
                case App.AppPermission.Camera:
                    return Android.Manifest.Permission.Camera;

                case App.AppPermission.FilesWrite:
                    return Android.Manifest.Permission.WriteExternalStorage;

                case App.AppPermission.FilesRead:
                    return Android.Manifest.Permission.ReadExternalStorage;
                case App.AppPermission.Location:
                    return Android.Manifest.Permission.AccessFineLocation;

                case App.AppPermission.Contacts:
                    return Android.Manifest.Permission.WriteContacts;

                case App.AppPermission.CalendarWrite:
                    return Android.Manifest.Permission.WriteCalendar;

                case App.AppPermission.CalendarRead:
                    return Android.Manifest.Permission.ReadCalendar;
                case App.AppPermission.BluetoothScan:
                    return Android.Manifest.Permission.BluetoothScan;
                case App.AppPermission.BluetoothConnect:
                    return Android.Manifest.Permission.BluetoothConnect;
            }
            return null;
        }

        // The label is put in front of the rationale text in CheckPermission's toast. Both
        // calendar permissions share one label, and so do both Bluetooth permissions. Every other
        // permission, including ReadExternalStorage, gets an empty label.
        string GetPermissionBez(string androidPermission)
        {
            switch (androidPermission)
            {
                case Android.Manifest.Permission.WriteExternalStorage:
                    return AppResourceTexts.permissionSpeicher;
                case Android.Manifest.Permission.Camera:
                    return AppResourceTexts.permissionKamera;
                case Android.Manifest.Permission.AccessFineLocation:
                    return AppResourceTexts.permissionStandort;
                case Android.Manifest.Permission.WriteContacts:
                    return AppResourceTexts.permissionContacts;
                case Android.Manifest.Permission.ReadCalendar:
                case Android.Manifest.Permission.WriteCalendar:
                    return AppResourceTexts.permissionCalendar;
                case Android.Manifest.Permission.BluetoothConnect:
                    return AppResourceTexts.permissionBluetooth;
                case Android.Manifest.Permission.BluetoothScan:
                    return AppResourceTexts.permissionBluetooth;
                default:
                    return "";
            }
        }

        // Returns true only when every mapped permission is already granted. Otherwise it returns
        // false at once, even when it has just started a request; the user's answer arrives later
        // in OnRequestPermissionsResult and goes to permCallback. For example, with Camera denied
        // once (rationale shown) and FilesRead never asked, it toasts about the camera, requests
        // only FilesRead and returns false. Callers therefore have to call again after a grant, as
        // AddBeaconListener does through its callback.
        bool CheckPermission(App.AppPermission[] permissions, bool enableToast = true, App.PermissionCheckCallback pc = null)
        {
            // The callback is stored before any check, even when everything turns out to be
            // granted and no request follows.
            if (pc != null)
            {
                this.permCallback = pc;
            }

            List<string> androidPermissions = new List<string>();
            List<string> missingPermissions = new List<string>();
            if (permissions != null)
            {
                foreach (App.AppPermission permisson in permissions)
                {
                    string androidPermission = this.GetAndroidPermission(permisson);
                    if (androidPermission != null)
                    {
                        if (ContextCompat.CheckSelfPermission(this, androidPermission) != Android.Content.PM.Permission.Granted)
                        {
                            androidPermissions.Add(androidPermission);
                        }
                    }
                }
            }
            // Only permissions that are not granted yet are split here. The ones for which Android
            // wants a rationale get a toast but are not requested again, and the rest are
            // requested together.
            if (androidPermissions.Any())
            {
                foreach (string permission in androidPermissions)
                {
                    // ShouldShowRequestPermissionRationale is true after an earlier denial without
                    // "don't ask again". Such permissions are skipped in the request, so in this
                    // state the call never shows a system dialog for them.
                    if (ActivityCompat.ShouldShowRequestPermissionRationale(this, permission))
                    {
                        if (enableToast)
                        {
                            // The toast is posted to the main thread because CheckPermission is
                            // also called from delegates that may run off the UI thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Toast toast = Toast.MakeText(this, GetPermissionBez(permission) + " " + AppResourceTexts.permissionInfo, ToastLength.Long);
                                toast.Show();
                            });

                        }
                    }
                    else
                    {
                        missingPermissions.Add(permission);
                    }
                }
                if (missingPermissions.Any())
                {
                    // All missing permissions go out in one request with code 0.
                    // OnRequestPermissionsResult ignores the code, so all requests share one
                    // callback path.
                    ActivityCompat.RequestPermissions(this, missingPermissions.ToArray(), 0);
                }
                return false;
            }
            return true;
        }

        // Asks the Play Core update manager for update info and passes the manager and this
        // activity to the success listener. Any exception while creating the manager or
        // registering the listener is swallowed, so a failed check never interrupts OnCreate or
        // RedirectToUpdateApp.
        void CheckAppUpdate()
        {
            try
            {
                Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager appUpdateManager = AppUpdateManagerFactory.Create(this);
                appUpdateManager.AppUpdateInfo.AddOnSuccessListener(new TorreviaUpdateManagerSuccess(appUpdateManager, this));
            }
            catch (Exception)
            {
            }
        }

        //tablet und landscape pixel wert ermitteln
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            // Because the manifest attributes list orientation and screen size, this method
            // replaces activity recreation on rotation. The current container size therefore has
            // to be refreshed here.
            base.OnConfigurationChanged(newConfig);

            // Width comes from the current pixel width divided by density, for example 1080 px at
            // density 2.625 gives about 411 dp. Height is taken directly from ScreenHeightDp.
            if (!delay) //nicht bei der kioskmodus verzoegerung
            {
                LayoutSettings.appContainerWidthCurrent = Resources.DisplayMetrics.WidthPixels / LayoutSettings.appDisplayDensity;
                LayoutSettings.appContainerHeightCurrent = newConfig.ScreenHeightDp;
            }
            
            // mainApp is only assigned near the end of OnCreate, so these null checks cover
            // configuration changes that arrive earlier. The top padding is recomputed after every
            // change, including during the kiosk delay.
            if (mainApp != null && mainApp.AppMainPage != null)
            {
                mainApp.AppMainPage.SetTopPadding();
            }
            
        }

        // Handles deep links and push clicks that arrive while the activity is running. A positive
        // "msgid" extra is stored as PUSH_MSG_CLICKED_ID. The database is opened first if needed,
        // and is created when the file is missing.
        protected override void OnNewIntent(Intent intent)
        {
            var msgID = intent.GetIntExtra("msgid", -1);
            if (msgID > 0) //push zu diesem Zeitpunkt geklickt ==> erfasst "was ist neu" seite.
            {
                if (!SqlDatabase.IsInitialized())
                {
                    string appDataFile = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "sqlite.db");
                    SqlDatabase.openDatabase(appDataFile, !System.IO.File.Exists(appDataFile));
                }
                // This stored id is the same setting OnCreate compares against, so a launch that
                // repeats this message id is later treated as not new.
                SqlDatabase.setSetting(0, SettingType.PUSH_MSG_CLICKED_ID, msgID);
            }
            if (mainApp != null)
            {
                // The intent's data URI is passed on as a string, or null when there is none.
                // loadContentFromUrl receives the call even for intents without a link.
                mainApp.loadContentFromUrl(intent.Data != null ? intent.Data.ToString() : null);
            }

            base.OnNewIntent(intent);
            // The intent is also passed to CrossNFC so that NFC tag intents reach the plugin.
            CrossNFC.OnNewIntent(intent);
            
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] global::Android.App.Result resultCode, Intent data)
        {
            ActivityResultCode result;
            // requestCode becomes a string and then the enum. Numeric strings always parse, so
            // TryParse only falls back to None if parsing fails outright.
            if (!Enum.TryParse(requestCode.ToString(), out result))
            { 
                result = ActivityResultCode.None;
            }
            //Detect which activity was started
            switch (result)
            {
                case ActivityResultCode.ChoosePhoto:
                    //Check if the picking was successful
                    if (resultCode == Result.Ok && data != null)
                    {
                        // Turns the picked content URI into a MediaStore image id, then looks up
                        // the file path and display name in the internal store and then the
                        // external store; a match in the external store overwrites the internal
                        // one. The file is decoded, scaled and encoded as JPEG. If no path is
                        // found it returns null, and the callback then gets an array holding one
                        // null element.
                        App.FotoData getPhoto(Android.Net.Uri uri)
                        {
                            App.FotoData photo = null;
                            string path = null;
                            string nativeFilename = null;
                            int imageId = 0;
                            using (ICursor c1 = MediaStore.Images.Media.Query(ContentResolver, uri, null))
                            {
                                //in Andorid 12 kommt immer NULL a.k.A supportet kein Image
                                if (c1 != null)
                                {

                                    // Reads "_id" first and "document_id" only if that column is
                                    // missing. The value is split on ':' and the last part parsed,
                                    // so both "image:1234" and "1234" give 1234. imageId stays 0
                                    // if neither column exists or the cursor is empty.
                                    if (c1.MoveToFirst())
                                    {
                                        int column_index = -1;
                                        if (column_index == -1)
                                        {
                                            // Columns used for formats <= Gingerbread (legacy API)
                                            column_index = c1.GetColumnIndex("_id");
                                        }
                                        if (column_index == -1)
                                        {
                                            // Columns used for Honeycomb+ formats (new API)
                                            column_index = c1.GetColumnIndex("document_id");
                                        }
                                        if (column_index >= 0)
                                        {
                                            String[] idParts = c1.GetString(column_index).Split(':');
                                            imageId = int.Parse(idParts[idParts.Length - 1]);
                                        }
                                    }
                                }
                            }
                            string[] fileNameColumns = { MediaStore.Images.Media.InterfaceConsts.Data, MediaStore.Images.Media.InterfaceConsts.DisplayName };
                            // The id is an int, so putting it straight into the selection string
                            // only ever adds digits. An id of 0 just matches no row.
                            using (ICursor cursor = ContentResolver.Query(MediaStore.Images.Media.InternalContentUri, fileNameColumns, MediaStore.Images.Media.InterfaceConsts.Id + " = " + imageId.ToString(), null, null))
                            {
                                if (cursor != null && cursor.MoveToFirst())
                                {
                                    path = cursor.GetString(cursor.GetColumnIndexOrThrow(fileNameColumns[0]));
                                    nativeFilename = cursor.GetString(cursor.GetColumnIndexOrThrow(fileNameColumns[1]));
                                }
                            }
                            using (ICursor cursor = ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, fileNameColumns, MediaStore.Images.Media.InterfaceConsts.Id + " = " + imageId.ToString(), null, null))
                            {
                                if (cursor != null && cursor.MoveToFirst())
                                {
                                    path = cursor.GetString(cursor.GetColumnIndexOrThrow(fileNameColumns[0]));
                                    nativeFilename = cursor.GetString(cursor.GetColumnIndexOrThrow(fileNameColumns[1]));
                                }
                            }
                            if (path != null)
                            {
                                //scale way down for upload
                                MemoryStream ms = new System.IO.MemoryStream();
                                Bitmap inBitmap = BitmapFactory.DecodeFile(path);
                                // Target length of the longer side: 500 when the longest side is
                                // at most 1000, longest/1.5 up to 2000, longest/2 above that,
                                // capped at 1500. For a 1200×1600 image, size is 1066 and ratio
                                // 0.75, giving 799×1066. For 4000×3000, size 2000 is capped to
                                // 1500, giving 1500×1125. Images smaller than 500 are scaled up,
                                // for example 400×300 becomes 500×375.
                                double ratio = inBitmap.Width / (double)inBitmap.Height;

                                int size = 500;
                                int maxLength = Math.Max(inBitmap.Width, inBitmap.Height);
                                if (maxLength > 1000) size = (int)(maxLength / (maxLength > 2000 ? 2 : 1.5));
                                if (size > 1500) size = 1500;
                                Bitmap scaledBitmap = Bitmap.CreateScaledBitmap(inBitmap, (int)(size * (ratio >= 1.0 ? 1.0 : ratio)), (int)(size / (ratio <= 1.0 ? 1.0 : ratio)), false);
                                //jpg -> PNG PRofile zerstört angeblich
                                scaledBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                                // The stream is rewound so that whoever reads FotoData.msFileData
                                // starts at the first JPEG byte and not at the end.
                                ms.Seek(0, System.IO.SeekOrigin.Begin);
                                photo = new App.FotoData() { FileName = nativeFilename, msFileData = ms };
                            }
                            return photo;
                        }
                        if (photoCallback != null)
                        {
                            photoCallback(new App.FotoData[1] { getPhoto(data.Data) });
                        }
                    }
                    break;
                case ActivityResultCode.TakePhoto:
                    // The camera writes straight to cameraFile. Its EXIF orientation tag is read
                    // so that the pixels can be rotated upright before scaling, because the file
                    // holds the sensor orientation.
                    if (resultCode == Result.Ok && photoCallback != null)
                    {
                        // The Java file is only used for its name, the GUID-based ".jpg" name
                        // created in GetCameraLauncher.
                        Java.IO.File nativFile = new Java.IO.File(this.cameraFile);
                        //Orientation aus cameradaten ermitteln
                        Android.Media.ExifInterface exif = new Android.Media.ExifInterface(this.cameraFile);
                        int orientation = exif.GetAttributeInt(Android.Media.ExifInterface.TagOrientation, (int)Android.Media.Orientation.Undefined);
                        Matrix mtx = new Matrix();

                        // Only the three standard rotations are handled. Mirrored or undefined
                        // orientations fall to default and keep the image as stored.
                        switch ((Android.Media.Orientation)orientation)
                        {
                            case Android.Media.Orientation.Rotate90:
                                mtx.PreRotate(90);
                                break;
                            case Android.Media.Orientation.Rotate180:
                                mtx.PreRotate(180);
                                break;
                            case Android.Media.Orientation.Rotate270:
                                mtx.PreRotate(270);
                                break;
                            default:
                                mtx.PreRotate(0);
                                break;
                        }
                        //resize
                        MemoryStream ms = new System.IO.MemoryStream();
                        Bitmap inBitmap = BitmapFactory.DecodeFile(cameraFile);
                        // Applying the matrix here swaps width and height for 90 and 270 degrees.
                        // The ratio and size below are therefore computed from the rotated bitmap,
                        // not from the file's stored dimensions.
                        Bitmap bitmap = Bitmap.CreateBitmap(inBitmap, 0, 0, inBitmap.Width, inBitmap.Height, mtx, true);
                        double ratio = bitmap.Width / (double)bitmap.Height;

                        int size = 500;
                        int maxLength = Math.Max(bitmap.Width, bitmap.Height);
                        // Same size rule as for picked photos. For example, a rotated 3000×4000
                        // capture gives size 1500 and ratio 0.75, so 1125×1500.
                        if (maxLength > 1000) size = (int)(maxLength / (maxLength > 2000 ? 2 : 1.5));
                        if (size > 1500) size = 1500;
                        Bitmap scaledBitmap = Bitmap.CreateScaledBitmap(bitmap, (int)(size * (ratio >= 1.0 ? 1.0 : ratio)), (int)(size / (ratio <= 1.0 ? 1.0 : ratio)), false);
                        scaledBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
                        ms.Seek(0, SeekOrigin.Begin);
                        var fotoData = new App.FotoData();
                        fotoData.FileName = nativFile.Name;
                        fotoData.msFileData = ms;
                        photoCallback(new App.FotoData[1]{fotoData});
                        System.GC.Collect(); //Memory problem on some devices...
                    }
                    break;
                default:
                    // Request codes this activity did not start still reach the base class's
                    // result handling.
                    base.OnActivityResult(requestCode, resultCode, data);
                    break;
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // CrossNFC has to be told about every resume so that it can restart tag listening for
            // the foreground activity.
            CrossNFC.OnResume();            
        }

        protected override void OnCreate(Bundle bundle)
        {
            //Ermöglicht file:// uri link öffnen bei Android 10
            StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());
            // base.OnCreate and CrossNFC.Init run before anything else so that the NFC plugin is
            // bound to this activity before the App delegates can use it.
            base.OnCreate(bundle);
            CrossNFC.Init(this);

            // The settings database has to be open before any getSetting call below. The second
            // argument asks for a new database when the file does not exist yet.
            string sqlDbFile = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "sqlite.db");
            SqlDatabase.openDatabase(sqlDbFile, !System.IO.File.Exists(sqlDbFile));
            kioskGnr = zentero.data.SqlDatabase.getSetting<int>(0, SettingType.ANDROID_KIOSK_GNR, 0);

            // The sleep blocks OnCreate for 7.5 seconds. delay is true for exactly that span, so
            // OnConfigurationChanged does not overwrite the current container size meanwhile. The
            // cache is cleared right after the wait.
            if (kioskGnr > 0)  //bei kiosk mode kurze Verzoegerung, damit keine korruptgetete chromium komponente verwendet/angezeigt wird (nach update)
            {
                delay = true;
                System.Threading.Thread.Sleep(7500);
                delay = false;
                zentero.data.FileInfo.ClearCacheAutomatic();

                //Auto_Check für Update - 1 Tag Intervall
                var lastAppUpdateCheck = zentero.data.SqlDatabase.getSetting<DateTime>(0, SettingType.LAST_APP_UPDATE_CHECK, DateTime.MinValue);
                // Runs at most once per 24 hours, measured in UTC. A check at 10:00 allows the
                // next one only after 10:00 the following day. The timestamp is written right
                // after the asynchronous check starts, whatever its outcome.
                if (lastAppUpdateCheck == DateTime.MinValue || lastAppUpdateCheck.AddDays(1) < DateTime.UtcNow)
                {
                    this.CheckAppUpdate();
                    zentero.data.SqlDatabase.setSetting(0, SettingType.LAST_APP_UPDATE_CHECK, DateTime.UtcNow);
                }
            }

            AppCenter.Start("<AppCenter-App-Secret>", typeof(Analytics), typeof(Crashes));
            // These static connection fields give the app title, platform, push hub and platform,
            // and the Java "http.agent" user agent to the shared HTTP connection code before any
            // request is built.
            zentero.data.Gem2GoHttpConnection.PkgAppName = AppResourceTexts.appTitle;
            zentero.data.Gem2GoHttpConnection.IfDevice = "Android";
            zentero.data.Gem2GoHttpConnection.AppPushHubId = zentero.data.Gem2GoHttpConnection.PushHub.ZenteRo;
            zentero.data.Gem2GoHttpConnection.AppPushPlatform = zentero.data.Gem2GoHttpConnection.PushPlatform.Android;
            zentero.data.Gem2GoHttpConnection.UserAgent = Java.Lang.JavaSystem.GetProperty("http.agent");

            //interne Texte in deutsch
            var cultureInfo = new CultureInfo("de-DE");
            // Only the current thread's culture is changed. Threads started later, such as the
            // token task below, keep their default culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;


            // Container sizes are kept in density-independent units: pixels divided by the density
            // factor. For example, 1080 px at density 3 gives 360.
            LayoutSettings.appDisplayDensity = Resources.DisplayMetrics.Density;
            LayoutSettings.appContainerWidth = Resources.DisplayMetrics.WidthPixels / LayoutSettings.appDisplayDensity;
            LayoutSettings.appContainerHeight = Resources.DisplayMetrics.HeightPixels / LayoutSettings.appDisplayDensity;

            // If the display starts wider than tall, the base width and height are swapped so that
            // they always describe portrait. For 2400×1080 px at density 3, the base becomes
            // 360×800. The current size is set to 800×360 only when the configuration reports
            // landscape.
            if (LayoutSettings.appContainerWidth > LayoutSettings.appContainerHeight)
            {
                //portrait
                LayoutSettings.appContainerWidth = Resources.DisplayMetrics.HeightPixels / LayoutSettings.appDisplayDensity;
                LayoutSettings.appContainerHeight = Resources.DisplayMetrics.WidthPixels / LayoutSettings.appDisplayDensity;
                if (Resources.Configuration != null && Resources.Configuration.Orientation == global::Android.Content.Res.Orientation.Landscape)
                {   //Landscape
                    LayoutSettings.appContainerWidthCurrent = Resources.DisplayMetrics.WidthPixels / LayoutSettings.appDisplayDensity;
                    LayoutSettings.appContainerHeightCurrent = Resources.DisplayMetrics.HeightPixels / LayoutSettings.appDisplayDensity;
                }
            }
            GetSystemService(TelephonyService);


            SetLanguage((int)App.Language.German);
            //FontScalefactor haben alle 3 Systeme von Haus aus - na fast ... iOS hat es erst später
            LayoutSettings.fontSkaleFaktor = zentero.data.SqlDatabase.getSetting<double>(0, SettingType.Dynamic_TEXT_MULTIPLICATOR, (kioskGnr > 0 ? 0.875 : 1)); //Kiosk mode


            // ThemeMode 0 means follow the system. The night bit of the system UI mode then
            // decides between dark and light, and any other stored value is used as it is.
            var darkmode = zentero.data.SqlDatabase.getSetting<int>(0, SettingType.ThemeMode, 0);
            if ((int)Build.VERSION.SdkInt >= 8 && darkmode == 0)
            {
                darkmode = (Android.App.Application.Context.Resources.Configuration.UiMode & Android.Content.Res.UiMode.NightMask) ==
                        Android.Content.Res.UiMode.NightYes ? (int)ThemeColor.ThemeMode.Dark : (int)ThemeColor.ThemeMode.Light;
            }
            Xplat.Init(this); //main entry
            ThemeColor.Instance.ChangeMode((ThemeColor.ThemeMode)darkmode, true, false); //wird in Xplat.init NOCHMAL geprüft


            //File Caching: 
            if (!Directory.Exists(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "cache")))
            {
                Directory.CreateDirectory(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "cache"));
            }
            // The cache directory is created first so that CacheFile's File.Create never fails for
            // a missing directory once the delegate is installed.
            zentero.data.FileInfo.NativeFile = new zentero.data.FileInfo.NativeFileDelegate(this.CacheFile);

            //gem2go settings
            try
            {
                // All these steps share one try block whose exception is swallowed. An exception
                // in an earlier line skips the remaining ones, including Firebase initialisation.
                zentero.data.Gem2GoHttpConnection.isPlayServiceAvailable = this.IsPlayServicesAvailable();
                zentero.data.Gem2GoHttpConnection.manufactor = Build.Manufacturer;
                Int32 api = Int32.MinValue;
                if (Int32.TryParse(Build.VERSION.SdkInt.ToString(), out api))
                {
                    zentero.data.Gem2GoHttpConnection.AndroidApi = api;
                }
                Firebase.FirebaseApp.InitializeApp(this);
            }
            catch (System.Exception exc) { }
            try
            {
                // The Android ID is preferred and Build.Serial is the fallback. AppUniqueDeviceId
                // is only assigned when one of them is non-empty, so otherwise it keeps its
                // previous value.
                var androidId = Android.Provider.Settings.Secure.GetString(this.ApplicationContext.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
                if (string.IsNullOrEmpty(androidId)) androidId = Build.Serial;
                if (!string.IsNullOrEmpty(androidId))
                {
                    zentero.data.Gem2GoHttpConnection.AppUniqueDeviceId = androidId;
                }
                // The stored push device id is loaded first. The Firebase token is only fetched
                // when none is stored, and the fetch is not awaited, so OnCreate continues at
                // once.
                zentero.data.Gem2GoHttpConnection.AppDeviceId = zentero.data.SqlDatabase.getSetting<string>(0, SettingType.Appdevice_id, null);
                if (string.IsNullOrEmpty(Gem2GoHttpConnection.AppDeviceId) && Firebase.Messaging.FirebaseMessaging.Instance != null)
                {
                    Task.Factory.StartNew(async delegate {
                        //not awaiting async block to continue app-process - corresponding push-message is evaluated in another process
                        try
                        {
                            var task = await Firebase.Messaging.FirebaseMessaging.Instance.GetToken();
                            if(task!=null)
                            {
                                var token = task.ToString();
                                // This branch only runs with no stored id, so any non-null token
                                // differs from it. The changed flag is therefore set whenever a
                                // token arrives, and the token is stored when it is non-empty.
                                if(Gem2GoHttpConnection.AppDeviceId != token)
                                {
                                    zentero.data.SqlDatabase.setSetting(0, SettingType.Appdevice_id_changed, true);
                                }
                                if (!string.IsNullOrEmpty(token) && string.IsNullOrEmpty(Gem2GoHttpConnection.AppDeviceId))
                                {
                                    Gem2GoHttpConnection.AppDeviceId = token;
                                    zentero.data.SqlDatabase.setSetting(0, SettingType.Appdevice_id, token);
                                }
                            }
                        }
                        catch(Exception exc2)
                        { 
                        }
                    });
                }
            }
            catch (System.Exception ex3) { }
            // Notification channels exist from API 26 on. The channel id is shared with
            // FBMessagingService, and IsPushEnabled reads the same channel's importance.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                NotificationManager notificationManager = (NotificationManager)GetSystemService(NotificationService);
                NotificationChannel channel = new NotificationChannel(FBMessagingService.channelId, AppResourceTexts.appTitle, NotificationImportance.Max);
                notificationManager.CreateNotificationChannel(channel);
            }


            // This manager is shared by the GPS delegates and the GPS-enabled checks in
            // OpenAppSettings and SendPopupMessage.
            locationManager = (LocationManager)GetSystemService(LocationService);


            //XPlat Util zur Steuerung der AndroidNative Funktionen
            App.CheckPermission = (App.AppPermission[] permissions, bool enableToast, App.PermissionCheckCallback pc) => this.CheckPermission(permissions, enableToast, pc);

            // Launches the picker only if the storage permissions are already granted. Otherwise
            // the call only triggers the permission request, and shared code has to call again.
            // The result returns as ChoosePhoto to OnActivityResult, which calls the callback
            // stored here.
            App.GetFotoLauncher = (bool allowMultiSelect, App.FotoLauncherCallback cb) =>
            {
                if (this.CheckPermission(new App.AppPermission[] { App.AppPermission.FilesWrite, App.AppPermission.FilesRead }))
                {
                    this.photoCallback = cb;
                    Intent intent = new Intent();
                    intent.SetType("image/*");
                    intent.PutExtra(Intent.ExtraLocalOnly, true); //File URI wird ermöglicht -> hat nix mit private/nicht private zu tun
                    intent.SetAction(Intent.ActionGetContent);
                    this.StartActivityForResult(Intent.CreateChooser(intent, "Select Picture"), (int)ActivityResultCode.ChoosePhoto);
                }
            };

            // Requires storage and camera permissions up front, like the photo picker. The output
            // file gets a new GUID name in the app's external Pictures folder, which is created if
            // missing. It is exposed through a FileProvider whose authority is the package name
            // plus ".fileprovider"; GetUriForFile throws when no provider with that authority
            // covers the path.
            App.GetCameraLauncher = (App.FotoLauncherCallback cb) =>
            {
                if (this.CheckPermission(new App.AppPermission[] { App.AppPermission.FilesWrite, App.AppPermission.FilesRead, App.AppPermission.Camera }))
                {
                    this.photoCallback = cb;
                    Intent intent = new Intent(MediaStore.ActionImageCapture);
                    Java.IO.File imagesDir = new Java.IO.File(ApplicationContext.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).AbsolutePath);
                    if(!imagesDir.Exists())
                    {
                        imagesDir.Mkdirs();
                    }
                    Java.IO.File nativFile = new Java.IO.File(imagesDir.Path + Java.IO.File.Separator + Guid.NewGuid() + ".jpg");
                    Android.Net.Uri photoUri = FileProvider.GetUriForFile(this, PackageName + ".fileprovider", nativFile);
                    // If no camera app resolves, nothing starts, cameraFile keeps its old value
                    // and the callback is not called.
                    if (intent.ResolveActivity(PackageManager) != null)
                    {
                        this.cameraFile = nativFile.AbsolutePath;
                        intent.PutExtra(MediaStore.ExtraOutput, photoUri);
                        StartActivityForResult(intent, (int)ActivityResultCode.TakePhoto);
                    }

                }
            };


            App.SetScreenOrientation = (bool allowLandscape) =>
            {
                // FullUser follows the sensor and the user's rotation lock in all directions.
                // SensorPortrait allows both portrait directions only, matching the activity's
                // declared orientation.
                this.RequestedOrientation = allowLandscape ? ScreenOrientation.FullUser : ScreenOrientation.SensorPortrait;
            };

            // With UseGPS it returns the value cached by the polling loop, which is null unless a
            // GPS listener is active. Otherwise it reads the passive provider's last fix without a
            // permission toast and returns null if permission is missing or there is no fix. That
            // path never sets accuracy.
            App.GetGpsLocation = (bool UseGPS) =>
            {
                if (UseGPS)
                {
                    return location;
                }
                if (CheckPermission(new App.AppPermission[] { App.AppPermission.Location }, false))
                {
                    var loc = locationManager.GetLastKnownLocation(LocationManager.PassiveProvider);
                    if (loc == null)
                    {
                        return null;
                    }
                    else
                    {
                        return new App.GpsLocation() { lat = loc.Latitude, lng = loc.Longitude };
                    }
                }
                return null;
            };

            // Reference counted: every call increments the count, but only the transition to 1
            // checks permission and starts the service and polling loop. If permission is missing
            // at that moment, later calls do not try again until the count drops back to 0.
            App.AddGpsListener = () =>
            {

                this.GpsListenerCnt++;
                if (GpsListenerCnt == 1)
                {
                    if (CheckPermission(new App.AppPermission[] { App.AppPermission.Location }))
                    {
                        locationServiceIntent = new Intent(this, typeof(AndroidLocationService));
                        //ausserhalb von MainThread StartService löst exception aus - JAVA Bug
                        if ((int)Build.VERSION.SdkInt >= 26)
                        {
                            // From API 26 on, a background start has to use
                            // StartForegroundService. The service itself has to call
                            // StartForeground within the system's time limit.
                            this.StartForegroundService(locationServiceIntent);
                        }
                        else
                        {
                            this.StartService(locationServiceIntent);
                        }
                        //only needed to be executed once

                        Task.Factory.StartNew(async () =>
                        {
                            // The loop polls every 5 seconds while the count is not 0. The GPS
                            // provider is used when enabled, otherwise the passive one. Accuracy
                            // in metres is bucketed: below 0 is UNKNOWN, above 80 is BAD, above 20
                            // is MODERATE, and anything else is PERFEKT. For example, 15 gives
                            // PERFEKT, 50 MODERATE and 120 BAD.
                            while (this.GpsListenerCnt != 0)
                            {
                                App.GpsAccurracy accurracy;
                                Android.Locations.Location loc = this.locationManager.GetLastKnownLocation(this.locationManager.IsProviderEnabled(LocationManager.GpsProvider) ? LocationManager.GpsProvider : LocationManager.PassiveProvider);
                                if (loc == null)
                                {
                                    // When the first lookup gives nothing, the passive provider is
                                    // tried and the result is marked UNAVAILABLE even if a passive
                                    // fix is found. location becomes null only when both lookups
                                    // fail.
                                    loc = this.locationManager.GetLastKnownLocation(LocationManager.PassiveProvider);
                                    accurracy = App.GpsAccurracy.UNAVAILABLE;
                                }
                                else if (loc.Accuracy < 0)
                                {
                                    accurracy = App.GpsAccurracy.UNKNOWN;
                                }
                                else if (loc.Accuracy > 80)
                                {
                                    accurracy = App.GpsAccurracy.BAD;
                                }
                                else if (loc.Accuracy > 20)
                                {
                                    accurracy = App.GpsAccurracy.MODERATE;
                                }
                                else
                                {
                                    accurracy = App.GpsAccurracy.PERFEKT;
                                }
                                this.location = loc == null ? null : new App.GpsLocation() { lat = loc.Latitude, lng = loc.Longitude, accuracy = accurracy };

                                //wait 5 sec
                                await Task.Delay(TimeSpan.FromSeconds(5));
                            }
                        });
                    }
                }

            };
            App.RemoveGpsListener = () =>
            {
                // The service is stopped once the count reaches 0 or below, but only if a service
                // intent was ever created.
                this.GpsListenerCnt--;
                if (this.GpsListenerCnt <= 0 && locationServiceIntent != null)
                {
                    StopService(locationServiceIntent);
                }
            };
            // Always switches to the UI thread. The dialog is silently dropped while mainApp or
            // its main page does not exist yet.
            App.GetMessageBoxDialog= (string Title, string Text, App.MessageBoxButtons Buttons, App.MessageBoxButtonCallback callback)=>  {
                this.RunOnUiThread(() => {
                    if (mainApp != null && mainApp.AppMainPage != null)
                    {
                        mainApp.AppMainPage.MessageBoxDialog(Title, Text, Buttons,callback);
                    }                    
                });
            };

            // ACTION_DIAL only opens the dialer with the number filled in and needs no call
            // permission. If no dialer can start, the exception text is shown in an error message
            // box.
            App.GetPhoneDialer = (phoneNumber, callToName) =>
            {
                try
                {
                    var uri = Android.Net.Uri.Parse("tel:" + phoneNumber);
                    var intent = new Intent(Intent.ActionDial, uri);
                    StartActivity(intent);
                }
                catch (Exception exc)
                {
                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, string.Format(AppResourceTexts.dlgErrCouldNotStartDialer, exc.Message), App.MessageBoxButtons.Ok, null);
                }
            };
            // Builds one batch. Operation 0 inserts a local raw contact with null account type and
            // name. Every later row uses a back-reference to index 0 for raw_contact_id, so all
            // rows attach to that new contact. Nothing is saved when the contacts permission is
            // not already granted.
            App.GetContactManager = (ContactData cd) =>
            {
                if (CheckPermission(new App.AppPermission[] { App.AppPermission.Contacts }))
                {
                    List<ContentProviderOperation> ops = new List<ContentProviderOperation>();
                    ContentProviderOperation.Builder builder = ContentProviderOperation.NewInsert(ContactsContract.RawContacts.ContentUri);
                    builder.WithValue("account_type", null);
                    builder.WithValue("account_name", null);
                    ops.Add(builder.Build());

                    builder = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);
                    builder.WithValueBackReference("raw_contact_id", 0);
                    // For the structured name row, data2 is the given name, data3 the family name,
                    // data4 the prefix and data6 the suffix, following ContactsContract.
                    builder.WithValue("mimetype", "vnd.android.cursor.item/name");
                    if (!string.IsNullOrEmpty(cd.Nachname))
                    {
                        builder.WithValue("data3", cd.Nachname);
                    }
                    if (!string.IsNullOrEmpty(cd.Vorname))
                    {
                        builder.WithValue("data2", cd.Vorname);
                    }
                    if (!string.IsNullOrEmpty(cd.TitelVorangestellt))
                    {
                        builder.WithValue("data4", cd.TitelVorangestellt);
                    }
                    if (!string.IsNullOrEmpty(cd.TitelNachgestellt))
                    {
                        builder.WithValue("data6", cd.TitelNachgestellt);
                    }
                    ops.Add(builder.Build());

                    // The address row is only added when street, postcode or city is set. The
                    // house number is only used together with a street, for example street
                    // "Hauptplatz" and number "5" give "Hauptplatz 5".
                    if (!string.IsNullOrEmpty(cd.Strasse) || !string.IsNullOrEmpty(cd.Plz) || !string.IsNullOrEmpty(cd.Ort))
                    {
                        builder = ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri);
                        builder.WithValueBackReference("raw_contact_id", 0);
                        builder.WithValue("mimetype", "vnd.android.cursor.item/postal-address_v2");
                        if (!string.IsNullOrEmpty(cd.Strasse))
                        {
                            builder.WithValue("data4", cd.Strasse + (!string.IsNullOrEmpty(cd.Hausnummer) ? " " + cd.Hausnummer : ""));
                        }
                        builder.WithValue("data2", 0);
                        if (!string.IsNullOrEmpty(cd.Plz))
                        {
                            builder.WithValue("data9", cd.Plz);
                        }
                        if (!string.IsNullOrEmpty(cd.Ort))
                        {
                            builder.WithValue("data7", cd.Ort);
                        }
                        ops.Add(builder.Build());
                    }
                    if (!string.IsNullOrEmpty(cd.Telefon1))
                    {
                        // For phone, email and website rows, data2 = 0 is the custom type, so
                        // data3 supplies the shown label.
                        ops.Add(ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri)
                            .WithValueBackReference("raw_contact_id", 0)
                            .WithValue("mimetype", "vnd.android.cursor.item/phone_v2")
                            .WithValue("data1", cd.Telefon1)
                            .WithValue("data2", 0)
                            .WithValue("data3", "Telefon")
                            .Build());
                    }
                    if (!string.IsNullOrEmpty(cd.Mobile))
                    {
                        ops.Add(ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri)
                            .WithValueBackReference("raw_contact_id", 0)
                            .WithValue("mimetype", "vnd.android.cursor.item/phone_v2")
                            .WithValue("data1", cd.Mobile)
                            .WithValue("data2", 0)
                            .WithValue("data3", "Mobil")
                            .Build());
                    }
                    if (!string.IsNullOrEmpty(cd.EMail))
                    {
                        ops.Add(ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri)
                            .WithValueBackReference("raw_contact_id", 0)
                            .WithValue("mimetype", "vnd.android.cursor.item/email_v2")
                            .WithValue("data1", cd.EMail)
                            .WithValue("data2", 0)
                            .WithValue("data3", "E-Mail")
                            .Build());
                    }
                    if (!string.IsNullOrEmpty(cd.Web))
                    {
                        ops.Add(ContentProviderOperation.NewInsert(ContactsContract.Data.ContentUri)
                            .WithValueBackReference("raw_contact_id", 0)
                            .WithValue("mimetype", "vnd.android.cursor.item/website")
                            .WithValue("data1", cd.Web)
                            .WithValue("data2", 0)
                            .WithValue("data3", "Website")
                            .Build());
                    }
                    try
                    {
                        // ApplyBatch runs all operations in one call. Any exception shows its
                        // message in a long toast instead of reaching the caller.
                        ContentResolver.ApplyBatch("com.android.contacts", ops);
                        Toast.MakeText(ApplicationContext, AppResourceTexts.statusContactSaveOk, ToastLength.Short).Show();
                    }
                    catch (Exception exc)
                    {
                        Toast.MakeText(ApplicationContext, string.Format(AppResourceTexts.statusContactSaveErr, exc.Message), ToastLength.Long).Show();
                    }
                }
            };


            // Writes every date of cal as an event, updating an existing event with the same
            // start, end and title instead of adding a duplicate. Nothing happens unless both
            // calendar permissions are already granted. The first failure stops the loop, and the
            // dates before it stay saved.
            App.GetCalendarManager = (cal) =>
            {
                if (CheckPermission(new App.AppPermission[] { App.AppPermission.CalendarWrite, App.AppPermission.CalendarRead }))
                {
                    string errorMsg = null;
                    int savedCounter = 0;
                    int updateCounter = 0;
                    foreach (var datum in cal.Daten)
                    {
                        try
                        {
                            long start, end;
                            // Timed dates become UTC milliseconds since the epoch, so 10:00 local
                            // in UTC+2 is stored as 08:00 UTC. All-day dates skip the UTC
                            // conversion, so the wall-clock day is kept, and end is set equal to
                            // start.
                            if (!datum.isGanztaegig)
                            {
                                start = (long)datum.dtVon.ToUniversalTime().Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds;
                                end = (long)datum.dtBis.ToUniversalTime().Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds;
                            }
                            else
                            {
                                start = end = (long)datum.dtVon.Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds;
                            }
                            long eventId = 0;
                            {// check if alredy exists one entry with the same informations
                                ICursor curCalItem;
                                // Start and end are longs placed straight into the selection. The
                                // title is bound through the "?" placeholder. Only the first
                                // matching event id is used.
                                curCalItem = ContentResolver.Query(CalendarContract.Events.ContentUri, new[] { "_id" }, "dtstart = " + start.ToString() + " AND dtend = " + end.ToString() + " AND title = ?", new[] { cal.Titel }, null);
                                if (curCalItem != null && curCalItem.Count > 0)
                                {
                                    //vorhanden wird bearbeitet
                                    curCalItem.MoveToFirst();
                                    eventId = curCalItem.GetLong(0);
                                }
                                curCalItem?.Close();
                            }
                            // The first visible calendar by ascending _id is the default, and the
                            // CALENDAR_ID setting wins only if it is among the visible ones. With
                            // no visible calendar at all, id 1 is used.
                            long calId = 1;
                            long calPreId = zentero.data.SqlDatabase.getSetting<long>(0, SettingType.CALENDAR_ID, 0);
                            {//search for calendar
                                ICursor curCalendars = ContentResolver.Query(CalendarContract.Calendars.ContentUri, new string[] { "_id", "calendar_displayName" }, "visible = 1", null, "_id ASC");
                                if (curCalendars != null && curCalendars.Count > 0)
                                {
                                    curCalendars.MoveToFirst();
                                    calId = curCalendars.GetLong(0);
                                    do
                                    {
                                        if (curCalendars.GetLong(0) == calPreId)
                                        {
                                            calId = calPreId;
                                            break;
                                        }
                                    } while (curCalendars.MoveToNext());
                                }
                                curCalendars?.Close();
                            }
                            ContentValues values = new ContentValues();
                            values.Put("calendar_id", calId);
                            values.Put("title", cal.Titel);
                            values.Put("allDay", datum.isGanztaegig ? 1 : 0);
                            values.Put("dtstart", start);
                            values.Put("dtend", end);
                            if (!string.IsNullOrEmpty(cal.Beschreibung))
                            {
                                values.Put("description", cal.Beschreibung);
                            }
                            if (!string.IsNullOrEmpty(cal.Ort))
                            {
                                values.Put("eventLocation", cal.Ort);
                            }
                            values.Put("hasAlarm", 1);
                            values.Put("eventTimezone", System.TimeZoneInfo.Local.Id);

                            // An update that changes no rows throws, so it ends up in the error
                            // message. The reminder is only added for newly inserted events, never
                            // on update.
                            if (eventId > 0)
                            {
                                if(ContentResolver.Update(Android.Net.Uri.Parse("content://com.android.calendar/events"), values, "_id = " + eventId.ToString(), null) == 0) {
                                    throw new Exception("Entry not updated!");
                                };
                                ++updateCounter;
                            }
                            else
                            {
                                Android.Net.Uri uri = ContentResolver.Insert(Android.Net.Uri.Parse("content://com.android.calendar/events"), values);

                                if (int.Parse(uri.LastPathSegment) <= 0)
                                {
                                    throw new Exception("Entry not saved!");
                                }
                                // int.MaxValue and int.MinValue mean "no reminder". The minutes
                                // are negated, so a RemindTimeMinutes of -15 becomes a reminder 15
                                // minutes before the event. Method 1 is the alert method of
                                // CalendarContract.Reminders.
                                if (cal.RemindTimeMinutes != int.MaxValue && cal.RemindTimeMinutes!= int.MinValue)
                                {

                                    values = new ContentValues();
                                    values.Put("event_id", uri.LastPathSegment);
                                    values.Put("method", 1);
                                    values.Put("minutes", -cal.RemindTimeMinutes); //Minutes Before Event
                                    Android.Net.Uri uri2 = ContentResolver.Insert(Android.Net.Uri.Parse("content://com.android.calendar/reminders"), values);

                                    if (int.Parse(uri2.LastPathSegment) <= 0)
                                    {
                                        throw new Exception("Entry (Reminder) not saved!");
                                    }
                                }
                                ++savedCounter;
                            }
                        }
                        catch (Exception exc)
                        {
                            // Only the message of the first failure is kept. The counters still
                            // report what was saved or updated before it.
                            errorMsg = exc.Message;
                            break;
                        }
                    }

                    // The toast lists the error first, then the saved count, then the updated
                    // count, each on its own line. A single event uses the singular text, and the
                    // toast stays longer when an error occurred.
                    StringBuilder sb = new StringBuilder();
                    if (errorMsg != null)
                    {
                        sb.AppendFormat(AppResourceTexts.statusEventSaveErr, errorMsg);
                    }
                    if (savedCounter > 0)
                    {
                        if (sb.Length > 0) sb.AppendLine();
                        if (savedCounter > 1)
                        {
                            sb.AppendFormat(AppResourceTexts.statusEventsSaveOk, savedCounter);
                        }
                        else
                        {
                            sb.Append(AppResourceTexts.statusEventSaveOk);
                        }
                    }
                    if (updateCounter > 0)
                    {
                        if (sb.Length > 0) sb.AppendLine();
                        if (updateCounter > 1)
                        {
                            sb.AppendFormat(AppResourceTexts.statusEventsUpdateOk, updateCounter);
                        }
                        else
                        {
                            sb.Append(AppResourceTexts.statusEventUpdateOk);
                        }
                    }
                    Toast.MakeText(ApplicationContext, sb.ToString(), errorMsg == null ? ToastLength.Short : ToastLength.Long).Show();
                }
            };


            App.GetUriLauncher = (Uri) =>
            {
                var uri = Android.Net.Uri.Parse(Uri);
                // Any URI scheme is passed to ACTION_VIEW, so the system or its chooser decides
                // which app handles it.
                Intent intent = new Intent(Intent.ActionView, uri); //behandelt gleiche intents wie VIEW doppelt (z.b. app uoder google play für bankkonten )
                StartActivity(intent);
            };

            App.GetEmailLaucher = (emailAdr) =>
            {
                // ACTION_SENDTO with a mailto URI only matches apps that handle email.
                Intent intent = new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("mailto:" + emailAdr));
                StartActivity(intent);
            };

            App.SendLocalNotificaton = (message, link, picture) =>
            {
                // A new service instance is created only to reuse its notification-building code,
                // so the notification goes to the channel created in OnCreate.
                FBMessagingService tmp = new FBMessagingService();
                tmp.SendNotification(message, link, picture);
            };

            // Passes the link to the main app as a content URL. It relies on mainApp, which exists
            // once OnCreate has finished.
            App.DirektRedirect = (link) =>
            {
                mainApp.loadContentFromUrl(link);
            };

            App.OpenAppSettings = () =>
            {
                // Only opens the location settings when the GPS provider is off; otherwise the
                // call does nothing.
                if (!locationManager.IsProviderEnabled(LocationManager.GpsProvider))
                {
                    StartActivity(new Intent(Android.Provider.Settings.ActionLocationSourceSettings));
                }
            };
            App.GetMessageBoxButtonCallback = (object sender, App.MessageBoxResult e) =>
            {
                // Only Ok leads to OpenAppSettings, which itself does nothing while GPS is
                // enabled.
                if (e.ButtonClicked == App.MessageBoxButtons.Ok)//GPS Deaktiviert
                {   // open generic android android settings page
                    App.OpenAppSettings();

                }
            };
            // With GPS off, it shows the enable-GPS error with Ok and Cancel. With GPS on, it
            // shows a note that no position was found. Both use the same button callback, but in
            // the second case Ok changes nothing because GPS is enabled.
            App.SendPopupMessage = () =>
            {
                if (!locationManager.IsProviderEnabled(LocationManager.GpsProvider))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrEnableGps, App.MessageBoxButtons.OkCancel, App.GetMessageBoxButtonCallback);
                    });

                    return;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.dlgCautionGPSnotFound, App.MessageBoxButtons.Ok, App.GetMessageBoxButtonCallback);
                });
            };


            // Returns calendar id mapped to display name for every visible calendar. Ids are
            // unique row ids, so Add does not meet duplicate keys. The result is empty when the
            // query returns null or no rows.
            App.GetUserCalender = () =>
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                ICursor curCalendars;
                {
                    curCalendars = ContentResolver.Query(CalendarContract.Calendars.ContentUri, new string[] { "_id", "calendar_displayName" }, "visible = 1", null, "_id ASC");
                }
                if (curCalendars != null && curCalendars.Count > 0)
                {
                    curCalendars.MoveToFirst();
                    do
                    {
                        string calID = curCalendars.GetString(0);
                        string calDisplayName = curCalendars.GetString(1);

                        result.Add(calID, calDisplayName);
                    } while (curCalendars.MoveToNext());
                }
                curCalendars?.Close();
                return result;

            };
            // API 31 and later also need the Bluetooth scan and connect runtime permissions, while
            // older levels only need location. If they are missing, startWhenAllowed becomes
            // permCallback and calls this delegate again after a grant, but only while a beacon
            // task or hunt still exists. The scanner is created once and started only when it is
            // not already running.
            App.AddBeaconListener = () =>
            {
                bool hasPermission=false;
                // once allowed, the scanner starts for the beacon list or hunt that still asks for it
                App.PermissionCheckCallback startWhenAllowed = (granted) => { if (granted && (App.taskBeaconScanner != null || App.taskSchnitzelJagd != null)) App.AddBeaconListener(); };
                if ((int)Build.VERSION.SdkInt >= 31) {
                    hasPermission = CheckPermission(new App.AppPermission[] { App.AppPermission.Location, App.AppPermission.BluetoothScan ,App.AppPermission.BluetoothConnect}, true, startWhenAllowed);
                }
                else
                {
                    hasPermission = CheckPermission(new App.AppPermission[] { App.AppPermission.Location }, true, startWhenAllowed);
                }
                if ((beaconScanner==null ||!beaconScanner.isRunning) && hasPermission)
                {
                    if (beaconScanner == null) { 
                        beaconScanner = new BeaconScanner(this);
                    }
                    beaconScanner.StartScanning();
                }
            };
            App.RemoveBeaconListener = () =>
            {
                // Scanning stops, but the scanner stays in the static field, so GetBeacons keeps
                // returning its list and a later add reuses it.
                if (beaconScanner != null)
                {
                    beaconScanner.StopScanning();
                }
            };
            App.GetBeacons = () =>
            {
                // Without a scanner it returns a new empty dictionary, so callers never get null.
                return beaconScanner == null ? new Dictionary<string, zentero.data.Beacon>() : beaconScanner.GetBeaconList();
            };
            App.CloseKeyboard = () =>
            {
                Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                //Find the currently focused view, so we can grab the correct window token from it.
                Android.Views.View view = this.CurrentFocus;
                if (view != null)
                {
                    // Without a focused view there is no window token, and the keyboard is left as
                    // it is.
                    imm.HideSoftInputFromWindow(view.WindowToken, 0);
                }
            };
            App.RateApp = () =>
            {
                // The market scheme opens the Play Store app. When no app handles it,
                // ActivityNotFoundException switches to the web page for the same package.
                var uri = Android.Net.Uri.Parse("market://details?id=" + PackageName);
                var intent = new Intent(Intent.ActionView, uri);
                intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.NewDocument | ActivityFlags.MultipleTask);
                try
                {
                    StartActivity(intent);
                }
                catch (ActivityNotFoundException)
                {
                    StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=" + PackageName)));
                }
            };
            // From API 26 on, push counts as enabled when this app's channel exists and its
            // importance is not None. API 19 to 25 use the compat check. Lower levels and any
            // exception return true.
            App.IsPushEnabled = () =>
            {
                try
                {
                    if ((int)Build.VERSION.SdkInt >= 26)
                    {
                        NotificationChannel channel;
                        channel = ((NotificationManager)GetSystemService(NotificationService)).GetNotificationChannel(FBMessagingService.channelId);
                        return channel != null && channel.Importance != NotificationImportance.None; //channel may be null on first start with no push permission ...
                    }
                    if ((int)Build.VERSION.SdkInt >= 19)
                    {
                        return NotificationManagerCompat.From(this).AreNotificationsEnabled();
                    }
                }
                catch (Exception exc) { }
                return true; //can not determine - used for info-popup (if enabled !! - see GetUserState)
            };
            App.IsAnimationEnabled = () =>
            {
                try
                {
                    //animation if global animationsscale must be higher then 0
                    return Android.Provider.Settings.Global.GetFloat(this.ContentResolver, Android.Provider.Settings.Global.AnimatorDurationScale, 1) > 0;
                }
                catch (Exception exc)
                {
                    return true;
                }
            };
            App.RedirectToBatteryOptimization = () => 
            {
                try
                { 
                    // Opening the battery-optimisation list can throw on devices without that
                    // settings screen, and the exception is swallowed.
                    StartActivity(new Intent(Android.Provider.Settings.ActionIgnoreBatteryOptimizationSettings));
                }catch(Exception exc)
                { 
                }
            };
            App.RedirectToUpdateApp = () =>
            {
                // Runs the same Play Core check as the daily kiosk check, without touching
                // LAST_APP_UPDATE_CHECK.
                CheckAppUpdate();
            };
            App.SDKVersion = () =>
            {
                return (int)Build.VERSION.SdkInt;
            };
            // Measures the advance width of text in pixels with the given size and asset font, and
            // adds 5 pixels of margin. A size of 0 or less keeps Paint's default text size.
            // Without a font name, OpenSans-Regular-webfont.ttf from the assets is used, and the
            // font file is loaded again on every call.
            App.CalculateTextWidth = (text, size, fontName) =>
            {
                Android.Graphics.Rect bounds = new Android.Graphics.Rect();
                Android.Graphics.Paint paint = new Android.Graphics.Paint();
                if (size > 0)
                {
                    paint.TextSize = (float)size;
                }
                Android.Graphics.Typeface typeface = Android.Graphics.Typeface.CreateFromAsset(this.Assets, string.IsNullOrEmpty(fontName) ? "OpenSans-Regular-webfont.ttf" : fontName);
                paint.SetTypeface(typeface);
                paint.Color = Android.Graphics.Color.Black;
                paint.SetStyle(Android.Graphics.Paint.Style.Fill);
                paint.GetTextBounds(text, 0, text.Length, bounds);
                return (int)paint.MeasureText(text, 0, text.Length) + 5;
            };
            // Logs each event to both Firebase and Facebook, creating the loggers on first use.
            // Non-empty parameter values are lowercased, spaces become underscores, ö, ü and ä
            // become oe, ue and ae, and the result is cut to 30 characters. For example, "Große
            // Ämter" becomes "große_aemter". Any exception is swallowed, so logging never reaches
            // the caller.
            App.LogEvent = (eventName, parameters) =>
            {
                try
                {
                    if (facebookLogger == null)
                    {
                        facebookLogger = Xamarin.Facebook.AppEvents.AppEventsLogger.NewLogger(this.ApplicationContext);
                    }
                    if (firebaseLogger == null)
                    {
                        firebaseLogger = Firebase.Analytics.FirebaseAnalytics.GetInstance(this.ApplicationContext);
                    }
                    if (parameters == null)
                    {
                        firebaseLogger.LogEvent(eventName, null);
                        facebookLogger.LogEvent(eventName);
                    }
                    else
                    {
                        Android.OS.Bundle eventBundle = new Android.OS.Bundle();
                        foreach (var entry in parameters)
                        {
                            var val = entry.Value;
                            if(!string.IsNullOrEmpty(val)) {
                                //Abbildfunktion;avwl1g;1;Brezel : bei zukünftigen events Leerzeichen vermeiden
                                val = (entry.Value).ToLower().Replace(" ", "_").Replace("ö", "oe").Replace("ü", "ue").Replace("ä", "ae");
                                // Values of exactly 30 characters also take this branch;
                                // Substring(0, 30) leaves them unchanged.
                                if(val.Length >= 30)
                                {
                                    val = val.Substring(0, 30); //not allowed to exceed 30 chars event param length
                                } 
                            };
                            eventBundle.PutString(entry.Key, val);
                        }

                        firebaseLogger.LogEvent(eventName, eventBundle);
                        facebookLogger.LogEvent(eventName, eventBundle);
                    }
                }
                catch (Exception exc)
                {
                }
            };
            // Builds a native dialog on the UI thread with a masked text field. Ok passes the
            // entered text to the callback, Cancel uses the neutral button and passes no text, and
            // the builder is given as sender. Without a callback the buttons just close the
            // dialog.
            App.GetPasswordDialog = (Title, Text, Buttons, callback) =>
            {
                this.RunOnUiThread(() => {
                    
                    
                    AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(this);
                    builder.SetTitle(Title);
                    builder.SetMessage(Text);

                    EditText input = new EditText(this);
                    input.InputType = InputTypes.TextVariationPassword;
                    input.TransformationMethod = new PasswordTransformationMethod();
                    builder.SetView(input);

                    

                    builder.SetPositiveButton(AppResourceTexts.btnOk, (sender, e) => {
                        if (callback != null)
                        {
                            callback(builder, new App.MessageBoxResult() { ButtonClicked = App.MessageBoxButtons.Ok, Text = input.Text.ToString() });
                        }
                    });
                    builder.SetNeutralButton(AppResourceTexts.btnCancel, (sender, e) => {
                        if (callback != null)
                        {
                            callback(builder, new App.MessageBoxResult() { ButtonClicked = App.MessageBoxButtons.Cancel });
                        }

                    });
                    builder.Show();
                });                
            };

            App.IsDarkMode = () =>
            {
                // Reports only the system night mode and ignores the app's stored ThemeMode
                // setting.
                return (int)Build.VERSION.SdkInt >= 8 && (Android.App.Application.Context.Resources.Configuration.UiMode & Android.Content.Res.UiMode.NightMask) ==
                        Android.Content.Res.UiMode.NightYes;
            };

            // Xamarin.Forms flags only take effect when set before Forms.Init, so this line stays
            // ahead of the init calls that follow.
            Forms.SetFlags(new string[] {"SwipeView_Experimental", "Expander_Experimental", "CarouselView_Experimental", "IndicatorView_Experimental", "MediaElement_Experimental" });
            Xamarin.Essentials.Platform.Init(this, bundle);
            Xamarin.Forms.Forms.Init(this, bundle);
            XF.Material.Droid.Material.Init(this, bundle);
            Xamarin.FormsMaps.Init(this, bundle);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            var handler = new HttpClientHandler();
            // The handler accepts a server certificate only when platform validation reported no
            // SSL policy errors. FFImageLoading downloads go through this client.
            handler.ServerCertificateCustomValidationCallback = (message, cert, chain, errors) => { return errors == System.Net.Security.SslPolicyErrors.None; };
            var config = new FFImageLoading.Config.Configuration()
            {
                HttpClient = new HttpClient(handler)
            };

            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);
            FFImageLoading.ImageService.Instance.Initialize(config);
            FFImageLoading.Svg.Forms.SvgCachedImage.Init();
            // App is created only after every App delegate above has been assigned.
            // LoadApplication hands it to the Forms activity, and InitMainPage then builds the
            // main page.
            mainApp = new App();
            base.LoadApplication(mainApp);
            mainApp.InitMainPage();
            //app wird manchmal mehrmals gestartet, wenn sie die native args haben
            var isNewIntent = true;
            // Compares the launch intent's "msgid" with the stored one to detect a repeated start
            // from the same push. A stored 42 with an intent 42 gives false, and a stored -1 or
            // another id gives true. Intents without msgid are always new.
            var newMsgID = this.Intent.GetIntExtra("msgid", -1);
            if (newMsgID > 0)
            {
                var prevMsgID = zentero.data.SqlDatabase.getSetting<int>(0, SettingType.PUSH_MSG_CLICKED_ID, -1);
                isNewIntent = prevMsgID==-1 || prevMsgID!=newMsgID;
            }
            // The id is stored even when it is -1, so a launch without a push clears the
            // remembered id for the next comparison.
            zentero.data.SqlDatabase.setSetting(0, SettingType.PUSH_MSG_CLICKED_ID,newMsgID);
            Xplat.InitLaunchMode(mainApp, this.Intent, isNewIntent);
           
        }
        protected override void OnDestroy()
        {
            // The background task of App is stopped before the activity is destroyed.
            App.StopSchnitzelJagdTask();
            base.OnDestroy();
        }
        #region ********** Common Functions ************
        // SetToDefaults resets the configuration, including a font scale of 1, and the base
        // context is replaced by one built from it. System display settings such as font size
        // therefore do not scale this activity's resources. Below API 25 the resources are updated
        // again explicitly, and any exception during this is swallowed.
        protected override void AttachBaseContext(Context @base)
        {

            try
            {


                //auto anpassung der baseconfigurationen unterdrücken
                var sysConfiguration = new Configuration();
                sysConfiguration.SetToDefaults();
                var newContext = @base.CreateConfigurationContext(sysConfiguration);
                base.AttachBaseContext(newContext);
                var res = base.Resources;
                //original configuration in sdk level < 25 nochmal explizit setzen
                if (res != null && (int)Build.VERSION.SdkInt < 25)
                {
                    res.UpdateConfiguration(sysConfiguration, res.DisplayMetrics);
                }                
            }
            catch (System.Exception exc)
            {
            }
        }
        public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
            // On any trim level, FFImageLoading's memory cache is dropped and a forced full
            // garbage collection follows before the base handling runs.
            FFImageLoading.ImageService.Instance.InvalidateMemoryCache();
            System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);//Release Memory
            base.OnTrimMemory(level);
        }
        public override void OnLowMemory()
        {
            // Same cleanup as OnTrimMemory: clear the image memory cache, then force a full
            // collection.
            FFImageLoading.ImageService.Instance.InvalidateMemoryCache();
            System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);//Release Memory
            base.OnLowMemory();
        }
        // Only the first grant result decides. If location is granted and Bluetooth scan is
        // denied, the callback gets true. An empty result array, for example after a cancelled
        // dialog, gives false. The request code is not checked, and nothing happens without a
        // stored callback.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (this.permCallback != null)
            {
                if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
                {
                    this.permCallback(true);
                }
                else
                {
                    this.permCallback(false);
                }
            }
        }

        public bool IsPlayServicesAvailable()
        {
            try
            {
                // Any result other than Success counts as unavailable, including an update still
                // being required. An exception also gives false, so OnCreate can store the value
                // without its own check.
                int resultCode = Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
                if (resultCode != Android.Gms.Common.ConnectionResult.Success)
                {
                    return false;
                }
                return true;
            }
            catch (System.Exception exc)
            {
                return false;
            }
        }

        private void SaveLanguage(int languageID)
        {
            // Stored under user 0 like the other settings in this class.
            zentero.data.SqlDatabase.setSetting(0, SettingType.LANGUAGE_ID, languageID);
        }

        private void SetLanguage(int langID)
        {
            // Loads the "AppResourcesText" resource set, fixes the current thread's culture to
            // de-DE and sets App.CurrentLanguage to German.
            AppResourceTexts.SetResourceManager("AppResourcesText");
            var cultureInfo = new CultureInfo("de-DE");
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
            App.CurrentLanguage = App.Language.German; //nur de-de liefert Texte
        }
    }
    #endregion

}
