/*
 * Builds the stamp card detail page from one stamp card record. createLayout loads the record into
 * itemData and then branches: a card that is not active gets a third-level bar that either redeems
 * the card on the server or, once camera permission is granted, opens stamp collecting; an active
 * card shows the redeemed state and reloads the status bar. After that come the favourite and info
 * actions, the header with photos, the stamp count block filled by FillStempel, expanders for text
 * and disclaimer, and, when gsItemData is set, a business row, a map, a contact block, opening
 * hours and contact persons. A successful redemption resets the stamp count, stores a ticket and
 * reloads the status bar.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using Gem2Go.Contracts.Models;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Gem2Go.Api.TalberexMobileApi;

namespace Gem2Go.views {
    public partial class bonusweltStempelpassDetailView : MasterDetailView {

        /// <summary>
        /// Adds views directly, so it belongs on the main thread. It uses the connection singleton
        /// rather than a passed connection, and the favourite state comes from isFavorit.
        /// </summary>
        private void createLayout(int onr, int onrGnr, bool isFavorit, jsonBonusStempelpasslist bonusStempelpass) {

            // Tracks whether a block was already placed so a separator line can go before a later
            // one; only the map block sets it.
            bool firstItemBlockUsed = false;
            zentero.data.Gem2GoHttpConnection connection = zentero.data.Gem2GoHttpConnection.instance;

            // A fresh item replaces any earlier one, so a reload always works from the new record.
            itemData = new zentero.data.sql.bonusStempelpassItem();
            ((bonusStempelpassItem)itemData).loadFromJson(connection.Gnr, false, bonusStempelpass);

            // A card that is not active gets the tappable bar; an active card skips the bar and
            // shows its redeemed state instead.
            if (!((bonusStempelpassItem)itemData).IsStempelAktiv) {

                // The star column takes the title and the auto column the icon, so the icon keeps
                // its width while a long title is cut at the tail.
                Grid grid = new Grid {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    RowDefinitions = {
                        new RowDefinition {
                            Height = GridLength.Star
                        }
                    },
                    ColumnDefinitions = {
                        new ColumnDefinition {
                            Width = GridLength.Star
                        },
                        new ColumnDefinition {
                            Width = GridLength.Auto
                        }
                    },
                    TranslationY = -7.5,
                    Padding = new Thickness(20 * LayoutSettings.reduzeFaktor, 0, 20 * LayoutSettings.reduzeFaktor, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
                lblTitle.VerticalTextAlignment = TextAlignment.Center;
                lblTitle.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorActionBarText)));

                grid.Children.Add(lblTitle, 0, 0);

                FontAwesomeIconTextLabel icon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightAction, null);
                icon.VerticalTextAlignment = TextAlignment.Center;
                // The stamp icon is sized to half the height of the top/bottom bar for the current
                // orientation.
                icon.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) / 2;
                icon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorActionBarText)));

                // Label and icon are hidden from the accessibility tree so a screen reader reads
                // the grid as one element, named after the title further down.
                AutomationProperties.SetIsInAccessibleTree(lblTitle, false);
                AutomationProperties.SetIsInAccessibleTree(icon, false);
                AutomationProperties.SetIsInAccessibleTree(grid, true);

                grid.Children.Add(icon, 1, 0);

                bool isEinloesbar = false;
                // The bar can act only if the user may cash or insert stamps, is signed in
                // (UserOnr above zero) and has a VALID bonus world status; otherwise it is
                // coloured as redeemed and says the card is not redeemable.
                if ((this.itemData.CanBenutzerCashStempelpass || this.itemData.CanBenutzerInsertStempelpass) && connection.UserOnr > 0 && (connection.BonusweltUserStatus == zentero.data.Gem2GoHttpConnection.eBonusweltUserStatus.VALID)) {

                    // DateTime.MinValue counts as no end date; any other end is compared in local
                    // time and is still valid at the exact moment it is reached.
                    if (bonusStempelpass.gueltigBis == DateTime.MinValue || bonusStempelpass.gueltigBis.ToLocalTime() >= DateTime.Now) {

                        // When both are allowed, cashing wins over collecting; the same order
                        // picks the tap handler further down.
                        if (this.itemData.CanBenutzerCashStempelpass) {
                            lblTitle.Text = AppResourceTexts.lblBonusStempelpassEinloesen;
                        } else if (this.itemData.CanBenutzerInsertStempelpass) {
                            lblTitle.Text = AppResourceTexts.lblBonusStempelpassSammeln;
                        }
                        isEinloesbar = true;

                    } else {
                        // An expired card gets the same look and text as a card the user may not
                        // use, and isEinloesbar stays false so no tap handler is attached.
                        this.slThirdLevelBar.SetBinding(Xamarin.Forms.StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBonusWeltCouponEingeloest)));
                        lblTitle.Text = AppResourceTexts.lblBonusStempelpassNichtEinloesbar;
                    }

                } else {
                    this.slThirdLevelBar.SetBinding(Xamarin.Forms.StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBonusWeltCouponEingeloest)));
                    lblTitle.Text = AppResourceTexts.lblBonusStempelpassNichtEinloesbar;
                }
                icon.Text = FontAwesome.FAStamp;
                AutomationProperties.SetName(grid, lblTitle.Text);

                TapGestureRecognizer TapGR = new TapGestureRecognizer();
                // Cashing runs the server call on a background task and applies its result on the
                // main thread; the busy indicator stays on until that result is handled.
                TapGR.Tapped += (s, e) => {
                    this.biv.setLoading(true);

                    Task.Factory.StartNew(async () => {

                        jsonStatusResponse statusResponse = await connection.setCashStempelpass(itemData.onrAsInt, ((bonusStempelpassItem)itemData).onrGnrAsInt, this.userAgent);

                        Device.BeginInvokeOnMainThread(() => {

                            // The error sheet is prepared up front; success clears it and a
                            // failure may replace its message.
                            LoadBottomInfoSheetEventArgs bisArgs = new LoadBottomInfoSheetEventArgs {
                                Meldung = AppResourceTexts.dlgErrCouldNotLoadData.ToUpper(),
                                FAMeldungIcon = FontAwesome.FAExclamationCircle,
                                AutoHide = true,
                                EStatus = LoadBottomInfoSheetEventArgs.Status.Red
                            };

                            if (statusResponse != null) {
                                if (statusResponse.success) {
                                    bisArgs = null;

                                    this.HideThirdLevelMenu();

                                    // After a successful cash the collected count starts again at
                                    // zero and FillStempel redraws the stamps in slAnzahlUndDatum.
                                    itemData.AnzahlGesammelt = 0;
                                    this.FillStempel();

                                    // The ticket is stored with the BonuswelPasstStempelEingeloest
                                    // function before the redeemed state is shown and the status
                                    // bar is reloaded.
                                    SqlDatabase.ticketEingeloestAdd(new bonusTicketEingeloestItem {
                                        onr = itemData.onr,
                                        Gnr = itemData.Gnr,
                                        onrgnr = itemData.onrgnr,
                                        Bezeichnung = this.itemData.Bezeichnung,
                                        TimeLeft = 300,
                                        RedeemTicks = DateTime.Now.Ticks,
                                        KachelFunktion = zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.BonuswelPasstStempelEingeloest
                                    });

                                    this.ShowStempelEingeloest();

                                    OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.ReloadStatusBar });

                                } else {
                                    // An empty server response falls back to the generic load
                                    // error, so the sheet never shows a blank message.
                                    bisArgs.Meldung = string.IsNullOrEmpty(statusResponse.response) ? AppResourceTexts.dlgErrCouldNotLoadData.ToUpper() : statusResponse.response.ToUpper();
                                }
                            }

                            if (bisArgs != null) {
                                this.OnSwitchContent(this, bisArgs);
                            }

                            // Runs on success and on failure, so the busy indicator is always
                            // switched off.
                            this.biv.setLoading(false);
                        });
                    });
                };

                // Captured by the tap handler, so once permission was granted on this bar, later
                // taps skip the check.
                bool hasCameraPermission = false;

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) => {

                    // If CheckPermission returns true, collecting opens at once; otherwise the
                    // callback opens it later when the user allows the camera, and both paths
                    // remember the grant.
                    if (hasCameraPermission ||
                        App.CheckPermission(new App.AppPermission[] { App.AppPermission.Camera }, true, (allowed) => {
                            if (allowed) {
                                hasCameraPermission = true;
                                LoadStempelSammeln(connection);
                            }
                        })) {

                        hasCameraPermission = true;
                        LoadStempelSammeln(connection);
                    }
                };

                // Exactly one recognizer is attached, chosen the same way as the title; a bar that
                // cannot act gets none and only shows its text.
                if (isEinloesbar) {
                    if (this.itemData.CanBenutzerCashStempelpass) {
                        this.slThirdLevelBar.GestureRecognizers.Add(TapGR);

                    } else {
                        this.slThirdLevelBar.GestureRecognizers.Add(tapGestureRecognizer);
                    }
                }

                this.slThirdLevelBar.Children.Add(grid);

                // The bar is shown only after its grid has been added.
                this.ShowThirdLevelMenu();
            } else if (((bonusStempelpassItem)itemData).IsStempelAktiv) {
                this.ShowStempelEingeloest();

                // The status bar is reloaded right after the redeemed state is shown.
                OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.ReloadStatusBar });
            }

            this.addActionBarItem(ActionType.BonusFavoriten, this.itemData, itemData.Bezeichnung, null, null, isFavorit);

            this.addActionBarItem(ActionType.BonusWeltInfo, null, null, null, null);

            this.LoadStartElements(this.itemData.Foto, itemData.Title, null, !this.hasActionBarItems(), false, true, false, this.itemData.Fotos);

            this.addActionsGrid(false);

            // slAnzahlUndDatum must exist before FillStempel runs; the cash handler fills this
            // same layout again after a redemption.
            this.slAnzahlUndDatum = new StackLayout {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            this.FillStempel();

            this.addBonusContainer(ContainerType.Content, this.slAnzahlUndDatum);

            // Text and disclaimer each go into an expander inside a frame with corner radius 10 ×
            // reduzeFaktor that clips its content; the text passes true and the disclaimer false
            // as the third argument to GetWebViewExpander.
            if (!string.IsNullOrEmpty(this.itemData.Text)) {

                StackLayout slBox = new StackLayout {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                slBox.SetBinding(Label.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundOdd)));

                Expander expander = this.GetWebViewExpander(AppResourceTexts.lblBonusBeschreibung, this.itemData.Text, true, true);

                Grid gridTmp = new Grid {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                gridTmp.Children.Add(expander);

                TorreviaPancake button = new TorreviaPancake {
                    Border = new TorreviaBorder {
                        Thickness = 0,
                        Color = Color.Transparent
                    },
                    CornerRadius = 10 * LayoutSettings.reduzeFaktor,
                    Padding = 0,
                    Content = gridTmp,
                    HasShadow = false,
                    IsClippedToBounds = true
                };

                var roundedcontainer = new StackLayout {
                    Spacing = 0,
                    Children = { button }
                };

                this.addContainer(ContainerType.Content, roundedcontainer, true, true, true);
            }

            if (!string.IsNullOrEmpty(this.itemData.Disclaimer)) {

                StackLayout slBox = new StackLayout {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                slBox.SetBinding(Label.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundOdd)));

                Expander expander = this.GetWebViewExpander(AppResourceTexts.lblBonusDisclaimer, this.itemData.Disclaimer, false, true);

                Grid gridTmp = new Grid {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };
                gridTmp.Children.Add(expander);

                TorreviaPancake button = new TorreviaPancake {
                    Border = new TorreviaBorder {
                        Thickness = 0,
                        Color = Color.Transparent
                    },
                    CornerRadius = 10 * LayoutSettings.reduzeFaktor,
                    Padding = 0,
                    Content = gridTmp,
                    HasShadow = false,
                    IsClippedToBounds = true
                };

                var roundedcontainer = new StackLayout {
                    Spacing = 0,
                    Children = { button }
                };

                this.addContainer(ContainerType.Content, roundedcontainer, true, true, true);
            }

            // Only the first linked business is used; with an empty or null list, gsItemData keeps
            // the value it already had.
            if (this.itemData.GelbeSeiteList != null && this.itemData.GelbeSeiteList.Any()) {
                this.gsItemData = this.itemData.GelbeSeiteList.FirstOrDefault();
            }

            if (this.gsItemData != null) {

                //BonusConstainer
                StackLayout sl = new StackLayout();

                Grid gridUnternehmen = this.GetUnternehmen(this.gsItemData);

                TapGestureRecognizer tapTap = new TapGestureRecognizer();
                // Tapping the business row opens the bonusweltUnternehmenDetail page for that
                // business.
                tapTap.Tapped += (s, e) => {
                    this.OnSwitchContent(s, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.bonusweltUnternehmenDetail, SourceItemData = this.gsItemData });
                };
                gridUnternehmen.GestureRecognizers.Add(tapTap);

                gridUnternehmen.SetBinding(Grid.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundOdd)));

                sl.Children.Add(gridUnternehmen);
                this.addContainer(ContainerType.FullWidth, sl, true, true, true);
            }


            //MapBlock
            if (this.gsItemData != null) {
                // The map appears only when both coordinates are numbers; the pin sits at the
                // business but carries the card's title, photo and map icon, and the map bar
                // button is then enabled.
                if (!double.IsNaN(this.gsItemData.Latitude) && !double.IsNaN(this.gsItemData.Longitude)) {
                    //map
                    if (firstItemBlockUsed) {
                        this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                    }
                    firstItemBlockUsed = true;

                    this.addContainer(ContainerType.FullWidth,
                         this.GetMap(new mapViewDataPin {
                             Latitude = this.gsItemData.Latitude,
                             Longitude = this.gsItemData.Longitude,
                             PinTitle = itemData.Title,
                             PinFoto = this.itemData.Foto,
                             PinIcon = this.itemData.MapIcon,
                             PinIconDesc = this.itemData.MapIconDesc
                         }, connection, this),
                      true,
                      true,
                      true);
                    this.OnBarButtons(MainPage.BarButtons.ButtonMap);
                }
            }

            //Kontakt-Block
            if (this.gsItemData != null) {

                // The contact block is built from the business's address, email, web link and
                // phone fields.
                StackLayout slKontakt = this.addContactBlockBonus(null, new ContactBlockData {
                    Plz = this.gsItemData.AdrPlz,
                    Ort = this.gsItemData.AdrOrt,
                    Hausnummer = this.gsItemData.AdrHNr,
                    Strasse = this.gsItemData.AdrStrasse,
                    EMail = this.gsItemData.AdrEmail,
                    Web = this.gsItemData.AdrLink,
                    WebBez = this.gsItemData.AdrLinkBez,
                    Telefon1 = this.gsItemData.AdrTel1,
                    Telefon2 = this.gsItemData.AdrTel2
                }, ContactBlockVerwendung.Kontakt);

                // The contact heading is added only when the block has children, while the block
                // itself is added whenever it is not null, even if empty.
                if (slKontakt != null && slKontakt.Children.Count > 0) {
                    TextLabel lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                    lbl.LineBreakMode = LineBreakMode.TailTruncation;
                    lbl.VerticalTextAlignment = TextAlignment.Center;
                    lbl.HorizontalTextAlignment = TextAlignment.Center;
                    lbl.Text = AppResourceTexts.lblKontakt.ToUpper();

                    this.addContainer(ContainerType.Content, lbl, null, null, null);
                }

                if (slKontakt != null) {
                    this.addContainer(ContainerType.Content, slKontakt, true, true, true);
                }

                //Öffnungszeiten-Block
                if (!string.IsNullOrEmpty(this.gsItemData.Oeffnungszeiten) || this.gsItemData.Oeffnungsstatus != Oeffnungsstatus.keineInformation) {

                    // Reached when the business has opening hours text or a known opening status.
                    StackLayout SLOTz = new StackLayout();
                    TextLabel lblOpen;
                    TextLabel lblTOeffnungszeiten = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    lblTOeffnungszeiten.Text = this.gsItemData.Oeffnungszeitenue;
                    lblTOeffnungszeiten.AltText = lblTOeffnungszeiten.Text + " " + AppResourceTexts.lblUeberschrift;

                    // Open adds a green "now open" line and closed a red "now closed" line under
                    // the heading; any other status shows the heading alone.
                    switch (this.gsItemData.Oeffnungsstatus) {
                        case Oeffnungsstatus.geoeffnet:
                            lblOpen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            lblOpen.Text = AppResourceTexts.lblNowOpen;
                            lblOpen.TextColor = Color.Green;
                            SLOTz.Children.Add(lblTOeffnungszeiten);
                            SLOTz.Children.Add(lblOpen);
                            break;
                        case Oeffnungsstatus.geschlossen:
                            lblOpen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            lblOpen.Text = AppResourceTexts.lblNowClosed;
                            lblOpen.TextColor = Color.Red;
                            SLOTz.Children.Add(lblTOeffnungszeiten);
                            SLOTz.Children.Add(lblOpen);
                            break;
                        default:
                            SLOTz.Children.Add(lblTOeffnungszeiten);
                            break;
                    }

                    // The opening hours HTML goes below the heading and status line, on the odd
                    // background colour.
                    if (!string.IsNullOrEmpty(this.gsItemData.Oeffnungszeiten)) {
                        var lg = new WebViewRender(true, false);
                        lg.SetBinding(WebViewRender.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                        lg.HtmlBodyContent = this.gsItemData.Oeffnungszeiten;

                        SLOTz.Children.Add(lg);
                    }
                    this.addBonusContainer(ContainerType.Content, SLOTz);

                } else if (!string.IsNullOrEmpty(this.gsItemData.Zeiten)) {

                    // Without opening hours or status, the Zeiten HTML is shown on its own under
                    // the lblNotdienstZeiten title.
                    var lg = new WebViewRender(true, false);
                    lg.SetBinding(WebViewRender.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                    lg.HtmlBodyContent = this.gsItemData.Zeiten;

                    string lblText = AppResourceTexts.lblNotdienstZeiten;
                    this.addBonusContainer(ContainerType.Content, lg, lblText);
                }

                // Contact persons are added only when a business is set, after its contact and
                // hours blocks.
                this.AddAnsprechpersonen();
            }
        }
    }
}
