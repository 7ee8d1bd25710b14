/*
 * Builds the template for the dashboard's shortcut row. Each shortcut is a square light-blue tile
 * with an optional icon and a caption. Tapping a tile sends its shortcut item to the page view
 * model's ShortcutCommand. Resources are looked up on the page first and then on the application.
 */
using Gem2Go.Contracts.ViewModels.Talberex;
using zentero.data.sql;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views.Xaml.Talberex {
    public partial class TalberexDashboardView : ViewContainer {
        /// <summary>
        /// The factory method is passed as a delegate, so a new tile is built each time the layout
        /// needs one.
        /// </summary>
        private DataTemplate CreateShortcutTemplate() {
            return new DataTemplate(CreateShortcutItem);
        }

        private object CreateShortcutItem() {
            var item = new StackLayout();
            // Width and height both come from the page view model's ShortcutSize, which makes each
            // tile square. The source is the page because the tile's own context is the shortcut
            // item.
            item.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.ShortcutSize", source: this));
            item.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.ShortcutSize", source: this));

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShortcutCommand", source: this));
            // The whole shortcut item is passed as the parameter so the command knows which tile
            // was tapped.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            item.GestureRecognizers.Add(tap);

            // The frame colours are read once when the tile is created, so a later resource change
            // does not recolour existing tiles, unlike the dynamic resources used for the text.
            var frame = new Frame {
                HasShadow = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BorderColor = (Color)FindResource("TalberexLightBlue"),
                BackgroundColor = (Color)FindResource("TalberexLightBlue"),
                CornerRadius = 10f,
                Margin = new Thickness(5d),
                Padding = new Thickness(10d)
            };

            var content = new StackLayout {
                VerticalOptions = LayoutOptions.Center
            };

            var icon = new FontAwesomeIconTextLabel();
            icon.SetDynamicResource(Label.TextColorProperty, "White");
            // nameof only yields the property name "FontChar"; the value is read from each
            // shortcut item at run time.
            icon.SetBinding(Label.TextProperty, new Binding(nameof(menuItem.FontChar)));
            // Tiles without an icon hide the icon label and show just the caption.
            icon.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(menuItem.HasFontAwesomeIcon)));
            icon.SetValue(TextLabel.CustomFontProperty, TextLabel.FontStyle.FontAwesomeRegular);
            icon.SetValue(TextLabel.TorreviaFontSizeProperty, 40d);
            icon.HorizontalOptions = LayoutOptions.Center;
            icon.HorizontalTextAlignment = TextAlignment.Center;
            content.Children.Add(icon);

            var caption = new TextLabel();
            caption.SetBinding(Label.TextProperty, new Binding(nameof(menuItem.Text)));
            caption.HorizontalTextAlignment = TextAlignment.Center;
            caption.HorizontalOptions = LayoutOptions.Center;
            // Long captions are cut at the end so the tile keeps its size.
            caption.LineBreakMode = LineBreakMode.TailTruncation;
            caption.SetValue(TextLabel.TorreviaFontSizeProperty, 20d);
            caption.SetDynamicResource(Label.TextColorProperty, "White");
            content.Children.Add(caption);

            frame.Content = content;
            item.Children.Add(frame);
            return item;
        }

        /// <summary>
        /// Looks in the page's resources first and falls back to the application's. A key missing
        /// from both makes the indexer throw.
        /// </summary>
        private object FindResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
