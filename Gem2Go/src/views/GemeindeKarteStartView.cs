/*
 * Builds the start screen for a municipal card: a top area that shows either the stored card with
 * the holder's data or an NFC registration prompt, and a bottom row of tappable tiles. LoadData
 * must run first, because it creates the grid, computes innerHeight and picks the top area from
 * citizenId, which the constructor reads from settings. BuildMostUsed then fills grid row 1 and
 * runs again on width changes. Scan and Open tiles start a one-second NFC polling loop. A tag URL
 * either activates the card, storing citizenId and raising OnReloadStart, or triggers a lock
 * relay, while nfcLock guards the shared listening state.
 */
namespace Gem2Go.views
{
    #region Using Directives

    using FFImageLoading.Forms;
    using Gem2Go.Contracts;
    using Gem2Go.Contracts.Models;
    using Gem2Go.Contracts.Views;
    using Plugin.NFC;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web;
    using Xamarin.Forms;
    using Image = Xamarin.Forms.Image;
    using static zentero.data.Gem2GoHttpConnection;
    using zentero.data.sql;
    using zentero.data.json;
    using Xamarin.Essentials;
    using zentero.data;
    using FFImageLoading;
    using FFImageLoading.Work;
    using FFImageLoading.Config;
    using FFImageLoading.Cache;
    using System.Net.Http;
    using System.Linq.Expressions;
    using MvvmHelpers.Commands;
    using MvvmHelpers;
    using Gem2Go.Api.TalberexMobileApi._Misc;
    using System.Security.Cryptography;
    using System.Collections.Concurrent;

    #endregion


    /// <summary>
    /// Start view for the card instance: it combines a layout container with the start-view
    /// contract, and it reports tile taps through MenuItemClicked and BottomInfoSheet messages
    /// through OnSwitchContent.
    /// </summary>
    public class GemeindeKarteStartView : ViewContainer, IGemeindeStartView
    {
        private List<menuItem> instanceMenuItems = new List<menuItem>();
        /// <summary>
        /// Vertical space left for the grid after removing two bar heights, two row gaps and any
        /// bottom safe-area inset. LoadData sets it on every platform, OnSizeAllocated sets it
        /// again outside iOS, and BuildMostUsed subtracts the card row height from it to size the
        /// tile row.
        /// </summary>
        private double innerHeight;
        private gemeindeKonfig gmdConfig;
        /// <summary>
        /// The full tile source list as last passed in. BuildMostUsed stores the untrimmed list
        /// here, so a rebuild after a size change starts again from the same input and not from the
        /// trimmed, rearranged copy.
        /// </summary>
        private List<menuItem> lastUsed;
        /// <summary>
        /// Kept from LoadData so that ActivateCitizen can mark the user as logged in after a
        /// successful activation.
        /// </summary>
        private Gem2GoHttpConnection connection;

        /// <summary>
        /// True from the moment the NFC handlers are attached and StartListening is called until
        /// they are detached again. The polling loop checks it so it does not subscribe twice. The
        /// tile tap handler checks it to decide between starting a new loop and only showing a
        /// hint.
        /// </summary>
        private bool isNfcListening = false;
        /// <summary>
        /// Backing field of IsNfcScanning and the condition of the polling loop. Setting it to
        /// false through the property also stops listening.
        /// </summary>
        private bool _isNfcScanning = false;
        /// <summary>
        /// Serialises the loop's attach and detach steps with the IsNfcScanning setter, so a stop
        /// cannot interleave with a start half-way through.
        /// </summary>
        private readonly object nfcLock = new object();
        /// <summary>
        /// Non-empty means a card is registered on this device. It then selects the profile screen,
        /// adds the Open tile and makes tag reads trigger the relay instead of activation.
        /// ActivateCitizen fills it.
        /// </summary>
        string citizenId = null;

        TorreviaAbsolutelayout alRootLayout;
        StackLayout slTop = null;
        /// <summary>
        /// Single-column grid: row 0 holds the card or NFC prompt area, row 1 holds slTop with the
        /// tiles.
        /// </summary>
        Xamarin.Forms.Grid alStartImage;
        StackLayout slMainLastUsed;
        /// <summary>
        /// Star-sized second row of alStartImage, which takes whatever height row 0 leaves.
        /// </summary>
        RowDefinition thirdRow;

        TextLabel lblTitle;

        /// <summary>
        /// Raised on the main thread after a successful activation, with the instance number, so
        /// that the owner can rebuild the view with the new citizenId.
        /// </summary>
        public delegate void ReloadStart(int gnr);
        public event ReloadStart OnReloadStart;


        /// <summary>
        /// Tile row height from the last BuildMostUsed run. It sizes slMainLastUsed, each tile and
        /// the icons.
        /// </summary>
        double origLastUsedHeight;

        public event EventHandler<MenuItemClickedEventArgs> MenuItemClicked;
        public event EventHandler AreaItemClicked;

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);
        }


        /// <summary>
        /// Starts at the container width, so a first size allocation with that same width does not
        /// rebuild the tiles a second time after LoadData.
        /// </summary>
        private double curWidth = LayoutSettings.appContainerWidth;
        /// <summary>
        /// Reacts only when a non-zero width differs from the last one seen, so each real width
        /// change resizes the grid once and rebuilds the tiles. On iOS only the column width
        /// follows. On other platforms innerHeight and both row heights are recomputed as well.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                base.OnSizeAllocated(width, height);

                if(width > 0 && width != curWidth)
                {
                    curWidth = width;
                    // Null until LoadData has built the grid, so there is nothing to resize yet.
                    if (alStartImage != null)
                    {
                        // --- Layout für Fotoansicht
                        double imgWidth = LayoutSettings.appContainerWidthCurrentWithFaktor;
                        alStartImage.ColumnDefinitions[0].Width = imgWidth;

                        // Tile widths derive from the current container width, so the tile row is
                        // rebuilt for the new width.
                        BuildMostUsed(this.lastUsed);
                    }
                }
            }
            else
            {
                base.OnSizeAllocated(width, height);
                if(width > 0 && width != curWidth)
                {
                    curWidth = width;
                    if (alStartImage != null)
                    {

                        // --- Layout für Fotoansicht
                        double imgWidth = LayoutSettings.appContainerWidthCurrentWithFaktor;
                        // Worked case: with a container height of 800, a bar height of 50 and a
                        // row gap of 800 * 0.025 = 20, innerHeight = 800 - 2*50 - 2*20 = 660.
                        // Android takes the factored current height, the other platforms take the
                        // plain container height.
                        innerHeight = (Device.RuntimePlatform == Device.Android ? LayoutSettings.appContainerHeightCurrentWithFaktor : 
                            LayoutSettings.appContainerHeight) - LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * 2 - 2 * (LayoutSettings.appContainerHeight * 0.025);
                        
                        // With any positive bottom safe-area inset, the inset scaled by
                        // reduzeFaktor is removed. The iOS branch and the else branch apply the
                        // same subtraction, so a 20-unit inset with factor 1 turns 660 into 640.
                        if (Device.RuntimePlatform == Device.iOS && Tools.safeArea.Bottom > 0)
                        {
                            innerHeight -= LayoutSettings.reduzeFaktor * Tools.safeArea.Bottom;
                        }
                        else if (Tools.safeArea.Bottom > 0)
                        {
                            innerHeight -= LayoutSettings.reduzeFaktor * Tools.safeArea.Bottom;
                        }

                        // After a width change the card row takes 75% of innerHeight, for example
                        // 640 gives 480, while LoadData gives it 80%.
                        int imgHeight = (int)(innerHeight * 0.75);
                        // Same 2.5% gap that was subtracted twice from innerHeight above.
                        alStartImage.RowSpacing = LayoutSettings.appContainerHeight * 0.025d;
                        alStartImage.RowDefinitions[0].Height = imgHeight;
                        alStartImage.ColumnDefinitions[0].Width = imgWidth;
                        alStartImage.RowDefinitions[1].Height = GridLength.Star;

                        BuildMostUsed(this.lastUsed);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the map and search bar buttons and loads the stored citizen id for the current
        /// instance number, with null as the default. It must be loaded before LoadData, because
        /// LoadData uses it to choose the screen.
        /// </summary>
        public GemeindeKarteStartView()
        {
            OnBarButtons(MainPage.BarButtons.ButtonMap | MainPage.BarButtons.ButtonSearch);

            citizenId = SqlDatabase.getSetting<string>(Tools.instanceConfig.Gnr, userSetting.SettingType.GemeindeKarteCitizenId, null);
        }

        /// <summary>
        /// Tap handler that expects TappedEventArgs carrying a highlightItem. Other event args are
        /// ignored, and items with onrAsInt of 0 or less do nothing. Photo-service items open as a
        /// file with their URL, size, name and extension. Every other item opens the generic view
        /// for its tile function.
        /// </summary>
        protected void DoSwitchContent(object sender, EventArgs e)
        {
            if (e is TappedEventArgs args)
            {
                // Direct cast: a parameter of any other type throws here.
                highlightItem item = (highlightItem)args.Parameter;
                if (item.onrAsInt > 0)
                {
                    if (item.KachelFunktion == Gem2GoFunktion.fotodienste)
                    {
                        OnSwitchContent(sender, new MasterDetailView.ActionLoadEventArgs
                        {
                            TypeOfAction = MasterDetailView.ActionType.File,
                            ActionValue = new MasterDetailView.FileData
                            {
                                FileUrl = item.Datei,
                                FileSize = item.DateiSize,
                                FileBez = item.DateiBez,
                                FileExtension = item.DateiExtension,
                                Item = item
                            }
                        });

                        return;
                    }
                    else
                    {
                        OnSwitchContent(sender, new LoadContentEventArgs
                        {
                            Target = LoadContentEventArgs.SwitchTarget.GenericView,
                            TargetFunktion = item.KachelFunktion,
                            SourceItemData = item
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the whole content. It stores the inputs, drops the old tile container, computes
        /// innerHeight, builds the grid with the profile or NFC area in row 0, wraps it in a
        /// vertical ScrollView inside a stack inside the root layout, fills the tiles and assigns
        /// Content.
        /// </summary>
        public void LoadData(Gem2GoHttpConnection connection, gemeindeKonfig gmdConfig, List<menuItem> instanceMenuItems, List<menuItem> lastUsed, bool ShowEntdecken)
        {
            this.connection = connection;
            this.gmdConfig = gmdConfig;
            this.lastUsed = lastUsed;

            // --- bestehenden inhalt löschen
            if (this.slTop != null)
            {
                // slTop is set to null so that BuildMostUsed creates a fresh stack and adds it to
                // the new grid. BuildMostUsed attaches slTop to the grid only when it creates it,
                // so a reused stack would stay in the old grid.
                this.slTop.Children.Clear();
                this.slTop = null;
            }

            this.lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);

            // --- Layout für Fotoansicht
            double imgWidth = LayoutSettings.appContainerWidthCurrentWithFaktor;
            innerHeight = (Device.RuntimePlatform == Device.Android ? LayoutSettings.appContainerHeightCurrentWithFaktor : LayoutSettings.appContainerHeight) - LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * 2 - 2 * (LayoutSettings.appContainerHeight * 0.025);
            if (Device.RuntimePlatform == Device.iOS && Tools.safeArea.Bottom > 0)
            {
                innerHeight -= LayoutSettings.reduzeFaktor * Tools.safeArea.Bottom;
            }
            else if (Tools.safeArea.Bottom > 0)
            {
                innerHeight -= LayoutSettings.reduzeFaktor * Tools.safeArea.Bottom;
            }
            // In the first layout the card row takes 80% of innerHeight, for example 0.80 * 640 =
            // 512.
            int imgHeight = (int)(innerHeight * 0.80);
            
            this.alStartImage = new Xamarin.Forms.Grid
            {
                RowSpacing = LayoutSettings.appContainerHeight * 0.025d,
                ColumnSpacing = 0,
            };
            this.alStartImage.ColumnDefinitions.Add(new ColumnDefinition() { Width = imgWidth });
            this.alStartImage.RowDefinitions.Add(new RowDefinition() { Height = imgHeight });

            thirdRow = new RowDefinition() { Height = GridLength.Star };
            alStartImage.RowDefinitions.Add(thirdRow);

            // Fills the grid cell proportionally and hosts exactly one of the two screens.
            var absl = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(absl, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(absl, AbsoluteLayoutFlags.SizeProportional);
            // A stored citizen id shows the card with its data. Without one, the NFC registration
            // prompt is shown instead.
            if (!string.IsNullOrEmpty(citizenId))
            {
                absl.Children.Add(ProfilScreen());
            } else
            {
                absl.Children.Add(NFCLoginScreen());
            }

            alStartImage.Children.Add(absl, 0, 0);

            alRootLayout = new TorreviaAbsolutelayout();

            TorreviaStacklayout slContent = new TorreviaStacklayout
            {
                Spacing = 0
            };

            // Lets the grid scroll vertically when the card row and the tile row together exceed
            // the visible height.
            var scrollTest = new ScrollView
            {
                Content = this.alStartImage,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(slContent, new Rectangle(0f, 0f, 1f, 1f));
            AbsoluteLayout.SetLayoutFlags(slContent, AbsoluteLayoutFlags.All);
            alRootLayout.Children.Add(slContent);

            slContent.Children.Add(scrollTest);

            // Must follow the grid setup, because BuildMostUsed reads RowDefinitions[0] and places
            // slTop in row 1.
            BuildMostUsed(lastUsed);

            Content = alRootLayout;
            this.IsClippedToBounds = true;
        }

        /// <summary>
        /// Builds the card view: a card image sized from the container width, with five data labels
        /// and a photo placed at fixed fractions of the card size. A background task then fetches
        /// the citizen and fills them in.
        /// </summary>
        StackLayout ProfilScreen()
        {
            StackLayout slProfil = new StackLayout();
            slProfil.HorizontalOptions = LayoutOptions.CenterAndExpand;
            slProfil.VerticalOptions = LayoutOptions.CenterAndExpand;
            slProfil.Spacing = 0;

            TextLabel title = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelInstanceHeader);
            title.Text = "Gemeindekarte";
            title.HorizontalTextAlignment = TextAlignment.Center;
            title.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));

            slProfil.Children.Add(title);

            AbsoluteLayout alImg = new AbsoluteLayout();
            var imgGemeindeKarte = new CachedImageFF();
            // Set once the card image reports its size. The background task waits on it, up to 3
            // seconds, before writing the labels.
            var imgGemeindeKarteLoaded = false;
            imgGemeindeKarte.OnFotoSizeChanged += (s, e) =>
            {
                imgGemeindeKarteLoaded = true;
            };

            imgGemeindeKarte.Aspect = Aspect.Fill;
            imgGemeindeKarte.WidthRequest = imgGemeindeKarte.DownsampleWidth = LayoutSettings.appContainerWidthCurrent;
            // The height is a fixed fraction of the width. A width of 400 gives a height of about
            // 255.24, and downsampling uses the same size.
            imgGemeindeKarte.HeightRequest = imgGemeindeKarte.DownsampleHeight = LayoutSettings.appContainerWidthCurrent * 0.6381019830028329;
            imgGemeindeKarte.DownsampleToViewSize = true; // Downsample falls möglich
            imgGemeindeKarte.HorizontalOptions = LayoutOptions.FillAndExpand;
            imgGemeindeKarte.VerticalOptions = LayoutOptions.FillAndExpand;
            AbsoluteLayout.SetLayoutBounds(imgGemeindeKarte, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(imgGemeindeKarte, AbsoluteLayoutFlags.All);
            alImg.Children.Add(imgGemeindeKarte);

            // fontS is 5% of the card height. If the label style's font size is larger than that
            // share, the data labels shrink to fontS. With a height of 255, fontS is about 12.76,
            // so a style size of 14 (ratio 0.055) is shrunk and a size of 12 is kept.
            double fontS = imgGemeindeKarte.HeightRequest * 0.05;
            bool dataLabelFront = ((LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindekarte).CustomFontSize) / imgGemeindeKarte.HeightRequest) > 0.05;


            TextLabel lblVorname = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindekarte);
            // Each data label sits at 43.8% of the card width, so a card 400 wide places it 175.2
            // in. The vertical fractions step down the card line by line.
            lblVorname.TranslationX = imgGemeindeKarte.WidthRequest * 0.438;
            lblVorname.TranslationY = imgGemeindeKarte.HeightRequest * 0.38175; 
            if(dataLabelFront)
            {
                lblVorname.CustomFontSize = fontS;
            }
            alImg.Children.Add(lblVorname);

            TextLabel lblNachname = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindekarte);
            lblNachname.TranslationX = imgGemeindeKarte.WidthRequest * 0.438;
            lblNachname.TranslationY = imgGemeindeKarte.HeightRequest * 0.4983;
            if (dataLabelFront)
            {
                lblNachname.CustomFontSize = fontS;
            }
            alImg.Children.Add(lblNachname);

            TextLabel lblGeb = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindekarte);
            lblGeb.TranslationX = imgGemeindeKarte.WidthRequest * 0.438;
            lblGeb.TranslationY = imgGemeindeKarte.HeightRequest * 0.60928;
            if (dataLabelFront)
            {
                lblGeb.CustomFontSize = fontS;
            }
            alImg.Children.Add(lblGeb);

            TextLabel lblKartenNr = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindekarte);
            lblKartenNr.TranslationX = imgGemeindeKarte.WidthRequest * 0.438;
            lblKartenNr.TranslationY = imgGemeindeKarte.HeightRequest * 0.72027;
            if (dataLabelFront)
            {
                lblKartenNr.CustomFontSize = fontS;
            }
            alImg.Children.Add(lblKartenNr);

            TextLabel lblGueltigBis = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindekarte);
            // The validity date shares the card-number line but starts further right, at about
            // 71.8% of the width.
            lblGueltigBis.TranslationX = imgGemeindeKarte.WidthRequest * 0.71813;
            lblGueltigBis.TranslationY = imgGemeindeKarte.HeightRequest * 0.72027;
            if (dataLabelFront)
            {
                lblGueltigBis.CustomFontSize = fontS;
            }
            alImg.Children.Add(lblGueltigBis);

            // The photo box is 23% of the card width by 49% of its height, offset by about 11% and
            // 35%. AspectFill crops the photo to fill that box.
            var imgGemeindeKarteFoto = new CachedImageFF();
            imgGemeindeKarteFoto.Aspect = Aspect.AspectFill;
            imgGemeindeKarte.VerticalOptions = LayoutOptions.Center;
            imgGemeindeKarteFoto.WidthRequest = (double)imgGemeindeKarte.WidthRequest * 0.23;
            imgGemeindeKarteFoto.HeightRequest = (double)imgGemeindeKarte.HeightRequest * 0.49;
            imgGemeindeKarteFoto.DownsampleToViewSize = false;
            imgGemeindeKarteFoto.TranslationX = (double)imgGemeindeKarte.WidthRequest * 0.1097733711048159;
            imgGemeindeKarteFoto.TranslationY = (double)imgGemeindeKarte.HeightRequest * 0.3496115427302997;
            alImg.Children.Add(imgGemeindeKarteFoto);

            AbsoluteLayout.SetLayoutBounds(alImg, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(alImg, AbsoluteLayoutFlags.SizeProportional);

            slProfil.Children.Add(alImg);

            AbsoluteLayout.SetLayoutBounds(slProfil, new Rectangle(0d, 0.5d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(slProfil, AbsoluteLayoutFlags.SizeProportional);

            // Runs off the UI thread. GetCitizen blocks until the response arrives, and a null
            // result leaves the labels empty. The load flag is polled every 25 ms up to 3000 ms,
            // at most 120 waits, so a slow or failed image load still lets the text appear. Label
            // updates are marshalled to the main thread.
            Task.Factory.StartNew(async () =>
            {
                var gemeindekarte = GetCitizen();
                if (gemeindekarte != null)
                {
                    imgGemeindeKarte.Source = gemeindekarte.gemCard;

                    int time = 3000;
                    while (!imgGemeindeKarteLoaded && time > 0)
                    {
                        await Task.Delay(25);
                        time -= 25;
                    }

                    if (alImg != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            lblVorname.Text = gemeindekarte.first_name;
                            lblNachname.Text = gemeindekarte.last_name;

                            DateTime dt;
                            // Only a value in exact year-month-day form is accepted, and it is
                            // shown as day.month.year. Any other value, including null, shows "-".
                            if (DateTime.TryParseExact(gemeindekarte.birthdate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                            {
                                lblGeb.Text = dt.ToString("dd.MM.yyyy");
                            }
                            else
                            {
                                lblGeb.Text = "-";
                            }

                            lblKartenNr.Text = gemeindekarte.token;

                            DateTime dtGueltig;
                            if (DateTime.TryParseExact(gemeindekarte.expires, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtGueltig))
                            {
                                lblGueltigBis.Text = dtGueltig.ToString("dd.MM.yyyy");
                            }
                            else
                            {
                                lblGueltigBis.Text = "-";
                            }

                            // The photo loads from the citizen's file path after the labels are
                            // filled.
                            imgGemeindeKarteFoto.UrlSource = gemeindekarte.file_path;
                        });
                    }
                }
            });

            return slProfil;
        }

        /// <summary>
        /// Builds the registration prompt: an instruction text, an NFC status line and an NFC icon.
        /// It has no button of its own, because the Scan tile starts the reading.
        /// </summary>
        StackLayout NFCLoginScreen()
        {
            StackLayout slProfil = new StackLayout();
            slProfil.HorizontalOptions = LayoutOptions.CenterAndExpand;
            slProfil.VerticalOptions = LayoutOptions.CenterAndExpand;
            slProfil.Spacing = LayoutSettings.reduzeFaktor * 6;
            slProfil.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));

            TextLabel description = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            description.Text = @"Um sich zu registrieren, klicken Sie auf ""Scannen"" und halten Sie die Gemeindekarte an den NFC Leser Ihres Smartphones";

            // Stored in the field so that SetNfcText can update it from the polling loop. It stays
            // empty until the first update.
            tlNfcText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
            tlNfcText.Text = "";

            FontAwesomeIconTextLabel NFCIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidNFCIcon);
            NFCIcon.Text = FontAwesome.FASignalStream;
            NFCIcon.AltText = "NFC";
            NFCIcon.HorizontalTextAlignment = TextAlignment.Center;

            slProfil.Children.Add(description);
            slProfil.Children.Add(tlNfcText);
            slProfil.Children.Add(NFCIcon);

            AbsoluteLayout.SetLayoutBounds(slProfil, new Rectangle(0d, 0.5d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(slProfil, AbsoluteLayoutFlags.SizeProportional);

            return slProfil;
        }

        public void OnMenuItemClicked(MenuItemClickedEventArgs menuItemClickedEventArgs) => MenuItemClicked?.Invoke(this, menuItemClickedEventArgs);

        /// <summary>
        /// Rebuilds the tile row from a source list. The last element is kept as the profile tile
        /// and only the first two are used. With no citizen id, any non-empty list becomes a single
        /// Scan tile. With one, Open goes in at index 1 and the profile item at index 2: for
        /// [A,B,C,P], Take(2) gives [A,B], then [A,Open,B], then [A,Open,P,B]. A null or empty list
        /// changes nothing, and any previous tiles stay.
        /// </summary>
        public void BuildMostUsed(List<menuItem> lastUsed)
        {


            // Captured before the parameter is reassigned to the trimmed copy, so the untrimmed
            // list is what gets saved below.
            List<menuItem> allLastUsed = lastUsed;
            menuItem gemeindekarteProfile = null;
            if (lastUsed != null)
            {
                gemeindekarteProfile = lastUsed.LastOrDefault();
                lastUsed = lastUsed.Take(2).ToList();
            }
            if (lastUsed != null && lastUsed.Any())
            {
                if (string.IsNullOrEmpty(citizenId))
                {
                    lastUsed = new List<menuItem>();
                    lastUsed.Add(
                        new menuItem()
                        {
                            FontChar = FontAwesome.FASignalStream,
                            Text = "Scannen",
                            KachelFunktion = Gem2GoFunktion.gemeindekartenscan
                        });
                }
                else
                {
                    menuItem open = new menuItem()
                    {
                        FontChar = FontAwesome.FADoorOpen,
                        Text = "Öffnen",
                        KachelFunktion = Gem2GoFunktion.gemeindekartentrigger
                    };

                    if (lastUsed.Count > 0)
                    {
                        lastUsed.Insert(1, open);
                    }
                    if (gemeindekarteProfile != null && lastUsed.Count > 1)
                    {
                        lastUsed.Insert(2, gemeindekarteProfile);
                    }
                }

                // Save
                this.lastUsed = allLastUsed;

                // --- bestehenden inhalt löschen
                if (this.slTop != null)
                {
                    this.slTop.Children.Clear();
                }
                else
                {
                    this.slTop = new StackLayout() { Orientation = StackOrientation.Vertical, Padding = 0, Spacing = 0 };
                    this.slTop.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                    AbsoluteLayout.SetLayoutBounds(this.slTop, new Rectangle(0d, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                    AbsoluteLayout.SetLayoutFlags(this.slTop, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.PositionProportional);

                    // letzte buttons stelle
                    this.alStartImage.Children.Add(this.slTop, 0, 1);
                }

                // Calc button height
                double imgHeight = this.alStartImage.RowDefinitions[0].Height.Value;

                // höhe ermitteln
                double lastUsedHeight = (int)(innerHeight - imgHeight);

                bool isMultipleLine = ((int)(innerHeight - imgHeight) / (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) == 1 ? false : true);
                if (lastUsedHeight < LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) * lastUsed.Count(i => i.Text != "" ? true : false) || isMultipleLine)
                {
                    lastUsedHeight = (int)(innerHeight - imgHeight);
                }

                // ursprüngliche höhe speichern für berechnungen bei klick auf button
                this.origLastUsedHeight = lastUsedHeight;

                this.slMainLastUsed = new StackLayout { Spacing = 0 };
                this.slMainLastUsed.Padding = new Thickness(LayoutSettings.appContainerHeight * 0.025, 0, LayoutSettings.appContainerHeight * 0.025, LayoutSettings.appContainerHeight * 0.025);
                this.slMainLastUsed.HeightRequest = this.origLastUsedHeight;

                // Preferred size is half of a third of the tile height minus 10 scaled units: (128
                // / 3 - 10) / 2 ≈ 16.33, truncated to 16.
                ImageSourceValueConverter img_converter = new ImageSourceValueConverter();
                img_converter.PreferedWidth = (int)(((origLastUsedHeight / 3d) - 10 * LayoutSettings.reduzeFaktor) / 2d);
                img_converter.PreferedHeight = (int)(((origLastUsedHeight / 3d) - 10 * LayoutSettings.reduzeFaktor) / 2d);

                // A horizontal scroller around the tiles. Outside WPF it is replaced below by the
                // tile stack itself.
                ScrollView scrollView = new ScrollView();
                scrollView.VerticalOptions = LayoutOptions.CenterAndExpand;
                scrollView.Orientation = ScrollOrientation.Horizontal;

                // deactivate outer scroller
                this.slMainLastUsed.Padding = 0;

                this.slMainLastUsed.Children.Add(scrollView);

                // Horizontal tile stack at the same height as slMainLastUsed, with the same 2.5%
                // side and bottom padding used elsewhere.
                StackLayout innerStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = slMainLastUsed.HeightRequest,
                    Padding = new Thickness(LayoutSettings.appContainerHeight * 0.025, 0, LayoutSettings.appContainerHeight * 0.025, LayoutSettings.appContainerHeight * 0.025)
                };
                scrollView.Content = innerStack;

                foreach (menuItem item in lastUsed)
                {
                    // Items whose function name contains "gemeindekarteprofil" appear only when a
                    // citizen id is stored. All other items always appear.
                    if(!item.KachelFunktion.ToString().Contains("gemeindekarteprofil") || !string.IsNullOrEmpty(citizenId))
                    {

                        var button = new StackLayout { Spacing = 0 };
                        button.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
                        // Sized so that three tiles fill the row: the container width minus both
                        // paddings, two default spacings and one scaled unit, divided by 3. With
                        // width 400, paddings of 20, spacing 6 and factor 1: (400 - 40 - 12 - 1) /
                        // 3 ≈ 115.67.
                        button.WidthRequest = (LayoutSettings.appContainerWidthCurrentWithFaktor
                                                - innerStack.Padding.Left
                                                - innerStack.Padding.Right
                                                - (2 * innerStack.Spacing)
                                                - (1 * LayoutSettings.reduzeFaktor)
                                              ) / 3;

                        // The tile carries the item text as its accessible name. The inner label
                        // is taken out of the tree further down so that a screen reader reads the
                        // text once.
                        AutomationProperties.SetIsInAccessibleTree(button, true);
                        AutomationProperties.SetName(button, item.Text);

                        button.HeightRequest = this.slMainLastUsed.HeightRequest;
                        button.VerticalOptions = LayoutOptions.FillAndExpand;
                        button.HorizontalOptions = LayoutOptions.FillAndExpand;
                        StackLayout buttonStack = new StackLayout { Spacing = this.slMainLastUsed.HeightRequest * 0.05 };

                        buttonStack.VerticalOptions = LayoutOptions.CenterAndExpand;

                        TextLabel label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                        label.Padding = new Thickness(2 * LayoutSettings.reduzeFaktor, 0, 2 * LayoutSettings.reduzeFaktor, 0);
                        label.LineBreakMode = LineBreakMode.TailTruncation;
                        label.CustomFontSize = label.CustomFontSize * 0.8;
                        label.Text = item.Text;
                        label.HorizontalTextAlignment = TextAlignment.Center;
                        AutomationProperties.SetIsInAccessibleTree((BindableObject)label, new bool?(false));

                        TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                        // Scan and Open tiles start the NFC loop if it is not listening yet, with
                        // the card prompt for Scan and the lock prompt for Open. While it listens,
                        // a tap only repeats the hint, in red when NFC is switched off. Every
                        // other tile raises MenuItemClicked with its id, group order and function.
                        tapGestureRecognizer.Tapped += (sender, e) =>
                        {
                            if(item.KachelFunktion == Gem2GoFunktion.gemeindekartenscan || item.KachelFunktion == Gem2GoFunktion.gemeindekartentrigger)
                            {
                                if(!isNfcListening)
                                {
                                    InitNfc(item.KachelFunktion == Gem2GoFunktion.gemeindekartenscan);
                                } else
                                {
                                    if (!CrossNFC.Current.IsEnabled)
                                    {
                                        OnSwitchContent(null, new LoadBottomInfoSheetEventArgs()
                                        {
                                            Meldung = "Bitte NFC aktiveren!".ToUpper(),
                                            FAMeldungIcon = FontAwesome.FAExclamationCircle,
                                            AutoHide = true,
                                            EStatus = LoadBottomInfoSheetEventArgs.Status.Red
                                        });
                                    } else
                                    {
                                        OnSwitchContent(null, new LoadBottomInfoSheetEventArgs()
                                        {
                                            Meldung = item.KachelFunktion == Gem2GoFunktion.gemeindekartenscan ? "Halte deine Gemeindekarte nun an die Rückseite deines Telefons!".ToUpper() : "Halte die Rückseite deines Telefons nun zum Schloss!".ToUpper(),
                                            FAMeldungIcon = FontAwesome.FACheckCircle,
                                            AutoHide = true,
                                            EStatus = LoadBottomInfoSheetEventArgs.Status.Green
                                        });
                                    }
                                }
                            } else
                            {
                                MenuItemClicked.Invoke(sender, new MenuItemClickedEventArgs { MenuGuid = item.KachelGid, MenuGroupReihung = item.GruppeReihung, KachelFunktion = item.KachelFunktion });
                            }
                        };
                        
                        button.GestureRecognizers.Add(tapGestureRecognizer);

                        var absl = new AbsoluteLayout();

                        var img = new CachedImageFF();
                        // Icon size is a third of the tile height, for example 128 / 3 ≈ 42.67.
                        // The remote image is requested at the truncated 42 x 42, and only when
                        // the item has an image.
                        double imgWH = this.slMainLastUsed.HeightRequest / 3;
                        img.WidthRequest = imgWH;
                        img.HeightRequest = imgWH;
                        img.BackgroundColor = gmdConfig.GetBackgroundColor;
                        img.Aspect = Aspect.AspectFit;
                        if (item.Image != null)
                        {
                            img.UrlSource = item.getResizedImageUrl(item.Image, (int)imgWH, (int)imgWH);
                        }
                        img.IsVisible = item.HasIconImage;
                        AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                        AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.PositionProportional);
                        absl.Children.Add(img);

                        // Same size as the image icon. Scan and Open tiles set FontChar, so
                        // whether they show an icon depends on the item's HasFontAwesomeIcon.
                        FontAwesomeIconTextLabel imgFAIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon);
                        imgFAIcon.CustomFontSize = imgWH;
                        imgFAIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                        imgFAIcon.Text = item.FontChar;
                        imgFAIcon.IsVisible = item.HasFontAwesomeIcon;
                        AbsoluteLayout.SetLayoutBounds(imgFAIcon, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                        AbsoluteLayout.SetLayoutFlags(imgFAIcon, AbsoluteLayoutFlags.PositionProportional);
                        absl.Children.Add(imgFAIcon);

                        imgFAIcon.AltText = null;
                        img.AltText = null;

                        absl.VerticalOptions = LayoutOptions.Center;

                        buttonStack.Children.Add(absl);

                        buttonStack.Children.Add(label);

                        button.Children.Add(buttonStack);

                        // Rounded corners of 10 scaled units with no border or shadow. Clipping
                        // makes the tile's background follow the corners.
                        var tile = new TorreviaPancake();
                        tile.Border = new TorreviaBorder
                        {
                            Thickness = 0,
                            Color = Color.Transparent
                        };
                        tile.CornerRadius = 10 * LayoutSettings.reduzeFaktor;
                        tile.Padding = 0;
                        tile.Content = button;
                        tile.HasShadow = false;
                        tile.IsClippedToBounds = true;

                        innerStack.Children.Add(tile);

                    }
                }
                // Outside WPF, the tiles move from the scroller straight into slMainLastUsed and
                // stay centred without horizontal scrolling. The scroller's content is cleared
                // first, so innerStack has no parent when it is added again.
                if (Device.RuntimePlatform != Device.WPF && scrollView != null)
                {
                    scrollView.Content = null;
                    slMainLastUsed.Children.Remove(scrollView);
                    slMainLastUsed.Children.Add(innerStack);
                    slMainLastUsed.VerticalOptions = LayoutOptions.CenterAndExpand;
                }

                this.slTop.Children.Add(this.slMainLastUsed);
            }
        }

        /// <summary>
        /// Stopping goes through the property setter: it detaches the handlers and stops listening
        /// under the lock, and the loop ends at its next check.
        /// </summary>
        public void StopTasks() => IsNfcScanning = false;


        /// <summary>
        /// Shows a hint and sets the NFC language. When NFC is supported and available, it starts a
        /// background loop that, once a second, attaches the handlers and starts listening while
        /// NFC is on, and detaches them again when NFC is turned off. After each of these passes it
        /// updates the status text. Without NFC support only the status text is updated.
        /// </summary>
        private void InitNfc(bool isCardScan)
        {
            if (!CrossNFC.Current.IsEnabled)
            {
                OnSwitchContent(null, new LoadBottomInfoSheetEventArgs()
                {
                    Meldung = "Bitte NFC aktiveren!".ToUpper(),
                    FAMeldungIcon = FontAwesome.FAExclamationCircle,
                    AutoHide = true,
                    EStatus = LoadBottomInfoSheetEventArgs.Status.Red
                });
            }
            else
            {
                OnSwitchContent(null, new LoadBottomInfoSheetEventArgs()
                {
                    Meldung = isCardScan ? "Halte deine Gemeindekarte nun an die Rückseite deines Telefons!".ToUpper() : "Halte die Rückseite deines Telefons nun zum Schloss!".ToUpper(),
                    FAMeldungIcon = FontAwesome.FACheckCircle,
                    AutoHide = true,
                    EStatus = LoadBottomInfoSheetEventArgs.Status.Green
                });
            }

            Tools.SetNFCLanguage();
            if (CrossNFC.IsSupported && CrossNFC.Current.IsAvailable)
            {
                Task.Run(async () =>
                {
                    // Resetting isNfcListening makes the first pass attach the handlers. Setting
                    // IsNfcScanning to true only sets the flag.
                    isNfcListening = false;
                    IsNfcScanning = true;
                    try
                    {
                        while (IsNfcScanning)
                        {
                            if (CrossNFC.Current.IsEnabled)
                            {
                                // While already listening, the loop just waits and skips the
                                // status update, until a tag or a stop ends it.
                                if (isNfcListening == true)
                                {
                                    await Task.Delay(1000);
                                    continue;
                                }

                                lock (nfcLock)
                                {
                                    // Checked again under the lock: StopTasks may run between the
                                    // while test and this point, and breaking here keeps a
                                    // finished stop from being undone by a new subscription.
                                    if (!_isNfcScanning)
                                        break;

                                    // On iOS, closing the system reading sheet raises this event,
                                    // which ends the loop through StopTasks.
                                    if (Device.RuntimePlatform == Device.iOS)
                                        CrossNFC.Current.OniOSReadingSessionCancelled += Current_OniOSReadingSessionCancelled;

                                    CrossNFC.Current.OnMessageReceived += Current_OnMessageReceived;

                                    CrossNFC.Current.StartListening();

                                    isNfcListening = true;
                                }
                                Logger.Log("[NFC] - Start Listening");
                            }
                            else
                            {
                                lock (nfcLock)
                                {
                                    if (isNfcListening)
                                    {
                                        if (Device.RuntimePlatform == Device.iOS)
                                            CrossNFC.Current.OniOSReadingSessionCancelled -= Current_OniOSReadingSessionCancelled;

                                        CrossNFC.Current.OnMessageReceived -= Current_OnMessageReceived;

                                        CrossNFC.Current.StopListening();
                                        isNfcListening = false;

                                        Logger.Log("[NFC] - Stopped Listening");
                                    }
                                }
                            }

                            SetNfcText(CrossNFC.Current.IsEnabled);

                            await Task.Delay(1000);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e.Message);
                    }
                }).SafeFireAndForget(ex => {
                    Logger.Log(ex.Message);
                });
            } else
            {
                SetNfcText(CrossNFC.Current.IsEnabled);
            }
        }

        /// <summary>
        /// Setting true only sets the flag; the loop in InitNfc does the starting. Setting false
        /// under the lock detaches both handlers and stops listening if it was active, so the loop
        /// finds nothing to undo.
        /// </summary>
        public bool IsNfcScanning
        {
            get => _isNfcScanning;
            set
            {
                lock (nfcLock)
                {
                    _isNfcScanning = value;

                    if (!value)
                    {
                        // Stop NFC Service if was switched to false 
                        if (isNfcListening)
                        {
                            if (Device.RuntimePlatform == Device.iOS)
                                CrossNFC.Current.OniOSReadingSessionCancelled -= Current_OniOSReadingSessionCancelled;

                            CrossNFC.Current.OnMessageReceived -= Current_OnMessageReceived;

                            CrossNFC.Current.StopListening();
                            isNfcListening = false;
                            Logger.Log("[NFC] - Stopped Listening");
                        }
                    }
                }

            }
        }

        TextLabel tlNfcText;

        /// <summary>
        /// Marshals to the main thread. When only the profile screen was built, tlNfcText is null
        /// and nothing changes. Otherwise the label shows a green active state or a red request to
        /// enable NFC.
        /// </summary>
        public void SetNfcText(bool aktiv)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (this.tlNfcText != null)
                {
                    if (aktiv)
                    {
                        this.tlNfcText.Text = "NFC aktiv";
                        this.tlNfcText.TextColor = ThemeColor.Instance.ColorGreen;
                    }
                    else
                    {
                        this.tlNfcText.Text = "Bitte NFC aktiveren";
                        this.tlNfcText.TextColor = ThemeColor.Instance.ColorRed;
                    }
                }
            });
        }


        /// <summary>
        /// Tags with no records are logged and ignored, and scanning goes on. Only the first record
        /// is read, and it is acted on only when it starts with "http" and parses as an absolute
        /// URI. A registered device then triggers the relay, an unregistered one activates. Any tag
        /// with records stops scanning afterwards, even when its URL was not usable.
        /// </summary>
        private void Current_OnMessageReceived(ITagInfo tagInfo)
        {
            if (tagInfo == null || tagInfo.Records == null || !tagInfo.Records.Any())
            {
                Logger.Log("No tag found");
                return;
            }

            // records auslesen 

            var message = tagInfo.Records[0].Message;
            if (!string.IsNullOrEmpty(message) && message.StartsWith("http"))
            {
                Uri uri;

                bool res = Uri.TryCreate(message, UriKind.Absolute, out uri);
                if (res)
                {
                    if (!string.IsNullOrEmpty(citizenId))
                    {
                        TriggerRelay(uri);
                    } else
                    {
                        ActivateCitizen(uri, false);
                    }
                }
            }

            Logger.Log("Message received");

            Device.BeginInvokeOnMainThread(() =>
            {
                StopTasks();
            });
        }

        /// <summary>
        /// The citizen id is the URI path with "/nfc/" and "/verify" removed, so
        /// "/nfc/abc123/verify" gives "abc123". The query values u, c and m are copied when
        /// present. A response with non-empty data stores the new id in the field and in settings,
        /// marks the connection logged in and raises OnReloadStart on the main thread. Any other
        /// response changes nothing.
        /// </summary>
        private void ActivateCitizen(Uri uri, bool overwrite = false)
        {
            _ = Task.Factory.StartNew(async() =>
            {
                string ssdb = uri.Query;
                string id = uri.AbsolutePath.Replace("/nfc/", "").Replace("/verify", "");
                GemeindekarteJson data = new GemeindekarteJson();
                data.citizenid = id;

                NameValueCollection queryParse = HttpUtility.ParseQueryString(uri.Query);
                if (queryParse["u"] != null)
                {
                    data.u = queryParse["u"].ToString();
                }
                if (queryParse["c"] != null)
                {
                    data.c = queryParse["c"].ToString();
                }
                if (queryParse["m"] != null)
                {
                    data.m = queryParse["m"].ToString();
                }

                data.overwrite = "true";

                // Awaits the activation call inside the background task, so the UI thread is not
                // held while it runs.
                var resp = await Tools.GemeindekarteAccessApiApiInstance.getJson<jsonGemeindekarteActivationResponse>("activate-citizen",
                    data, 0);

                if (resp != null && !string.IsNullOrEmpty(resp.data))
                {
                    this.citizenId = resp.data;
                    SqlDatabase.setSetting<string>(Tools.instanceConfig.Gnr, userSetting.SettingType.GemeindeKarteCitizenId, this.citizenId);

                    await connection.setUserLoggedInForGemeindekarte(this.citizenId);

                    if (OnReloadStart != null)
                    {
                        // UI Main Thread
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // INIT REBUILD OF VIEW
                            OnReloadStart.Invoke(Tools.instanceConfig.Gnr);
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Sends the stored citizen id with the tag's u, c and m values, d as the relay id and com,
        /// a duration of "0" and the method "entry". It blocks on the call inside the background
        /// task, then shows the result on the main thread. Only a statusCode of exactly "200"
        /// counts as success, and a null response or any other code shows the no-rights message.
        /// </summary>
        private void TriggerRelay(Uri uri)
        {
            _ = Task.Factory.StartNew(() =>
            {
                string ssdb = uri.Query;
                GemeindekarteJson data = new GemeindekarteJson();
                data.citizenid = this.citizenId;


                NameValueCollection queryParse = HttpUtility.ParseQueryString(uri.Query);
                if (queryParse["u"] != null)
                {
                    data.u = queryParse["u"].ToString();
                }
                if (queryParse["c"] != null)
                {
                    data.c = queryParse["c"].ToString();
                }
                if (queryParse["m"] != null)
                {
                    data.m = queryParse["m"].ToString();
                }
                if (queryParse["d"] != null)
                {
                    data.relayid = queryParse["d"].ToString();
                }
                if (queryParse["com"] != null)
                {
                    data.com = queryParse["com"].ToString();
                }

                data.duration = "0";
                data.method = "entry";

                var resp = Tools.GemeindekarteAccessApiApiInstance.getJson<jsonGemeindekarteActivationResponse>("trigger-vs-relay",
                    data, 0).Result;

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (resp != null && !string.IsNullOrEmpty(resp.statusCode) && resp.statusCode.Equals("200"))
                    {
                        // Erfolgreich
                        OnSwitchContent(null, new LoadBottomInfoSheetEventArgs()
                        {
                            Meldung = "Das Schloss sollte sich in Kürze öffnen".ToUpper(),
                            FAMeldungIcon = FontAwesome.FACheckCircle,
                            AutoHide = true,
                            EStatus = LoadBottomInfoSheetEventArgs.Status.Green
                        });
                    } else
                    {
                        // Fehler
                        OnSwitchContent(null, new LoadBottomInfoSheetEventArgs()
                        {
                            Meldung = "Ihr Benutzer hat kein Recht!".ToUpper(),
                            FAMeldungIcon = FontAwesome.FAExclamationCircle,
                            AutoHide = true,
                            EStatus = LoadBottomInfoSheetEventArgs.Status.Red
                        });
                    }
                });
            });
        }

        /// <summary>
        /// Requests the citizen with details for the stored id, blocking on .Result. It is called
        /// only from the ProfilScreen background task. Without a citizen id it returns null without
        /// any request.
        /// </summary>
        private jsonGemeindekarteCitizen GetCitizen()
        {
            if (!string.IsNullOrEmpty(citizenId))
            {
                GemeindekarteJson data = new GemeindekarteJson();
                data.citizenid = this.citizenId;
                data.details = "true";

                return Tools.GemeindekarteAccessApiApiInstance.getJson<jsonGemeindekarteCitizen>("get-citizen",
                    data, 0).Result;
            }

            return null;
        }

        /// <summary>
        /// On iOS, a cancelled reading session ends scanning just like a received tag.
        /// </summary>
        private void Current_OniOSReadingSessionCancelled(object sender, EventArgs e)
        {
            StopTasks();
        }
    }
}
