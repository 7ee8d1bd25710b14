// Stands in for Mono.Android's Android.Views, Android.Widget and Android.Text: a plain tree of views that keeps its state and draws nothing.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.OS;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum GravityFlags { NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterVertical = 16, CenterHorizontal = 1, Center = 17, FillVertical = 112, FillHorizontal = 7, Fill = 119, Start = 8388611, End = 8388613 }

	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

	[Flags]
	public enum StatusBarVisibility { Visible = 0, Hidden = 1 }

	[Flags]
	public enum SystemUiFlags { Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, LightNavigationBar = 16, LightStatusBar = 8192, Immersive = 2048, ImmersiveSticky = 4096, LayoutStable = 256, LayoutFullscreen = 1024 }

	[Flags]
	public enum WindowManagerFlags { KeepScreenOn = 128, Fullscreen = 1024, Secure = 8192, TranslucentStatus = 67108864, DrawsSystemBarBackgrounds = unchecked((int) 0x80000000) }

	[Flags]
	public enum SoftInput { AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48 }

	public class MotionEvent : Java.Lang.Object
	{
		public MotionEvent (MotionEventActions action, float x, float y) { Action = action; x0 = x; y0 = y; }
		readonly float x0, y0;
		public MotionEventActions Action { get; }
		public float GetX () => x0;
		public float GetY () => y0;
		/// <summary>
		/// Raw coordinates equal the view-relative ones here; in Android, RawX and RawY are screen
		/// coordinates.
		/// </summary>
		public float RawX => x0;
		public float RawY => y0;
	}

	public class View : Java.Lang.Object
	{
		public View (Context context) { Context = context; }
		public View (Context context, IAttributeSet attrs) : this (context) { }
		public View (Context context, IAttributeSet attrs, int defStyleAttr) : this (context) { }
		protected View (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Context Context { get; private set; }
		public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.System;
		public int Id { get; set; } = -1;
		public ViewStates Visibility { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams (-1, -2);
		public Drawable Background { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Focusable { get; set; }
		public bool FocusableInTouchMode { get; set; }
		public bool Clickable { get; set; }
		public bool LongClickable { get; set; }
		public bool HorizontalScrollBarEnabled { get; set; }
		public bool VerticalScrollBarEnabled { get; set; }
		public string ContentDescription { get; set; }
		public float Alpha { get; set; } = 1;
		public int Width { get; protected set; }
		public int Height { get; protected set; }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		/// <summary>
		/// Only this view's own Visibility is checked here; Android's IsShown also requires every
		/// ancestor to be visible and the view to be attached to a window.
		/// </summary>
		public bool IsShown => Visibility == ViewStates.Visible;
		public ViewGroup Parent { get; internal set; }
		public IBinder WindowToken { get; } = null;
		public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver ();
		public Android.Views.Accessibility.ImportantForAccessibility ImportantForAccessibility { get; set; }
		public SystemUiFlags SystemUiFlags { get; set; }
		public StatusBarVisibility SystemUiVisibility { get; set; }

		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler Click;

		public void SetPadding (int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
		public virtual void SetBackgroundColor (Color color) => Background = new ColorDrawable (color);
		public void Invalidate () { }
		public void RequestLayout () { }
		public void BringToFront () { }
		public bool RequestFocus () => Focusable;
		public void ClearFocus () { }
		public bool PerformClick () { Click?.Invoke (this, EventArgs.Empty); return Click != null; }
		public virtual bool DispatchTouchEvent (MotionEvent e)
		{
			if (Touch != null) { var args = new TouchEventArgs (true, e); Touch (this, args); if (args.Handled) return true; }
			return OnTouchEvent (e);
		}
		public virtual bool OnTouchEvent (MotionEvent e) => false;
		protected virtual void OnVisibilityChanged (View changedView, [GeneratedEnum] ViewStates visibility) { }
		protected virtual void OnConfigurationChanged (Android.Content.Res.Configuration newConfig) { }
		protected virtual void OnSizeChanged (int w, int h, int oldw, int oldh) { }
		protected virtual void OnLayout (bool changed, int l, int t, int r, int b) { }
		/// <summary>
		/// OnLayout always gets changed = true here, whereas Android passes whether size or
		/// position changed; the position itself is not kept, only Width and Height.
		/// </summary>
		public void Layout (int l, int t, int r, int b) { int ow = Width, oh = Height; Width = r - l; Height = b - t; if (ow != Width || oh != Height) OnSizeChanged (Width, Height, ow, oh); OnLayout (true, l, t, r, b); }

		readonly List<IOnAttachStateChangeListener> attachListeners = new List<IOnAttachStateChangeListener> ();
		public void AddOnAttachStateChangeListener (IOnAttachStateChangeListener listener) => attachListeners.Add (listener);
		public void RemoveOnAttachStateChangeListener (IOnAttachStateChangeListener listener) => attachListeners.Remove (listener);

		public T FindViewById<T> (int id) where T : View => (T) FindViewTraversal (id);
		public View FindViewById (int id) => FindViewTraversal (id);
		internal virtual View FindViewTraversal (int id) => Id == id ? this : null;

		internal void SetVisibilityFromParent (ViewStates v) => OnVisibilityChanged (this, v);
		internal void NotifyAttached (bool attached)
		{
			foreach (var l in attachListeners.ToArray ())
				if (attached) l.OnViewAttachedToWindow (this); else l.OnViewDetachedFromWindow (this);
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs (bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public interface IOnAttachStateChangeListener : IJavaObject
		{
			void OnViewAttachedToWindow (View attachedView);
			void OnViewDetachedFromWindow (View detachedView);
		}

		public interface IOnClickListener : IJavaObject
		{
			void OnClick (View v);
		}
	}

	public class ViewGroup : View
	{
		readonly List<View> children = new List<View> ();
		public ViewGroup (Context context) : base (context) { }
		public ViewGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ViewGroup (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected ViewGroup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public int ChildCount => children.Count;
		public View GetChildAt (int index) => index >= 0 && index < children.Count ? children [index] : null;
		/// <summary>
		/// A child that already has a parent is moved silently here, whereas Android throws
		/// IllegalStateException. Attach listeners fire on every add, while Android fires them only
		/// when the group is attached to a window.
		/// </summary>
		public virtual void AddView (View child) { child.Parent?.RemoveView (child); children.Add (child); child.Parent = this; child.NotifyAttached (true); }
		public virtual void AddView (View child, int index) { child.Parent?.RemoveView (child); children.Insert (index < 0 ? children.Count : index, child); child.Parent = this; child.NotifyAttached (true); }
		public virtual void AddView (View child, LayoutParams p) { child.LayoutParameters = p; AddView (child); }
		public virtual void RemoveView (View view) { if (children.Remove (view)) { view.Parent = null; view.NotifyAttached (false); } }
		public virtual void RemoveAllViews () { foreach (var c in children.ToArray ()) RemoveView (c); }
		protected virtual bool DrawChild (Canvas canvas, View child, long drawingTime) => false;
		internal override View FindViewTraversal (int id)
		{
			if (Id == id) return this;
			foreach (var c in children) { var v = c.FindViewTraversal (id); if (v != null) return v; }
			return null;
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;
			public LayoutParams (int width, int height) { Width = width; Height = height; }
			public LayoutParams (LayoutParams source) : this (source?.Width ?? MatchParent, source?.Height ?? WrapContent) { }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams (int width, int height) : base (width, height) { }
			public MarginLayoutParams (LayoutParams source) : base (source) { }
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public void SetMargins (int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
		}
	}

	public class ViewTreeObserver : Java.Lang.Object
	{
		public event EventHandler<PreDrawEventArgs> PreDraw;
		public event EventHandler GlobalLayout;
		public bool DispatchOnPreDraw () { var e = new PreDrawEventArgs (true); PreDraw?.Invoke (this, e); GlobalLayout?.Invoke (this, EventArgs.Empty); return e.Handled; }

		public class PreDrawEventArgs : EventArgs
		{
			public PreDrawEventArgs (bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}
	}

	// inflating a layout resource builds the views registered for its id (a plain frame when none is)
	public class LayoutInflater : Java.Lang.Object
	{
		public static readonly Dictionary<int, Func<Context, View>> Layouts = new Dictionary<int, Func<Context, View>> ();
		readonly Context context;
		public LayoutInflater (Context context) { this.context = context; }
		public static LayoutInflater From (Context context) => new LayoutInflater (context);
		public View Inflate (int resource, ViewGroup root) => Inflate (resource, root, root != null);
		public View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			// An unregistered resource id gives an empty FrameLayout rather than the
			// Resources.NotFoundException that Android throws.
			var view = Layouts.TryGetValue (resource, out var make) ? make (context) : new Android.Widget.FrameLayout (context);
			if (attachToRoot && root != null) { root.AddView (view); return root; }
			return view;
		}
	}

	public class Window : Java.Lang.Object
	{
		internal Window (Context context) { DecorView = new Android.Widget.FrameLayout (context); }
		public View DecorView { get; }
		public WindowManagerFlags Flags { get; private set; }
		public Color StatusBarColor { get; private set; }
		public Color NavigationBarColor { get; private set; }
		public void SetFlags (WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);
		public void AddFlags (WindowManagerFlags flags) => Flags |= flags;
		public void ClearFlags (WindowManagerFlags flags) => Flags &= ~flags;
		public void SetStatusBarColor (Color color) => StatusBarColor = color;
		public void SetNavigationBarColor (Color color) => NavigationBarColor = color;
		public void SetSoftInputMode (SoftInput mode) { }
	}

	public class Surface : Java.Lang.Object
	{
		public Surface (SurfaceTexture surfaceTexture) { }
		public void Release () { }
	}

	public interface ISurfaceHolder : IJavaObject
	{
		Canvas LockCanvas ();
		void UnlockCanvasAndPost (Canvas canvas);
	}

	public class SurfaceView : View
	{
		public SurfaceView (Context context) : base (context) { }
		public ISurfaceHolder Holder { get; } = new CanvasHolder ();
		sealed class CanvasHolder : Java.Lang.Object, ISurfaceHolder
		{
			/// <summary>
			/// Each call returns a canvas over a new 1×1 bitmap and UnlockCanvasAndPost discards
			/// it, so nothing drawn is kept, unlike Android, where drawing reaches the surface.
			/// </summary>
			public Canvas LockCanvas () => new Canvas (Bitmap.CreateBitmap (1, 1, Bitmap.Config.Argb8888));
			public void UnlockCanvasAndPost (Canvas canvas) { }
		}
	}

	public class TextureView : View
	{
		public TextureView (Context context) : base (context) { }
		public ISurfaceTextureListener SurfaceTextureListener { get; set; }
		/// <summary>
		/// Always false, and this stub never calls the SurfaceTextureListener, unlike Android,
		/// which calls OnSurfaceTextureAvailable once the surface is ready.
		/// </summary>
		public bool IsAvailable => false;

		public interface ISurfaceTextureListener : IJavaObject
		{
			void OnSurfaceTextureAvailable (SurfaceTexture surface, int width, int height);
			bool OnSurfaceTextureDestroyed (SurfaceTexture surface);
			void OnSurfaceTextureSizeChanged (SurfaceTexture surface, int width, int height);
			void OnSurfaceTextureUpdated (SurfaceTexture surface);
		}
	}

	public class GestureDetector : Java.Lang.Object
	{
		readonly IOnGestureListener listener;
		MotionEvent down;
		public GestureDetector (Context context, IOnGestureListener listener) { this.listener = listener; }
		public GestureDetector (IOnGestureListener listener) { this.listener = listener; }
		// a down and a later up make a fling from the one to the other
		public bool OnTouchEvent (MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down) { down = e; return listener.OnDown (e); }
			// The fling's velocities are the raw distance between down and up (down at x 10 and up
			// at x 60 gives 50), not pixels per second as in Android. Every down and later up make
			// a fling, with no minimum speed.
			if (e.Action == MotionEventActions.Up && down != null) { var d = down; down = null; return listener.OnFling (d, e, e.GetX () - d.GetX (), e.GetY () - d.GetY ()); }
			return false;
		}

		public interface IOnGestureListener : IJavaObject
		{
			bool OnDown (MotionEvent e);
			bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
		}

		public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener
		{
			public virtual bool OnDown (MotionEvent e) => false;
			public virtual bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
		}
	}

	public interface IMenuItem : IJavaObject { }

	public interface IMenuItemOnMenuItemClickListener : IJavaObject
	{
		bool OnMenuItemClick (IMenuItem item);
	}
}

namespace Android.Views.InputMethods
{
	[Flags]
	public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow (IBinder windowToken, HideSoftInputFlags flags) => true;
		public bool HideSoftInputFromWindow (IBinder windowToken, int flags) => true;
	}
}

namespace Android.Views.Accessibility
{
	public enum ImportantForAccessibility { Auto = 0, Yes = 1, No = 2, NoHideDescendants = 4 }
}

namespace Android.Widget
{
	using Android.Views;

	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : Java.Lang.Object
	{
		readonly string text;
		Toast (string text) { this.text = text; }
		public static Toast MakeText (Context context, string text, ToastLength duration) => new Toast (text);
		public static Toast MakeText (Context context, int resId, ToastLength duration) => new Toast (context?.GetString (resId));
		public void Show () => Android.Host.Phone.Toast (text);
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
		public FrameLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		protected FrameLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }
		public LinearLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		protected LinearLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public Orientation Orientation { get; set; }
	}

	public enum Orientation { Horizontal = 0, Vertical = 1 }

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context) { }
		public RelativeLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public RelativeLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }
		protected RelativeLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public void SetHorizontalGravity (GravityFlags horizontalGravity) { }
		public void SetVerticalGravity (GravityFlags verticalGravity) { }
		public void SetGravity (GravityFlags gravity) { }
	}

	public class TextView : View
	{
		public TextView (Context context) : base (context) { }
		public TextView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		protected TextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public virtual string Text { get; set; }
		public string Hint { get; set; }
		public float TextSize { get; set; } = 14;
		public GravityFlags Gravity { get; set; }
		public Android.Text.InputTypes InputType { get; set; }
		public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
		public Typeface Typeface { get; set; }
		public int MaxLines { get; private set; } = int.MaxValue;
		public Color CurrentTextColor { get; private set; } = Color.Black;
		public void SetText (string text, BufferType type) => Text = text;
		public void SetTextColor (Color color) => CurrentTextColor = color;
		public void SetHintTextColor (Color color) { }
		public void SetHighlightColor (Color color) { }
		public void SetCursorVisible (bool visible) { }
		/// <summary>
		/// SetSingleLine(false) leaves MaxLines as it was, whereas Android lifts the limit.
		/// </summary>
		public void SetSingleLine (bool singleLine) { if (singleLine) MaxLines = 1; }
		public void SetMaxLines (int maxLines) => MaxLines = maxLines;
		public void SetTextIsSelectable (bool selectable) { }
		public void SetTypeface (Typeface tf) => Typeface = tf;
		/// <summary>
		/// The style is ignored here; Android applies it to the typeface.
		/// </summary>
		public void SetTypeface (Typeface tf, TypefaceStyle style) => Typeface = tf;
		/// <summary>
		/// The unit is ignored, so TextSize holds the raw number, whereas Android converts it to
		/// pixels.
		/// </summary>
		public void SetTextSize (ComplexUnitType unit, float size) => TextSize = size;
		public void SetLineSpacing (float add, float mult) { }
		public void SetPaintFlags (PaintFlags flags) { }

		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
	}

	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { }
		public EditText (Context context, IAttributeSet attrs) : base (context, attrs) { }
		protected EditText (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public new Android.Text.IEditable Text { get => new Android.Text.Editable (base.Text); set => base.Text = value?.ToString (); }
		public void SetText (string text) => base.Text = text;
		public void SetSelection (int index) { }
	}

	public class AutoCompleteTextView : EditText
	{
		public AutoCompleteTextView (Context context) : base (context) { }
	}

	public class ImageView : View
	{
		public ImageView (Context context) : base (context) { }
		public void SetImageBitmap (Bitmap bm) { }
		public void SetImageResource (int resId) { }
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context) { }
	}

	public class MediaController : FrameLayout
	{
		bool shown;
		public MediaController (Context context) : base (context) { }
		public new bool IsShown => shown;
		public void Show () => shown = true;
		/// <summary>
		/// The timeout is ignored here: the controller stays shown until Hide, whereas Android
		/// hides it after the timeout.
		/// </summary>
		public void Show (int timeout) => shown = true;
		public void Hide () => shown = false;
		public void SetAnchorView (View view) { }
		public void SetMediaPlayer (IMediaPlayerControl player) { }

		public interface IMediaPlayerControl : IJavaObject
		{
			int AudioSessionId { get; }
			int BufferPercentage { get; }
			int CurrentPosition { get; }
			int Duration { get; }
			bool IsPlaying { get; }
			bool CanPause ();
			bool CanSeekBackward ();
			bool CanSeekForward ();
			void Pause ();
			void SeekTo (int pos);
			void Start ();
		}
	}
}

namespace Android.Text
{
	[Flags]
	public enum InputTypes { Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, TextVariationPassword = 128, TextVariationEmailAddress = 32, NumberVariationPassword = 16, TextFlagNoSuggestions = 524288 }

	public interface IEditable : IJavaObject { }

	public sealed class Editable : Java.Lang.Object, IEditable
	{
		readonly string text;
		public Editable (string text) { this.text = text ?? ""; }
		public override string ToString () => text;
	}
}

namespace Android.Text.Method
{
	public interface ITransformationMethod : IJavaObject { }
	public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod { }
}

namespace Android.Text.Util
{
	[Flags]
	public enum MatchOptions { WebUrls = 1, EmailAddresses = 2, PhoneNumbers = 4, All = 15 }
}

namespace Android.Gestures
{
	public class Gesture : Java.Lang.Object { }
}
