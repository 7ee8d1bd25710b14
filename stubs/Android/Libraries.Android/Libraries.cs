// Stands in for the Android halves of ZXing.Net.Mobile, Syncfusion SfComboBox, XF.Material, FFImageLoading and Xamarin.Forms.Maps: their start calls and the native views 008 makes.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace ZXing.Mobile
{
	// the camera preview of a scanner: while it scans, a code the device reads (Deliver) answers it
	public class ZXingSurfaceView : FrameLayout
	{
		static readonly List<ZXingSurfaceView> scanning = new List<ZXingSurfaceView> ();
		Action<ZXing.Result> onResult;

		public ZXingSurfaceView (Android.App.Activity activity, MobileBarcodeScanningOptions options) : base (activity) { Options = options; }

		public MobileBarcodeScanningOptions Options { get; private set; }
		public bool IsTorchOn { get; private set; }

		public void StartScanning (Action<ZXing.Result> scanResultHandler, MobileBarcodeScanningOptions options = null)
		{
			onResult = scanResultHandler;
			Options = options ?? Options;
			lock (scanning)
				if (!scanning.Contains (this))
					scanning.Add (this);
		}

		public void StopScanning () { lock (scanning) scanning.Remove (this); }
		public void Torch (bool on) => IsTorchOn = on;

		// the device's camera read a code: every scanning view gets it on the main thread; false when none scans
		public static bool Deliver (string text, BarcodeFormat format = BarcodeFormat.QR_CODE)
		{
			ZXingSurfaceView[] all;
			lock (scanning)
				all = scanning.ToArray ();
			foreach (var v in all)
				if (v.Options?.PossibleFormats == null || v.Options.PossibleFormats.Count == 0 || v.Options.PossibleFormats.Contains (format))
					new Handler (Looper.MainLooper).Post (() => v.onResult?.Invoke (new ZXing.Result (text, null, null, format)));
			return all.Length > 0;
		}
	}
}

namespace ZXing.Net.Mobile.Forms.Android
{
	public static class Platform
	{
		public static bool IsInitialized { get; private set; }
		public static void Init () => IsInitialized = true;
	}
}

namespace Syncfusion.Android.ComboBox
{
	// the native combo box: a text field the user types into, with a drop-down
	public class SfComboBox : FrameLayout
	{
		readonly AutoCompleteTextView editText;
		public SfComboBox (Context context) : base (context) { editText = new AutoCompleteTextView (context); AddView (editText); }
		public AutoCompleteTextView GetAutoEditText () => editText;
	}
}

namespace Syncfusion.XForms.Android.ComboBox
{
	using Xamarin.Forms.Platform.Android;

	public class SfComboBoxRenderer : ViewRenderer<Syncfusion.XForms.ComboBox.SfComboBox, Syncfusion.Android.ComboBox.SfComboBox>
	{
		public SfComboBoxRenderer (Context context) : base (context) { }
		protected override void OnElementChanged (ElementChangedEventArgs<Syncfusion.XForms.ComboBox.SfComboBox> e)
		{
			if (e.NewElement != null && Control == null)
				SetNativeControl (new Syncfusion.Android.ComboBox.SfComboBox (Context));
		}
	}
}

namespace Syncfusion.SfPdfViewer.XForms.Android
{
	public static class SfPdfDocumentViewRenderer
	{
		public static void Init () { }
	}
}

namespace XF.Material.Droid
{
	public static class Material
	{
		public static bool IsInitialized { get; private set; }
		public static void Init (Context context, Bundle bundle) => IsInitialized = true;
	}
}

namespace FFImageLoading.Forms.Platform
{
	public static class CachedImageRenderer
	{
		public static bool IsInitialized { get; private set; }
		public static void Init (bool? enableFastRenderer) => IsInitialized = true;
	}
}

namespace Xamarin
{
	public static class FormsMaps
	{
		public static bool IsInitialized { get; private set; }
		public static void Init (Context context, Bundle bundle) => IsInitialized = true;
	}
}
