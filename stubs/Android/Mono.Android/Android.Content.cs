// Stands in for Mono.Android's Android.Content (+PM, Res), Android.Net, Android.Database and Android.Provider: a content resolver that keeps its rows in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string LocationService = "location";
		public const string NotificationService = "notification";
		public const string TelephonyService = "phone";
		public const string InputMethodService = "input_method";
		public const string BluetoothService = "bluetooth";
		public const string WindowService = "window";
		public const string ActivityService = "activity";

		protected Context () { }
		protected Context (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public abstract Context ApplicationContext { get; }
		public abstract Res.Resources Resources { get; }
		public abstract ContentResolver ContentResolver { get; }
		public abstract string PackageName { get; }
		public virtual PM.PackageManager PackageManager => PM.PackageManager.Instance;
		public virtual Res.AssetManager Assets => Res.AssetManager.Instance;
		/// <summary>
		/// These folders lie under the host's ApplicationData folder, are created on each access if
		/// missing, and are the same for every context, unlike Android's private folders for each
		/// app.
		/// </summary>
		public virtual Java.IO.File CacheDir => Dir ("cache");
		public virtual Java.IO.File FilesDir => Dir ("files");
		public virtual Java.IO.File GetExternalFilesDir (string type) => Dir (System.IO.Path.Combine ("external", type ?? ""));
		static Java.IO.File Dir (string name)
		{
			var path = System.IO.Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.ApplicationData), name);
			System.IO.Directory.CreateDirectory (path);
			return new Java.IO.File (path);
		}

		public virtual Java.Lang.Object GetSystemService (string name) => Android.Host.Phone.GetSystemService (name);
		public virtual void StartActivity (Intent intent) => Android.Host.Phone.StartActivity (this, intent, -1);
		public virtual ComponentName StartService (Intent service) => Android.Host.Phone.StartService (service);
		public virtual ComponentName StartForegroundService (Intent service) => Android.Host.Phone.StartService (service);
		public virtual bool StopService (Intent service) => Android.Host.Phone.StopService (service);
		/// <summary>
		/// This returns the same context and ignores the configuration, whereas Android returns a
		/// new context built on it.
		/// </summary>
		public virtual Context CreateConfigurationContext (Res.Configuration overrideConfiguration) => this;
		/// <summary>
		/// This gives the resource id as decimal text, so id 42 yields "42", not the string
		/// resource Android returns.
		/// </summary>
		public string GetString (int resId) => resId.ToString ();
	}

	public class ContextWrapper : Context
	{
		Context baseContext;
		public ContextWrapper () { }
		public ContextWrapper (Context @base) { baseContext = @base; }
		protected ContextWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public Context BaseContext => baseContext;
		protected virtual void AttachBaseContext (Context @base) => baseContext = @base;
		public override Context ApplicationContext => Android.App.Application.Context;
		public override Res.Resources Resources => Res.Resources.System;
		public override ContentResolver ContentResolver => ContentResolver.Instance;
		public override string PackageName => Android.Host.Phone.PackageName;
	}

	public class ComponentName : Java.Lang.Object
	{
		public ComponentName (Context context, Type type) { ClassName = type.FullName; Type = type; }
		public string ClassName { get; }
		internal Type Type { get; }
	}

	[Flags]
	public enum ActivityFlags
	{
		NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, MultipleTask = 0x08000000,
		ClearTop = 0x04000000, NewDocument = 0x00080000, ClearTask = 0x00008000, LaunchedFromHistory = 0x00100000
	}

	public enum TrimMemory { Complete = 80, Moderate = 60, Background = 40, UiHidden = 20, RunningCritical = 15, RunningLow = 10, RunningModerate = 5 }

	public class ActivityNotFoundException : Java.Lang.RuntimeException
	{
		public ActivityNotFoundException (string message) : base (message) { }
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionDial = "android.intent.action.DIAL";
		public const string ActionSendto = "android.intent.action.SENDTO";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionMain = "android.intent.action.MAIN";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string ExtraLocalOnly = "android.intent.extra.LOCAL_ONLY";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";

		readonly Bundle extras = new Bundle ();

		public Intent () { }
		public Intent (string action) { Action = action; }
		public Intent (string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent (Context packageContext, Type type) { Component = new ComponentName (packageContext, type); }

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		public ComponentName Component { get; set; }
		public Bundle Extras => extras;

		public Intent SetAction (string action) { Action = action; return this; }
		public Intent SetType (string type) { Type = type; return this; }
		public Intent SetData (Android.Net.Uri data) { Data = data; return this; }
		public Intent AddFlags (ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags (ActivityFlags flags) { Flags = flags; return this; }
		public Intent PutExtra (string name, string value) { extras.Put (name, value); return this; }
		public Intent PutExtra (string name, int value) { extras.Put (name, value); return this; }
		public Intent PutExtra (string name, long value) { extras.Put (name, value); return this; }
		public Intent PutExtra (string name, bool value) { extras.Put (name, value); return this; }
		public Intent PutExtra (string name, Java.Lang.Object value) { extras.Put (name, value); return this; }
		public Intent PutExtra (string name, IParcelable value) { extras.Put (name, value); return this; }
		/// <summary>
		/// Any stored value comes back through ToString, so an int extra 5 gives "5", while Android
		/// gives null for an extra that is not a string.
		/// </summary>
		public string GetStringExtra (string name) => extras.Get (name)?.ToString ();
		/// <summary>
		/// A string extra "7" is parsed to 7 here, while Android's getIntExtra gives the default
		/// value for any extra that is not an int.
		/// </summary>
		public int GetIntExtra (string name, int defaultValue) => extras.Get (name) switch { int i => i, string s when int.TryParse (s, out var n) => n, _ => defaultValue };
		public bool GetBooleanExtra (string name, bool defaultValue) => extras.Get (name) is bool b ? b : defaultValue;
		public bool HasExtra (string name) => extras.ContainsKey (name);

		public static Intent CreateChooser (Intent target, string title) => new Intent (ActionChooser).PutExtra (ExtraIntent, target).PutExtra (ExtraTitle, title);
		// every intent finds an answer on this device: the device program shows what was started
		public ComponentName ResolveActivity (PM.PackageManager pm) => new ComponentName (null, typeof (Intent));

		public override string ToString ()
		{
			var parts = new List<string> ();
			if (Action != null) parts.Add ("act=" + Action);
			if (Data != null) parts.Add ("dat=" + Data);
			if (Type != null) parts.Add ("typ=" + Type);
			if (Component != null) parts.Add ("cmp=" + Component.ClassName);
			foreach (var k in extras.KeySet ())
				parts.Add (k + "=" + (extras.Get (k) is Intent i ? "{" + i + "}" : extras.Get (k)));
			return "Intent { " + string.Join (" ", parts) + " }";
		}
	}

	public class IntentFilter : Java.Lang.Object
	{
		public IntentFilter (string action) { Action = action; }
		public string Action { get; }
	}

	public sealed class ContentValues : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		public ContentValues () { }
		internal ContentValues (IDictionary<string, object> from) { foreach (var kv in from) values [kv.Key] = kv.Value; }
		public void Put (string key, string value) => values [key] = value;
		public void Put (string key, int value) => values [key] = value;
		public void Put (string key, long value) => values [key] = value;
		public void Put (string key, double value) => values [key] = value;
		public void Put (string key, bool value) => values [key] = value;
		public object Get (string key) => values.TryGetValue (key, out var v) ? v : null;
		public string GetAsString (string key) => Get (key)?.ToString ();
		public ICollection<string> KeySet () => values.Keys;
	}

	public class ContentProviderResult : Java.Lang.Object
	{
		public ContentProviderResult (Android.Net.Uri uri) { Uri = uri; }
		public Android.Net.Uri Uri { get; }
	}

	public class ContentProviderOperation : Java.Lang.Object
	{
		internal Android.Net.Uri uri;
		internal readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		internal readonly Dictionary<string, int> backReferences = new Dictionary<string, int> ();

		public static Builder NewInsert (Android.Net.Uri uri) => new Builder (uri);

		public sealed class Builder : Java.Lang.Object
		{
			readonly ContentProviderOperation op = new ContentProviderOperation ();
			internal Builder (Android.Net.Uri uri) { op.uri = uri; }
			public Builder WithValue (string key, Java.Lang.Object value) { op.values [key] = value?.ToString (); return this; }
			public Builder WithValue (string key, string value) { op.values [key] = value; return this; }
			public Builder WithValue (string key, int value) { op.values [key] = value; return this; }
			public Builder WithValueBackReference (string key, int previousResult) { op.backReferences [key] = previousResult; return this; }
			public ContentProviderOperation Build () => op;
		}
	}

	// Keeps the rows of every content uri (contacts, calendar, media …) in memory, as the device's providers would.
	public class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Instance = new ContentResolver ();
		readonly Dictionary<string, List<Dictionary<string, object>>> tables = new Dictionary<string, List<Dictionary<string, object>>> ();
		long nextId = 1;

		// the phone's own calendar, visible, where saved events go
		ContentResolver ()
		{
			tables ["content://com.android.calendar/calendars"] = new List<Dictionary<string, object>> { new Dictionary<string, object> { ["_id"] = nextId++, ["calendar_displayName"] = "Phone", ["visible"] = 1 } };
		}

		static string Table (Android.Net.Uri uri)
		{
			var s = uri.ToString ();
			int q = s.IndexOf ('?');
			return (q < 0 ? s : s.Substring (0, q)).TrimEnd ('/');
		}

		// all rows stored under the uri, as the device program reads them
		public IReadOnlyList<IReadOnlyDictionary<string, object>> Rows (Android.Net.Uri uri)
		{
			lock (tables)
				return tables.TryGetValue (Table (uri), out var t) ? t.Select (r => (IReadOnlyDictionary<string, object>) new Dictionary<string, object> (r)).ToList () : new List<IReadOnlyDictionary<string, object>> ();
		}

		public Android.Net.Uri Insert (Android.Net.Uri url, ContentValues values)
		{
			lock (tables) {
				var table = Table (url);
				if (!tables.TryGetValue (table, out var rows))
					tables [table] = rows = new List<Dictionary<string, object>> ();
				// All tables share one id counter that starts after the calendar row, so the first
				// stored event gets _id 2, unlike providers that number each table on their own.
				long id = nextId++;
				var row = new Dictionary<string, object> (values.values) { ["_id"] = id };
				rows.Add (row);
				// what an app stores on the device (a contact, a calendar entry) shows in the device's own app
				string text = string.Join (", ", values.values.Values.OfType<string> ().Where (v => v.Length > 0));
				if (text.Length > 0)
					Android.Host.Phone.Show ("stored", table + ": " + text);
				return Android.Net.Uri.Parse (table + "/" + id);
			}
		}

		public int Update (Android.Net.Uri uri, ContentValues values, string where, string[] selectionArgs)
		{
			lock (tables) {
				int n = 0;
				foreach (var row in Match (Table (uri), where, selectionArgs)) {
					foreach (var kv in values.values)
						row [kv.Key] = kv.Value;
					n++;
				}
				return n;
			}
		}

		public int Delete (Android.Net.Uri uri, string where, string[] selectionArgs)
		{
			lock (tables) {
				var hits = Match (Table (uri), where, selectionArgs);
				if (tables.TryGetValue (Table (uri), out var rows))
					rows.RemoveAll (hits.Contains);
				return hits.Count;
			}
		}

		public ContentProviderResult[] ApplyBatch (string authority, IList<ContentProviderOperation> operations)
		{
			// The authority is ignored and every operation runs as an insert. A back reference
			// takes the id from the end of the earlier result's uri, so a result ending in
			// "raw_contacts/5" sets its key to 5.
			var results = new ContentProviderResult [operations.Count];
			for (int i = 0; i < operations.Count; i++) {
				var op = operations [i];
				var cv = new ContentValues (op.values);
				foreach (var br in op.backReferences)
					cv.values [br.Key] = long.Parse (results [br.Value].Uri.LastPathSegment);
				results [i] = new ContentProviderResult (Insert (op.uri, cv));
			}
			return results;
		}

		public Android.Database.ICursor Query (Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			lock (tables) {
				var rows = Match (Table (uri), selection, selectionArgs);
				// Unlike the SQL a real provider takes, only the first word names the sort column,
				// and a second word DESC reverses the order. Values sort as numbers when both
				// parse, so "9" comes before "10", and otherwise ordinally. A null projection
				// gives every column found in the matched rows.
				if (!string.IsNullOrEmpty (sortOrder)) {
					var parts = sortOrder.Split (' ');
					rows = rows.OrderBy (r => r.TryGetValue (parts [0], out var v) ? v : null, Comparer<object>.Create (CompareValues)).ToList ();
					if (parts.Length > 1 && parts [1].Equals ("DESC", StringComparison.OrdinalIgnoreCase))
						rows.Reverse ();
				}
				var columns = projection ?? rows.SelectMany (r => r.Keys).Distinct ().ToArray ();
				return new Android.Database.MemoryCursor (columns, rows.Select (r => columns.Select (c => r.TryGetValue (c, out var v) ? v : null).ToArray ()).ToList ());
			}
		}

		static int CompareValues (object a, object b)
		{
			if (double.TryParse (a?.ToString (), out var x) && double.TryParse (b?.ToString (), out var y))
				return x.CompareTo (y);
			return string.CompareOrdinal (a?.ToString (), b?.ToString ());
		}

		// a selection of "column = value" terms joined by AND; "?" takes the next selection argument
		List<Dictionary<string, object>> Match (string table, string selection, string[] args)
		{
			if (!tables.TryGetValue (table, out var rows))
				return new List<Dictionary<string, object>> ();
			if (string.IsNullOrWhiteSpace (selection))
				return rows.ToList ();
			var terms = new List<(string column, string value)> ();
			int arg = 0;
			// Only "=" terms are read, and each "?" takes the next argument in order. With "a = ?
			// AND b = 'x'" and the argument "5", a row matches when a equals 5 and b equals x, and
			// because numbers compare by value, a stored "05" also matches 5.
			foreach (var term in System.Text.RegularExpressions.Regex.Split (selection, @"\s+AND\s+", System.Text.RegularExpressions.RegexOptions.IgnoreCase)) {
				int eq = term.IndexOf ('=');
				var value = term.Substring (eq + 1).Trim ();
				value = value == "?" ? args [arg++] : value.Trim ('\'');
				terms.Add ((term.Substring (0, eq).Trim (), value));
			}
			return rows.Where (r => terms.All (t => r.TryGetValue (t.column, out var v) && CompareValues (v, t.value) == 0)).ToList ();
		}
	}
}

namespace Android.Content.PM
{
	public enum Permission { Denied = -1, Granted = 0 }
	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Sensor = 4, SensorLandscape = 6, SensorPortrait = 7, FullUser = 13 }

	[Flags]
	public enum ConfigChanges { Orientation = 0x80, KeyboardHidden = 0x20, ScreenSize = 0x400, UiMode = 0x200, SmallestScreenSize = 0x800, ScreenLayout = 0x100 }

	[Flags]
	public enum ForegroundService { TypeNone = 0, TypeDataSync = 1, TypeMediaPlayback = 2, TypeLocation = 8 }

	public class PackageManager : Java.Lang.Object
	{
		internal static readonly PackageManager Instance = new PackageManager ();
	}
}

namespace Android.Content.Res
{
	public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }

	[Flags]
	public enum UiMode { NightUndefined = 0, NightNo = 0x10, NightYes = 0x20, NightMask = 0x30, TypeNormal = 1 }

	public class Configuration : Java.Lang.Object
	{
		public Configuration () { SetToDefaults (); }
		public Orientation Orientation { get; set; }
		public UiMode UiMode { get; set; }
		public int ScreenHeightDp { get; set; }
		public int ScreenWidthDp { get; set; }
		public float FontScale { get; set; }
		public void SetToDefaults ()
		{
			var m = Resources.System.DisplayMetrics;
			// With the fixed metrics of 1080 by 2220 pixels at density 2.625, this yields portrait
			// and 411 by 845 dp, whatever the host screen, whereas Android reports the device's
			// own configuration.
			Orientation = m.WidthPixels > m.HeightPixels ? Orientation.Landscape : Orientation.Portrait;
			UiMode = UiMode.NightNo | UiMode.TypeNormal;
			ScreenWidthDp = (int) (m.WidthPixels / m.Density);
			ScreenHeightDp = (int) (m.HeightPixels / m.Density);
			FontScale = 1;
		}
	}

	public class Resources : Java.Lang.Object
	{
		public static Resources System { get; } = new Resources ();
		public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics ();
		Configuration configuration;
		public Configuration Configuration => configuration ??= new Configuration ();
		/// <summary>
		/// Only the configuration is kept and the metrics argument is ignored, unlike Android,
		/// which also applies it to DisplayMetrics.
		/// </summary>
		public void UpdateConfiguration (Configuration config, Android.Util.DisplayMetrics metrics) => configuration = config;
		public string GetString (int id) => id.ToString ();
	}

	// assets are files under the folder the device program names (none by default)
	public class AssetManager : Java.Lang.Object
	{
		internal static readonly AssetManager Instance = new AssetManager ();
		public static string Folder { get; set; }
		public System.IO.Stream Open (string fileName)
		{
			var path = Folder == null ? null : global::System.IO.Path.Combine (Folder, fileName);
			if (path == null || !global::System.IO.File.Exists (path))
				throw new Java.IO.FileNotFoundException (fileName);
			return global::System.IO.File.OpenRead (path);
		}
	}
}

namespace Android.Util
{
	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; } = 2.625f;
		public int DensityDpi => (int) (Density * 160);
		public float ScaledDensity { get; set; } = 2.625f;
		public int WidthPixels { get; set; } = 1080;
		public int HeightPixels { get; set; } = 2220;
		public float Xdpi { get; set; } = 420;
		public float Ydpi { get; set; } = 420;
	}

	public interface IAttributeSet : IJavaObject { }

	public sealed class Size : Java.Lang.Object
	{
		public Size (int width, int height) { Width = width; Height = height; }
		public int Width { get; }
		public int Height { get; }
	}

	public static class Log
	{
		/// <summary>
		/// Every level writes to debug output and returns 0, whereas Android's Log methods write to
		/// logcat and return the bytes written.
		/// </summary>
		public static int Debug (string tag, string msg) { System.Diagnostics.Debug.WriteLine (tag + ": " + msg); return 0; }
		public static int Info (string tag, string msg) => Debug (tag, msg);
		public static int Warn (string tag, string msg) => Debug (tag, msg);
		public static int Error (string tag, string msg) => Debug (tag, msg);
	}

	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3 }

	public static class TypedValue
	{
		public static float ApplyDimension (ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch {
			ComplexUnitType.Dip => value * metrics.Density,
			ComplexUnitType.Sp => value * metrics.ScaledDensity,
			ComplexUnitType.Pt => value * metrics.Xdpi / 72,
			_ => value
		};
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;
		Uri (string text) { this.text = text; }
		/// <summary>
		/// A null string throws ArgumentNullException here, where Android's Uri.parse throws
		/// NullPointerException.
		/// </summary>
		public static Uri Parse (string uriString) => uriString == null ? throw new ArgumentNullException (nameof (uriString)) : new Uri (uriString);
		public static Uri FromFile (Java.IO.File file) => new Uri ("file://" + file.AbsolutePath);
		public string Scheme { get { int c = text.IndexOf (':'); return c > 0 ? text.Substring (0, c) : null; } }
		System.Uri Parsed => System.Uri.TryCreate (text, UriKind.Absolute, out var u) ? u : null;
		public string Host => Parsed?.Host;
		public string Path => Parsed?.AbsolutePath;
		public string Query => Parsed?.Query.TrimStart ('?');
		public string LastPathSegment
		{
			get {
				var s = text;
				int q = s.IndexOfAny (new [] { '?', '#' });
				if (q >= 0) s = s.Substring (0, q);
				s = s.TrimEnd ('/');
				int slash = s.LastIndexOf ('/');
				return slash < 0 ? null : global::System.Uri.UnescapeDataString (s.Substring (slash + 1));
			}
		}
		public override string ToString () => text;
		public override bool Equals (object obj) => obj is Uri u && u.text == text;
		public override int GetHashCode () => text.GetHashCode ();
	}
}

namespace Android.Database
{
	public interface ICursor : IJavaObject
	{
		int Count { get; }
		int GetColumnIndex (string columnName);
		int GetColumnIndexOrThrow (string columnName);
		string GetString (int columnIndex);
		long GetLong (int columnIndex);
		int GetInt (int columnIndex);
		bool MoveToFirst ();
		bool MoveToNext ();
		void Close ();
	}

	public class MemoryCursor : Java.Lang.Object, ICursor
	{
		readonly string[] columns;
		readonly List<object[]> rows;
		int position = -1;
		public MemoryCursor (string[] columns, List<object[]> rows) { this.columns = columns; this.rows = rows; }
		public int Count => rows.Count;
		public int GetColumnIndex (string columnName) => Array.IndexOf (columns, columnName);
		public int GetColumnIndexOrThrow (string columnName)
		{
			int i = GetColumnIndex (columnName);
			return i >= 0 ? i : throw new Java.Lang.IllegalArgumentException ("column '" + columnName + "' does not exist");
		}
		object Value (int column) => position >= 0 && position < rows.Count ? rows [position] [column] : throw new Java.Lang.IllegalStateException ("cursor out of bounds");
		public string GetString (int columnIndex) => Value (columnIndex)?.ToString ();
		public long GetLong (int columnIndex) => Convert.ToInt64 (Value (columnIndex) ?? 0);
		public int GetInt (int columnIndex) => Convert.ToInt32 (Value (columnIndex) ?? 0);
		public bool MoveToFirst () { position = 0; return rows.Count > 0; }
		public bool MoveToNext () { if (position < rows.Count) position++; return position < rows.Count; }
		public void Close () { }
	}
}

namespace Android.Provider
{
	using Android.Content;
	using Android.Database;
	using Uri = Android.Net.Uri;

	public static class ContactsContract
	{
		public const string Authority = "com.android.contacts";
		public static class RawContacts { public static Uri ContentUri { get; } = Uri.Parse ("content://com.android.contacts/raw_contacts"); }
		public static class Data { public static Uri ContentUri { get; } = Uri.Parse ("content://com.android.contacts/data"); }
	}

	public static class CalendarContract
	{
		public const string Authority = "com.android.calendar";
		public static class Calendars { public static Uri ContentUri { get; } = Uri.Parse ("content://com.android.calendar/calendars"); }
		public static class Events { public static Uri ContentUri { get; } = Uri.Parse ("content://com.android.calendar/events"); }
		public static class Reminders { public static Uri ContentUri { get; } = Uri.Parse ("content://com.android.calendar/reminders"); }
	}

	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";

		public static class Images
		{
			public static class Media
			{
				public static Uri ExternalContentUri { get; } = Uri.Parse ("content://media/external/images/media");
				public static Uri InternalContentUri { get; } = Uri.Parse ("content://media/internal/images/media");

				public static class InterfaceConsts
				{
					public const string Id = "_id";
					public const string Data = "_data";
					public const string DisplayName = "_display_name";
				}

				// a picked image's own row: its id column holds "image:ID"
				public static ICursor Query (ContentResolver cr, Uri uri, string[] projection)
				{
					var id = uri.LastPathSegment;
					if (id == null)
						return null;
					return new MemoryCursor (new [] { "document_id" }, new List<object[]> { new object[] { id.Contains (':') ? id : "image:" + id } });
				}
			}
		}
	}

	public static class Settings
	{
		public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
		public const string ActionIgnoreBatteryOptimizationSettings = "android.settings.IGNORE_BATTERY_OPTIMIZATION_SETTINGS";
		public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

		public static class Secure
		{
			public const string AndroidId = "android_id";
			/// <summary>
			/// Only android_id has a value in this stub, and every other name gives null.
			/// </summary>
			public static string GetString (ContentResolver resolver, string name) => name == AndroidId ? Android.Host.Phone.AndroidId : null;
		}

		public static class Global
		{
			public const string AnimatorDurationScale = "animator_duration_scale";
			/// <summary>
			/// This always returns the given default, never a value the device has set.
			/// </summary>
			public static float GetFloat (ContentResolver cr, string name, float def) => def;
		}
	}
}
