/*
 * Builds a round Frame that holds one centred glyph label. The constructor styles the frame from
 * the layout image: only ActionHotButton gets a shadow, and only ActionReadMore gets the action
 * colour as background, while every other image gets white. It then sizes the circle from the
 * action-row height. The properties pass straight through, either to the inner label (glyph text,
 * margin, font size) or to the frame's automation name.
 */
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// A round action button showing one Font Awesome glyph (FAText) in the middle of a circle of
    /// CircleSize; the layout image gives its look, the icon layout the glyph's style. AltText is
    /// what screen readers announce for it.
    /// </summary>
    public class ActionImage : Frame
    {
        private readonly FontAwesomeIconTextLabel lblIcon;
        private double circleSize;

        public ActionImage(LayoutSettings.LayoutImage layoutImage, string faText, LayoutSettings.IconTextLabelLayout iconLayout)
        {
            Padding = 0;
            HasShadow = layoutImage == LayoutSettings.LayoutImage.ActionHotButton;
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
            // The background is bound to a ThemeColor property rather than set as a fixed value.
            // ActionReadMore takes ColorAction, and every other layout image takes ColorWhite.
            SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(layoutImage == LayoutSettings.LayoutImage.ActionReadMore ? nameof(ThemeColor.ColorAction) : nameof(ThemeColor.ColorWhite)));

            lblIcon = LayoutSettings.getFontAwesomeIconsLabel(iconLayout);
            lblIcon.HorizontalOptions = LayoutOptions.Center;
            lblIcon.VerticalOptions = LayoutOptions.Center;
            lblIcon.HorizontalTextAlignment = TextAlignment.Center;
            lblIcon.VerticalTextAlignment = TextAlignment.Center;
            lblIcon.Text = faText;
            // The glyph label is taken out of the accessibility tree, so a screen reader announces
            // only the frame with its AltText and not the icon character.
            AutomationProperties.SetIsInAccessibleTree(lblIcon, false);
            Content = lblIcon;

            AutomationProperties.SetIsInAccessibleTree(this, true);
            // The size is set through CircleSize rather than directly, so width, height and corner
            // radius are consistent from the start.
            CircleSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ActionRow);
        }

        public string FAText
        {
            get => lblIcon.Text;
            set => lblIcon.Text = value;
        }

        public double CircleSize
        {
            get => circleSize;
            set
            {
                circleSize = value;
                WidthRequest = value;
                HeightRequest = value;
                // A corner radius of half the side turns the square frame into a circle; for
                // example, a size of 48 gives a radius of 24.
                CornerRadius = (float)(value / 2);
            }
        }

        public Thickness FAMargin
        {
            get => lblIcon.Margin;
            set => lblIcon.Margin = value;
        }

        public double CustomFontSize
        {
            get => lblIcon.CustomFontSize;
            set => lblIcon.CustomFontSize = value;
        }

        public string AltText
        {
            get => AutomationProperties.GetName(this);
            set => AutomationProperties.SetName(this, value);
        }
    }
}
