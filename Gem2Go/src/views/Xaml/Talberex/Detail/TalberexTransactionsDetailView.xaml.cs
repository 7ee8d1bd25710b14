/*
 * Builds the transactions page in code: two bound date pickers, a search entry with a clear icon,
 * a fetch button and a list that loads more items as it scrolls.
 */
using Gem2Go.Contracts.Models.Api.AccessControl.Transactions;
using Gem2Go.Contracts.ViewModels.Talberex.Detail;
using Sharpnado.Shades;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.BehaviorsPack;

namespace Gem2Go.views.Xaml.Talberex.Detail
{
    public partial class TalberexTransactionsDetailView : MasterDetailView
    {
        private void InitializeComponent()
        {
            int shadowCornerRadius = Device.RuntimePlatform == Device.Android
                ? 10
                : Device.RuntimePlatform == Device.iOS ? 1 : 0;

            Color LookupColor(string key)
            {
                if (Resources != null && Resources.TryGetValue(key, out var value))
                {
                    return (Color)value;
                }
                return (Color)Application.Current.Resources[key];
            }

            Shadows CreateShadow(View content)
            {
                return new Shadows
                {
                    Shades = new ReadOnlyCollection<Shade>(new List<Shade>
                    {
                        new Shade { Color = Color.Black, Opacity = 0.2, Offset = new Point(0, 0) }
                    }),
                    CornerRadius = shadowCornerRadius,
                    Content = content
                };
            }

            TorreviaPancake CreatePancake(View content, Thickness padding)
            {
                var pancake = new TorreviaPancake
                {
                    CornerRadius = new CornerRadius(5),
                    Padding = padding,
                    Border = new TorreviaBorder { Thickness = 1, Color = LookupColor("ColorDetailText") },
                    Content = content
                };
                pancake.SetDynamicResource(BackgroundColorProperty, "ColorWhite");
                return pancake;
            }

            BorderlessDatePicker CreateDatePicker(string path)
            {
                var picker = new BorderlessDatePicker();
                picker.SetBinding(DatePicker.DateProperty, path);
                picker.SetDynamicResource(DatePicker.TextColorProperty, "ColorBlack");
                picker.SetDynamicResource(BackgroundColorProperty, "ColorWhite");
                return picker;
            }

            var root = new Grid
            {
                Padding = new Thickness(0, 5, 0, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var periodGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            Grid.SetRow(periodGrid, 0);

            var periodLabel = new TextLabel
            {
                Text = "Zeitraum",
                Margin = new Thickness(5),
                VerticalTextAlignment = TextAlignment.Center
            };
            periodLabel.SetValue(TextLabel.TorreviaFontSizeProperty, 26d);
            Grid.SetColumn(periodLabel, 0);
            periodGrid.Children.Add(periodLabel);

            var dateFromShadow = CreateShadow(CreatePancake(CreateDatePicker(nameof(ITalberexTransactionsViewModel.DateFrom)), new Thickness(5)));
            Grid.SetColumn(dateFromShadow, 1);
            periodGrid.Children.Add(dateFromShadow);

            var dateUntilShadow = CreateShadow(CreatePancake(CreateDatePicker(nameof(ITalberexTransactionsViewModel.DateUntil)), new Thickness(5)));
            Grid.SetColumn(dateUntilShadow, 2);
            periodGrid.Children.Add(dateUntilShadow);

            root.Children.Add(periodGrid);

            SearchBar = new EntryRender
            {
                StyleId = "SearchBar",
                ShowBorder = false,
                Placeholder = "Buchungsnummer ...",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            SearchBar.SetBinding(Entry.ReturnCommandProperty, nameof(ITalberexTransactionsViewModel.PerformSearchCommand));
            SearchBar.SetBinding(Entry.ReturnCommandParameterProperty, new Binding("Text", source: SearchBar));

            var searchBehavior = new EventToCommandBehavior { EventName = "TextChanged" };
            searchBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(ITalberexTransactionsViewModel.PerformSearchCommand));
            searchBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("Text", source: SearchBar));
            SearchBar.Behaviors.Add(searchBehavior);

            var clearLabel = new FontAwesomeIconTextLabel
            {
                Text = FontAwesome.FATimes,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            clearLabel.SetDynamicResource(Label.TextColorProperty, "ColorDetailText");
            clearLabel.SetValue(TextLabel.CustomFontProperty, TextLabel.FontStyle.FontAwesomeSolid);
            clearLabel.SetValue(TextLabel.TorreviaFontSizeProperty, 30d);
            var clearTap = new TapGestureRecognizer();
            clearTap.Tapped += OnClearSearchbarTapGestureRecognizerTapped;
            clearLabel.GestureRecognizers.Add(clearTap);

            var searchRow = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            searchRow.Children.Add(SearchBar);
            searchRow.Children.Add(clearLabel);

            var searchGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(5),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            searchGrid.Children.Add(CreateShadow(CreatePancake(searchRow, new Thickness(5, 5, 10, 5))));

            var searchContainer = new StackLayout { Spacing = 0 };
            Grid.SetRow(searchContainer, 1);
            searchContainer.Children.Add(searchGrid);
            root.Children.Add(searchContainer);

            var searchButton = new Button
            {
                Text = "Suchen",
                Margin = new Thickness(5, 0, 5, 0),
                BorderWidth = 1,
                CornerRadius = 5,
                BackgroundColor = LookupColor("TalberexLightBlue")
            };
            searchButton.SetDynamicResource(Button.BorderColorProperty, "TalberexLightBlue");
            searchButton.SetDynamicResource(Button.TextColorProperty, "White");
            searchButton.SetBinding(Button.CommandProperty, nameof(ITalberexTransactionsViewModel.FetchCommand));
            Grid.SetRow(searchButton, 2);
            root.Children.Add(searchButton);

            var transactionsView = new CollectionView
            {
                Margin = new Thickness(5, 0, 5, 0),
                EmptyView = "Keine Buchungen für diesen Zeitraum",
                RemainingItemsThreshold = 3,
                VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 10 },
                ItemTemplate = LoadDataTemplate()
            };
            transactionsView.SetBinding(ItemsView.ItemsSourceProperty, nameof(ITalberexTransactionsViewModel.Transactions));
            transactionsView.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, nameof(ITalberexTransactionsViewModel.FetchMoreCommand));
            Grid.SetRow(transactionsView, 3);
            root.Children.Add(transactionsView);

            Content = root;
        }
    }
}
