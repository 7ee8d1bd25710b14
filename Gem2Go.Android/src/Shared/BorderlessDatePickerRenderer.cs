/*
 * Removes the native background, margins and padding from Android date pickers bound to
 * BorderlessDatePicker, and registers itself through the assembly attribute below. The empty Init
 * exists only to be called, and all the work happens in OnElementChanged.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Gem2Go;
using Gem2Go.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BorderlessDatePicker), typeof(BorderlessDatePickerRenderer))]
namespace Gem2Go.Shared
{
    public class BorderlessDatePickerRenderer : DatePickerRenderer
    {
        public BorderlessDatePickerRenderer(Context ctx) : base(ctx) {
        }


        public static void Init() { }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {

            base.OnElementChanged(e);

            // Runs only when the renderer is first attached, not when one element replaces
            // another, so the native control is stripped once.
            if (e.OldElement == null)
            {
                Control.Background = null; //or some other drawable  
                // Copies the control's current layout values into margin-capable parameters, so
                // that only the margins change to zero.
                ViewGroup.MarginLayoutParams layoutParams =  new ViewGroup.MarginLayoutParams(Control.LayoutParameters);
                layoutParams.SetMargins(0,0,0 ,0);
                // The same parameter object is shared by the renderer view and the native control.
                this.LayoutParameters = layoutParams;
                Control.LayoutParameters = layoutParams;
                Control.SetPadding(0, 0, 0, 0);
                this.SetPadding(0, 0, 0, 0);

            }
        }
    }
}
