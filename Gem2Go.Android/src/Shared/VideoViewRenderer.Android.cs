/*
 * Plays a video for a Xamarin.Forms video element inside a native RelativeLayout that holds a
 * TextureView. The MediaPlayer is kept in a static field, so one player can outlive a renderer
 * instance. When the texture surface is ready, a new player is prepared with its main-thread work
 * posted from a background thread, or an existing player is attached to the new surface.
 * OnPrepared then sizes the view, wires up the MediaController and starts playback only once.
 * Rotating to landscape adds the element to MainPage's root AbsoluteLayout, and the static flags
 * layoutChanged and playerAlreadyLoaded tell surface teardown and later renderers whether the
 * player must survive.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using Gem2Go.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Webkit;
using Java.Net;
using Android.Views.Accessibility;
using Android.Content.Res;
using Xamarin.Essentials;
using System.IO;
using Java.Lang;
using Exception = System.Exception;
using RelativeLayout = Android.Widget.RelativeLayout;
using AbsoluteLayout = Xamarin.Forms.AbsoluteLayout;
using Color = Xamarin.Forms.Color;
using Gem2Go.views;

[assembly: ExportRenderer(typeof(Gem2Go.VideoViewRender), typeof(Gem2Go.Shared.VideoViewRenderer))]
namespace Gem2Go.Shared
{
    public partial class VideoViewRenderer : ViewRenderer<VideoViewRender, RelativeLayout>, MediaPlayer.IOnPreparedListener, TextureView.ISurfaceTextureListener, MediaController.IMediaPlayerControl
    {
        /// <summary>
        /// Parent of the first element rendered; static so later renderer instances keep it, and
        /// cleared only when the player is released.
        /// </summary>
        public static Element _wsInsideView = null;
        TextureView _videoview;
        VideoViewRender _ws = null;
        string _videoPath;
        /// <summary>
        /// Static so playback and position carry over when the element gets a new renderer after
        /// being moved into the root layout; null means no player exists.
        /// </summary>
        public static MediaPlayer _mediaPlayer;       
        int _screenHight;
        int _screenWidth;
        MediaController _mediaController;
        RelativeLayout relLayout;
        /// <summary>
        /// Set by AddFullScreenView before the element is added to the root layout, so the surface
        /// teardown this causes keeps the player; OnSurfaceTextureDestroyed resets it, so only one
        /// teardown is spared.
        /// </summary>
        public static bool layoutChanged = false;
        Surface surface;
        /// <summary>
        /// Set once this renderer has stopped and released the player; Dispose clears the shared
        /// static state only in that case.
        /// </summary>
        public bool disposePlayer = false;
        /// <summary>
        /// Becomes true on first playback start; a later renderer then doesn't restart playback.
        /// </summary>
        static bool playerAlreadyLoaded = false;
        /// <summary>
        /// SurfaceTexture of a view torn down while the player moves to a new view; released once
        /// the player has a new surface or is itself released.
        /// </summary>
        static SurfaceTexture keptSurfaceTexture;

        public VideoViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<VideoViewRender> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;

            // Kept on while the video is shown; OnSurfaceTextureDestroyed turns it off again.
            DeviceDisplay.KeepScreenOn = true;
            _ws = e.NewElement;

            // Only the first element's parent is stored; later renderers leave it until
            // ReleasePlayer or Dispose sets it back to null.
            if (_wsInsideView == null)
                _wsInsideView = _ws.Parent;

            // Dispose removes these again, so a renderer created for the moved element takes
            // them over.
            _ws.ScrollTo += _ws_ScrollTo;
            _ws.ReleasePlayer += ReleasePlayer;

            _videoPath = _ws.FileSource;

            // Playback can't begin here: the TextureView hands over its surface later through
            // OnSurfaceTextureAvailable, since this renderer is its listener.
            _videoview = new TextureView(Context);
            _videoview.SurfaceTextureListener = this;

            relLayout = new RelativeLayout(Context);
            relLayout.SetHorizontalGravity(GravityFlags.CenterHorizontal);
            relLayout.SetVerticalGravity(GravityFlags.CenterVertical);
            relLayout.AddView(_videoview);

            _mediaController = new MediaController(Context);
            // Only the Down action toggles, so one tap shows or hides the controller once rather
            // than once per move or up event.
            _videoview.Touch += (s, e1) =>
            {
                if (e1.Event.Action != MotionEventActions.Down)
                    return;
                if (_mediaController.IsShown)
                    _mediaController.Hide();
                else                
                    _mediaController.Show();
                
            };
            SetNativeControl(relLayout);             
        }

        /// <summary>
        /// Clears the static flags first so the next renderer starts fresh, releases the player and
        /// sets the shared field to null so the control members below report no player, then takes
        /// the element out of the root layout if it was added there.
        /// </summary>
        private void ReleasePlayer(object sender, EventArgs e)
        {
            layoutChanged = false;
            playerAlreadyLoaded = false;
            if (_mediaPlayer != null)
            {
                try
                {
                    _mediaPlayer.Stop();
                }
                catch (Java.Lang.IllegalStateException)
                {
                }
                _mediaPlayer.Release();
                disposePlayer = true;
                _mediaPlayer = null;
                _wsInsideView = null;
                RemoveFullScreenView();
                relLayout = null;
            }
            keptSurfaceTexture?.Release();
            keptSurfaceTexture = null;
            App.SetScreenOrientation(false);
        }

        /// <summary>
        /// Hides the controller when the element signals a scroll, so it isn't left showing over
        /// content that has moved.
        /// </summary>
        private void _ws_ScrollTo(object sender, EventArgs e)
        {
            if (_mediaController.IsShown)
                _mediaController.Hide();
        }

        /// <summary>
        /// Stores the full display size in pixels, which OnPrepared uses as the area to fit the
        /// video into. With no player, a new one is bound to the surface and prepared via
        /// StartVideo. With a surviving player (after a layout change), only the surface is swapped
        /// and OnPrepared is called directly, because the player is already prepared.
        /// </summary>
        public void OnSurfaceTextureAvailable(Android.Graphics.SurfaceTexture surfaceTexture, int width, int height)
        {
            _screenHight = this.Resources.DisplayMetrics.HeightPixels;
            _screenWidth = this.Resources.DisplayMetrics.WidthPixels;

            if (_mediaPlayer == null)
            {
                _mediaPlayer = new MediaPlayer();
                _mediaPlayer.SetOnPreparedListener(this);
                _mediaPlayer.Error += _mediaPlayer_Error;
                surface = new Surface(surfaceTexture);
                _mediaPlayer.SetSurface(surface);
                // The Java thread only posts StartVideo's work back to the main thread through
                // BeginInvokeOnMainThread.
                new Java.Lang.Thread(new System.Action(StartVideo)).Start();
            }
            else
            {
                surface = new Surface(surfaceTexture);
                _mediaPlayer.SetSurface(surface);
                if (keptSurfaceTexture != null && keptSurfaceTexture != surfaceTexture)
                {
                    keptSurfaceTexture.Release();
                    keptSurfaceTexture = null;
                }
                OnPrepared(_mediaPlayer);
            }
        }
        private void _mediaPlayer_Error(object sender, MediaPlayer.ErrorEventArgs e)
        {
            
        }

        /// <summary>
        /// When layoutChanged is set, the surface is going away only because the element is being
        /// moved to full screen, so the player is kept for the next surface; otherwise it is
        /// stopped, released and the field set to null. Returning false tells the TextureView not
        /// to release the SurfaceTexture itself; it is then kept until the player has a new surface.
        /// </summary>
        public bool OnSurfaceTextureDestroyed(Android.Graphics.SurfaceTexture surface)
        {
            DeviceDisplay.KeepScreenOn = false;
            bool keepTexture = layoutChanged && _mediaPlayer != null;
            if (!layoutChanged)
            {
                if (_mediaPlayer != null)
                {
                    try
                    {
                        _mediaPlayer.Stop();
                    }
                    catch (Java.Lang.IllegalStateException)
                    {
                    }
                    _mediaPlayer.Release();
                    disposePlayer = true;
                    _mediaPlayer = null;
                    playerAlreadyLoaded = false;
                }
            }
            layoutChanged = false;
            this.surface?.Release();
            this.surface = null;
            keptSurfaceTexture?.Release();
            keptSurfaceTexture = null;
            if (keepTexture)
            {
                keptSurfaceTexture = surface;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shared state is cleared only if this renderer released the player, so a renderer
        /// disposed while the element is being moved leaves the player and the full-screen copy in
        /// place.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _ws != null)
            {
                _ws.ScrollTo -= _ws_ScrollTo;
                _ws.ReleasePlayer -= ReleasePlayer;
            }

            if(disposePlayer)
                if (relLayout != null)
                {
                    layoutChanged = false;
                    _wsInsideView = null;
                    RemoveFullScreenView();
                }

            if (disposePlayer)
                App.SetScreenOrientation(false);

            base.Dispose(disposing);
        }

        public void OnSurfaceTextureSizeChanged(Android.Graphics.SurfaceTexture surfaceTexture, int width, int height)
        {

        }
        public void OnSurfaceTextureUpdated(Android.Graphics.SurfaceTexture surface)
        {

        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        /// <summary>
        /// Walks up the Parent chain recursively until it reaches an element whose exact type is
        /// MainPage, and returns that page's Content as an AbsoluteLayout; returns null if the top
        /// is reached first.
        /// </summary>
        public AbsoluteLayout GetRootLayout(Element currentElem)
        {
            if (currentElem.GetType() == typeof(MainPage))
                return (AbsoluteLayout)((MainPage)currentElem).Content;

            if (currentElem.Parent != null)
            {
                 var root = GetRootLayout(currentElem.Parent);
                if(root != null)
                    return root;
                return null;
            }
            else
                return null;
        }


        /// <summary>
        /// The controller is hidden before rotating so it isn't left anchored to the old layout.
        /// Landscape puts the element into the root layout at the container size; any other
        /// orientation calls AddSmallView.
        /// </summary>
        protected override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            _mediaController.Hide();

            base.OnConfigurationChanged(newConfig);
            if (newConfig.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                AddFullScreenView();
                _ws.WidthRequest = LayoutSettings.appContainerWidth;
                _ws.HeightRequest = LayoutSettings.appContainerHeight;                
            }
            else
            {
                AddSmallView();
            }
        }

        /// <summary>
        /// layoutChanged is set before the element is added, so the surface teardown this causes
        /// keeps the player. Bounds (0, 0, 1, 1) with AbsoluteLayoutFlags.All are proportional:
        /// full width and height of the root. The element is added only if no VideoViewRender child
        /// is present, so repeated landscape changes don't add it twice.
        /// </summary>
        private void AddFullScreenView()
        {
            layoutChanged = true;
            var root = GetRootLayout(_ws);
            if(root != null)
            {
                AbsoluteLayout.SetLayoutBounds(_ws, new Xamarin.Forms.Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(_ws, AbsoluteLayoutFlags.All);

                bool layoutExists = false;
                foreach (var child in root.Children)
                {
                    if (child.GetType() == typeof(VideoViewRender))
                        layoutExists = true;                        
                }                

                if (!layoutExists)
                    root.Children.Add(_ws);

            }
        }
        /// <summary>
        /// Removes the first root child whose exact type is VideoViewRender; x counts the children
        /// before it, so children [Grid, Label, VideoViewRender] give x = 2. With no such child,
        /// the root is left unchanged.
        /// </summary>
        private void RemoveFullScreenView()
        {
            var root = GetRootLayout(_ws);
            if (root != null)
            {
                bool layoutExists = false;
                int x = 0;
                foreach (var child in root.Children)
                {
                    if (child.GetType() == typeof(VideoViewRender))
                    {
                        layoutExists = true;
                        break;
                    }
                    x++;
                }
                if (layoutExists)
                {
                    root.Children.RemoveAt(x);
                }
            }
        }

        /// <summary>
        /// PrepareAsync returns at once and OnPrepared fires when the player is ready; only Java
        /// exceptions from setting the source or preparing are caught, and they are just logged.
        /// </summary>
        void StartVideo()
        {
            Device.BeginInvokeOnMainThread(() =>
            {             
            try
            {
                _mediaPlayer.SetDataSource(Context, Android.Net.Uri.Parse(_videoPath));
                _mediaPlayer.PrepareAsync();
            }
            catch (Java.Lang.Exception ex)
            {
                Console.WriteLine("Starting Video failed: {0}", ex.Message);
            }
            });
        }
        /// <summary>
        /// Called by the player after PrepareAsync, or directly when a player is reused. Sizing and
        /// controller anchoring run every time for the new view, but Start runs only on the first
        /// preparation, so a reused player keeps its play or pause state.
        /// </summary>
        public void OnPrepared(MediaPlayer mediaPlayer)
        {
                if (mediaPlayer != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SetVideoSize(_screenWidth, _screenHight);
                        _mediaController.SetMediaPlayer(this);
                        _mediaController.SetAnchorView(_videoview);

                        if (!playerAlreadyLoaded)
                        {
                            mediaPlayer.Start();
                            playerAlreadyLoaded = true;
                        }         
                        
                        App.SetScreenOrientation(true);
                    });
                }
        }
        /// <summary>
        /// Fits the video into the given area while keeping its aspect ratio. Example: a 1920x1080
        /// video (ratio 1.78) in a 1080x2340 area (ratio 0.46) is wider, so width is 1080 and
        /// height is 1080 / 1.78 = 607. If the area is wider than the video, height fills it and
        /// width = ratio × height.
        /// </summary>
        void SetVideoSize(int currentViewWidth, int currentViewHeight)
        {
            float videoWidth = _mediaPlayer.VideoWidth;
            float videoHeight = _mediaPlayer.VideoHeight;
            if (videoWidth <= 0 || videoHeight <= 0)
                return;
            float ratioVideo = videoWidth / videoHeight;
            float ratioView = (float)currentViewWidth / currentViewHeight;
            var layoutParams = _videoview.LayoutParameters;
            if (ratioVideo > ratioView)
            {
                layoutParams.Width = currentViewWidth;
                layoutParams.Height = (int)(currentViewWidth / ratioVideo);
            }
            else
            {
                layoutParams.Height = currentViewHeight;
                layoutParams.Width = (int)(ratioVideo * currentViewHeight);
            }
            _videoview.LayoutParameters = layoutParams;
            relLayout.LayoutParameters = layoutParams;

            // Scales the pixel height by the screen height over LayoutSettings.appContainerHeight.
            // Example: 2340 / 780 = 3, so a 607-pixel video gets HeightRequest 202.
            float ratio = (float)currentViewHeight / (float)LayoutSettings.appContainerHeight;

            _ws.HeightRequest = (int)((float)layoutParams.Height / ratio);   
            
            // Black fills the area the fitted video leaves uncovered.
            _ws.BackgroundColor = Color.Black;
            
            relLayout.BringToFront();
            Invalidate();
        }

        /// <summary>
        /// The IMediaPlayerControl members below are what the MediaController queries and drives;
        /// the getters report 0 or false when no player exists.
        /// </summary>
        public int AudioSessionId
        {
            get
            {
                if (_mediaPlayer != null)
                    return _mediaPlayer.AudioSessionId;
                else
                    return 0;
            }
        }

        public bool CanPause()
        {
            return true;
        }

        public bool CanSeekBackward()
        {
            return true;
        }

        public bool CanSeekForward()
        {
            return true;
        }

        /// <summary>
        /// Buffering progress is not tracked and is always reported as 0.
        /// </summary>
        public int BufferPercentage
        {
            get
            {
                return 0;
            }
        }

        public int CurrentPosition
        {
            get
            {
                if (_mediaPlayer != null)
                    return _mediaPlayer.CurrentPosition;
                else
                    return 0;
            }
        }

        public int Duration
        {
            get
            {
                if (_mediaPlayer != null)
                    return _mediaPlayer.Duration;
                else
                    return 0;
            }
        }

        public bool IsPlaying
        {
            get
            {
                if (_mediaPlayer != null)
                    return _mediaPlayer.IsPlaying;
                else
                    return false;
            }
        }

        /// <summary>
        /// Pause, SeekTo and Start pass the controller's commands straight to the shared player.
        /// </summary>
        public void Pause()
        {
            _mediaPlayer.Pause();
        }

        public void SeekTo(int pos)
        {
            _mediaPlayer.SeekTo(pos);
        }

        public void Start()
        {
            _mediaPlayer.Start();
        }
    }
}
