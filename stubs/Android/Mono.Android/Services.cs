// Stands in for Google Play services (tasks, maps tiles), Firebase (app, messaging, analytics, ML vision), Play Core app updates, Facebook app events, AppCenter and the Wikitude architect view.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Tasks
{
	public interface IOnSuccessListener : IJavaObject { void OnSuccess (Java.Lang.Object result); }
	public interface IOnFailureListener : IJavaObject { void OnFailure (Java.Lang.Exception e); }
	public interface IOnCompleteListener : IJavaObject { void OnComplete (Task task); }

	// a finished task: its result or failure is known when it is made; listeners hear it on the main thread
	public class Task : Java.Lang.Object
	{
		public Task (Java.Lang.Object result) { Result = result; IsSuccessful = true; }
		public Task (Java.Lang.Exception failure) { Exception = failure; }
		public Java.Lang.Object Result { get; }
		public Java.Lang.Exception Exception { get; }
		public bool IsSuccessful { get; }
		public bool IsComplete => true;
		public bool IsCanceled => false;
		static void Later (Action a) => new Handler (Looper.MainLooper).Post (a);
		public Task AddOnSuccessListener (IOnSuccessListener listener) { if (IsSuccessful) Later (() => listener.OnSuccess (Result)); return this; }
		public Task AddOnFailureListener (IOnFailureListener listener) { if (!IsSuccessful) Later (() => listener.OnFailure (Exception)); return this; }
		public Task AddOnCompleteListener (IOnCompleteListener listener) { Later (() => listener.OnComplete (this)); return this; }
	}
}

namespace Android.Gms.Extensions
{
	public static class TasksExtensions
	{
		public static System.Threading.Tasks.Task<Java.Lang.Object> AsAsync (this Android.Gms.Tasks.Task task)
			=> task.IsSuccessful ? System.Threading.Tasks.Task.FromResult (task.Result) : System.Threading.Tasks.Task.FromException<Java.Lang.Object> (task.Exception);
		public static TaskAwaiter<Java.Lang.Object> GetAwaiter (this Android.Gms.Tasks.Task task) => task.AsAsync ().GetAwaiter ();
	}
}

namespace Android.Gms.Common
{
	public static class ConnectionResult
	{
		public const int Success = 0;
		public const int ServiceMissing = 1;
	}

	public class GoogleApiAvailability : Java.Lang.Object
	{
		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability ();
		/// <summary>
		/// Answers Success on any device, where Google's check reports whether Play services are
		/// installed and up to date.
		/// </summary>
		public int IsGooglePlayServicesAvailable (Context context) => ConnectionResult.Success;
	}
}

namespace Android.Gms.Maps.Model
{
	public sealed class Tile : Java.Lang.Object
	{
		public Tile (int width, int height, byte[] data) { Width = width; Height = height; Data = data; }
		public int Width { get; }
		public int Height { get; }
		public byte[] Data { get; }
	}

	public interface ITileProvider : IJavaObject
	{
		Tile GetTile (int x, int y, int zoom);
	}

	// fetches the tile image from the address the subclass names
	public abstract class UrlTileProvider : Java.Lang.Object, ITileProvider
	{
		readonly int width, height;
		protected UrlTileProvider (int width, int height) { this.width = width; this.height = height; }
		public abstract Java.Net.URL GetTileUrl (int x, int y, int zoom);
		public Tile GetTile (int x, int y, int zoom)
		{
			var url = GetTileUrl (x, y, zoom);
			if (url == null)
				return null;
			try {
				using var s = url.OpenStream ();
				using var ms = new System.IO.MemoryStream ();
				s.CopyTo (ms);
				return new Tile (width, height, ms.ToArray ());
			} catch (Exception) {
				return null;
			}
		}
	}
}

namespace Firebase
{
	public class FirebaseApp : Java.Lang.Object
	{
		public static FirebaseApp Instance { get; private set; }
		/// <summary>
		/// Ignores the context and never fails, whereas Firebase reads the app's options from its
		/// resources and gives null when it finds none.
		/// </summary>
		public static FirebaseApp InitializeApp (Context context) => Instance ??= new FirebaseApp ();
	}
}

namespace Firebase.Messaging
{
	public class FirebaseMessaging : Java.Lang.Object
	{
		public static FirebaseMessaging Instance { get; } = new FirebaseMessaging ();
		// the device's push token, as the device program names it
		public Android.Gms.Tasks.Task GetToken () => new Android.Gms.Tasks.Task (new Java.Lang.String (Android.Host.Phone.PushToken));
	}

	public class RemoteMessage : Java.Lang.Object
	{
		readonly Notification notification;
		internal RemoteMessage (IDictionary<string, string> data, string messageId, string body)
		{
			Data = new Dictionary<string, string> (data ?? new Dictionary<string, string> ());
			MessageId = messageId;
			notification = body == null ? null : new Notification (body);
		}
		public IDictionary<string, string> Data { get; }
		public string MessageId { get; }
		public Notification GetNotification () => notification;

		public class Notification : Java.Lang.Object
		{
			internal Notification (string body) { Body = body; }
			public string Body { get; }
			/// <summary>
			/// Never set, so it is always null; in Firebase the title comes from the message's
			/// notification payload.
			/// </summary>
			public string Title { get; }
		}
	}

	public abstract class FirebaseMessagingService : Android.App.Service
	{
		public override IBinder OnBind (Intent intent) => null;
		public virtual void OnMessageReceived (RemoteMessage message) { }
		public virtual void OnNewToken (string token) { }
	}
}

namespace Firebase.Analytics
{
	public class FirebaseAnalytics : Java.Lang.Object
	{
		public static FirebaseAnalytics GetInstance (Context context) => new FirebaseAnalytics ();
		/// <summary>
		/// Drops the event, which Firebase would record and send to Analytics; the Facebook and
		/// AppCenter loggers below drop theirs as well.
		/// </summary>
		public void LogEvent (string name, Bundle parameters) { }
	}
}

namespace Firebase.ML.Vision.Common
{
	public class FirebaseVisionImageMetadata : Java.Lang.Object
	{
		public const int Rotation0 = 0;
		public const int Rotation90 = 1;
		public const int Rotation180 = 2;
		public const int Rotation270 = 3;
	}

	public class FirebaseVisionImage : Java.Lang.Object
	{
		FirebaseVisionImage (Android.Graphics.Bitmap bitmap) { Bitmap = bitmap; }
		public Android.Graphics.Bitmap Bitmap { get; }
		public static FirebaseVisionImage FromBitmap (Android.Graphics.Bitmap bitmap) => new FirebaseVisionImage (bitmap);
		/// <summary>
		/// Discards the image and the rotation and gives an image whose Bitmap is null, whereas
		/// Firebase builds the image from the media frame turned by the rotation.
		/// </summary>
		public static FirebaseVisionImage FromMediaImage (Android.Media.Image image, int rotation) => new FirebaseVisionImage (null);
	}
}

namespace Firebase.ML.Vision.Text
{
	public class FirebaseVisionText : Java.Lang.Object
	{
		public string Text { get; } = "";
		public IList<TextBlock> TextBlocks { get; } = new List<TextBlock> ();

		public class TextBlock : Java.Lang.Object
		{
			public string Text { get; }
			public IList<Line> Lines { get; } = new List<Line> ();
		}

		public class Line : Java.Lang.Object
		{
			public string Text { get; }
			public IList<Element> Elements { get; } = new List<Element> ();
		}

		public class Element : Java.Lang.Object
		{
			public string Text { get; }
		}
	}

	// no recognition model on this device: every image reads as no text
	public class FirebaseVisionTextRecognizer : Java.Lang.Object
	{
		public Android.Gms.Tasks.Task ProcessImage (Firebase.ML.Vision.Common.FirebaseVisionImage image) => new Android.Gms.Tasks.Task (new FirebaseVisionText ());
	}
}

namespace Firebase.ML.Vision
{
	public class FirebaseVision : Java.Lang.Object
	{
		public static FirebaseVision Instance { get; } = new FirebaseVision ();
		public Firebase.ML.Vision.Text.FirebaseVisionTextRecognizer OnDeviceTextRecognizer { get; } = new Firebase.ML.Vision.Text.FirebaseVisionTextRecognizer ();
	}
}

namespace Xamarin.Google.Android.Play.Core.AppUpdate
{
	public interface IAppUpdateManager : IJavaObject
	{
		global::Android.Gms.Tasks.Task AppUpdateInfo { get; }
	}

	public class AppUpdateInfo : Java.Lang.Object
	{
		public int UpdateAvailability => 1;
		public int AvailableVersionCode => 0;
	}

	// not installed from a store: no update is ever available
	public static class AppUpdateManagerFactory
	{
		public static IAppUpdateManager Create (Context context) => new Manager ();
		sealed class Manager : Java.Lang.Object, IAppUpdateManager
		{
			public global::Android.Gms.Tasks.Task AppUpdateInfo => new global::Android.Gms.Tasks.Task (new AppUpdateInfo ());
		}
	}
}

namespace Xamarin.Facebook.AppEvents
{
	public class AppEventsLogger : Java.Lang.Object
	{
		public static AppEventsLogger NewLogger (Context context) => new AppEventsLogger ();
		public void LogEvent (string eventName) { }
		public void LogEvent (string eventName, Bundle parameters) { }
	}
}

namespace Microsoft.AppCenter
{
	public static class AppCenter
	{
		public static bool Configured { get; private set; }
		/// <summary>
		/// Only sets Configured: the secret is not checked and none of the listed services starts,
		/// whereas AppCenter starts each service it is given.
		/// </summary>
		public static void Start (string appSecret, params Type[] services) => Configured = true;
	}
}

namespace Microsoft.AppCenter.Analytics
{
	public static class Analytics
	{
		public static void TrackEvent (string name, IDictionary<string, string> properties = null) { }
	}
}

namespace Microsoft.AppCenter.Crashes
{
	public static class Crashes
	{
		public static void TrackError (Exception exception, IDictionary<string, string> properties = null) { }
	}
}

namespace Com.Wikitude.Architect
{
	public interface IArchitectJavaScriptInterfaceListener : IJavaObject
	{
		void OnJSONObjectReceived (Org.Json.JSONObject jsonObject);
	}

	public class ArchitectStartupConfiguration : Java.Lang.Object
	{
		public string LicenseKey { get; set; }
		public int Features { get; set; }
		public int CameraPosition { get; set; }
	}

	// no augmented-reality engine here: the view renders nothing; it offers the geo feature and keeps what the app hands it
	// (the world loaded, the scripts called, the position set) for the device to show
	public class ArchitectView : Android.Views.ViewGroup
	{
		readonly List<IArchitectJavaScriptInterfaceListener> listeners = new List<IArchitectJavaScriptInterfaceListener> ();
		public ArchitectView (Context context) : base (context) { }
		public static int GetSupportedFeaturesForDevice (Context context) => 1;
		public string World { get; private set; }
		public List<string> Scripts { get; } = new List<string> ();
		public double[] Location { get; private set; }
		public void OnCreate (ArchitectStartupConfiguration config) { }
		public void OnPostCreate () { }
		public void OnResume () { }
		public void OnPause () { }
		public void OnDestroy () { }
		IArchitectWorldLoadedListener worldLoaded;
		public interface IArchitectWorldLoadedListener : IJavaObject
		{
			void WorldWasLoaded (string url);
			void WorldLoadFailed (int errorCode, string description, string failingUrl);
		}
		public void RegisterWorldLoadedListener (IArchitectWorldLoadedListener listener) => worldLoaded = listener;
		// the world's page loads after Load returns; the registered listener hears it on the main thread
		public void Load (string arExperience)
		{
			World = arExperience;
			new Handler (Looper.MainLooper).Post (() => worldLoaded?.WorldWasLoaded (arExperience));
		}
		public void CallJavascript (string js) => Scripts.Add (js);
		/// <summary>
		/// Keeps only latitude and longitude, dropping the altitude and accuracy that Wikitude
		/// passes on to its engine.
		/// </summary>
		public void SetLocation (double lat, double lon, double alt, float accuracy) => Location = new[] { lat, lon };
		public void SetLocation (double lat, double lon, float accuracy) => Location = new[] { lat, lon };
		public void AddArchitectJavaScriptInterfaceListener (IArchitectJavaScriptInterfaceListener listener) => listeners.Add (listener);
		public void RemoveArchitectJavaScriptInterfaceListener (IArchitectJavaScriptInterfaceListener listener) => listeners.Remove (listener);
		// the device's touch on the index-th marker of the world: its script reports it to the listeners
		public void SelectMarker (int index)
		{
			foreach (var listener in listeners.ToArray ())
				listener.OnJSONObjectReceived (new Org.Json.JSONObject ("{\"name\":\"markerselected\",\"id\":\"" + index + "\"}"));
		}
	}
}
