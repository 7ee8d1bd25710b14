/*
 * Builds a rounded, themed button from a label inside a stack inside a TorreviaPancake, and raises
 * Clicked on tap only while the inner stack is enabled. For screen readers, only the stack is
 * exposed, named after the label text.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace Gem2Go
{
	public class TorreviaButton : ContentView
	{

		public TextLabel lbl;
		/// <summary>
		/// btn.IsEnabled, not this view's IsEnabled, decides whether a tap raises Clicked.
		/// </summary>
		public StackLayout btn;

		public TorreviaButton(string text)
		{

			btn = new StackLayout() { Spacing = 0  };
			btn.BackgroundColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorAction);
			// This binding targets the same property as the fixed color set just before it and
			// replaces that color.
			btn.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));
			btn.HorizontalOptions = LayoutOptions.FillAndExpand;
			btn.VerticalOptions = LayoutOptions.FillAndExpand;
			// Vertical padding and the corner radius both scale 10 by reduzeFaktor; a factor of
			// 0.8, for example, gives 8.
			btn.Padding = new Thickness(0, 10 * LayoutSettings.reduzeFaktor, 0, 10 * LayoutSettings.reduzeFaktor);


			lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionSubmit, null);
			lbl.LineBreakMode = LineBreakMode.TailTruncation;
			lbl.VerticalTextAlignment = TextAlignment.Center;
            lbl.HorizontalTextAlignment = TextAlignment.Center;
            lbl.VerticalOptions = LayoutOptions.CenterAndExpand;
			lbl.HorizontalOptions = LayoutOptions.Center;
			lbl.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
			lbl.Text = text;

			btn.Children.Add(lbl);

			var pancake = new TorreviaPancake()
			{
				Border = new TorreviaBorder() {
                    Thickness = 0,
                    Color = Color.Transparent
                },
				CornerRadius = 10 * LayoutSettings.reduzeFaktor,
                Padding = 0,
				Content = btn,
                HasShadow = false,
                IsClippedToBounds = true
            };

            var TapGestureRecognizer2 = new TapGestureRecognizer();
			// The sender passed on is the one from the tap event, not this button.
			TapGestureRecognizer2.Tapped += (object s, EventArgs e) =>
			{ if (btn.IsEnabled) Clicked?.Invoke(s, e); };
			pancake.GestureRecognizers.Add(TapGestureRecognizer2);

			// The pancake and the label are taken out of the accessibility tree so the stack is
			// read once, as the text followed by lblSchaltfläche.
			AutomationProperties.SetIsInAccessibleTree((BindableObject)pancake, false);
			AutomationProperties.SetIsInAccessibleTree((BindableObject)lbl, false);
            AutomationProperties.SetName((BindableObject)btn, lbl.Text + ' ' + AppResourceTexts.lblSchaltfläche);
            AutomationProperties.SetIsInAccessibleTree((BindableObject)btn, true);

            Content = pancake;
		}

        public string Text
        {
            get
            {
                return lbl.Text;
            }
            set
            {
                lbl.Text = value;
                if (btn != null)
                {
                    AutomationProperties.SetIsInAccessibleTree((BindableObject)lbl, false);
                    // After a text change, the accessible name is the text alone, without the
                    // suffix the constructor adds.
                    AutomationProperties.SetName((BindableObject)btn, lbl.Text);
                    AutomationProperties.SetIsInAccessibleTree((BindableObject)btn, true);
                }
            }
        }

        private void blv(object s, EventArgs e)
        {
            // Same enabled check as the tap handler.
            if (btn.IsEnabled)
                Clicked?.Invoke(s, e);
        }


        public delegate void TappedHandler(object sender, EventArgs e);
        public event TappedHandler Clicked;

    }
}
