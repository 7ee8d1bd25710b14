/*
 * Builds the item template for the dashboard's capacity carousel. Each item shows a location
 * header with its free places, the current open status with an info icon, and a utilization text
 * above a progress bar. Item bindings resolve against the carousel item. The info icon's command
 * is taken from the page's own binding context, so a tap reaches the page view model with the
 * tapped item as its parameter.
 */
#pragma warning disable RELEASE002

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views.Xaml.Talberex
{
    public partial class TalberexDashboardView : ViewContainer
    {
        /// <summary>
        /// The returned template runs its factory each time an item view is created, so every item
        /// gets its own control tree.
        /// </summary>
        private DataTemplate CreateCapacityTemplate()
        {
            return new DataTemplate(() =>
            {
                // Three auto-height rows with 3 units between them hold the header, the status and
                // the utilization.
                var grid = new Grid { RowSpacing = 3 };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Two auto-width columns place the free-places text right after the location name
                // rather than at the far edge.
                var headerGrid = new Grid();
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var locationLabel = new TextLabel();
                locationLabel.SetValue(TextLabel.TorreviaFontSizeProperty, 20d);
                // The location is read from a nested Capacity object on the item, while Free and
                // the values below are read from the item itself.
                locationLabel.SetBinding(Label.TextProperty, "Capacity.Location");
                headerGrid.Children.Add(locationLabel, 0, 0);

                var freeLabel = new TextLabel();
                freeLabel.SetValue(TextLabel.TorreviaFontSizeProperty, 20d);
                // With Free = 12 the label reads "(12 Plätze frei)".
                freeLabel.SetBinding(Label.TextProperty, new Binding("Free", stringFormat: "({0} Plätze frei)"));
                headerGrid.Children.Add(freeLabel, 1, 0);

                grid.Children.Add(headerGrid, 0, 0);

                var statusLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

                var currentLabel = new TextLabel();
                currentLabel.SetValue(Label.TextProperty, "Derzeit: ");
                currentLabel.SetValue(TextLabel.TorreviaFontSizeProperty, 20d);
                currentLabel.SetDynamicResource(Label.TextColorProperty, "ColorBlack");
                statusLayout.Children.Add(currentLabel);

                var openLabel = new TextLabel();
                openLabel.SetBinding(Label.TextProperty, "OpenText");
                openLabel.SetValue(TextLabel.TorreviaFontSizeProperty, 20d);
                // Both the text and the colour come from the item, so the item decides how an open
                // or closed state looks.
                openLabel.SetBinding(Label.TextColorProperty, "OpenColor");
                statusLayout.Children.Add(openLabel);

                var infoIcon = new FontAwesomeIconTextLabel();
                infoIcon.SetDynamicResource(Label.TextColorProperty, "ColorBlack");
                infoIcon.SetValue(TextLabel.TorreviaFontSizeProperty, 20d);
                infoIcon.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorWhite");
                infoIcon.SetValue(Label.TextProperty, FontAwesome.FAInfoCircle);
                infoIcon.SetValue(TextLabel.CustomFontProperty, TextLabel.FontStyle.FontAwesomeSolid);

                var infoTap = new TapGestureRecognizer();
                // The source is the page itself, because inside the template the binding context
                // is the carousel item; the path goes from the page to its view model's
                // CapacityCommand.
                infoTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CapacityCommand", source: this));
                // The path "." passes the whole carousel item as the command parameter.
                infoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                infoIcon.GestureRecognizers.Add(infoTap);
                statusLayout.Children.Add(infoIcon);

                grid.Children.Add(statusLayout, 0, 1);

                var capacityGrid = new Grid();
                capacityGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                capacityGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var capacityLabel = new TextLabel();
                capacityLabel.SetValue(TextLabel.TorreviaFontSizeProperty, 20d);
                // With CapacityText = "80 %" the label reads "Auslastung: 80 %".
                capacityLabel.SetBinding(Label.TextProperty, new Binding("CapacityText", stringFormat: "Auslastung: {0}"));
                capacityGrid.Children.Add(capacityLabel, 0, 0);

                var capacityBar = new ProgressBar();
                // ProgressBar coerces its progress into the range 0 to 1, so CapacityValue has to
                // be a fraction; 0.8 fills four fifths of the bar.
                capacityBar.SetBinding(ProgressBar.ProgressProperty, "CapacityValue");
                capacityBar.SetBinding(ProgressBar.ProgressColorProperty, "CapacityColor");
                capacityGrid.Children.Add(capacityBar, 0, 1);

                grid.Children.Add(capacityGrid, 0, 2);

                return grid;
            });
        }
    }
}

#pragma warning restore RELEASE002
