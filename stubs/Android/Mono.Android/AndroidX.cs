// Stands in for the AndroidX libraries (core, appcompat, fragment, lifecycle, camera): permissions go through the device program's dialogs, the camera has no frames.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Core.App
{
	public static class ActivityCompat
	{
		public static void RequestPermissions (Android.App.Activity activity, string[] permissions, int requestCode) => Android.Host.Phone.RequestPermissions (activity, permissions, requestCode);
		// a rationale is due for what the user denied before
		public static bool ShouldShowRequestPermissionRationale (Android.App.Activity activity, string permission) => Android.Host.Phone.WasDenied (permission);

		public interface IOnRequestPermissionsResultCallback : IJavaObject
		{
			void OnRequestPermissionsResult (int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults);
		}
	}

	public class NotificationCompat
	{
		public const int PriorityDefault = 0;
		public const int PriorityHigh = 1;
		public const int PriorityMax = 2;

		public class Builder : Java.Lang.Object
		{
			readonly Notification n = new Notification ();
			public Builder (Context context, string channelId) { n.ChannelId = channelId; }
			public Builder SetContentTitle (string title) { n.ContentTitle = title; return this; }
			public Builder SetContentText (string text) { n.ContentText = text; return this; }
			public Builder SetContentIntent (PendingIntent intent) { n.ContentIntent = intent; return this; }
			public Builder SetChannelId (string channelId) { n.ChannelId = channelId; return this; }
			public Builder SetOngoing (bool ongoing) { n.Ongoing = ongoing; return this; }
			/// <summary>
			/// The small icon, large icon, color, auto-cancel, priority, sound and vibration are
			/// dropped in this stub, while AndroidX stores each of them on the built notification.
			/// </summary>
			public Builder SetSmallIcon (int icon) => this;
			public Builder SetLargeIcon (Android.Graphics.Bitmap icon) => this;
			public Builder SetColor (int argb) => this;
			public Builder SetAutoCancel (bool autoCancel) => this;
			public Builder SetPriority (int priority) => this;
			public Builder SetSound (Android.Net.Uri sound) => this;
			public Builder SetVibrate (long[] pattern) => this;
			/// <summary>
			/// A big-text style overwrites the content text here, whereas AndroidX keeps the
			/// content text for the collapsed view and shows the big text only when expanded.
			/// </summary>
			public Builder SetStyle (Style style) { if (style is BigTextStyle b && b.text != null) n.ContentText = b.text; return this; }
			/// <summary>
			/// Each call hands back the same Notification object, so later setter calls change
			/// notifications already built, unlike AndroidX, which builds a new one each time.
			/// </summary>
			public Notification Build () => n;
		}

		public abstract class Style : Java.Lang.Object { }

		public class BigTextStyle : Style
		{
			internal string text;
			public BigTextStyle BigText (string cs) { text = cs; return this; }
		}

		public class BigPictureStyle : Style
		{
			public BigPictureStyle BigPicture (Android.Graphics.Bitmap b) => this;
		}
	}

	public class NotificationManagerCompat : Java.Lang.Object
	{
		public static NotificationManagerCompat From (Context context) => new NotificationManagerCompat ();
		/// <summary>
		/// Always true in this stub, while AndroidX reports whether the user has turned
		/// notifications off for the app.
		/// </summary>
		public bool AreNotificationsEnabled () => true;
		public void Notify (int id, Notification notification) => Android.Host.Phone.Notify (null, id, notification);
	}
}

namespace AndroidX.Core.Content
{
	public static class ContextCompat
	{
		public static Permission CheckSelfPermission (Context context, string permission) => Android.Host.Phone.Check (permission);
		public static Java.Util.Concurrent.IExecutor GetMainExecutor (Context context) => new MainExecutor ();

		sealed class MainExecutor : Java.Lang.Object, Java.Util.Concurrent.IExecutor
		{
			public void Execute (Java.Lang.IRunnable command) => new Handler (Looper.MainLooper).Post (command);
		}
	}

	// a file's content uri names its path under the provider's authority
	public class FileProvider : Java.Lang.Object
	{
		/// <summary>
		/// Any file gets a uri here, without the check AndroidX makes against the provider's
		/// configured paths, which throws IllegalArgumentException for a file outside them.
		/// </summary>
		public static Android.Net.Uri GetUriForFile (Context context, string authority, Java.IO.File file)
			=> Android.Net.Uri.Parse ("content://" + authority + "/root" + file.AbsolutePath);

		internal static string PathOf (Android.Net.Uri uri)
		{
			var s = uri?.ToString ();
			int i = s == null ? -1 : s.IndexOf ("/root/", StringComparison.Ordinal);
			return i < 0 ? null : s.Substring (i + 5);
		}
	}
}

namespace AndroidX.Core.View
{
	public static class ViewCompat
	{
		public static void SetImportantForAccessibility (Android.Views.View view, int mode) => view.ImportantForAccessibility = (Android.Views.Accessibility.ImportantForAccessibility) mode;
	}
}

namespace AndroidX.Core.Graphics
{
	public static class ColorUtils
	{
		/// <summary>
		/// There is no range check in this stub, whereas AndroidX throws IllegalArgumentException
		/// when alpha is outside 0 to 255.
		/// </summary>
		public static int SetAlphaComponent (int color, int alpha) => (color & 0x00FFFFFF) | (alpha << 24);
	}
}

namespace AndroidX.Core.Graphics.Drawable
{
	public static class DrawableCompat
	{
		public static Android.Graphics.Drawables.Drawable Wrap (Android.Graphics.Drawables.Drawable drawable) => drawable;
	}
}

namespace AndroidX.Lifecycle
{
	public interface ILifecycleOwner : IJavaObject { }
}

namespace AndroidX.Fragment.App
{
	public class Fragment : Java.Lang.Object, AndroidX.Lifecycle.ILifecycleOwner
	{
		public Fragment () { }
		protected Fragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public FragmentActivity Activity { get; internal set; }
		public Context Context => Activity;
		public Android.Views.View View { get; internal set; }
		public bool IsAdded => Activity != null;
		public virtual Android.Views.View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnCreate (Bundle savedInstanceState) { }
		public virtual void OnDestroy () { }
	}

	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity activity;
		readonly List<Fragment> fragments = new List<Fragment> ();
		internal FragmentManager (FragmentActivity activity) { this.activity = activity; }
		public IList<Fragment> Fragments => fragments.ToArray ();
		public FragmentTransaction BeginTransaction () => new FragmentTransaction (this);

		/// <summary>
		/// Only OnCreate and OnCreateView run here, while AndroidX also moves the fragment through
		/// attach, view-created, start and resume.
		/// </summary>
		internal void Add (int containerViewId, Fragment f)
		{
			fragments.Add (f);
			f.Activity = activity;
			f.OnCreate (null);
			f.View = f.OnCreateView (activity.LayoutInflater, activity.FindViewById<ViewGroup> (containerViewId), null);
			if (f.View != null)
				activity.FindViewById<ViewGroup> (containerViewId)?.AddView (f.View);
		}

		internal void Remove (Fragment f)
		{
			if (!fragments.Remove (f))
				return;
			f.View?.Parent?.RemoveView (f.View);
			f.OnDestroy ();
			f.Activity = null;
		}

		internal IEnumerable<Fragment> In (int containerViewId)
		{
			var container = activity.FindViewById<ViewGroup> (containerViewId);
			foreach (var f in fragments.ToArray ())
				if (container != null && f.View?.Parent == container)
					yield return f;
		}
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager manager;
		readonly List<Action> steps = new List<Action> ();
		internal FragmentTransaction (FragmentManager manager) { this.manager = manager; }
		public FragmentTransaction Add (int containerViewId, Fragment fragment) { steps.Add (() => manager.Add (containerViewId, fragment)); return this; }
		public FragmentTransaction Replace (int containerViewId, Fragment fragment)
		{
			steps.Add (() => { foreach (var f in manager.In (containerViewId)) manager.Remove (f); manager.Add (containerViewId, fragment); });
			return this;
		}
		public FragmentTransaction Remove (Fragment fragment) { steps.Add (() => manager.Remove (fragment)); return this; }
		/// <summary>
		/// Returns 0 in this stub, where AndroidX returns a negative number unless the transaction
		/// was added to the back stack. The stub also lets a transaction run again after a second
		/// commit, which AndroidX rejects with an exception.
		/// </summary>
		public int Commit () { new Handler (Looper.MainLooper).Post (() => steps.ForEach (s => s ())); return 0; }
		public void CommitNow () => steps.ForEach (s => s ());
	}

	public class FragmentActivity : AndroidX.Activity.ComponentActivity
	{
		FragmentManager manager;
		public FragmentActivity () { }
		protected FragmentActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public FragmentManager SupportFragmentManager => manager ??= new FragmentManager (this);
	}
}

namespace AndroidX.Activity
{
	public class ComponentActivity : Android.App.Activity, AndroidX.Lifecycle.ILifecycleOwner
	{
		public ComponentActivity () { }
		protected ComponentActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}

namespace AndroidX.AppCompat.App
{
	public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
	{
		public AppCompatActivity () { }
		protected AppCompatActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	public class AlertDialog : Android.App.AlertDialog
	{
		AlertDialog (Android.App.AlertDialog inner) : base (inner.shown) { }

		public new class Builder : Android.App.AlertDialog.Builder
		{
			public Builder (Context context) : base (context) { }
			public new Builder SetTitle (string title) { base.SetTitle (title); return this; }
			public new Builder SetMessage (string message) { base.SetMessage (message); return this; }
			public new Builder SetView (Android.Views.View view) { base.SetView (view); return this; }
			public new Builder SetCancelable (bool cancelable) { base.SetCancelable (cancelable); return this; }
			public new Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) { base.SetPositiveButton (text, handler); return this; }
			public new Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) { base.SetNegativeButton (text, handler); return this; }
			public new Builder SetNeutralButton (string text, EventHandler<DialogClickEventArgs> handler) { base.SetNeutralButton (text, handler); return this; }
			public new AlertDialog Create () => new AlertDialog (base.Create ());
			public new AlertDialog Show () { var d = Create (); d.Show (); return d; }
		}
	}
}

namespace AndroidX.AppCompat.View.Menu
{
	public interface IMenuView : IJavaObject { }
}

namespace Google.Common.Util.Concurrent
{
	public interface IListenableFuture : Java.Util.Concurrent.IFuture
	{
		void AddListener (Java.Lang.IRunnable listener, Java.Util.Concurrent.IExecutor executor);
	}
}

namespace AndroidX.Camera.Core
{
	using Google.Common.Util.Concurrent;

	public static class TorchState
	{
		public const int Off = 0;
		public const int On = 1;
	}

	public class CameraSelector : Java.Lang.Object
	{
		public const int LensFacingFront = 0;
		public const int LensFacingBack = 1;
		public int LensFacing { get; private set; }
		public class Builder : Java.Lang.Object
		{
			readonly CameraSelector s = new CameraSelector ();
			public Builder RequireLensFacing (int lensFacing) { s.LensFacing = lensFacing; return this; }
			public CameraSelector Build () => s;
		}
	}

	public interface ICameraControl : IJavaObject
	{
		IListenableFuture EnableTorch (bool torch);
	}

	public interface ICameraInfo : IJavaObject
	{
		bool HasFlashUnit { get; }
		AndroidX.Lifecycle.LiveData TorchState { get; }
	}

	public interface ICamera : IJavaObject
	{
		ICameraControl CameraControl { get; }
		ICameraInfo CameraInfo { get; }
	}

	public class UseCase : Java.Lang.Object { }

	public class Preview : UseCase
	{
		/// <summary>
		/// The provider is ignored in this stub, unlike CameraX, which streams preview frames to
		/// it.
		/// </summary>
		public void SetSurfaceProvider (ISurfaceProvider surfaceProvider) { }
		public interface ISurfaceProvider : IJavaObject { }
		public class Builder : Java.Lang.Object
		{
			public Preview Build () => new Preview ();
		}
	}

	public interface IImageInfo : IJavaObject
	{
		int RotationDegrees { get; }
	}

	public interface IImageProxy : IJavaObject
	{
		Android.Media.Image Image { get; }
		IImageInfo ImageInfo { get; }
		void Close ();
	}

	public class ImageAnalysis : UseCase
	{
		public const int StrategyKeepOnlyLatest = 0;
		public const int StrategyBlockProducer = 1;
		public void SetAnalyzer (Java.Util.Concurrent.IExecutor executor, IAnalyzer analyzer) { }
		public interface IAnalyzer : IJavaObject
		{
			void Analyze (IImageProxy image);
		}
		public class Builder : Java.Lang.Object
		{
			/// <summary>
			/// The resolution and backpressure settings are ignored by this stub builder.
			/// </summary>
			public Builder SetTargetResolution (Android.Util.Size resolution) => this;
			public Builder SetBackpressureStrategy (int strategy) => this;
			public ImageAnalysis Build () => new ImageAnalysis ();
		}
	}
}

namespace Android.Media
{
	public class Image : Java.Lang.Object
	{
		public int Width { get; }
		public int Height { get; }
	}
}

namespace AndroidX.Lifecycle
{
	public class LiveData : Java.Lang.Object
	{
		public LiveData (Java.Lang.Object value) { Value = value; }
		public Java.Lang.Object Value { get; }
	}
}

namespace AndroidX.Camera.Lifecycle
{
	using AndroidX.Camera.Core;
	using Google.Common.Util.Concurrent;

	// this device has no camera: binding gives a camera without flash that delivers no frames
	public class ProcessCameraProvider : Java.Lang.Object
	{
		public static IListenableFuture GetInstance (Context context) => new Ready (new ProcessCameraProvider ());
		public ICamera BindToLifecycle (AndroidX.Lifecycle.ILifecycleOwner owner, CameraSelector selector, params UseCase[] useCases) => new NoCamera ();
		public void UnbindAll () { }

		sealed class Ready : Java.Lang.Object, IListenableFuture
		{
			readonly Java.Lang.Object value;
			public Ready (Java.Lang.Object value) { this.value = value; }
			public Java.Lang.Object Get () => value;
			public void AddListener (Java.Lang.IRunnable listener, Java.Util.Concurrent.IExecutor executor) => executor.Execute (listener);
		}

		sealed class NoCamera : Java.Lang.Object, ICamera, ICameraControl, ICameraInfo
		{
			public ICameraControl CameraControl => this;
			public ICameraInfo CameraInfo => this;
			public bool HasFlashUnit => false;
			public AndroidX.Lifecycle.LiveData TorchState { get; } = new AndroidX.Lifecycle.LiveData (AndroidX.Camera.Core.TorchState.Off);
			public IListenableFuture EnableTorch (bool torch) => new Ready (null);
		}
	}
}

namespace AndroidX.Camera.View
{
	public class PreviewView : Android.Widget.FrameLayout
	{
		public PreviewView (Context context) : base (context) { }
		/// <summary>
		/// Always null here, while the CameraX view returns its own provider.
		/// </summary>
		public AndroidX.Camera.Core.Preview.ISurfaceProvider SurfaceProvider { get; } = null;
	}
}
