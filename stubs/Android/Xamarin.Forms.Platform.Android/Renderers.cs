// Stands in for Xamarin.Forms.Platform.Android's activity, renderers, effects and extensions: renderers keep their element and a plain native view.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AColor = Android.Graphics.Color;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
	{
		Application application;
		bool started, paused;

		public FormsAppCompatActivity () { }

		// keeps the app: Application.Current is it, and its MainPage is what the device shows;
		// every element that joins it is on the platform from then on, as when its renderer is made
		protected void LoadApplication (Application application)
		{
			this.application = application ?? throw new ArgumentNullException (nameof (application));
			Application.SetCurrentApplication (application);
			application.DescendantAdded += (s, e) => Enable (e.Element);
			application.ModalPushed += (s, e) => Enable (e.Modal);
			application.PropertyChanged += (s, e) => { if (e.PropertyName == nameof (Application.MainPage) && application.MainPage != null) Enable (application.MainPage); };
			Enable (application);
		}

		static void Enable (Element element)
		{
			if (element is VisualElement v)
				Join (v);
			foreach (var d in element.Descendants ())
				if (d is VisualElement dv)
					Join (dv);
		}

		static void Join (VisualElement view)
		{
			if (!view.IsPlatformEnabled && view is DatePicker date)
				date.FocusChangeRequested += OpenDateDialog;
			view.IsPlatformEnabled = true;
		}

		// a date picker asked for the focus opens its date dialog (shown or not, as the platform's
		// renderer does); it stays focused while the dialog is open
		static void OpenDateDialog (object sender, VisualElement.FocusRequestArgs e)
		{
			((IElementController) sender).SetValueFromRenderer (VisualElement.IsFocusedPropertyKey, e.Focus);
			e.Result = true;
		}

		public void SetStatusBarColor (AColor color) => Window.SetStatusBarColor (color);

		protected override void OnStart ()
		{
			base.OnStart ();
			if (!started) {
				started = true;
				application?.SendStart ();
			}
		}

		protected override void OnPause ()
		{
			base.OnPause ();
			paused = true;
			application?.SendSleep ();
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			if (paused) {
				paused = false;
				application?.SendResume ();
			}
		}

		public override void OnBackPressed ()
		{
			if (application?.MainPage?.SendBackButtonPressed () ?? false)
				return;
			base.OnBackPressed ();
		}
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs (TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public interface IVisualElementRenderer
	{
		VisualElement Element { get; }
		AView View { get; }
		void SetElement (VisualElement element);
	}

	public abstract class VisualElementRenderer<TElement> : FrameLayout, IVisualElementRenderer where TElement : VisualElement
	{
		protected VisualElementRenderer (Context context) : base (context) { }

		public TElement Element { get; private set; }
		VisualElement IVisualElementRenderer.Element => Element;
		public AView View => this;

		public void SetElement (VisualElement element)
		{
			var old = Element;
			if (old != null)
				old.PropertyChanged -= OnElementPropertyChanged;
			// An element of another type throws InvalidCastException here, where the platform's
			// renderer throws ArgumentException.
			Element = (TElement) element;
			if (Element != null)
				Element.PropertyChanged += OnElementPropertyChanged;
			OnElementChanged (new ElementChangedEventArgs<TElement> (old, Element));
		}

		protected virtual void OnElementChanged (ElementChangedEventArgs<TElement> e) { }
		protected virtual void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e) { }

		protected override void Dispose (bool disposing)
		{
			if (disposing && Element != null)
				Element.PropertyChanged -= OnElementPropertyChanged;
			base.Dispose (disposing);
		}
	}

	public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
	{
		protected ViewRenderer (Context context) : base (context) { }
		public TNativeView Control { get; private set; }

		protected void SetNativeControl (TNativeView control)
		{
			if (Control != null)
				RemoveView (Control);
			Control = control;
			if (control != null)
				AddView (control);
		}
	}

	// the platform notes on each element the renderer it made for it and clears the note when it lets it go
	public static class Platform
	{
		public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached ("Renderer", typeof (IVisualElementRenderer), typeof (Platform), null);

		public static IVisualElementRenderer GetRenderer (VisualElement element) => (IVisualElementRenderer) element.GetValue (RendererProperty);
		public static void SetRenderer (VisualElement element, IVisualElementRenderer renderer) => element.SetValue (RendererProperty, renderer);

		// what an element without a registered renderer gets
		public class DefaultRenderer : VisualElementRenderer<VisualElement>
		{
			public DefaultRenderer (Context context) : base (context) { }

			// a scroll view goes at once where the app asks it to and tells it the scroll is done
			protected override void OnElementChanged (ElementChangedEventArgs<VisualElement> e)
			{
				if (e.OldElement is ScrollView old)
					old.ScrollToRequested -= ScrollTo;
				if (e.NewElement is ScrollView scroll)
					scroll.ScrollToRequested += ScrollTo;
			}

			static void ScrollTo (object sender, ScrollToRequestedEventArgs e)
			{
				var scroll = (IScrollViewController) sender;
				Point to = e.Mode == ScrollToMode.Element ? scroll.GetScrollPositionForElement ((VisualElement) e.Element, e.Position) : new Point (e.ScrollX, e.ScrollY);
				scroll.SetScrolledPosition (Math.Max (0, to.X), Math.Max (0, to.Y));
				scroll.SendScrollFinished ();
			}

			protected override void Dispose (bool disposing)
			{
				if (disposing && Element is ScrollView scroll)
					scroll.ScrollToRequested -= ScrollTo;
				base.Dispose (disposing);
			}
		}
	}

	public class ViewRenderer : ViewRenderer<View, AView>
	{
		public ViewRenderer (Context context) : base (context) { }
	}

	public class PageRenderer : VisualElementRenderer<Page>
	{
		public PageRenderer () : base (global::Android.App.Application.Context) { }
		public PageRenderer (Context context) : base (context) { }
	}

	// the text controls are made by the base, as the platform's renderers do, and carry the element's text
	public class LabelRenderer : ViewRenderer<Label, TextView>
	{
		public LabelRenderer (Context context) : base (context) { }
		/// <summary>
		/// Only the text is carried; font, colour and alignment are not applied as the platform's
		/// renderer applies them.
		/// </summary>
		protected override void OnElementChanged (ElementChangedEventArgs<Label> e)
		{
			if (e.NewElement != null && Control == null)
				SetNativeControl (new TextView (Context));
			if (e.NewElement != null)
				Control.Text = e.NewElement.Text;
		}
		protected override void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == Label.TextProperty.PropertyName && Control != null)
				Control.Text = Element.Text;
		}
	}

	public abstract class InputViewRenderer<TView> : ViewRenderer<TView, EditText> where TView : InputView
	{
		protected InputViewRenderer (Context context) : base (context) { }
		/// <summary>
		/// Typing in the EditText is not written back to the element's Text, as the platform's
		/// renderer does.
		/// </summary>
		protected override void OnElementChanged (ElementChangedEventArgs<TView> e)
		{
			if (e.NewElement != null && Control == null)
				SetNativeControl (new EditText (Context));
			if (e.NewElement != null) {
				Control.SetText (e.NewElement.Text);
				Control.Hint = e.NewElement.Placeholder;
			}
		}
		protected override void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == InputView.TextProperty.PropertyName && Control != null)
				Control.SetText (Element.Text);
		}
		/// <summary>
		/// Children are never drawn, while a FrameLayout normally draws them.
		/// </summary>
		protected override bool DrawChild (global::Android.Graphics.Canvas canvas, AView child, long drawingTime) => false;
	}

	public class EntryRenderer : InputViewRenderer<Entry>
	{
		public EntryRenderer (Context context) : base (context) { }
	}

	public class EditorRenderer : InputViewRenderer<Editor>
	{
		public EditorRenderer (Context context) : base (context) { }
	}

	public class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
	{
		public DatePickerRenderer (Context context) : base (context) { }
		/// <summary>
		/// The date is shown once; later Date or Format changes are not shown, unlike the
		/// platform's renderer.
		/// </summary>
		protected override void OnElementChanged (ElementChangedEventArgs<DatePicker> e)
		{
			if (e.NewElement != null && Control == null)
				SetNativeControl (new EditText (Context));
			if (e.NewElement != null)
				Control.SetText (e.NewElement.Date.ToString (e.NewElement.Format));
		}
	}

	public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
	{
		public WebViewRenderer () : base (Forms.Context ?? global::Android.App.Application.Context) { }
		public WebViewRenderer (Context context) : base (context) { }
		/// <summary>
		/// The element's Source is never loaded into the WebView, as the platform's renderer loads
		/// it.
		/// </summary>
		protected override void OnElementChanged (ElementChangedEventArgs<WebView> e)
		{
			if (e.NewElement != null && Control == null)
				SetNativeControl (new global::Android.Webkit.WebView (Context));
		}
	}

	public abstract class PlatformEffect : PlatformEffect<ViewGroup, AView> { }

	public static class ColorExtensions
	{
		public static AColor ToAndroid (this Color self) => self.IsDefault ? AColor.Black : new AColor ((byte) (self.R * 255), (byte) (self.G * 255), (byte) (self.B * 255), (byte) (self.A * 255));
		public static AColor ToAndroid (this Color self, Color defaultColor) => (self.IsDefault ? defaultColor : self).ToAndroid ();
		public static Color ToColor (this AColor color) => Color.FromRgba (color.R, color.G, color.B, color.A);
	}

	public static class ContextExtensions
	{
		static float Density (Context context) => (context?.Resources ?? global::Android.Content.Res.Resources.System).DisplayMetrics.Density;
		public static float ToPixels (this Context self, double dp) => (float) Math.Ceiling (dp * Density (self));
		public static double FromPixels (this Context self, double pixels) => pixels / Density (self);
		public static global::Android.App.Activity GetActivity (this Context context)
		{
			while (context != null) {
				if (context is global::Android.App.Activity a)
					return a;
				context = (context as ContextWrapper)?.BaseContext;
			}
			return null;
		}
	}
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
	public class FrameRenderer : VisualElementRenderer<Frame>
	{
		/// <summary>
		/// The drawable gets none of the frame's colour, corner radius or border, which the
		/// platform's renderer applies.
		/// </summary>
		public FrameRenderer (Context context) : base (context) { Background = new GradientDrawable (); }
		protected AView Control => this;
	}
}
