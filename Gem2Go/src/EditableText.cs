/*
 * The entry's Completed event (the keyboard's return key) and the check button's tap both go
 * through OnConfirmed, so either way subscribers get one Confirmed event with the entry's current
 * text. The QR-code button has no handler of its own; whatever it switches is decided by the code
 * that subscribes to BtnToggleVisibility.Tapped. Text and FontSize read and write the entry
 * directly.
 */
using System;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// A text the user may change: an entry with a confirm button (raises Confirmed with the text
    /// entered) and a toggle button (BtnToggleVisibility) the caller uses to switch views.
    /// </summary>
    public class EditableText : ContentView
    {
        /// <summary>
        /// Carries the entry's text as it was when the user confirmed.
        /// </summary>
        public class ValueEventArgs : EventArgs
        {
            public string Value { get; set; }
        }

        /// <summary>
        /// A Font Awesome glyph that reports its taps.
        /// </summary>
        public class IconButton : ContentView
        {
            private readonly FontAwesomeIconTextLabel lblIcon;

            public event EventHandler Tapped;

            public IconButton(string faText)
            {
                lblIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                lblIcon.Text = faText;
                lblIcon.VerticalOptions = LayoutOptions.Center;
                Content = lblIcon;
                var tap = new TapGestureRecognizer();
                // The IconButton is passed as sender, not the gesture recognizer, so handlers can
                // tell the buttons apart.
                tap.Tapped += (s, e) => Tapped?.Invoke(this, EventArgs.Empty);
                GestureRecognizers.Add(tap);
            }

            /// <summary>
            /// Lets the glyph be changed after construction, e.g. on the toggle button when the
            /// view switches.
            /// </summary>
            public string Text
            {
                get => lblIcon.Text;
                set => lblIcon.Text = value;
            }
        }

        private readonly Entry entry;

        public event EventHandler<ValueEventArgs> Confirmed;

        public IconButton BtnToggleVisibility { get; }

        public EditableText()
        {
            entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand };
            // A binding to ThemeColor's ColorDetailText rather than a fixed colour.
            entry.SetBinding(Entry.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));
            entry.Completed += (s, e) => OnConfirmed();

            var btnConfirm = new IconButton(FontAwesome.FACheck);
            btnConfirm.Tapped += (s, e) => OnConfirmed();
            // Nothing is attached here; the caller subscribes to its Tapped event.
            BtnToggleVisibility = new IconButton(FontAwesome.FAQrcode);

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { entry, btnConfirm, BtnToggleVisibility }
            };
        }

        public string Text
        {
            get => entry.Text;
            set => entry.Text = value;
        }

        public double FontSize
        {
            get => entry.FontSize;
            set => entry.FontSize = value;
        }

        private void OnConfirmed()
        {
            Confirmed?.Invoke(this, new ValueEventArgs { Value = entry.Text });
        }
    }
}
