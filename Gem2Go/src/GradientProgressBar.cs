/*
 * Draws a horizontal progress bar from three views stacked in one grid cell: a background box, a
 * gradient box sized to the filled share of the control's width, and a percentage label on top.
 * Every change of Percentage or of either gradient colour, and every new size, goes through
 * UpdateBar. UpdateBar clamps the value and then sets the brush, width, visibility, text and text
 * colour in one pass.
 */
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// A progress bar whose filled part (Percentage, 0 to 1) runs in a gradient from
    /// GradientStartColor to GradientEndColor over BarBackgroundColor; with a FontSize above 0 it
    /// shows the percentage as text (TextColor, AlternativeTextColor once the bar passes the
    /// middle).
    /// </summary>
    public class GradientProgressBar : ContentView
    {
        /// <summary>
        /// Values outside 0 to 1 are accepted here and are clamped only when the bar is drawn.
        /// </summary>
        public static readonly BindableProperty PercentageProperty = BindableProperty.Create(
            nameof(Percentage), typeof(double), typeof(GradientProgressBar), 0d, propertyChanged: OnBarChanged);

        public static readonly BindableProperty GradientStartColorProperty = BindableProperty.Create(
            nameof(GradientStartColor), typeof(Color), typeof(GradientProgressBar), Color.Default, propertyChanged: OnBarChanged);

        public static readonly BindableProperty GradientEndColorProperty = BindableProperty.Create(
            nameof(GradientEndColor), typeof(Color), typeof(GradientProgressBar), Color.Default, propertyChanged: OnBarChanged);

        private readonly BoxView bxBackground;
        private readonly BoxView bxBar;
        private readonly Label lblPercentage;

        public GradientProgressBar()
        {
            bxBackground = new BoxView();
            // Start alignment lets the width request take effect, so the bar grows from the left
            // edge.
            bxBar = new BoxView { HorizontalOptions = LayoutOptions.Start };
            lblPercentage = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false
            };
            AutomationProperties.SetIsInAccessibleTree(lblPercentage, false);

            var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            grid.Children.Add(bxBackground);
            grid.Children.Add(bxBar);
            grid.Children.Add(lblPercentage);
            Content = grid;
            // This keeps the bar inside the control's bounds.
            IsClippedToBounds = true;
        }

        public double Percentage
        {
            get => (double)GetValue(PercentageProperty);
            set => SetValue(PercentageProperty, value);
        }

        public Color GradientStartColor
        {
            get => (Color)GetValue(GradientStartColorProperty);
            set => SetValue(GradientStartColorProperty, value);
        }

        public Color GradientEndColor
        {
            get => (Color)GetValue(GradientEndColorProperty);
            set => SetValue(GradientEndColorProperty, value);
        }

        /// <summary>
        /// This property is not bindable and is set straight on the background box, so it needs no
        /// call to UpdateBar.
        /// </summary>
        public Color BarBackgroundColor
        {
            get => bxBackground.Color;
            set => bxBackground.Color = value;
        }

        public CornerRadius CornerRadius
        {
            get => bxBackground.CornerRadius;
            set
            {
                // Both boxes get the same radius so that the corners of the filled part match the
                // background.
                bxBackground.CornerRadius = value;
                bxBar.CornerRadius = value;
            }
        }

        /// <summary>
        /// These are plain properties, so a new colour shows only at the next UpdateBar, such as
        /// after a Percentage change or a new size.
        /// </summary>
        public Color TextColor { get; set; }
        public Color AlternativeTextColor { get; set; }

        public double FontSize
        {
            get => lblPercentage.FontSize;
            set
            {
                lblPercentage.FontSize = value;
                // A size of 0 or less hides the label.
                lblPercentage.IsVisible = value > 0;
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The bar's width depends on the control's width, so each new size redraws it.
            UpdateBar();
        }

        private static void OnBarChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((GradientProgressBar)bindable).UpdateBar();
        }

        private void UpdateBar()
        {
            // This clamps the value, so 1.3 becomes 1 and -0.2 becomes 0.
            var percentage = Percentage < 0 ? 0 : Percentage > 1 ? 1 : Percentage;
            // The brush's points are relative to the bar box, so the whole gradient spans only the
            // filled part and gets compressed as that part shrinks.
            bxBar.Background = new LinearGradientBrush(new GradientStopCollection
            {
                new GradientStop(GradientStartColor, 0),
                new GradientStop(GradientEndColor, 1)
            }, new Point(0, 0), new Point(1, 0));
            // With a Width of 200 and a value of 0.25 the bar is 50 wide. Before layout Width is
            // not positive, and -1 leaves the width unrequested.
            bxBar.WidthRequest = Width > 0 ? Width * percentage : -1;
            bxBar.IsVisible = percentage > 0;
            // The value is rounded to a whole percent, so 0.126 shows as "13 %".
            lblPercentage.Text = $"{percentage * 100:0} %";
            // At exactly one half the alternative colour is already used.
            lblPercentage.TextColor = percentage >= 0.5 ? AlternativeTextColor : TextColor;
        }
    }
}
