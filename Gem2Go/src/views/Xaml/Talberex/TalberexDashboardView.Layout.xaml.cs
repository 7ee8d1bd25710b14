/*
 * Builds the dashboard in code: a citizen card with tag details, a countdown bar and a tappable QR
 * code, a capacity carousel, a shortcut row, and a hidden full-size QR overlay on top. The named
 * controls are registered in the name scope so that lookups by name find them.
 */
namespace Gem2Go.views.Xaml.Talberex
{
    using Gem2Go.Contracts.ViewModels.Talberex;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using ZXing;
    using ZXing.Net.Mobile.Forms;

    public partial class TalberexDashboardView : ViewContainer
    {
        private TalberexDashboardView This;
        private ZXingBarcodeImageView talberexQrCode;
        private Xamarin.Forms.IndicatorView IndicatorView;
        private StackLayout slTalberexQrCodeFull;
        private ZXingBarcodeImageView talberexQrCodeFull;

        private void InitializeComponent()
        {
            This = this;
            talberexQrCode = new ZXingBarcodeImageView();
            IndicatorView = new Xamarin.Forms.IndicatorView();
            slTalberexQrCodeFull = new StackLayout();
            talberexQrCodeFull = new ZXingBarcodeImageView();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("This", This);
            nameScope.RegisterName("talberexQrCode", talberexQrCode);
            nameScope.RegisterName("IndicatorView", IndicatorView);
            nameScope.RegisterName("slTalberexQrCodeFull", slTalberexQrCodeFull);
            nameScope.RegisterName("talberexQrCodeFull", talberexQrCodeFull);

            var overlay = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(overlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.All);

            var mainGrid = new Grid();
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var contentStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(contentStack, 0);

            var cardStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };

            var titleLabel = new TextLabel
            {
                Text = "Recyclinghof Info",
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
            };
            titleLabel.SetValue(TextLabel.TorreviaFontSizeProperty, 40d);
            titleLabel.SetDynamicResource(Label.TextColorProperty, "ColorBlack");
            titleLabel.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorWhite");
            cardStack.Children.Add(titleLabel);

            var cardFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 5,
                Margin = new Thickness(10, 0, 10, 0),
                Padding = new Thickness(10),
                BackgroundColor = (Color)Application.Current.Resources["TalberexLightBlue"],
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            var toggleColorTap = new TapGestureRecognizer();
            toggleColorTap.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleQrCodeImageColorCommand");
            cardFrame.GestureRecognizers.Add(toggleColorTap);

            var cardGrid = new Grid();
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = 20 });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var infoGrid = new Grid();
            Grid.SetRow(infoGrid, 0);
            Grid.SetColumn(infoGrid, 0);
            for (int i = 0; i < 5; i++)
            {
                infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var cardTitleLabel = CreateWhiteLabel(0, 0, 32d);
            Grid.SetColumnSpan(cardTitleLabel, 2);
            cardTitleLabel.Text = "Bürgerkarte";
            cardTitleLabel.FontAttributes = FontAttributes.Bold;
            infoGrid.Children.Add(cardTitleLabel);

            var tagNumberCaption = CreateWhiteLabel(1, 0, 20d);
            tagNumberCaption.Text = "Tagnummer:";
            infoGrid.Children.Add(tagNumberCaption);

            var tagNumberValue = CreateWhiteLabel(1, 1, 20d);
            tagNumberValue.SetBinding(Label.TextProperty, "TagNumber");
            infoGrid.Children.Add(tagNumberValue);

            var infoCaption = CreateWhiteLabel(2, 0, 20d);
            infoCaption.Text = "Info:";
            infoGrid.Children.Add(infoCaption);

            var infoValue = CreateWhiteLabel(2, 1, 20d);
            infoValue.SetBinding(Label.TextProperty, "Info");
            infoGrid.Children.Add(infoValue);

            var validFromCaption = CreateWhiteLabel(3, 0, 20d);
            validFromCaption.Text = "Gültig ab:";
            infoGrid.Children.Add(validFromCaption);

            var validFromValue = CreateWhiteLabel(3, 1, 20d);
            validFromValue.SetBinding(Label.TextProperty, "ValidFrom");
            infoGrid.Children.Add(validFromValue);

            var validUntilCaption = CreateWhiteLabel(4, 0, 20d);
            validUntilCaption.Text = "Gültig bis:";
            infoGrid.Children.Add(validUntilCaption);

            var refreshCountDownValue = CreateWhiteLabel(4, 1, 20d);
            refreshCountDownValue.SetBinding(Label.TextProperty, new Binding("RefreshCountDown", stringFormat: "{0} Sek."));
            infoGrid.Children.Add(refreshCountDownValue);

            cardGrid.Children.Add(infoGrid);

            Grid.SetRow(talberexQrCode, 0);
            Grid.SetColumn(talberexQrCode, 1);
            talberexQrCode.HorizontalOptions = LayoutOptions.FillAndExpand;
            talberexQrCode.VerticalOptions = LayoutOptions.FillAndExpand;
            talberexQrCode.BarcodeFormat = BarcodeFormat.QR_CODE;
            talberexQrCode.SetBinding(ZXingBarcodeImageView.BarcodeValueProperty, "QrCodeValue");
            cardGrid.Children.Add(talberexQrCode);

            var countDownBar = new ProgressBar();
            Grid.SetRow(countDownBar, 1);
            Grid.SetColumn(countDownBar, 0);
            Grid.SetColumnSpan(countDownBar, 2);
            countDownBar.SetBinding(ProgressBar.ProgressProperty, "QrCountDownValue");
            countDownBar.SetDynamicResource(ProgressBar.ProgressColorProperty, "White");
            cardGrid.Children.Add(countDownBar);

            cardFrame.Content = cardGrid;
            cardStack.Children.Add(cardFrame);

            var capacityFrame = new Frame
            {
                HasShadow = false,
                BorderColor = Color.Transparent,
                CornerRadius = 5,
                Margin = new Thickness(10, 0, 10, 0),
                Padding = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            capacityFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "ColorWhite");

            var capacityGrid = new Grid();
            capacityGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            capacityGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var capacityTitleLabel = new TextLabel
            {
                Text = "Recyclinghof Auslastung Area",
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            Grid.SetRow(capacityTitleLabel, 0);
            capacityTitleLabel.SetValue(TextLabel.TorreviaFontSizeProperty, 20d);
            capacityGrid.Children.Add(capacityTitleLabel);

            var capacityLayout = new StackLayout();
            Grid.SetRow(capacityLayout, 1);

            var capacityCarousel = new CarouselView();
            capacityCarousel.SetBinding(ItemsView.ItemsSourceProperty, "CapacityItems");
            capacityCarousel.IndicatorView = IndicatorView;
            capacityCarousel.HeightRequest = 85;

            var capacityItemTemplate = CreateCapacityTemplate();
            capacityCarousel.ItemTemplate = capacityItemTemplate;
            capacityLayout.Children.Add(capacityCarousel);

            IndicatorView.IndicatorColor = Color.LightGray;
            IndicatorView.SelectedIndicatorColor = Color.DarkGray;
            IndicatorView.HorizontalOptions = LayoutOptions.Center;
            capacityLayout.Children.Add(IndicatorView);

            capacityGrid.Children.Add(capacityLayout);
            capacityFrame.Content = capacityGrid;
            cardStack.Children.Add(capacityFrame);

            contentStack.Children.Add(cardStack);
            mainGrid.Children.Add(contentStack);

            var shortCutLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            shortCutLayout.SetBinding(BindableLayout.ItemsSourceProperty, "ShortCutItems");
            Grid.SetRow(shortCutLayout, 1);

            var shortCutItemTemplate = CreateShortcutTemplate();
            BindableLayout.SetItemTemplate(shortCutLayout, shortCutItemTemplate);
            mainGrid.Children.Add(shortCutLayout);

            overlay.Children.Add(mainGrid);

            slTalberexQrCodeFull.InputTransparent = true;
            slTalberexQrCodeFull.IsVisible = false;

            Grid.SetRow(talberexQrCodeFull, 0);
            talberexQrCodeFull.Opacity = 0;
            Grid.SetColumn(talberexQrCodeFull, 1);
            talberexQrCodeFull.HorizontalOptions = LayoutOptions.FillAndExpand;
            talberexQrCodeFull.VerticalOptions = LayoutOptions.FillAndExpand;
            talberexQrCodeFull.BarcodeFormat = BarcodeFormat.QR_CODE;
            talberexQrCodeFull.SetBinding(ZXingBarcodeImageView.BarcodeValueProperty, "QrCodeValue");
            slTalberexQrCodeFull.Children.Add(talberexQrCodeFull);

            overlay.Children.Add(slTalberexQrCodeFull);

            Content = overlay;
        }

        private static TextLabel CreateWhiteLabel(int row, int column, double fontSize)
        {
            var label = new TextLabel();
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            label.SetValue(TextLabel.TorreviaFontSizeProperty, fontSize);
            label.SetDynamicResource(Label.TextColorProperty, "White");
            return label;
        }
    }
}
