/*
 * Renders the shared EditorRender control on Android with black theme text, transparent
 * backgrounds, an optional placeholder hint and a rounded border painted behind the child views.
 * OnElementChanged caches the element as EditorRender and applies the initial colors and hint.
 * OnElementPropertyChanged re-applies the placeholder and text colors when they change, and
 * DrawChild reads ShowBorder from the cached element on every draw.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AEditorRenderer=Xamarin.Forms.Platform.Android.EditorRenderer;

[assembly: ExportRenderer(typeof(Gem2Go.EditorRender), typeof(Gem2Go.Shared.EditorRenderer))]
namespace Gem2Go.Shared
{
    class EditorRenderer: AEditorRenderer
    {
		/// <summary>
		/// Typed reference to the element, set in OnElementChanged; until then it is null, and the
		/// color updates are skipped while DrawChild still draws the black border.
		/// </summary>
		EditorRender editorRender;

		public EditorRenderer(Context context) : base(context)
		{
		}


		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

            // Background color changes need no extra work here, so only the other properties are
            // inspected.
            if(e.PropertyName != VisualElement.BackgroundColorProperty.PropertyName)
            {
				if(editorRender != null && e.PropertyName == Editor.PlaceholderColorProperty.PropertyName)
				{
					// Unlike the initial setup, no LightGray fallback is applied here: when the
					// hex equals "#00000000" the current hint color stays as it is.
					if (editorRender.PlaceholderColor.ToHex() != "#00000000")
						Control.SetHintTextColor(editorRender.PlaceholderColor.ToAndroid());

				}else if (editorRender != null && e.PropertyName == Editor.TextColorProperty.PropertyName)
				{
                    
                        Control.SetTextColor(editorRender.TextColor.ToAndroid());
				}
            }
            
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
		{
			base.OnElementChanged(e);
            
			if (Element != null)
			{
				editorRender = (EditorRender)Element;
				Control.SetTextColor(ThemeColor.Instance.ColorBlack.ToAndroid());
				if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
                {
					// Both the renderer and the native EditText get transparent drawables, so the
					// only visible outline is the rectangle drawn in DrawChild.
					Background = new ColorDrawable(Android.Graphics.Color.Transparent);
					Control.Background = new ColorDrawable(Android.Graphics.Color.Transparent);
                }
				// The hint and its color are set only for a non-empty placeholder; a custom color
				// is used unless its hex is "#00000000", in which case it falls back to LightGray.
				if (!string.IsNullOrEmpty(Element.Placeholder))
				{
					
					Control.Hint = Element.Placeholder;
                
					if(editorRender.PlaceholderColor.ToHex() != "#00000000")
						Control.SetHintTextColor(editorRender.PlaceholderColor.ToAndroid());
					else
						Control.SetHintTextColor(Android.Graphics.Color.LightGray);

				}

			}
		}

        protected override bool DrawChild(Canvas canvas, Android.Views.View child, long drawingTime)
        {

			// A new stroke-only Paint is built on every draw, defaulting to a 2-pixel theme-black
			// outline.
			Paint paint = new Paint();
			paint.SetStyle(Paint.Style.Stroke);
            paint.Color = ThemeColor.Instance.ColorBlack.ToAndroid();

			// With ShowBorder false the paint becomes transparent with zero width, so nothing
			// visible is drawn.
			if(editorRender != null && !editorRender.ShowBorder)
			{
				paint.Color = new Android.Graphics.Color((int)Xamarin.Forms.Color.Transparent.ToAndroid());
				paint.StrokeWidth = 0;
			}else
			{
                paint.StrokeWidth = 2;
			}
			
			// The rounded rectangle spans the full renderer bounds with 5-pixel corner radii and
			// is drawn before the child, so the child paints on top.
			canvas.DrawRoundRect(new RectF(0, 0, Width, Height), 5, 5, paint);

			return base.DrawChild(canvas, child, drawingTime);
        }
    }
}
