/*
 * A ProgressBar with an extra bindable BarColor, so the bar colour can come from a binding or a
 * style.
 */
using Xamarin.Forms;

namespace Gem2Go
{
	public class ColorProgressBar : ProgressBar
	{

        /// <summary>
        /// Defaults to default(Color) until set.
        /// </summary>
        public static readonly BindableProperty BarColorProperty =
        BindableProperty.Create("BarColor", typeof(Color), typeof(ColorProgressBar), default(Color), BindingMode.OneWay, null, null, null, null);


        public Color BarColor
        {
            get { return (Color)GetValue(BarColorProperty); }
            set { SetValue(BarColorProperty, value); }
        }

        public ColorProgressBar()
		{
		}
	}
}
