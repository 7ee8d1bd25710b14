/*
 * Styles the native EditText of EntryRender elements with transparent backgrounds, a theme-bound
 * text colour, hint and highlight colours, and a rounded border. The border is drawn in DrawChild
 * on each child draw unless the element's ShowBorder is false.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Gem2Go.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using InputType = Android.Text.InputTypes;
using Android.Views.InputMethods;

[assembly: ExportRenderer(typeof(Gem2Go.EntryRender), typeof(Gem2Go.Shared.EntryRenderer))]
namespace Gem2Go.Shared
{
    public class EntryRenderer : Xamarin.Forms.Platform.Android.EntryRenderer
    {
        /// <summary>
        /// The element cast to EntryRender, used for property changes and DrawChild; it stays null
        /// until an element is attached, which both methods check.
        /// </summary>
        EntryRender entryRender;
        public EntryRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Element != null)
            {
                entryRender = (EntryRender)Element;
                Control.SetCursorVisible(true);

                // Bound rather than set, so the text colour follows the theme's ColorBlack.
                Element.SetBinding(Entry.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));

                // Clearing both backgrounds leaves only the border from DrawChild visible.
                if ((int)Build.VERSION.SdkInt >= 16)
                {
                    this.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
                    Control.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
                }

                if (!string.IsNullOrEmpty(Element.Placeholder))
                {
                    Control.Hint = Element.Placeholder;
                    // A placeholder colour other than fully transparent black picks the theme's
                    // detail-text colour, not the colour itself; exactly transparent black falls
                    // back to light gray.
                    if (entryRender.PlaceholderColor.ToHex() != "#00000000")
                        Control.SetHintTextColor(ThemeColor.Instance.ColorDetailText.ToAndroid());
                    else
                        Control.SetHintTextColor(Android.Graphics.Color.LightGray);
                }
                Control.SetHighlightColor(ThemeColor.Instance.ColorRed.ToAndroid());
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Later PlaceholderColor changes apply the colour as given, unlike the theme
            // substitution made at attach.
            if (entryRender != null)
                if (e.PropertyName == Entry.PlaceholderColorProperty.PropertyName)
                    Control.SetHintTextColor(entryRender.PlaceholderColor.ToAndroid());
        }
        /// <summary>
        /// Draws a rounded rectangle over the full view with corner radius 5 before the child.
        /// Hiding the border uses a transparent, zero-width stroke rather than skipping the draw.
        /// </summary>
        protected override bool DrawChild(Canvas canvas, Android.Views.View child, long drawingTime)
        {
            var paint = new Paint();
            paint.SetStyle(Paint.Style.Stroke);

			Xamarin.Forms.Color c = ThemeColor.Instance.ColorBlack;
			paint.Color = new Android.Graphics.Color(c.ToAndroid());

			if (entryRender != null && !entryRender.ShowBorder)
            {
                paint.Color = new Android.Graphics.Color(Xamarin.Forms.Color.Transparent.ToAndroid());
                paint.StrokeWidth = 0;
            }
            else
                paint.StrokeWidth = 2f;
           
            canvas.DrawRoundRect(new RectF(0, 0, Width, Height), 5, 5, paint);
            return base.DrawChild(canvas, child, drawingTime);
        }
    }
}
