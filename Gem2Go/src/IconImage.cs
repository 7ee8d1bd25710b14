/*
 * Wraps a single Font Awesome glyph label, built by LayoutSettings.getFontAwesomeIconsLabel from
 * the given layout, as a tappable view whose Tag names the button. The glyph is kept out of the
 * accessibility tree, so screen readers hear only the view's own AltText.
 */
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// A bar icon: one Font Awesome glyph (fIcon) with the TapImageType in Tag that tells the
    /// page's tap handler which button was tapped.
    /// </summary>
    public class IconImage : ContentView
    {
        public enum TapImageType
        {
            None,
            Icon,
            BackButton,
            HomeButton,
            MenuButton,
            MapButton,
            NotificationButton,
            NotificationCenter,
            SearchButton,
            SettingsButton,
            SwitchLanguage,
            UserLogin
        }

        public FontAwesomeIconTextLabel fIcon;

        public IconImage(string faText, LayoutSettings.IconTextLabelLayout iconLayout, TapImageType tag)
        {
            Tag = tag;
            fIcon = LayoutSettings.getFontAwesomeIconsLabel(iconLayout);
            fIcon.Text = faText;
            fIcon.HorizontalTextAlignment = TextAlignment.Center;
            fIcon.VerticalTextAlignment = TextAlignment.Center;
            AutomationProperties.SetIsInAccessibleTree(fIcon, false);
            Content = fIcon;
        }

        public TapImageType Tag { get; set; }

        public string AltText
        {
            get => AutomationProperties.GetName(this);
            set
            {
                // A null AltText also takes the view out of the accessible tree, so the icon is
                // then silent to screen readers.
                AutomationProperties.SetIsInAccessibleTree(this, value != null);
                AutomationProperties.SetName(this, value);
            }
        }
    }
}
