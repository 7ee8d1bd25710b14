// Stands in for Mono.Android's Android.Locations, Android.Bluetooth(.LE), Android.Media and Android.Webkit: positions and beacons come from the device program (Android.Host.Phone).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Locations
{
	public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

	public class Location : Java.Lang.Object
	{
		public Location (string provider) { Provider = provider; }
		public string Provider { get; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public float Accuracy { get; set; }
		public double Altitude { get; set; }
		/// <summary>
		/// A new Location carries the current time in this stub, where Android's starts with a time
		/// of 0.
		/// </summary>
		public long Time { get; set; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();
		/// <summary>
		/// An accuracy of 0 counts as no accuracy here, while Android's HasAccuracy depends on
		/// whether an accuracy was set at all, even 0.
		/// </summary>
		public bool HasAccuracy => Accuracy > 0;
	}

	public interface ILocationListener : IJavaObject
	{
		void OnLocationChanged (Location location);
		void OnProviderDisabled (string provider);
		void OnProviderEnabled (string provider);
		void OnStatusChanged (string provider, [GeneratedEnum] Availability status, Bundle extras);
	}

	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";
		public const string NetworkProvider = "network";
		public const string PassiveProvider = "passive";

		static Location last;
		static readonly List<ILocationListener> listeners = new List<ILocationListener> ();

		// the device's position changed: the last known location is it, and every listener hears it on the main thread
		internal static void Report (Location location)
		{
			ILocationListener[] all;
			lock (listeners) {
				last = location;
				all = listeners.ToArray ();
			}
			foreach (var l in all)
				new Handler (Looper.MainLooper).Post (() => l.OnLocationChanged (location));
		}

		public Location GetLastKnownLocation (string provider) { lock (listeners) return last; }
		/// <summary>
		/// In this stub every provider is enabled and listed whatever the device settings, and
		/// enabledOnly is ignored; Android answers from the settings.
		/// </summary>
		public bool IsProviderEnabled (string provider) => true;
		public IList<string> GetProviders (bool enabledOnly) => new List<string> { GpsProvider, NetworkProvider, PassiveProvider };
		/// <summary>
		/// Provider, minTime and minDistance are ignored, and all managers share one listener list;
		/// the last known location, if there is one, is posted at once, which Android does not do.
		/// </summary>
		public void RequestLocationUpdates (string provider, long minTime, float minDistance, ILocationListener listener)
		{
			Location now;
			lock (listeners) {
				if (!listeners.Contains (listener)) listeners.Add (listener);
				now = last;
			}
			if (now != null)
				new Handler (Looper.MainLooper).Post (() => listener.OnLocationChanged (now));
		}
		public void RemoveUpdates (ILocationListener listener) { lock (listeners) listeners.Remove (listener); }
	}
}

namespace Android.Bluetooth
{
	public class BluetoothDevice : Java.Lang.Object
	{
		public BluetoothDevice (string address) { Address = address; }
		protected BluetoothDevice (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public string Address { get; }
		/// <summary>
		/// Name is always null here, where Android gives the remote device's name when it is known.
		/// </summary>
		public string Name => null;
	}

	public class BluetoothManager : Java.Lang.Object
	{
		public BluetoothAdapter Adapter { get; } = new BluetoothAdapter ();
	}

	public class BluetoothAdapter : Java.Lang.Object
	{
		public bool IsEnabled { get; private set; } = true;
		public bool Enable () => IsEnabled = true;
		public bool Disable () { IsEnabled = false; return true; }
		public Android.Bluetooth.LE.BluetoothLeScanner BluetoothLeScanner => IsEnabled ? Android.Bluetooth.LE.BluetoothLeScanner.Instance : null;
		public bool StartLeScan (ILeScanCallback callback) { Android.Bluetooth.LE.BluetoothLeScanner.Instance.legacy.Add (callback); return true; }
		public void StopLeScan (ILeScanCallback callback) => Android.Bluetooth.LE.BluetoothLeScanner.Instance.legacy.Remove (callback);

		public interface ILeScanCallback : IJavaObject
		{
			void OnLeScan (BluetoothDevice device, int rssi, byte[] scanRecord);
		}
	}
}

namespace Android.Bluetooth.LE
{
	public enum ScanMode { Opportunistic = -1, LowPower = 0, Balanced = 1, LowLatency = 2 }
	public enum ScanCallbackType { AllMatches = 1, FirstMatch = 2, MatchLost = 4 }
	public enum ScanFailure { AlreadyStarted = 1, ApplicationRegistrationFailed = 2, InternalError = 3, FeatureUnsupported = 4 }

	public class ScanFilter : Java.Lang.Object
	{
		public ParcelUuid ServiceUuid { get; private set; }
		public class Builder : Java.Lang.Object
		{
			readonly ScanFilter f = new ScanFilter ();
			public Builder SetServiceUuid (ParcelUuid serviceUuid) { f.ServiceUuid = serviceUuid; return this; }
			public ScanFilter Build () => f;
		}
	}

	public class ScanSettings : Java.Lang.Object
	{
		public ScanMode ScanMode { get; private set; }
		public class Builder : Java.Lang.Object
		{
			readonly ScanSettings s = new ScanSettings ();
			public Builder SetScanMode (ScanMode scanMode) { s.ScanMode = scanMode; return this; }
			public ScanSettings Build () => s;
		}
	}

	public class ScanRecord : Java.Lang.Object
	{
		readonly Dictionary<ParcelUuid, byte[]> serviceData;
		internal ScanRecord (Dictionary<ParcelUuid, byte[]> serviceData) { this.serviceData = serviceData; }
		public byte[] GetServiceData (ParcelUuid serviceDataUuid) => serviceData.TryGetValue (serviceDataUuid, out var d) ? d : null;
		public IList<ParcelUuid> ServiceUuids => serviceData.Keys.ToList ();
	}

	public class ScanResult : Java.Lang.Object
	{
		public ScanResult (BluetoothDevice device, int rssi, ScanRecord scanRecord) { Device = device; Rssi = rssi; ScanRecord = scanRecord; }
		public BluetoothDevice Device { get; }
		public int Rssi { get; }
		public ScanRecord ScanRecord { get; }
	}

	public abstract class ScanCallback : Java.Lang.Object
	{
		public virtual void OnScanFailed ([GeneratedEnum] ScanFailure errorCode) { }
		public virtual void OnScanResult ([GeneratedEnum] ScanCallbackType callbackType, ScanResult result) { }
	}

	public class BluetoothLeScanner : Java.Lang.Object
	{
		internal static readonly BluetoothLeScanner Instance = new BluetoothLeScanner ();
		readonly List<(IList<ScanFilter> filters, ScanCallback callback)> scans = new List<(IList<ScanFilter>, ScanCallback)> ();
		internal readonly List<BluetoothAdapter.ILeScanCallback> legacy = new List<BluetoothAdapter.ILeScanCallback> ();

		// the Eddystone service, under which the beacons' service data is advertised
		static readonly ParcelUuid eddystone = ParcelUuid.FromString ("0000feaa-0000-1000-8000-00805f9b34fb");

		/// <summary>
		/// Settings are ignored, and the same callback can be added twice; Android instead reports
		/// ScanFailure.AlreadyStarted to that callback.
		/// </summary>
		public void StartScan (IList<ScanFilter> filters, ScanSettings settings, ScanCallback callback) { lock (scans) scans.Add ((filters, callback)); }
		public void StartScan (ScanCallback callback) => StartScan (null, null, callback);
		public void StopScan (ScanCallback callback) { lock (scans) scans.RemoveAll (s => s.callback == callback); }
		/// <summary>
		/// Does nothing in this stub; Android delivers any batched results to the callback.
		/// </summary>
		public void FlushPendingScanResults (ScanCallback callback) { }

		internal static void Report (string address, int rssi, byte[] serviceData)
		{
			var device = new BluetoothDevice (address);
			var result = new ScanResult (device, rssi, new ScanRecord (new Dictionary<ParcelUuid, byte[]> { [eddystone] = serviceData }));
			// the raw advertisement: flags, the 16-bit service list and the service data, as the legacy callback gets it
			var raw = new List<byte> { 2, 1, 6, 3, 3, 0xAA, 0xFE, (byte) (serviceData.Length + 3), 0x16, 0xAA, 0xFE };
			raw.AddRange (serviceData);
			(IList<ScanFilter> filters, ScanCallback callback)[] all;
			BluetoothAdapter.ILeScanCallback[] old;
			lock (Instance.scans) {
				all = Instance.scans.ToArray ();
				old = Instance.legacy.ToArray ();
			}
			var h = new Handler (Looper.MainLooper);
			foreach (var s in all)
				if (s.filters == null || s.filters.Count == 0 || s.filters.Any (f => f.ServiceUuid == null || f.ServiceUuid.Equals (eddystone)))
					h.Post (() => s.callback.OnScanResult (ScanCallbackType.AllMatches, result));
			foreach (var l in old)
				h.Post (() => l.OnLeScan (device, rssi, raw.ToArray ()));
		}
	}
}

namespace Android.Media
{
	public enum Orientation { Undefined = 0, Normal = 1, Rotate180 = 3, Rotate90 = 6, Rotate270 = 8 }

	// reads the orientation tag of a JPEG's Exif block
	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";
		readonly int orientation = -1;

		public ExifInterface (string filename)
		{
			try {
				var d = System.IO.File.ReadAllBytes (filename);
				for (int i = 2; i + 4 < d.Length && d [i] == 0xFF;) {
					int len = (d [i + 2] << 8) | d [i + 3];
					if (d [i + 1] == 0xE1 && i + 10 < d.Length && System.Text.Encoding.ASCII.GetString (d, i + 4, 4) == "Exif") {
						int t = i + 10;
						bool le = d [t] == 'I';
						int U16 (int o) => le ? d [o] | (d [o + 1] << 8) : (d [o] << 8) | d [o + 1];
						int U32 (int o) => le ? U16 (o) | (U16 (o + 2) << 16) : (U16 (o) << 16) | U16 (o + 2);
						int ifd = t + U32 (t + 4);
						for (int n = 0, count = U16 (ifd); n < count; n++) {
							int e = ifd + 2 + n * 12;
							if (U16 (e) == 0x0112)
								orientation = U16 (e + 8);
						}
						break;
					}
					i += 2 + len;
				}
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Only the orientation tag is read, so any other tag gives defaultValue here, while
		/// Android's ExifInterface reads the other Exif tags too.
		/// </summary>
		public int GetAttributeInt (string tag, int defaultValue) => tag == TagOrientation && orientation >= 0 ? orientation : defaultValue;
	}

	// plays nothing: it prepares at once with an empty picture, so the views around it can go on
	public class MediaPlayer : Java.Lang.Object
	{
		IOnPreparedListener prepared;
		public event EventHandler<ErrorEventArgs> Error;
		public bool IsPlaying { get; private set; }
		public int CurrentPosition { get; private set; }
		public int Duration => 0;
		public int VideoWidth => 16;
		public int VideoHeight => 9;
		public int AudioSessionId => 1;
		public void SetOnPreparedListener (IOnPreparedListener listener) => prepared = listener;
		public void SetDataSource (Context context, Android.Net.Uri uri) { }
		public void SetDataSource (string path) { }
		public void SetSurface (Android.Views.Surface surface) { }
		/// <summary>
		/// Prepare and PrepareAsync report success even when no data source was set, where Android
		/// throws IllegalStateException; Error is never raised.
		/// </summary>
		public void PrepareAsync () => new Handler (Looper.MainLooper).Post (() => prepared?.OnPrepared (this));
		public void Prepare () => prepared?.OnPrepared (this);
		public void Start () => IsPlaying = true;
		public void Pause () => IsPlaying = false;
		public void Stop () => IsPlaying = false;
		public void SeekTo (int msec) => CurrentPosition = msec;
		public void Release () { IsPlaying = false; }
		public void Reset () { IsPlaying = false; CurrentPosition = 0; }

		public interface IOnPreparedListener : IJavaObject
		{
			void OnPrepared (MediaPlayer mp);
		}

		public class ErrorEventArgs : EventArgs
		{
			public bool Handled { get; set; }
			public MediaError What { get; set; }
			public int Extra { get; set; }
		}
	}

	public enum MediaError { Unknown = 1, ServerDied = 100 }
}

namespace Android.Webkit
{
	using Android.Views;

	public enum MixedContentHandling { AlwaysAllow = 0, NeverAllow = 1, CompatibilityMode = 2 }

	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool DomStorageEnabled { get; set; }
		public string DefaultTextEncodingName { get; set; }
		public MixedContentHandling MixedContentMode { get; set; }
		public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 13) AppleWebKit/537.36 (KHTML, like Gecko) Mobile";
		public bool LoadWithOverviewMode { get; set; }
		public bool UseWideViewPort { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool DisplayZoomControls { get; set; }
		public bool AllowFileAccess { get; set; }
		public bool MediaPlaybackRequiresUserGesture { get; set; }
		public int TextZoom { get; set; } = 100;
	}

	public interface IValueCallback : IJavaObject
	{
		void OnReceiveValue (Java.Lang.Object value);
	}

	// loads nothing: it keeps the address it was sent to, and answers script with null
	public class WebView : ViewGroup
	{
		public WebView (Context context) : base (context) { }
		public WebSettings Settings { get; } = new WebSettings ();
		public string Url { get; private set; }
		public int ContentHeight => 0;
		public WebViewClient Client { get; private set; }
		public void SetWebViewClient (WebViewClient client) => Client = client;
		public void SetWebChromeClient (WebChromeClient client) { }
		public void LoadUrl (string url) => Url = url;
		public void LoadDataWithBaseURL (string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Url = baseUrl;
		public void EvaluateJavascript (string script, IValueCallback resultCallback) => resultCallback?.OnReceiveValue (null);
		public void AddJavascriptInterface (Java.Lang.Object obj, string name) { }
		public bool CanGoBack () => false;
		public void GoBack () { }
		public void Reload () { }
		public void StopLoading () { }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading (WebView view, string url) => false;
		public virtual void OnPageFinished (WebView view, string url) { }
	}

	public class WebChromeClient : Java.Lang.Object { }
}
