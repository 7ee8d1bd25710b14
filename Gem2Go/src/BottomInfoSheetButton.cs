/*
 * Builds a tappable, themed button from a text label and an icon label placed side by side on a
 * rounded frame. A tap anywhere on the view raises one Tapped event. The two labels stay public so
 * callers can change their text or icon later.
 */
using System;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// A button of the bottom info sheet: its text (lblMeldung) and Font Awesome icon
    /// (imgMeldung) on a plate of the given theme colour; fillWidth lets it take the whole row.
    /// </summary>
    public class BottomInfoSheetButton : ContentView
    {
        public event EventHandler Tapped;

        public TextLabel lblMeldung;
        public FontAwesomeIconTextLabel imgMeldung;

        public BottomInfoSheetButton(string text, string faIcon, string colorName, bool fillWidth = false)
        {
            lblMeldung = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung);
            lblMeldung.Text = text;
            lblMeldung.VerticalOptions = LayoutOptions.Center;
            lblMeldung.VerticalTextAlignment = TextAlignment.Center;
            // Text and icon are both drawn in the theme's White over the plate coloured by
            // colorName.
            lblMeldung.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.White)));
            // Hidden from screen readers, because the whole button is announced once by its text
            // further down.
            AutomationProperties.SetIsInAccessibleTree(lblMeldung, false);

            imgMeldung = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
            imgMeldung.Text = faIcon;
            imgMeldung.VerticalOptions = LayoutOptions.Center;
            imgMeldung.VerticalTextAlignment = TextAlignment.Center;
            imgMeldung.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.White)));
            AutomationProperties.SetIsInAccessibleTree(imgMeldung, false);

            // With fillWidth the text column takes the spare width and the icon sits at the right
            // edge. Otherwise both columns shrink to their content and the pair is centred.
            var grid = new Grid
            {
                ColumnSpacing = 10 * LayoutSettings.reduzeFaktor,
                HorizontalOptions = fillWidth ? LayoutOptions.FillAndExpand : LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = fillWidth ? GridLength.Star : GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            grid.Children.Add(lblMeldung, 0, 0);
            grid.Children.Add(imgMeldung, 1, 0);

            var frame = new Frame
            {
                Content = grid,
                HasShadow = false,
                CornerRadius = (float)(5 * LayoutSettings.reduzeFaktor),
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
            };
            // colorName names a ThemeColor property, such as nameof(ThemeColor.ColorAction), and
            // the binding reads it from ThemeColor.Instance.
            frame.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(colorName));

            Content = frame;
            // Leaves 5 * reduzeFaktor on every side, so neighbouring buttons end up 10 apart.
            Padding = new Thickness(5 * LayoutSettings.reduzeFaktor);
            HorizontalOptions = LayoutOptions.FillAndExpand;

            AutomationProperties.SetIsInAccessibleTree(this, true);
            AutomationProperties.SetName(this, text);

            var tgr = new TapGestureRecognizer();
            // The sender is this button, not the recognizer. With no subscriber the tap does
            // nothing.
            tgr.Tapped += (s, e) => Tapped?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tgr);
        }
    }
}
