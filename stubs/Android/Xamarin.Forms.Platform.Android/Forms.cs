// Stands in for Xamarin.Forms.Platform.Android's start: Forms.Init sets headless platform services that run on the main looper, and shows alerts as the device's dialogs.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using AActivity = Android.App.Activity;
using AEditText = Android.Widget.EditText;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static bool IsInitialized { get; private set; }
		public static Context Context { get; private set; }

		public static void SetFlags (params string[] flags) => Device.SetFlags (flags);

		public static void Init (Context activity, Bundle bundle)
		{
			Context = activity;
			if (Looper.MainLooper.Thread == null)
				Looper.PrepareMainLooper ();
			if (IsInitialized)
				return;
			Device.PlatformServices = new Platform.Android.AndroidPlatformServices ();
			Device.Info = new Platform.Android.AndroidDeviceInfo ();
			Device.SetIdiom (TargetIdiom.Phone);
			Device.SetFlowDirection (FlowDirection.LeftToRight);
			Ticker.SetDefault (new Platform.Android.LooperTicker ());
			DependencyService.Register<ISystemResourcesProvider, Platform.Android.ResourcesProvider> ();
			Registrar.RegisterAll (new [] { typeof (ExportRendererAttribute) });
			Platform.Android.Alerts.Subscribe ();
			IsInitialized = true;
		}
	}

	[AttributeUsage (AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute (Type handler, Type target) : base (handler, target) { }
		public ExportRendererAttribute (Type handler, Type target, Type[] supportedVisuals) : base (handler, target, supportedVisuals) { }
	}
}

namespace Xamarin.Forms.Platform.Android
{
	using Color = Xamarin.Forms.Color;

	public class AndroidPlatformServices : IPlatformServices
	{
		static readonly HttpClient http = new HttpClient ();
		static Handler Main => new Handler (Looper.MainLooper);

		public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;
		public string RuntimePlatform => Device.Android;
		public OSAppTheme RequestedTheme => (Forms.Context?.Resources.Configuration.UiMode & global::Android.Content.Res.UiMode.NightMask) == global::Android.Content.Res.UiMode.NightYes ? OSAppTheme.Dark : OSAppTheme.Light;

		public void BeginInvokeOnMainThread (Action action) => Main.Post (action);
		public Ticker CreateTicker () => new LooperTicker ();
		public Assembly[] GetAssemblies () => AppDomain.CurrentDomain.GetAssemblies ();
		public string GetHash (string input) => Hash (SHA256.HashData (Encoding.UTF8.GetBytes (input)));
		public string GetMD5Hash (string input) => Hash (MD5.HashData (Encoding.UTF8.GetBytes (input)));
		static string Hash (byte[] bytes) => string.Concat (bytes.Select (b => b.ToString ("x2")));
		/// <summary>
		/// Gives Color.Default for every name, where the platform's services look the name up among
		/// Android's colours.
		/// </summary>
		public Color GetNamedColor (string name) => Color.Default;

		/// <summary>
		/// Fixed sizes with the element type and useOldSizes ignored, where the platform's services
		/// take sizes from Android's text appearances.
		/// </summary>
		public double GetNamedSize (NamedSize size, Type targetElementType, bool useOldSizes) => size switch {
			NamedSize.Micro => 10,
			NamedSize.Small => 14,
			NamedSize.Medium => 17,
			NamedSize.Large => 22,
			NamedSize.Body => 16,
			NamedSize.Caption => 12,
			NamedSize.Header => 96,
			NamedSize.Title => 24,
			NamedSize.Subtitle => 16,
			_ => 14
		};

		public async Task<Stream> GetStreamAsync (Uri uri, CancellationToken cancellationToken)
		{
			var response = await http.GetAsync (uri, cancellationToken).ConfigureAwait (false);
			return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync ().ConfigureAwait (false) : null;
		}

		public IIsolatedStorageFile GetUserStoreForApplication () => new IsolatedStorage ();

		// an address opened from the app goes out as a VIEW intent, as the platform does
		public void OpenUriAction (Uri uri) => (Forms.Context ?? global::Android.App.Application.Context).StartActivity (new Intent (Intent.ActionView, global::Android.Net.Uri.Parse (uri.OriginalString)));

		public void StartTimer (TimeSpan interval, Func<bool> callback)
		{
			void tick () { if (callback ()) Looper.MainLooper.PostTick (tick, (long) interval.TotalMilliseconds); }
			Main.PostDelayed (tick, (long) interval.TotalMilliseconds);
		}

		public void QuitApplication () => (Forms.Context as AActivity)?.Finish ();

		// no pixels to measure: a text takes a line of average glyphs, anything else a small square
		public SizeRequest GetNativeSize (VisualElement view, double widthConstraint, double heightConstraint)
		{
			string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? (view as Editor)?.Text;
			double fontSize = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? 14;
			if (text == null)
				return new SizeRequest (new Size (Math.Min (40, widthConstraint), Math.Min (40, heightConstraint)));
			double width = text.Length * fontSize * 0.55;
			double lines = double.IsInfinity (widthConstraint) || widthConstraint <= 0 ? 1 : Math.Max (1, Math.Ceiling (width / widthConstraint));
			return new SizeRequest (new Size (Math.Min (width, double.IsInfinity (widthConstraint) ? width : widthConstraint), lines * fontSize * 1.3));
		}

		sealed class IsolatedStorage : IIsolatedStorageFile
		{
			static readonly string root = Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.LocalApplicationData), "isolated");
			static string Full (string path) => Path.Combine (root, path);
			public Task CreateDirectoryAsync (string path) { Directory.CreateDirectory (Full (path)); return Task.CompletedTask; }
			public Task<bool> GetDirectoryExistsAsync (string path) => Task.FromResult (Directory.Exists (Full (path)));
			public Task<bool> GetFileExistsAsync (string path) => Task.FromResult (File.Exists (Full (path)));
			public Task<DateTimeOffset> GetLastWriteTimeAsync (string path) => Task.FromResult (new DateTimeOffset (File.GetLastWriteTimeUtc (Full (path))));
			public Task<Stream> OpenFileAsync (string path, FileMode mode, FileAccess access) => OpenFileAsync (path, mode, access, FileShare.Read);
			public Task<Stream> OpenFileAsync (string path, FileMode mode, FileAccess access, FileShare share)
			{
				Directory.CreateDirectory (Path.GetDirectoryName (Full (path)));
				return Task.FromResult<Stream> (new FileStream (Full (path), mode, access, share));
			}
		}
	}

	public class AndroidDeviceInfo : DeviceInfo
	{
		static global::Android.Util.DisplayMetrics Metrics => global::Android.Content.Res.Resources.System.DisplayMetrics;
		public override Size PixelScreenSize => new Size (Metrics.WidthPixels, Metrics.HeightPixels);
		public override Size ScaledScreenSize => new Size (Metrics.WidthPixels / Metrics.Density, Metrics.HeightPixels / Metrics.Density);
		public override double ScalingFactor => Metrics.Density;
	}

	// animation frames come from the main looper about sixty times a second while something animates
	public class LooperTicker : Ticker
	{
		Timer timer;
		protected override void EnableTimer () => timer ??= new Timer (_ => new Handler (Looper.MainLooper).Post (() => SendSignals (-1)), null, 16, 16);
		protected override void DisableTimer () { timer?.Dispose (); timer = null; }
	}

	public class ResourcesProvider : ISystemResourcesProvider
	{
		public IResourceDictionary GetSystemResources ()
		{
			var d = new ResourceDictionary ();
			void style (string key, double size) => d [key] = new Style (typeof (Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
			style (Device.Styles.TitleStyleKey, 24);
			style (Device.Styles.SubtitleStyleKey, 16);
			style (Device.Styles.BodyStyleKey, 16);
			style (Device.Styles.CaptionStyleKey, 12);
			style (Device.Styles.ListItemTextStyleKey, 16);
			style (Device.Styles.ListItemDetailTextStyleKey, 14);
			return d;
		}
	}

	// Page.DisplayAlert, DisplayActionSheet and DisplayPromptAsync show as the device's dialogs; the pressed button answers them
	static class Alerts
	{
		static readonly object subscriber = new object ();

		internal static void Subscribe ()
		{
			MessagingCenter.Subscribe<Page, AlertArguments> (subscriber, Page.AlertSignalName, (page, a) => {
				var b = new global::Android.App.AlertDialog.Builder (Forms.Context).SetTitle (a.Title).SetMessage (a.Message);
				if (a.Accept != null)
					b.SetPositiveButton (a.Accept, (s, e) => a.SetResult (true));
				b.SetNegativeButton (a.Cancel, (s, e) => a.SetResult (false));
				b.Show ();
			});
			MessagingCenter.Subscribe<Page, ActionSheetArguments> (subscriber, Page.ActionSheetSignalName, (page, a) => {
				var b = new global::Android.App.AlertDialog.Builder (Forms.Context).SetTitle (a.Title);
				foreach (var text in a.Buttons ?? Enumerable.Empty<string> ())
					b.SetNeutralButton (text, (s, e) => a.SetResult (text));
				if (a.Destruction != null)
					b.SetPositiveButton (a.Destruction, (s, e) => a.SetResult (a.Destruction));
				if (a.Cancel != null)
					b.SetNegativeButton (a.Cancel, (s, e) => a.SetResult (a.Cancel));
				b.Show ();
			});
			MessagingCenter.Subscribe<Page, PromptArguments> (subscriber, Page.PromptSignalName, (page, a) => {
				// Keyboard and MaxLength are not applied to the text box, unlike the platform's
				// prompt, which sets them.
				var input = new AEditText (Forms.Context) { Hint = a.Placeholder };
				input.SetText (a.InitialValue);
				new global::Android.App.AlertDialog.Builder (Forms.Context).SetTitle (a.Title).SetMessage (a.Message).SetView (input)
					.SetPositiveButton (a.Accept, (s, e) => a.SetResult (input.Text.ToString ()))
					.SetNegativeButton (a.Cancel, (s, e) => a.SetResult (null))
					.Show ();
			});
		}
	}
}
