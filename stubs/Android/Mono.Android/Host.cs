// The device's side of the stand-in: what the device program (stubs/Host) sets, answers and reads.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.Host
{
	public static class Phone
	{
		public static string PackageName { get; set; } = "gem2go.local";
		public static string AndroidId { get; set; } = (System.Environment.MachineName.GetHashCode () & 0x7fffffff).ToString ("x16");

		// everything shown to the user, in order: ("toast", text), ("dialog", title), ("notification", text), ("intent", intent) …
		public static readonly List<(string Kind, string Text)> Shown = new List<(string, string)> ();
		public static event Action<string, string> OnShown;
		internal static void Show (string kind, string text)
		{
			lock (Shown)
				Shown.Add ((kind, text));
			OnShown?.Invoke (kind, text);
		}

		static void OnMain (Action action) => new Handler (Looper.MainLooper).Post (action);

		// ---- activities ----
		static readonly List<Activity> activities = new List<Activity> ();
		public static Activity CurrentActivity { get { lock (activities) return activities.LastOrDefault (); } }
		internal static void Attach (Activity a) { lock (activities) activities.Add (a); }
		internal static void Detach (Activity a) { lock (activities) activities.Remove (a); }

		// starts an activity as the launcher does: attach, create, start, resume
		public static T Launch<T> (Intent intent = null) where T : Activity, new()
		{
			var a = new T ();
			a.Intent = intent ?? new Intent (Intent.ActionMain);
			a.PerformAttach (Application.Context);
			a.PerformCreate (null);
			a.PerformStart ();
			a.PerformResume ();
			return a;
		}

		// a link opened from outside (browser, another app): the running activity gets it as a new intent
		public static void Open (string url) => StartActivity (null, new Intent (Intent.ActionView, Android.Net.Uri.Parse (url)), -1);

		// ---- intents started by the program ----
		public static readonly List<(Intent Intent, int RequestCode, Activity Caller)> Started = new List<(Intent, int, Activity)> ();

		internal static void StartActivity (Context from, Intent intent, int requestCode)
		{
			var target = intent.Component?.Type;
			Activity running;
			lock (activities)
				running = target != null ? activities.LastOrDefault (a => target.IsInstanceOfType (a))
					: intent.Action == Intent.ActionView && intent.Data?.Scheme != null && IsOwnScheme (intent.Data.Scheme) ? activities.LastOrDefault () : null;
			if (running != null) {
				OnMain (() => running.PerformNewIntent (intent));
				return;
			}
			lock (Started)
				Started.Add ((intent, requestCode, from as Activity));
			Show ("intent", intent.ToString ());
		}

		static bool IsOwnScheme (string scheme)
		{
			lock (activities)
				return activities.Any (a => a.GetType ().GetCustomAttributes (typeof (IntentFilterAttribute), true).Cast<IntentFilterAttribute> ().Any (f => f.DataScheme == scheme));
		}

		// answers the last photo request (camera or gallery) with the given image file; false when none is open
		public static bool AnswerPhoto (string file)
		{
			(Intent Intent, int RequestCode, Activity Caller) req;
			lock (Started)
				req = Started.LastOrDefault (s => s.RequestCode >= 0 && s.Caller != null && (s.Intent.Action == Android.Provider.MediaStore.ActionImageCapture || s.Intent.Action == Intent.ActionChooser || s.Intent.Action == Intent.ActionGetContent));
			if (req.Intent == null)
				return false;
			lock (Started)
				Started.Remove (req);
			Intent data = null;
			if (req.Intent.Action == Android.Provider.MediaStore.ActionImageCapture) {
				var output = req.Intent.Extras.Get (Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
				var path = AndroidX.Core.Content.FileProvider.PathOf (output);
				if (path != null) {
					System.IO.Directory.CreateDirectory (System.IO.Path.GetDirectoryName (path));
					System.IO.File.Copy (file, path, true);
				}
			} else {
				var values = new ContentValues ();
				values.Put (Android.Provider.MediaStore.Images.Media.InterfaceConsts.Data, System.IO.Path.GetFullPath (file));
				values.Put (Android.Provider.MediaStore.Images.Media.InterfaceConsts.DisplayName, System.IO.Path.GetFileName (file));
				data = new Intent ().SetData (ContentResolver.Instance.Insert (Android.Provider.MediaStore.Images.Media.ExternalContentUri, values));
			}
			OnMain (() => req.Caller.PerformActivityResult (req.RequestCode, Result.Ok, data));
			return true;
		}

		// ---- services ----
		static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service> ();
		public static IReadOnlyCollection<Type> RunningServices { get { lock (services) return services.Keys.ToList (); } }

		internal static ComponentName StartService (Intent intent)
		{
			var type = intent.Component?.Type;
			if (type == null || !typeof (Service).IsAssignableFrom (type))
				return null;
			OnMain (() => {
				Service s;
				lock (services) {
					if (!services.TryGetValue (type, out s)) {
						services [type] = s = (Service) Activator.CreateInstance (type);
						s.OnCreate ();
					}
				}
				// Every start passes startId 1 in this stub, whereas Android gives each start
				// request its own increasing id.
				s.OnStartCommand (intent, 0, 1);
			});
			return intent.Component;
		}

		internal static bool StopService (Intent intent)
		{
			var type = intent.Component?.Type;
			Service s;
			lock (services) {
				if (type == null || !services.TryGetValue (type, out s))
					return false;
				services.Remove (type);
			}
			OnMain (s.OnDestroy);
			return true;
		}

		// ---- system services ----
		static readonly Dictionary<string, Java.Lang.Object> managers = new Dictionary<string, Java.Lang.Object> ();
		internal static Java.Lang.Object GetSystemService (string name)
		{
			lock (managers) {
				if (!managers.TryGetValue (name, out var m)) {
					m = name switch {
						Context.LocationService => new Android.Locations.LocationManager (),
						Context.NotificationService => new NotificationManager (),
						Context.BluetoothService => new Android.Bluetooth.BluetoothManager (),
						Context.InputMethodService => new Android.Views.InputMethods.InputMethodManager (),
						_ => null
					};
					managers [name] = m;
				}
				return m;
			}
		}

		// ---- dialogs, toasts, notifications ----
		public sealed class Dialog
		{
			public string Title { get; set; }
			public string Message { get; set; }
			public Android.Views.View View { get; set; }
			internal readonly List<(string Text, int Which, EventHandler<DialogClickEventArgs> Handler)> buttons = new List<(string, int, EventHandler<DialogClickEventArgs>)> ();
			public IReadOnlyList<string> Buttons => buttons.Select (b => b.Text).ToList ();
			internal void AddButton (string text, int which, EventHandler<DialogClickEventArgs> handler) => buttons.Add ((text, which, handler));
			public override string ToString () => (Title + " " + Message).Trim () + " [" + string.Join (" | ", Buttons) + "]";
		}

		public static readonly List<Dialog> Dialogs = new List<Dialog> ();

		internal static void ShowDialog (Dialog d)
		{
			lock (Dialogs)
				Dialogs.Add (d);
			Show ("dialog", d.ToString ());
		}

		internal static void DismissDialog (Dialog d) { lock (Dialogs) Dialogs.Remove (d); }

		// presses a button of the newest open dialog that has it; false when there is none
		public static bool Answer (string button)
		{
			Dialog d;
			lock (Dialogs)
				d = Dialogs.LastOrDefault (x => x.Buttons.Any (b => string.Equals (b, button, StringComparison.OrdinalIgnoreCase)));
			if (d == null)
				return false;
			var b = d.buttons.First (x => string.Equals (x.Text, button, StringComparison.OrdinalIgnoreCase));
			DismissDialog (d);
			b.Handler?.Invoke (null, new DialogClickEventArgs (b.Which));
			return true;
		}

		internal static void Toast (string text) => Show ("toast", text);

		public static readonly List<(string Tag, int Id, Notification Notification)> Notifications = new List<(string, int, Notification)> ();

		internal static void Notify (string tag, int id, Notification n)
		{
			lock (Notifications) {
				Notifications.RemoveAll (x => x.Tag == tag && x.Id == id);
				Notifications.Add ((tag, id, n));
			}
			Show ("notification", n.ToString ());
		}

		internal static void CancelNotification (string tag, int? id)
		{
			lock (Notifications)
				Notifications.RemoveAll (x => id == null || (x.Tag == tag && x.Id == id));
		}

		// taps the newest notification whose text contains the given words (any when null)
		public static bool TapNotification (string text = null)
		{
			(string Tag, int Id, Notification Notification) n;
			lock (Notifications) {
				n = Notifications.LastOrDefault (x => text == null || x.Notification.ToString ().Contains (text, StringComparison.OrdinalIgnoreCase));
				if (n.Notification == null)
					return false;
				// The tapped notification is always removed here. On Android a tap removes it only
				// when auto-cancel is set.
				Notifications.Remove (n);
			}
			n.Notification.ContentIntent?.Send ();
			return true;
		}

		// ---- permissions: asked in a dialog with "Allow" and "Deny" ----
		public static readonly HashSet<string> Granted = new HashSet<string> ();
		static readonly HashSet<string> denied = new HashSet<string> ();

		public static Permission Check (string permission) { lock (Granted) return Granted.Contains (permission) ? Permission.Granted : Permission.Denied; }
		public static bool WasDenied (string permission) { lock (Granted) return denied.Contains (permission); }

		internal static void RequestPermissions (Activity activity, string[] permissions, int requestCode)
		{
			var d = new Dialog { Title = "Permission", Message = string.Join (", ", permissions.Select (p => p.Substring (p.LastIndexOf ('.') + 1))) };
			void answer (bool allow)
			{
				lock (Granted)
					foreach (var p in permissions) {
						if (allow) { Granted.Add (p); denied.Remove (p); } else denied.Add (p);
					}
				activity.PerformRequestPermissionsResult (requestCode, permissions, permissions.Select (p => Check (p)).ToArray ());
			}
			d.AddButton ("Allow", -1, (s, e) => answer (true));
			d.AddButton ("Deny", -2, (s, e) => answer (false));
			ShowDialog (d);
		}

		// ---- sensors and radios ----
		public static void SetLocation (double latitude, double longitude, float accuracy = 5)
			=> Android.Locations.LocationManager.Report (new Android.Locations.Location (Android.Locations.LocationManager.GpsProvider) { Latitude = latitude, Longitude = longitude, Accuracy = accuracy });

		// a Bluetooth LE advertisement: the device address, its signal strength and the Eddystone service data
		public static void ReportBeacon (string address, int rssi, byte[] serviceData)
			=> Android.Bluetooth.LE.BluetoothLeScanner.Report (address, rssi, serviceData);

		// ---- push messages ----
		public static string PushToken { get; set; } = "host-" + Guid.NewGuid ().ToString ("N");

		public static void Push (IDictionary<string, string> data, string messageId = null, string notificationBody = null)
		{
			var message = new Firebase.Messaging.RemoteMessage (data, messageId ?? Guid.NewGuid ().ToString ("N"), notificationBody);
			foreach (var type in AppDomain.CurrentDomain.GetAssemblies ().SelectMany (a => { try { return a.GetTypes (); } catch { return Type.EmptyTypes; } })
				.Where (t => !t.IsAbstract && typeof (Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom (t)))
				OnMain (() => ((Firebase.Messaging.FirebaseMessagingService) Activator.CreateInstance (type)).OnMessageReceived (message));
		}
	}
}
