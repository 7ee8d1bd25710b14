using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The page-wide busy overlay: while loading it covers the content with a dimmed layer, a
    /// spinning indicator and a waiting text, and takes the taps; setIntro gives it the opaque start look
    /// with the app's title.
    /// </summary>
    public class busyIndicatorView : ContentView
    {
        private readonly BoxView bgLayer;
        private readonly ActivityIndicator indicator;
        private readonly TextLabel lblText;
        private string customText;

        public busyIndicatorView()
        {
            bgLayer = new BoxView { Opacity = 0.6 };
            bgLayer.SetBinding(BoxView.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));

            indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50 * LayoutSettings.reduzeFaktor,
                HeightRequest = 50 * LayoutSettings.reduzeFaktor
            };
            indicator.SetBinding(ActivityIndicator.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));

            lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            lblText.HorizontalTextAlignment = TextAlignment.Center;
            lblText.HorizontalOptions = LayoutOptions.Center;

            var slCenter = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = { indicator, lblText }
            };

            var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            grid.Children.Add(bgLayer);
            grid.Children.Add(slCenter);
            Content = grid;

            UpdateTextLabel();
            IsVisible = false;
        }

        /// <summary>
        /// Shows (true) or hides (false) the overlay; text replaces the waiting text while it is
        /// shown, fullScreen hides the content below completely.
        /// </summary>
        public void setLoading(bool loading, string text = null, bool fullScreen = false)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                customText = string.IsNullOrEmpty(text) ? null : text;
                UpdateTextLabel();
                bgLayer.Opacity = fullScreen ? 1 : 0.6;
                indicator.IsRunning = loading;
                IsVisible = loading;
            });
        }

        /// <summary>
        /// The start look: opaque, with the app's title. It neither shows nor hides the overlay,
        /// since it is also called just after setLoading(false).
        /// </summary>
        public void setIntro()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                customText = AppResourceTexts.appTitle;
                UpdateTextLabel();
                bgLayer.Opacity = 1;
            });
        }

        /// <summary>
        /// Reads the waiting text again (after a language change).
        /// </summary>
        public void UpdateTextLabel()
        {
            lblText.Text = customText ?? AppResourceTexts.lblWait;
            lblText.AltText = lblText.Text;
        }
    }
}
