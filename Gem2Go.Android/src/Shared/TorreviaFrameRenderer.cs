/*
 * Gives TorreviaFrame per-corner rounding on Android by writing its CornerRadius onto the native
 * GradientDrawable background. The radii are applied when the element is attached and again when a
 * property named "CornerRadius" or "TorreviaFrame" changes.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using xPlatForm = Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(Gem2Go.TorreviaFrame), typeof(Gem2Go.Shared.TorreviaFrameRenderer))]
namespace Gem2Go.Shared
{
    public class TorreviaFrameRenderer : xPlatForm.FrameRenderer
    {

        public TorreviaFrameRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
            // Radii can be applied only once the native control exists, so attachment without a
            // control is skipped.
            if (e.NewElement != null && Control != null)
            {
                UpdateCornerRadius();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == "CornerRadius" || e.PropertyName == "TorreviaFrame")
            {
                UpdateCornerRadius();
            }
        }

        /// <summary>
        /// Only a GradientDrawable background supports per-corner radii, and an element that is not
        /// a TorreviaFrame yields no value, so both cases return without changes.
        /// </summary>
        private void UpdateCornerRadius()
        {
            if (Control.Background is GradientDrawable frameNativeDrawable)
            {
                var corners = (Element as TorreviaFrame)?.CornerRadius;
                if (!corners.HasValue)
                    return;

                // Corner values are in device-independent units and are converted to pixels, e.g.
                // 10 at density 2 becomes 20.
                var topLeft = Context.ToPixels(corners.Value.TopLeft);
                var topRight = Context.ToPixels(corners.Value.TopRight);
                var bottomLeft = Context.ToPixels(corners.Value.BottomLeft);
                var bottomRight = Context.ToPixels(corners.Value.BottomRight);

                // SetCornerRadii takes eight values, an x and y radius for each corner in the
                // order top-left, top-right, bottom-right, bottom-left; repeating each value makes
                // the corners circular.
                var newRadii = new[]
                {
                    topLeft,
                    topLeft,
                    topRight,
                    topRight,
                    bottomRight,
                    bottomRight,
                    bottomLeft,
                    bottomLeft,
                };

                frameNativeDrawable.SetCornerRadii(newRadii);
            }
        }
    }
}
