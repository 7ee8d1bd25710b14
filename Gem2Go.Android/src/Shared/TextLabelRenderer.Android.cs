/*
 * Applies the custom font, size, line count and selectability of TextLabel elements to the native
 * TextView. Font files are loaded from the app's assets by file name and cached in a static list
 * shared by all instances, so each file is read once per process. Font and size are applied when
 * the element is attached and again when CustomFont or CustomFontSize change. Line count and
 * selectability are set only at attach.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Gem2Go.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.Linq;
using System.Collections.Generic;
using Android.Views.InputMethods;

[assembly: ExportRenderer(typeof(Gem2Go.TextLabel), typeof(Gem2Go.Shared.TextLabelRenderer))]
namespace Gem2Go.Shared
{
	internal class TextLabelRenderer : LabelRenderer
	{
		public TextLabelRenderer(Context context) : base(context)
		{
		}

		/// <summary>
		/// Shared by every instance and searched linearly by file name; an entry added once serves
		/// all later labels.
		/// </summary>
		static List<KeyValuePair<string, Typeface>> fonts = new List<KeyValuePair<string, Typeface>>();

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == nameof(TextLabel.CustomFont))
				SetCustomFont();
			// Only positive sizes are applied, so 0 keeps the size already set.
			if (e.PropertyName == nameof(TextLabel.CustomFontSize) && ((TextLabel)Element).CustomFontSize > 0)
				Control.TextSize = (float)(((TextLabel)Element).CustomFontSize);
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null)
			{
				SetCustomFont();
				if (((TextLabel)Element).CustomFontSize > 0)
					Control.TextSize = (float)(((TextLabel)Element).CustomFontSize);
				// Only values above 1 change the native line settings; 0 or 1 leave them as they
				// are.
				if (((TextLabel)Element).Lines > 1)
				{
					Control.SetSingleLine(false);
					Control.SetMaxLines(((TextLabel)Element).Lines);
				}
				
				Control.HorizontalScrollBarEnabled = false;
				Control.VerticalScrollBarEnabled = false;

				// Enabling, focus and long-click are set together with SetTextIsSelectable so that
				// long-press selection works on the label.
				if (((TextLabel)Element).Selectable)
				{
					Control.Enabled = true;
					Control.Focusable = true;
					Control.LongClickable = true;
					Control.SetTextIsSelectable(true);
				}
			}
		}

		/// <summary>
		/// Maps the font style to an asset file name. Campton and Campton_Bold share one file, so
		/// bold isn't a separate face; styles not listed leave fontName null and the current
		/// typeface unchanged.
		/// </summary>
		private void SetCustomFont()
		{
			string fontName = null;

			switch(((TextLabel)Element).CustomFont)
			{
				case TextLabel.FontStyle.FontAwesomeBrands:
					fontName = "Font Awesome 5 Brands-Regular-400.otf";
					break;
				case TextLabel.FontStyle.FontAwesomeRegular:
					fontName = "Font Awesome 5 Pro-Regular-400.otf";
					break;
				case TextLabel.FontStyle.FontAwesomeSolid:
					fontName = "Font Awesome 5 Pro-Solid-900.otf";
					break;
				case TextLabel.FontStyle.FontAwesomeLight:
					fontName = "Font Awesome 5 Pro-Light-300.otf";
					break;
				case TextLabel.FontStyle.Campton:
				case TextLabel.FontStyle.Campton_Bold:
					fontName = "Rene Bieder - Campton Light.otf";
					break;
				case TextLabel.FontStyle.Regular:
					fontName = "OpenSans-Regular-webfont.ttf";
					break;
				case TextLabel.FontStyle.OpenSansItalic:
					fontName = "OpenSans-Italic-webfont.ttf";
					break;
				case TextLabel.FontStyle.OpenSansBold:
					fontName = "OpenSans-Bold-webfont.ttf";
					break;
			}


			if (!string.IsNullOrEmpty(fontName))
			{
				var control = Control;
				Typeface typeface = fonts.Where(f => f.Key == fontName).Select(f => f.Value).FirstOrDefault();
				// On a cache miss, the file is loaded from the assets once and stored under its
				// name.
				if (typeface == null)
				{
					typeface = Typeface.CreateFromAsset(Context.Assets, fontName);

					// cache it for later use
					fonts.Add(new KeyValuePair<string, Typeface>(fontName, typeface));
				}
				control.Typeface = typeface;
			}
		}

	}
}
