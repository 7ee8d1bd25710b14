// Stands in for Mono.Android's Android.App: activities, services, dialogs, toasts and notifications shown to the device program (Android.Host.Phone).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	public class Application : ContextWrapper
	{
		static Context context;
		public static Context Context => context ??= new Application ();
		public Application () { context ??= this; }
		public Application (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { context ??= this; }
		public override Context ApplicationContext => this;
		public virtual void OnCreate () { }
	}

	public class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper () { }
		protected ContextThemeWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	public class Activity : ContextThemeWrapper
	{
		readonly Window window;
		View content;

		public Activity () { window = new Window (this); }
		protected Activity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { window = new Window (this); }

		public Intent Intent { get; set; } = new Intent (Intent.ActionMain);
		public Window Window => window;
		public LayoutInflater LayoutInflater => new LayoutInflater (this);
		public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
		public View CurrentFocus { get; set; }
		public bool IsFinishing { get; private set; }
		public bool IsDestroyed { get; private set; }
		public View ContentView => content;

		public void RunOnUiThread (Action action)
		{
			if (Looper.MainLooper.IsCurrentThread)
				action ();
			else
				new Handler (Looper.MainLooper).Post (action);
		}
		public void RunOnUiThread (Java.Lang.IRunnable action) => RunOnUiThread (action.Run);

		public virtual void SetContentView (View view) { content = view; }
		public virtual void SetContentView (int layoutResID) { content = LayoutInflater.Inflate (layoutResID, null); }
		public T FindViewById<T> (int id) where T : View => content?.FindViewById<T> (id);
		public virtual void StartActivityForResult (Intent intent, int requestCode) => Android.Host.Phone.StartActivity (this, intent, requestCode);
		/// <summary>
		/// This stub only sets IsFinishing and calls no life-cycle method, unlike Android, where
		/// the system then pauses, stops and destroys the activity.
		/// </summary>
		public virtual void Finish () { IsFinishing = true; }
		public virtual void OnBackPressed () => Finish ();
		/// <summary>
		/// This returns false without passing the event to any view, unlike Android, which
		/// dispatches it through the window to the view tree.
		/// </summary>
		public virtual bool DispatchTouchEvent (MotionEvent ev) => false;
		public virtual bool OnTouchEvent (MotionEvent e) => false;

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnNewIntent (Intent intent) { }
		protected virtual void OnActivityResult (int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult (int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
		public virtual void OnConfigurationChanged (Android.Content.Res.Configuration newConfig) { }
		public virtual void OnTrimMemory ([GeneratedEnum] TrimMemory level) { }
		public virtual void OnLowMemory () { }

		// The device program drives the life cycle through these, as the system does.
		public void PerformAttach (Context @base) => AttachBaseContext (@base);
		public void PerformCreate (Bundle savedInstanceState) { Android.Host.Phone.Attach (this); OnCreate (savedInstanceState); }
		public void PerformStart () => OnStart ();
		public void PerformResume () => OnResume ();
		public void PerformPause () => OnPause ();
		public void PerformStop () => OnStop ();
		public void PerformDestroy () { OnDestroy (); IsDestroyed = true; Android.Host.Phone.Detach (this); }
		public void PerformNewIntent (Intent intent) { Intent = intent; OnNewIntent (intent); }
		public void PerformActivityResult (int requestCode, Result resultCode, Intent data) => OnActivityResult (requestCode, resultCode, data);
		public void PerformRequestPermissionsResult (int requestCode, string[] permissions, Permission[] grantResults) => OnRequestPermissionsResult (requestCode, permissions, grantResults);
		public void PerformConfigurationChanged (Android.Content.Res.Configuration newConfig) => OnConfigurationChanged (newConfig);
		public void PerformTrimMemory (TrimMemory level) => OnTrimMemory (level);
		public void PerformLowMemory () => OnLowMemory ();
	}

	public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

	[Flags]
	public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

	[Flags]
	public enum StopForegroundFlags { Remove = 1, Detach = 2 }

	public abstract class Service : ContextWrapper
	{
		public Service () { }
		protected Service (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public abstract IBinder OnBind (Intent intent);
		public virtual void OnCreate () { }
		public virtual StartCommandResult OnStartCommand (Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
		public virtual void OnDestroy () { }
		public void StartForeground (int id, Notification notification) => Android.Host.Phone.Notify (null, id, notification);
		/// <summary>
		/// Both overloads do nothing in this stub, unlike Android, which ends the foreground state
		/// and can remove the notification that StartForeground posted.
		/// </summary>
		public void StopForeground (bool removeNotification) { }
		public void StopForeground (StopForegroundFlags flags) { }
		public void StopSelf () => Android.Host.Phone.StopService (new Intent (this, GetType ()));
	}

	public enum NotificationImportance { Unspecified = -1000, None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }

	public class NotificationChannel : Java.Lang.Object
	{
		public NotificationChannel (string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
		public string Id { get; }
		public string Name { get; }
		public NotificationImportance Importance { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// This method and the next three discard their argument in this stub, while Android stores
		/// these settings on the channel.
		/// </summary>
		public void EnableLights (bool lights) { }
		public void EnableVibration (bool vibration) { }
		public void SetShowBadge (bool showBadge) { }
		public void SetVibrationPattern (long[] pattern) { }
	}

	public class Notification : Java.Lang.Object
	{
		public string ChannelId { get; set; }
		public string ContentTitle { get; set; }
		public string ContentText { get; set; }
		public PendingIntent ContentIntent { get; set; }
		public bool Ongoing { get; set; }
		public override string ToString () => ContentTitle + ": " + ContentText;
	}

	public class NotificationManager : Java.Lang.Object
	{
		internal readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel> ();
		public void CreateNotificationChannel (NotificationChannel channel) { lock (channels) channels [channel.Id] = channel; }
		public NotificationChannel GetNotificationChannel (string channelId) { lock (channels) return channels.TryGetValue (channelId, out var c) ? c : null; }
		public void Notify (int id, Notification notification) => Android.Host.Phone.Notify (null, id, notification);
		public void Notify (string tag, int id, Notification notification) => Android.Host.Phone.Notify (tag, id, notification);
		public void Cancel (int id) => Android.Host.Phone.CancelNotification (null, id);
		public void CancelAll () => Android.Host.Phone.CancelNotification (null, null);
		/// <summary>
		/// This is always true here, while Android reports false once the user has turned
		/// notifications off for the app.
		/// </summary>
		public bool AreNotificationsEnabled () => true;
	}

	[Flags]
	public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000, Mutable = 0x02000000 }

	public sealed class PendingIntent : Java.Lang.Object
	{
		PendingIntent (Context context, Intent intent, bool service) { Context = context; Intent = intent; IsService = service; }
		public Context Context { get; }
		public Intent Intent { get; }
		bool IsService { get; }
		/// <summary>
		/// This method and GetService ignore the request code and flags in this stub. Android uses
		/// the request code to tell pending intents apart and the flags to decide whether an
		/// existing one is reused, updated or cancelled.
		/// </summary>
		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags) => new PendingIntent (context, intent, false);
		public static PendingIntent GetService (Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags) => new PendingIntent (context, intent, true);
		public void Send ()
		{
			if (IsService)
				Android.Host.Phone.StartService (Intent);
			else
				Android.Host.Phone.StartActivity (Context, Intent, -1);
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which) { Which = which; }
		public int Which { get; }
	}

	public class AlertDialog : Java.Lang.Object, IDialogInterface
	{
		internal readonly Android.Host.Phone.Dialog shown;
		internal AlertDialog (Android.Host.Phone.Dialog dialog) { shown = dialog; }
		public void Show () => Android.Host.Phone.ShowDialog (shown);
		public void Dismiss () => Android.Host.Phone.DismissDialog (shown);
		public void Cancel () => Dismiss ();

		public class Builder : Java.Lang.Object
		{
			readonly Android.Host.Phone.Dialog dialog = new Android.Host.Phone.Dialog ();
			public Builder (Context context) { }
			public Builder SetTitle (string title) { dialog.Title = title; return this; }
			public Builder SetMessage (string message) { dialog.Message = message; return this; }
			public Builder SetView (View view) { dialog.View = view; return this; }
			/// <summary>
			/// This is ignored in this stub, so nothing records whether the dialog can be
			/// cancelled, unlike Android's builder.
			/// </summary>
			public Builder SetCancelable (bool cancelable) { return this; }
			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.AddButton (text, -1, handler); return this; }
			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.AddButton (text, -2, handler); return this; }
			public Builder SetNeutralButton (string text, EventHandler<DialogClickEventArgs> handler) { dialog.AddButton (text, -3, handler); return this; }
			public AlertDialog Create () => new AlertDialog (dialog);
			public AlertDialog Show () { var d = Create (); d.Show (); return d; }
		}
	}

	public interface IDialogInterface : IJavaObject
	{
		void Dismiss ();
		void Cancel ();
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public bool HardwareAccelerated { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public bool ResizeableActivity { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public bool Exported { get; set; }
		public string Name { get; set; }
		public bool NoHistory { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
		public string Name { get; set; }
		public ForegroundService ForegroundServiceType { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataHost { get; set; }
		public string DataPathPrefix { get; set; }
		public bool AutoVerify { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
	}

	[AttributeUsage (AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class UsesPermissionAttribute : Attribute
	{
		public UsesPermissionAttribute (string name) { Name = name; }
		public string Name { get; }
	}
}

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
			public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
			public const string BluetoothConnect = "android.permission.BLUETOOTH_CONNECT";
			public const string BluetoothScan = "android.permission.BLUETOOTH_SCAN";
			public const string Camera = "android.permission.CAMERA";
			public const string ReadCalendar = "android.permission.READ_CALENDAR";
			public const string WriteCalendar = "android.permission.WRITE_CALENDAR";
			public const string ReadContacts = "android.permission.READ_CONTACTS";
			public const string WriteContacts = "android.permission.WRITE_CONTACTS";
			public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
			public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
		}
	}
}
