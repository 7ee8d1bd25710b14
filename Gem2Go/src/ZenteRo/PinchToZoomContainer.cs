/*
 * Shows one image either as a gesture-driven zoom view in slideshow mode or inside an
 * SfImageEditor with its toolbar hidden, which pans the picture itself. In slideshow mode, pinch
 * and optional double-tap events call StartScaling, ExecuteScaling and EndGesture in that order,
 * and these share the start scale, current scale and stored offsets. EndGesture attaches the pan
 * recognizer only while the content is enlarged, so one-finger panning is handled here only when
 * zoomed. All transforms use a top-left anchor, and translations stay between minus the extra
 * scaled size and zero, so the content edges never move inside the view.
 */
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using SkiaSharp.Views.Forms;
using System;
using System.Threading.Tasks;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms;

namespace Gem2Go
{
    public class PinchToZoomContainer : ContentView
    {
        /// <summary>
        /// MenuAnimation does nothing unless this is true.
        /// </summary>
        private bool scrollTaskRunning;
        /// <summary>
        /// _startScale is the content scale when a gesture begins; _currentScale holds the running
        /// result, clamped to MinScale..MaxScale.
        /// </summary>
        private double _startScale, _currentScale = 1;
        private double _startX, _startY;
        /// <summary>
        /// Translation left by the last finished gesture; the next pan or pinch starts from it.
        /// </summary>
        private double _xOffset, _yOffset;

        public double MinScale { get; set; } = 1;
        public double MaxScale { get; set; } = 4;

        public CachedImageFF img;
        public SfImageEditor editor;

        /// <summary>
        /// Created only in slideshow mode and attached to GestureRecognizers by EndGesture only
        /// while zoomed.
        /// </summary>
        public PanGestureRecognizer pan;
        public bool isSlideShow = false;
        /// <summary>
        /// Width stored by OnSizeAllocated; a later, different width triggers a reset.
        /// </summary>
        public double curWidth;

        /// <summary>
        /// The editor is always created and sized like the image, even in slideshow mode where only
        /// img is shown.
        /// </summary>
        public PinchToZoomContainer(CachedImageFF img, bool EnableDoubleTap = true, bool isSlideShow = false)
        {
            editor = new SfImageEditor();
            this.img = img;
            this.isSlideShow = isSlideShow;

            WidthRequest = editor.WidthRequest = img.WidthRequest;
            HeightRequest = editor.HeightRequest = img.HeightRequest;

            if (isSlideShow)
            {
                PinchGestureRecognizer pinch;

                if (EnableDoubleTap)
                {
                    TapGestureRecognizer tap = new TapGestureRecognizer
                    {
                        NumberOfTapsRequired = 2
                    };

                    tap.Tapped += OnTapped;
                    GestureRecognizers.Add(tap);
                }

                pinch = new PinchGestureRecognizer();
                pinch.PinchUpdated += OnPinchUpdated;
                GestureRecognizers.Add(pinch);

                // Not added here; EndGesture attaches it once the content scale exceeds 1.
                pan = new PanGestureRecognizer();
                pan.PanUpdated += OnPanUpdated;

                Content = img;
            }
            else
            {
                // Without slideshow the editor handles panning on its own, so no recognizers are
                // added.
                editor.ToolbarSettings.IsVisible = false;
                editor.BackgroundColor = Color.Black;
                editor.Source = img.UrlSource;
                editor.PanningMode = PanningMode.SinglePointPanning;
                Content = editor;
            }
        }

        /// <summary>
        /// Scrolls a strip back and forth in steps of 0.5: x is the position and width the target.
        /// With elemWidth 100, the call (0, 100, 100) steps up to 99.5, waits 2 s and calls (100,
        /// 0, 100), which steps down to 0.5, waits 2 s and restarts with (0, 100, 100).
        /// </summary>
        public void MenuAnimation(ScrollView scroll, double x, double width, double elemWidth)
        {
            try
            {
                if (scrollTaskRunning && scroll != null)
                {
                    if (x < width)
                    {
                        // Each step is posted to the main thread, and the next call runs only
                        // after the scroll and a 10 ms delay, so steps run one at a time and the
                        // call stack does not grow.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await scroll.ScrollToAsync(x, 0, false);

                            await Task.Delay(10);

                            // The (int) cast truncates elemWidth, so with 100.7 the turn comes
                            // once x + 0.5 reaches 100.
                            if (x + 0.5 >= (int)elemWidth)
                            {
                                await Task.Delay(2000);
                                MenuAnimation(scroll, elemWidth, 0, elemWidth);
                            }
                            else
                            {
                                MenuAnimation(scroll, x + 0.5, width, elemWidth);
                            }
                        }
                        );
                    }
                    else if (x > width)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await scroll.ScrollToAsync(x, 0, false);
                            await Task.Delay(10);

                            if (x - 0.5 > 0)
                            {
                                MenuAnimation(scroll, x - 0.5, 0, elemWidth);
                            }
                            else
                            {
                                await Task.Delay(2000);
                                MenuAnimation(scroll, 0, elemWidth, elemWidth);
                            }
                        });
                    }
                    else
                    {
                        // If x equals width, for example both 0, a forward sweep restarts from 0.
                        MenuAnimation(scroll, 0, elemWidth, elemWidth);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// -1 is the unset size and is skipped; the first positive width is stored, and a later,
        /// different width either resets the zoom or reloads the editor source.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (width != -1
                && curWidth > 0 && curWidth != width)
            {
                if (isSlideShow)
                {
                    RestoreScaleValues();
                    Content.AnchorX = 0.5;
                    Content.AnchorY = 0.5;
                }
                else
                {
                    if (editor != null && img != null)
                    {
                        editor.Source = img.UrlSource;
                    }
                }
                curWidth = width;
            }
            else
            {
                curWidth = width;
            }
        }

        private void RestoreScaleValues()
        {
            // Animates back over 250 ms, or at once when App.IsAnimationEnabled returns false.
            Content.ScaleTo(MinScale, App.IsAnimationEnabled.Invoke() ? 250u : 0u, Easing.CubicInOut);
            Content.TranslateTo(0, 0, App.IsAnimationEnabled.Invoke() ? 250u : 0u, Easing.CubicInOut);
            _currentScale = MinScale;

            // Offsets and translation are zeroed immediately so the next gesture starts from the
            // origin.
            _xOffset = Content.TranslationX = 0;
            _yOffset = Content.TranslationY = 0;

            // Panning is detached because the content is no longer enlarged.
            if (pan != null && GestureRecognizers.IndexOf(pan) >= 0)
            {
                GestureRecognizers.Remove(pan);
            }
        }

        /// <summary>
        /// A double tap toggles the zoom: enlarged content is reset, and otherwise it zooms to
        /// MaxScale about the centre (0.5, 0.5) as one complete gesture.
        /// </summary>
        private void OnTapped(object sender, EventArgs e)
        {
            if (Content.Scale > MinScale)
            {
                RestoreScaleValues();
            }
            else
            {
                StartScaling();
                ExecuteScaling(MaxScale, 0.5, 0.5);
                EndGesture();
            }
        }

        private void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            switch (e.Status)
            {
                case GestureStatus.Started:
                    // Store the current scale factor applied to the wrapped user interface element,
                    // and zero the components for the center point of the translate transform.
                    StartScaling();
                    break;

                case GestureStatus.Running:
                    ExecuteScaling(e.Scale, e.ScaleOrigin.X, e.ScaleOrigin.Y);
                    break;

                case GestureStatus.Completed:
                    // Store the translation delta's of the wrapped user interface element.
                    EndGesture();
                    break;
            }
        }

        private void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    // Store the starting point of the pan gesture
                    _startX = e.TotalX;
                    _startY = e.TotalY;

                    Content.AnchorX = 0;
                    Content.AnchorY = 0;
                    break;

                case GestureStatus.Running:
                    // Calculate the length added by scaling
                    double deltaX = ((Content.Scale * Content.Width) - Content.Width);

                    // The extra width gained by scaling limits the shift: width 300 at scale 2
                    // gives 300, so TranslationX stays between -300 (right edge aligned) and 0
                    // (left edge aligned).
                    Content.TranslationX = Math.Min(0, Math.Max(-deltaX, _xOffset + (e.TotalX - _startX)));

                    double deltaY = ((Content.Scale * Content.Height) - Content.Height);
                    Content.TranslationY = Math.Min(0, Math.Max(-deltaY, _yOffset + (e.TotalY - _startY)));
                    break;

                case GestureStatus.Completed:
                    // Store the translation applied during the pan
                    EndGesture();
                    break;
            }
        }

        /// <summary>
        /// Must run before ExecuteScaling, which weights the change by _startScale and assumes a
        /// top-left anchor.
        /// </summary>
        private void StartScaling()
        {
            _startScale = Content.Scale;
            Content.AnchorX = 0;
            Content.AnchorY = 0;
        }

        /// <summary>
        /// scale is the pinch factor since the previous update, weighted by _startScale and added:
        /// _currentScale 2, _startScale 2 and scale 1.05 give 2.1.
        /// </summary>
        private void ExecuteScaling(double scale, double x, double y)
        {
            // Calculate the new scale.
            _currentScale += (scale - 1) * _startScale;
            _currentScale = Math.Max(MinScale, _currentScale);
            _currentScale = Math.Min(MaxScale, _currentScale);

            // The ScaleOrigin is in relative coordinates to the wrapped user interface element,
            // so get the X pixel coordinate.
            double renderedX = (Content.X + _xOffset) / this.Width;
            double deltaX = this.Width / (Content.Width * _startScale);
            // With the content filling the view at offset 0 and _startScale 1, renderedX is 0,
            // deltaX is 1 and originX equals x.
            double originX = (x - renderedX) * deltaX;

            // The ScaleOrigin is in relative coordinates to the wrapped user interface element,
            // so get the Y pixel coordinate.
            double renderedY = (Content.Y + _yOffset) / this.Height;
            double deltaY = this.Height / (Content.Height * _startScale);
            double originY = (y - renderedY) * deltaY;

            // Calculate the transformed element pixel coordinates.
            double targetX = _xOffset - (originX * Content.Width) * (_currentScale - _startScale);
            // These targets keep the pinch point in place: pinching at x 0.5 on width 300 from
            // scale 1 to 1.1 gives targetX -15.
            double targetY = _yOffset - (originY * Content.Height) * (_currentScale - _startScale);

            // Apply translation based on the change in origin.
            Content.TranslationX = Clamp<double>(targetX, -Content.Width * (_currentScale - 1), 0);
            Content.TranslationY = Clamp<double>(targetY, -Content.Height * (_currentScale - 1), 0);

            // Apply scale factor.
            Content.Scale = _currentScale;
        }

        /// <summary>
        /// Stores the final translation as the base for the next gesture and attaches pan only
        /// while Scale exceeds 1; the IndexOf checks stop it from being added twice or removed when
        /// absent.
        /// </summary>
        private void EndGesture()
        {
            _xOffset = Content.TranslationX;
            _yOffset = Content.TranslationY;

            if (pan != null)
            {
                if (Content.Scale > 1)
                {
                    if (GestureRecognizers.IndexOf(pan) < 0)
                    {
                        GestureRecognizers.Add(pan);
                    }
                }
                else
                {
                    if (GestureRecognizers.IndexOf(pan) >= 0)
                    {
                        GestureRecognizers.Remove(pan);
                    }
                }
            }
        }

        /// <summary>
        /// Compares through IComparable; the minimum is checked before the maximum.
        /// </summary>
        private T Clamp<T>(T value, T minimum, T maximum) where T : System.IComparable
        {
            if (value.CompareTo(minimum) < 0)
                return minimum;
            else if (value.CompareTo(maximum) > 0)
                return maximum;
            else
                return value;
        }
    }
}
