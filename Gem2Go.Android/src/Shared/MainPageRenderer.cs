/*
 * Adds fling detection to the Xamarin.Forms MainPage on Android. Every touch event goes to a
 * GestureDetector in DispatchTouchEvent before normal dispatch. When the detector reports a fling,
 * the nested listener raises its event. The renderer then converts the touch points from pixels to
 * density-independent units and lets MainPage.GestureMovement decide whether the fling is
 * consumed. A consumed fling is not dispatched further to child views.
 */
using Android.Content;
using Android.Gestures;
using Android.Runtime;
using Android.Views;
using Gem2Go.Shared;
using Gem2Go.views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Gem2Go.views.MainPage), typeof(Gem2Go.Shared.MainPageRenderer))]
namespace Gem2Go.Shared
{
    public class MainPageRenderer : PageRenderer
    {
        #region renderer class
        /// <summary>
        /// Turns the detector's fling callback into a C# event. With no subscriber, it falls back
        /// to the base behaviour.
        /// </summary>
        protected class GridGestureListener : GestureDetector.SimpleOnGestureListener
        {
            public delegate bool GridFlingEvent(Point firstTouch, Point currentTouch, float velocityX, float velocityY);
            public event GridFlingEvent OnGridFling;
            public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                if (OnGridFling != null)
                {
                    // e1 is the down event that started the gesture and e2 is the event that ended
                    // the fling. The velocities are in pixels per second.
                    return OnGridFling(new Point(e1.GetX(), e1.GetY()), new Point(e2.GetX(), e2.GetY()), velocityX, velocityY);
                }
                return base.OnFling(e1, e2, velocityX, velocityY);
            }
        }
        #endregion

        #region variables and init
        private readonly GridGestureListener _listener;
        private readonly global::Android.Views.GestureDetector _detector;
        
        public MainPageRenderer(Context context) : base(context)
        {
            _listener = new GridGestureListener();
            _detector = new GestureDetector(context, _listener);
            _listener.OnGridFling += _listener_OnMyFling;
        }
        /// <summary>
        /// These overloads have no context parameter, so the detector is built with the obsolete
        /// global Forms.Context.
        /// </summary>
        [Obsolete]
        public MainPageRenderer(IntPtr handle, JniHandleOwnership transfer) : base()
        {
            _listener = new GridGestureListener();
            _detector = new GestureDetector(Xamarin.Forms.Forms.Context, _listener);
            _listener.OnGridFling += _listener_OnMyFling;
        }
        [Obsolete]
        public MainPageRenderer(IntPtr handle, JniHandleOwnership transfer, Type targetType) : base()
        {
            _listener = new GridGestureListener();
            _detector = new GestureDetector(Xamarin.Forms.Forms.Context, _listener);
            _listener.OnGridFling += _listener_OnMyFling;
        }
        /// <summary>
        /// Dividing by the display density converts pixels to Forms units. For example, x = 300 px
        /// at density 3 becomes x = 100. The velocities are passed on unchanged, still in pixels
        /// per second.
        /// </summary>
        private bool _listener_OnMyFling(Point firstTouch, Point currentTouch, float velocityX, float velocityY)
        {
            return ((MainPage)this.Element).GestureMovement(
                new Point(firstTouch.X / LayoutSettings.appDisplayDensity, firstTouch.Y / LayoutSettings.appDisplayDensity),
                new Point(currentTouch.X / LayoutSettings.appDisplayDensity, currentTouch.Y / LayoutSettings.appDisplayDensity),
                velocityX, velocityY
            );
        }
        #endregion

        #region events
        public override bool OnTouchEvent(MotionEvent e)
        {
            // The gesture detector already receives every event in DispatchTouchEvent.
            return base.OnTouchEvent(e);
        }
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            bool bRes = false;
            if (_detector != null)
            {
                // The detector sees every event, including those a child view would handle, so
                // flings that start over any child are still recognised.
                bRes = _detector.OnTouchEvent(e);
            }
            // When the detector reports the event handled, the || skips base dispatch, so children
            // do not receive it. Otherwise the event is dispatched normally.
            return bRes || base.DispatchTouchEvent(e);
        }

        #endregion
    }
}
