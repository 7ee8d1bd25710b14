/*
 * Builds the detail page for one route. loadDetailData fetches the route record and reads the
 * device position when allowed. On the main thread it then fills itemData and stacks content
 * blocks in a fixed order: description, facts grid, address, map, point-of-interest list and
 * elevation chart. A separator line goes before a block once an earlier block has set the shared
 * `first` flag. getOnMapClickData turns itemData into pins and a route line for the full map, so
 * it only works after loading. OnSizeAllocated keeps the facts grid's label column at half the
 * usable width. getListItemTemplate supplies the alternating row cells for the POI list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

using Syncfusion.SfChart.XForms;
using Syncfusion.XForms.Shimmer;

using Xamarin.Forms;

using Gem2Go.Contracts;

using zentero.data;
using zentero.data.json;
using zentero.data.sql;

namespace Gem2Go.views
{
    /// <summary>
    /// Detail page for a single route; the fields below are filled during loading and read later by
    /// map and layout calls.
    /// </summary>
    public class routeDetailView : MasterDetailView
    {
        /// <summary>
        /// Route model built from the first JSON record; it stays null until the main-thread
        /// delegate in loadDetailData runs, and getOnMapClickData reads its members, so call that
        /// only after loading has finished.
        /// </summary>
        private routeItem itemData { get; set; }
        /// <summary>
        /// Device position read once per load; it stays null in kiosk mode or without location
        /// permission, and then no POI distances are written.
        /// </summary>
        private App.GpsLocation gpsLocation = null;
        /// <summary>
        /// Two-column grid of route facts (label, value), kept as a field so OnSizeAllocated can
        /// resize its label column after it has been built.
        /// </summary>
        private Grid detailGrid = null;

        //-----------------------------------------------------------------------------------------------------------------

        public routeDetailView() :
            base()
        {
        }

        //-----------------------------------------------------------------------------------------------------------------

        public override bool CanShare()
        {
            // Route pages always offer the share action.
            return true;
        }

        //-----------------------------------------------------------------------------------------------------------------

        protected override void OnSizeAllocated(double width, double height)
        {
            // Before loading, the grid is null and has no columns, so resizing is skipped until
            // loadDetailData has created both.
            if (detailGrid != null && detailGrid.ColumnDefinitions.Count > 0)
            {
                // The label column gets half of the width left after the 10-unit column spacing
                // and the left and right content padding, e.g. width 400 with paddings 15 and 15
                // gives (400-10-30)/2 = 180; the star column takes the rest. This is the same
                // formula used at construction, but with the real page width.
                detailGrid.ColumnDefinitions[0].Width = (width - 10 - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight)) / 2;
            }
            // The column width is set before the base call so the layout pass that follows already
            // uses it.
            base.OnSizeAllocated(width, height);
        }

        //-----------------------------------------------------------------------------------------------------------------

        public override mapViewData getOnMapClickData()
        {
            // Collects everything the full-screen map needs: a start pin, one clickable pin per
            // POI and the route line.
            mapViewData result = new mapViewData();

            result.Pins = new List<mapViewDataPin>();
            // NaN marks a missing coordinate, so the start pin is added only when both latitude
            // and longitude are real numbers.
            if (!double.IsNaN(itemData.Latitude) && !double.IsNaN(itemData.Longitude))
            {
                result.Pins.Add(new mapViewDataPin()
                    {
                        Latitude = itemData.Latitude,
                        Longitude = itemData.Longitude,
                        PinTitle = itemData.bez,
                        PinFoto = itemData.foto,
                        PinIcon = itemData.MapIcon,
                        PinIconDesc = itemData.MapIconDesc
                    });
            }
            // A null POI list simply adds no POI pins.
            if (itemData.pois != null)
            {
                foreach (poiItem poiData in itemData.pois)
                {
                    // Each POI pin carries a click action that opens that POI's detail page in the
                    // generic view, with the POI text as the click info.
                    result.Pins.Add(new mapViewDataPin()
                    {
                        Latitude = poiData.Latitude,
                        Longitude = poiData.Longitude,
                        PinTitle = poiData.bez,
                        PinFoto = poiData.foto,
                        PinIcon = poiData.mapIcon,
                        PinIconDesc = poiData.mapIconDesc,
                        ClickInfo = poiData.text,
                        ClickActionData = new LoadContentEventArgs()
                        {
                            TargetFunktion = zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.poiDetail,
                            SourceItemData = poiData,
                            Target = LoadContentEventArgs.SwitchTarget.GenericView
                        }
                    });
                }
            }
            // The route keeps only polygon points with real coordinates and a non-empty title, so
            // untitled points are dropped; a null polygon yields an empty list. Every route point
            // reuses the route's own map icon and icon description.
            result.Route = (itemData.polygon ?? Enumerable.Empty<zentero.data.gpsLocation>()).Where(pi => !double.IsNaN(pi.Latitude) && !double.IsNaN(pi.Longitude) && !string.IsNullOrEmpty(pi.Title)).Select(pi => new mapViewDataPin()
            {
                PinTitle = pi.Title,
                Latitude = pi.Latitude,
                Longitude = pi.Longitude,
                PinIcon = itemData.MapIcon,
                PinIconDesc = itemData.MapIconDesc
            }).ToList();

            return result;
        }

        //-----------------------------------------------------------------------------------------------------------------

        protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoHttpConnection.Gem2GoFunktion  fnkt)
        {
            // Only list taps lead to navigation; other event args are ignored. The tapped item is
            // cast to itemBase and passed on with the current tile position from the loader data.
            if (e is ItemTappedEventArgs)
            {
                OnSwitchContent(sender, new LoadContentEventArgs()
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fnkt,
                    KachelPosition = _loaderData.KachelPosition,
                    SourceItemData = (itemBase)((ItemTappedEventArgs)e).Item
                });
            }
        }

        //-----------------------------------------------------------------------------------------------------------------

        private string getDifficulty(int difficulty)
        {
            // Turns the backend difficulty id into localized text; only the ids listed below have
            // a text of their own.
            switch (difficulty)
            {
                case 722: //Schweirigkeitsgrad sehr einfach
                    return AppResourceTexts.lblRouteSchwierigkeitSehrLeicht;

                case 723: //Schweirigkeitsgrad einfach
                    return AppResourceTexts.lblRouteSchwierigkeitLeicht;

                case 724: //Schweirigkeitsgrad mittel
                    return AppResourceTexts.lblRouteSchwierigkeitMittel;

                case 725: //Schweirigkeitsgrad schwer
                    return AppResourceTexts.lblRouteSchwierigkeitSchwer;

                case 726: //Schweirigkeitsgrad sehr schwer
                    return AppResourceTexts.lblRouteSchwierigkeitSehrSchwer;

                default: // unbekannt (w√ºrde bedeuten, im Backend wurde der Schwierigkeitsgrad nicht richtig hinterlegt)
                    // An unknown id is shown raw between dashes, e.g. 999 gives "-(999)-", so the
                    // difficulty row still appears.
                    return $"-({difficulty})-";
            }
        }

        //-----------------------------------------------------------------------------------------------------------------

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // Tracks whether a block has already been added; a separator line is inserted only
            // before later blocks. Because it starts false, the first block shown never gets a
            // line above it.
            bool first = false;

            // The position is only read when no kiosk number is set (KioskGnr 0) and the location
            // permission check passes.
            if (App.KioskGnr == 0 && App.CheckPermission(new[] { App.AppPermission.Location }, false))
            {
                gpsLocation = App.GetGpsLocation(false);
            }

            // .Result blocks until the fetch completes, so the method runs synchronously up to
            // here. The request is keyed by the detail onr and its onrgnr, with the function name
            // taken from data.Funktion; only the first record returned is used.
            List<jsonRouteListItem> routelist = connection.getDataList<jsonRouteListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            // A null or empty result leaves the page unchanged, with itemData still null.
            if (routelist != null && routelist.Count > 0)
            {
                // All model and view building happens on the main thread, because it creates and
                // adds views; itemData is therefore set after this method has already returned.
                Device.BeginInvokeOnMainThread(delegate ()
                {
                    TextLabel lbl;

                    itemData = new routeItem();
                    // Fills the model from the first record using the connection's Gnr.
                    itemData.loadFromJson(connection.Gnr, false, routelist[0]);

                    if (itemData.pois != null)
                    {
                        foreach (poiItem poiData in itemData.pois)
                        {
                            // A distance is written only when a position exists and the POI has
                            // real coordinates, e.g. 2.345 km becomes "~2.3km" after the label
                            // text. The row template later checks the first POI's Distance to
                            // decide whether rows show a distance at all.
                            if (gpsLocation != null && !double.IsNaN(poiData.Latitude) && !double.IsNaN(poiData.Longitude))
                            {
                                // Entfernung berechnen
                                poiData.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, poiData.Latitude, poiData.Longitude));
                            }
                        }
                    }

                    // A non-empty map icon from the list entry that opened this page overrides the
                    // server value, so map pins look the same as in the list.
                    if (data.SourceItem != null && data.SourceItem is routesListListItem && !string.IsNullOrEmpty(((routesListListItem)data.SourceItem).MapIcon))
                    {
                        itemData.MapIcon = ((routesListListItem)data.SourceItem).MapIcon;
                    }
                    // The icon description is overridden the same way, independently of the icon.
                    if (data.SourceItem != null && data.SourceItem is routesListListItem && !string.IsNullOrEmpty(((routesListListItem)data.SourceItem).MapIconDesc))
                    {
                        itemData.MapIconDesc = ((routesListListItem)data.SourceItem).MapIconDesc;
                    }

                    // Bewertungsdaten nach laden des Objektes verarbeiten - inklusive Eintrag des Bewertungen Button in den Actions Bereich
                    if (itemData.Ratings != null)
                    {
                        // The review button only appears when Ratings is non-null. With at least
                        // one rating, its text is the rating value, then "|", then the rate label,
                        // e.g. "4.5|" plus the label; with none, it is just the label.
                        addActionBarItem(MasterDetailView.ActionType.Review, itemData, (itemData.Ratings.Count > 0 ? itemData.RatingValue + "|" : "") + AppResourceTexts.lblBewerten);
                    }

                    // start information on page
                    LoadStartElements(itemData.Image, itemData.Title, null, !hasActionBarItems(), false, true, false);

                    // add Maps and Share Knoepfe
                    addActionsGrid();

                    // The description block is built only for non-empty text.
                    if (!string.IsNullOrEmpty(itemData.text))
                    {
                        #region Beschreibungstext sowie Bereich mit Blocksatz schaffen

                        // Trennlinie einf√ºgen
                        if (first)
                        {
                            // No separator goes here while first is still false.
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        // Marks that a block now exists, so later blocks get a separator line.
                        first = true;

                        // description ist immer IMMER eine HTML Angelegenheit, da auch bei reinem Text di verschedene Darstellungsoptionen nicht beachtet werden.
                        // Um die Web-Page dennet bei Urls etc zu √∂ffnen, folgender Code im "OnNavigateTo"...
                        WebViewRender wvr = new WebViewRender()
                        {
                            IsVisible = false,
                            AllowLinkKlick = true
                        };
                        // Routes links tapped in the HTML description. It returns true for in-app
                        // links and for external http, mailto and tel links. For any other URL it
                        // returns true unless the URL is about:blank, which gives false.
                        wvr.OnNavigateTo += delegate (object s, Uri u)
                        {
                            string url = u.ToString();

                            // The app's own scheme is handed to content loading by URL instead of
                            // the web view.
                            if (url.StartsWith("gem2go://"))
                            {
                                // ...Link innerhalb er App
                                OnSwitchContent(this, new LoadContentByUrlEventArgs() { Url = url });
                                // In-app link targets are logged before the handler returns.
                                Logger.Log($"intern Link: {url}");
                                // Returning here skips the external-link checks below.
                                return true;
                            }
                            else if (url.StartsWith("http") || url.StartsWith("mailto:") || url.StartsWith("tel:"))
                            {
                                // 1. Bilder im SfImageEditor anzeigen
                                // 2. Link liegt ausserhalb des Systems und wird grunds√§tzlich im entsprechenden Programm ge√∂ffnet
                                if (url.ToLower().Contains("getimage.ashx") || url.ToLower().Contains("getremoteimage.ashx"))
                                {
                                    // URLs of the image handlers (case-insensitive match) open in
                                    // the fullscreen photo view with the URL as the photo.
                                    OnSwitchContent(this, new LoadContentEventArgs()
                                    {
                                        Target = LoadContentEventArgs.SwitchTarget.FullscreenFotoView,
                                        SourceItemData = new fotogalerieItem() { Foto = url }
                                    });
                                }
                                else
                                {
                                    // Every other http, mailto or tel link is passed on as a Web
                                    // action with the full URL.
                                    OnSwitchContent(this, new ActionLoadEventArgs() { TypeOfAction = ActionType.Web, ActionValue = url });
                                }
                                // Both image and external links report true after switching
                                // content.
                                return true;
                            }

                            // der Rest wird im Webview ge√∂ffnet (f√ºr weitere Infos z.B.)
                            return url != "about:blank";
                        };

                        // Beschreibungstext und Mehr Button
                        TextLabel lblDescription = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        // The plain-text preview is cut off at the end if it does not fit.
                        lblDescription.LineBreakMode = LineBreakMode.TailTruncation;
                        lblDescription.HorizontalTextAlignment = TextAlignment.Start;
                        // A second label in the same layout serves as the "more" link.
                        TextLabel lblDescriptionMore = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        // The "more" label uses the theme's action color through a binding, so
                        // theme changes apply to it.
                        lblDescriptionMore.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));
                        // Both labels stay left-aligned like the body text.
                        lblDescriptionMore.HorizontalTextAlignment = TextAlignment.Start;

                        // An outer stack holds the padded text stack above the hidden web view, so
                        // the web view can later take the label's place.
                        StackLayout sl = new StackLayout();
                        // The text stack gets the content padding on the left and right only; the
                        // web view below has none.
                        StackLayout text = new StackLayout() { Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0) };
                        text.Children.Add(lblDescription);
                        sl.Children.Add(text);
                        sl.Children.Add(wvr);
                        // Added before its text is set; the label is filled once the preview
                        // string is ready.
                        addContainer(ContainerType.FullWidth, sl, true, true, true);

                        // Text f√ºr Beschreibungstext aufbereiten
                        string text2 = itemData.text;
                        // Set below to true only when the preview was shortened.
                        bool moreAsMaxZeichen = false;

                        // The preview is built as plain text: tags are removed, entities decoded
                        // and whitespace runs collapsed, e.g. "<p>Nice&nbsp; walk</p>" becomes
                        // "Nice walk".
                        text2 = Regex.Replace(text2, "<[^>]+>", ""); //Remove HTML-Tag
                        text2 = WebUtility.HtmlDecode(text2); //Decode HTML-Chars
                        // Line breaks count as whitespace here, so the preview becomes a single
                        // line of text.
                        text2 = Regex.Replace(text2, @"[\s]+", " "); //Remove multi Space and break
                        // Caps the preview at 500 characters; shorter text stays as it is.
                        text2 = text2.Substring(0, Math.Min(500, text2.Length));
                        // The assignment sets the flag exactly when the capped text is 500
                        // characters long, which includes text that was exactly 500 characters to
                        // begin with.
                        if (moreAsMaxZeichen = text2.Length == 500)
                        {
                            // Cuts back to the last space or one of ! . ? - (keeping that
                            // character) and appends "...". If none of these occur in the 500
                            // characters, the preview keeps all 500.
                            int cutIndex = text2.LastIndexOfAny(new char[] { ' ', '!', '.', '?', '-' }) + 1;
                            text2 = text2.Substring(0, (cutIndex > 0) ? cutIndex : text2.Length) + "...";
                        }

                        // The label shows the preview, whether it was shortened or not.
                        lblDescription.Text = text2;

                        // Only shortened text gets the "more" link; otherwise the full HTML is
                        // shown at once.
                        if (moreAsMaxZeichen)
                        {
                            // The "more" label goes under the preview, inside the padded text
                            // stack.
                            text.Children.Add(lblDescriptionMore);

                            // Bold font sets the link apart from the preview text.
                            lblDescriptionMore.CustomFont = TextLabel.FontStyle.OpenSansBold;
                            lblDescriptionMore.Text = AppResourceTexts.lblMehr;

                            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                            // The full HTML travels as the command parameter and is read back in
                            // the tap handler.
                            tapGestureRecognizer.CommandParameter = itemData.text;
                            // Tapping either label hides both labels and shows the web view with
                            // the full HTML. The change is one-way: nothing switches back to the
                            // preview.
                            tapGestureRecognizer.Tapped += delegate (object sender, EventArgs e)
                            {
                                lblDescription.IsVisible = false;
                                lblDescriptionMore.IsVisible = false;
                                wvr.IsVisible = true;
                                // The full HTML comes from the command parameter rather than the
                                // model field.
                                wvr.HtmlBodyContent = (string)((TappedEventArgs)e).Parameter;
                            };
                            // One shared recognizer is attached to both labels, so either one
                            // opens the full text.
                            lblDescription.GestureRecognizers.Add(tapGestureRecognizer);
                            lblDescriptionMore.GestureRecognizers.Add(tapGestureRecognizer);
                        }
                        else
                        {
                            // HTML Ansicht aktivieren und Quelltext einsetzen
                            lblDescription.IsVisible = false;
                            // Short descriptions go straight to the web view, because the HTML
                            // keeps formatting that the plain preview drops.
                            wvr.IsVisible = true;
                            // The original HTML is used here, not the stripped preview.
                            wvr.HtmlBodyContent = itemData.text;
                        }
                        #endregion
                    }

                    #region Details
                    // Adds one auto-height row: a right-aligned label in column 0 and a bold,
                    // left-aligned value in column 1. It reuses the outer lbl variable.
                    Action<Grid, string, string> addContent = delegate (Grid g, string label, string value)
                    {
                        // The new row's index is the row count minus one, and both labels are
                        // placed in it.
                        g.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        lbl.Text = label;
                        lbl.HorizontalTextAlignment = TextAlignment.End;
                        // Column 0 holds the label text.
                        g.Children.Add(lbl, 0, g.RowDefinitions.Count - 1);

                        lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                        lbl.Text = value;
                        lbl.HorizontalTextAlignment = TextAlignment.Start;
                        // Column 1 holds the value text.
                        g.Children.Add(lbl, 1, g.RowDefinitions.Count - 1);
                    };

                    // Column spacing 10 matches the 10 subtracted in the width formula below and
                    // in OnSizeAllocated.
                    detailGrid = new Grid() { ColumnSpacing = 10, RowSpacing = 0 };
                    // The initial label width uses the app container width; OnSizeAllocated later
                    // recomputes it from the real page width.
                    detailGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (LayoutSettings.appContainerWidth - 10 - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight)) / 2 });
                    // The value column takes all the remaining width.
                    detailGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

                    // Each fact adds a row only when it has a value, so the grid may end up empty.
                    if (!string.IsNullOrEmpty(itemData.startort))
                    {
                        addContent(detailGrid, AppResourceTexts.lblRouteStart, itemData.startort);
                    }
                    if (!string.IsNullOrEmpty(itemData.destination))
                    {
                        addContent(detailGrid, AppResourceTexts.lblRouteEnde, itemData.destination);
                    }
                    if (!string.IsNullOrEmpty(itemData.length))
                    {
                        // Units are appended as literal text to the server string, e.g. "12.5"
                        // becomes "12.5km".
                        addContent(detailGrid, AppResourceTexts.lblRouteLaenge, itemData.length + "km");
                    }
                    if (!string.IsNullOrEmpty(itemData.time))
                    {
                        // The duration string gets an "h" appended in the same way.
                        addContent(detailGrid, AppResourceTexts.lblRouteDauer, itemData.time + "h");
                    }
                    if (!string.IsNullOrEmpty(itemData.highest))
                    {
                        // Heights get an "m" appended.
                        addContent(detailGrid, AppResourceTexts.lblRouteHoechsterPunkt, itemData.highest + "m");
                    }
                    if (!string.IsNullOrEmpty(itemData.lowest))
                    {
                        addContent(detailGrid, AppResourceTexts.lblRouteNiedrigsterPunkt, itemData.lowest + "m");
                    }
                    // A difficulty row is added only for a positive id.
                    if (itemData.difficulttypid > 0)
                    {
                        addContent(detailGrid, AppResourceTexts.lblRouteSchwierigkeitsgrad, getDifficulty(itemData.difficulttypid));
                    }
                    // Surface shares are shown only when above zero, e.g. 40 becomes "40%".
                    if (itemData.asphaltpahts > 0)
                    {
                        addContent(detailGrid, AppResourceTexts.lblRouteAsphalt, itemData.asphaltpahts.ToString() + "%");
                    }
                    // The gravel share follows the same rule.
                    if (itemData.garvalpaths > 0)
                    {
                        addContent(detailGrid, AppResourceTexts.lblRouteSchotter, itemData.garvalpaths.ToString() + "%");
                    }
                    // The forest and meadow share follows the same rule.
                    if (itemData.wildpaths > 0)
                    {
                        addContent(detailGrid, AppResourceTexts.lblRouteWaldWiesenweg, itemData.wildpaths.ToString() + "%");
                    }
                    if (itemData.beschilderung)
                    {
                        // These yes/no rows appear only when the flag is set, so the ternary
                        // always yields the yes text here.
                        addContent(detailGrid, AppResourceTexts.lblRouteBeschildert, itemData.beschilderung ? AppResourceTexts.lblJa : AppResourceTexts.lblNein);
                    }
                    if (itemData.familyfriendly)
                    {
                        addContent(detailGrid, AppResourceTexts.lblRouteFamilientauglich, itemData.familyfriendly ? AppResourceTexts.lblJa : AppResourceTexts.lblNein);
                    }
                    if (itemData.kinderwagentauglich)
                    {
                        addContent(detailGrid, AppResourceTexts.lblRouteKinderwagentauglich, itemData.kinderwagentauglich ? AppResourceTexts.lblJa : AppResourceTexts.lblNein);
                    }

                    // The facts block, with its header, is added only when at least one row was
                    // created.
                    if( detailGrid.Children.Count > 0)
                    {
                        // Trennlinie einf√ºgen
                        if (first)
                        {
                            // A separator goes in only after an earlier block.
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        // Marks that a block exists for the blocks that follow.
                        first = true;

                        // detail header einbringen
                        lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        // The header label is passed along with the grid, so the block gets a
                        // title.
                        lbl.Text = AppResourceTexts.lblDetails;
                        // The alternative text combines the header with the localized heading
                        // word.
                        lbl.AltText = $"{lbl.Text} {AppResourceTexts.lblUeberschrift}";

                        // The header is passed as the text block of the content container.
                        addContainer(ContainerType.Content, detailGrid, lbl);
                    }
                    #endregion

                    // Kontaktblock nur anzeigen, wenn es eine Adresse gibt
                    if (!string.IsNullOrEmpty(itemData.plz) && !string.IsNullOrEmpty(itemData.ort))
                    {
                        // The address block needs both postal code and town; street and house
                        // number may be empty. This block neither checks nor sets first, so it
                        // gets no separator and does not cause one for the next block.
                        StackLayout kontaktBlock = addContactBlock(null, new ContactBlockData()
                        {
                            Plz = itemData.plz,
                            Ort = itemData.ort,
                            Strasse = itemData.strasse,
                            Hausnummer = itemData.hnr
                        }, ContactBlockVerwendung.Kontakt);

                        // addContactBlock can return null; then nothing is added.
                        if (kontaktBlock != null)
                        {
                            // Added with the same three options as the description block.
                            addContainer(ContainerType.Content, kontaktBlock, true, true, true);
                        }
                    }

                    // The inline map needs a start place text and real start coordinates. It
                    // receives the pin for the start place plus the full-map data from
                    // getOnMapClickData, which already works here because itemData was set above.
                    if (!string.IsNullOrEmpty(itemData.startort) && !double.IsNaN(itemData.Latitude) && !double.IsNaN(itemData.Longitude))
                    {
                        #region Map

                        // Trennlinie einf√ºgen
                        if (first)
                        {
                            // A separator goes in only after an earlier block.
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        // Marks that a block exists, so the POI list gets a separator.
                        first = true;

                        addContainer(ContainerType.FullWidth, GetMap(new mapViewDataPin()
                        {
                            Latitude = itemData.Latitude,
                            Longitude = itemData.Longitude,
                            PinTitle = itemData.startort,
                            PinFoto = itemData.foto,
                            PinIcon = itemData.MapIcon,
                            PinIconDesc = itemData.MapIconDesc
                        }, connection, this, getOnMapClickData()), true, true, true);
                        // Enables the map button in the top bar as well.
                        OnBarButtons(MainPage.BarButtons.ButtonMap, true);

                        #endregion
                    }
                    else if (itemData.polygon != null)
                    {
                        // Without an inline map, a route polygon alone is enough to enable the map
                        // button, so the full map stays reachable.
                        OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                    }

                    // POIs einsetzen
                    if (itemData.pois != null && itemData.pois.Count > 0)
                    {
                        #region Liste der POIs an der Route

                        // Trennlinie einf√ºgen
                        if (first)
                        {
                            // A separator goes in only after an earlier block.
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        // Marks the POI list as an existing block.
                        first = true;

                        // Pois Header einbringen
                        lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        // The header is handed to the list container as its text block.
                        lbl.Text = AppResourceTexts.lblPois;
                        // The alternative text combines the header with the localized heading
                        // word.
                        lbl.AltText = $"{lbl.Text} {AppResourceTexts.lblUeberschrift}";

                        // Lists the route's POIs; tapping one opens its detail page.
                        TorreviaListView lvPois = new TorreviaListView();
                        lvPois.ItemTapped += delegate (object sender, ItemTappedEventArgs e)
                        {
                            // Opens the POI detail for the tapped entry.
                            DoSwitchContent(sender, e, Gem2GoHttpConnection.Gem2GoFunktion.poiDetail);
                            ((ListView)sender).SelectedItem = null; // so einfach ist der Schutz gegen den doppelten Eintrag in der Uebergabe der Historie
                        };
                        // The row height comes from the list item layout height, matching the row
                        // height set in getListItemTemplate.
                        lvPois.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                        // Even and odd templates give alternating row backgrounds.
                        AlternateColorDataTemplateSelector templateSelectorPois = new AlternateColorDataTemplateSelector();
                        templateSelectorPois.EvenTemplate = getListItemTemplate(true);
                        templateSelectorPois.OddTemplate = getListItemTemplate(false);
                        // The selector, not a single template, becomes the item template.
                        lvPois.ItemTemplate = templateSelectorPois;
                        // POIs are wrapped as itemBase so the tap handler's cast works.
                        lvPois.ItemsSource = new ObservableCollection<itemBase>(itemData.pois);
                        // The list height is fixed to fit every row plus 5, so the whole list
                        // shows inside the page, e.g. 3 POIs at 60 gives 185.
                        lvPois.HeightRequest = lvPois.RowHeight * itemData.pois.Count + 5;

                        // Passed as a detail list container with the POI header.
                        addContainer(ContainerType.ListOnDetail, lvPois, layoutHeader: lbl);

                        #endregion
                    }

                    #region Elevation

                    // Any failure while building the chart is logged and only the chart is
                    // skipped; the rest of the page stays.
                    try
                    {
                        // Resonanz ausrechen
                        if (itemData.Elevations != null && itemData.Elevations.Count > 0)
                        {
                            // 1. durchschnittliche Distanz der Punkte anhand der Route errechnen
                            double countPara = 0;
                            // j points to the next polygon point, so each step adds the distance
                            // from one point to the next. The sum is the route length in meters,
                            // e.g. three points 1 km apart give 2000.
                            int j = 1;
                            // min and max get the height axis limits in step 3.
                            int min = 0;
                            int max = 0;
                            // Points with NaN coordinates are skipped in this sum.
                            var validPolygon = itemData.polygon.Where(w => !double.IsNaN(w.Latitude) && !double.IsNaN(w.Longitude)).ToList();
                            foreach (var polyData in validPolygon)
                            {
                                // The last point has no successor, so it adds nothing.
                                if (j < validPolygon.Count)
                                {
                                    // Distance2Postition returns kilometers, so it is multiplied
                                    // by 1000 to get meters.
                                    double meter = gpsTools.Distance2Postition(polyData.Latitude, polyData.Longitude, validPolygon[j].Latitude, validPolygon[j].Longitude) * 1000;
                                    // Adds this leg to the total length in meters.
                                    countPara += meter;
                                }
                                // j advances on every loop, so it stays one ahead.
                                j++;
                            }

                            // The unit text ends up in the x-axis title.
                            string inc = "m";
                            // Routes over 2000 m switch to kilometers, e.g. 5400 m becomes 5.4 km;
                            // exactly 2000 stays in meters.
                            if (countPara > 2000)
                            {
                                // The length is divided to match the new unit.
                                countPara /= 1000;
                                // The unit text switches to km.
                                inc = "km";
                            }

                            // 2. neuen Wert f√ºr Resonanz errechnen
                            j = 0;
                            // Resets j so it counts elevation samples from zero.
                            foreach (var eData in itemData.Elevations)
                            {
                                // Each elevation sample gets the x position length / 100 × index,
                                // rounded to two decimals, e.g. length 5.4 and index 10 give 0.54;
                                // x reaches the full length at index 100.
                                eData.Resolution = Math.Round(countPara / 100 * j, 2);
                                // j is the index of the next sample.
                                j++;
                            }
                            // 3. Minimum / Maximum f√ºr Hoehenprofil errechnen
                            min = (int)(itemData.Elevations.Min(m => m.Elevation) * 0.98);
                            // Same as min, with 2% added above the highest point.
                            max = (int)(itemData.Elevations.Max(m => m.Elevation) * 1.02);

                            // 2. erstellen der Chart und des HoehenprofilData
                            SfChart chart = new SfChart()
                            {
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HeightRequest = LayoutSettings.appContainerHeight * 0.4
                            };

                            // A spline area series plots Elevation (y) against the computed
                            // Resolution (x) for each sample.
                            SplineAreaSeries series = new SplineAreaSeries
                            {
                                ItemsSource = itemData.Elevations,
                                YBindingPath = "Elevation",
                                XBindingPath = "Resolution",
                                Opacity = .5,
                                Color = Color.FromHex("3366cc"),
                                StrokeColor = Color.FromHex("3366cc")
                            };
                            // The series is the only data the chart shows.
                            chart.Series.Add(series);

                            // This label is created only to read the detail text font size, so the
                            // axis titles match the body text.
                            TextLabel axisLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                            // The x axis shows distance along the route.
                            NumericalAxis xAxis = new NumericalAxis();
                            // Axis title colors are bound to the theme's detail text color.
                            xAxis.Title.SetBinding(ChartAxisTitle.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));
                            // The x-axis title shows the unit chosen above.
                            xAxis.Title.Text = $"{AppResourceTexts.lblRouteLaenge} ({inc})";
                            // The title font size matches the detail text.
                            xAxis.Title.FontSize = (float)axisLabel.CustomFontSize;
                            // Set as the primary (horizontal) axis.
                            chart.PrimaryAxis = xAxis;
                            // Fixed axis limits from the padded min and max, so the curve does not
                            // touch the chart edges.
                            NumericalAxis yAxis = new NumericalAxis() { Minimum = min, Maximum = max };
                            // The y-axis title uses the same theme color binding.
                            yAxis.Title.SetBinding(ChartAxisTitle.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));
                            // Heights are labeled in meters.
                            yAxis.Title.Text = $"{AppResourceTexts.lblHoehe} (m)";
                            // The title font size matches the detail text.
                            yAxis.Title.FontSize = (float)axisLabel.CustomFontSize;
                            // Set as the secondary (vertical) axis.
                            chart.SecondaryAxis = yAxis;

                            // The trackball shows the values at the touched point, with labels on
                            // both axes.
                            var chartTrackBall = new ChartTrackballBehavior();
                            // Trackball info on the x axis.
                            chart.PrimaryAxis.ShowTrackballInfo = true;
                            // Trackball info on the y axis.
                            chart.SecondaryAxis.ShowTrackballInfo = true;
                            // Shows the value label at the touched point.
                            chartTrackBall.ShowLabel = true;
                            // The trackball is added to the chart's behaviors.
                            chart.ChartBehaviors.Add(chartTrackBall);

                            // On Android the chart gets right padding of 1.25 × the content right
                            // spacing; other platforms get none.
                            chart.ChartPadding = new Thickness(0, 0, Device.RuntimePlatform == Device.Android ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) * 1.25 : 0, 0);

                            // The chart is always the last block on the page.
                            addContainer(ContainerType.Content, chart);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs the full exception text.
                        Logger.Log($"Failed to Load Elevation: {ex.ToString()}");
                    }

                    #endregion
                });
            }
        }

        //-----------------------------------------------------------------------------------------------------------------

        protected DataTemplate getListItemTemplate(bool even)
        {
            // The factory runs once per created cell; `even` only decides which theme background
            // the row binds to.
            return new DataTemplate(() =>
            {
                // Each cell is a one-row grid: image in column 0, texts in column 1 and the color
                // bar in column 3.
                Grid g = new Grid();
                g.ColumnDefinitions = new ColumnDefinitionCollection();
                // The first column holds the image and its spacing.
                g.ColumnDefinitions.Add(new ColumnDefinition() { Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) });
                // The second column takes the remaining width for the texts.
                g.ColumnDefinitions.Add(new ColumnDefinition());
                g.RowDefinitions = new RowDefinitionCollection();
                // The row height matches the list's RowHeight.
                g.RowDefinitions.Add(new RowDefinition() { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) });
                // The row background is bound to the even or odd theme color.
                g.SetBinding(Grid.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                // Only a left padding, matching the page content spacing.
                g.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, 0, 0);

                // The cached image control for the POI picture.
                CachedImageFF img = new CachedImageFF(false, true);
                // The image takes the list image layout with corners.
                LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImageWithCorners);
                // The image is one unit shorter than the list image layout.
                img.HeightRequest -= 1;

                // A shimmer placeholder in the row's background color fills the image area while
                // the picture loads.
                SfShimmer shimmer = new SfShimmer();
                // The box fills the shimmer view.
                BoxView shimmerBox = new BoxView()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                // The box color follows the even or odd row background.
                shimmerBox.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                // A single-cell grid holds the box as the shimmer's custom view.
                Grid shimmerGrid = new Grid()
                {
                    ColumnDefinitions = new ColumnDefinitionCollection()
                    {
                        new ColumnDefinition() { Width = GridLength.Star }
                    },
                    RowDefinitions = new RowDefinitionCollection()
                    {
                        new RowDefinition() { Height = GridLength.Star }
                    }
                };
                // The box sits in the only cell.
                shimmerGrid.Children.Add(shimmerBox, 0, 0);
                // The shimmer's custom view is the grid with the box.
                shimmer.CustomView = shimmerGrid;
                // The wave color comes from the theme's white.
                shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
                // The shimmer base color matches the row background.
                shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                // The shimmer is sized like the image, so it covers the same area.
                shimmer.WidthRequest = img.WidthRequest;
                shimmer.HeightRequest = img.HeightRequest;

                // The absolute layout stacks the shimmer under the image.
                AbsoluteLayout imageGrid = new AbsoluteLayout();
                imageGrid.Children.Add(shimmer);
                imageGrid.Children.Add(img);
                // Once the image has loaded, the shimmer is stopped and hidden on the main thread.
                img.AfterLoading += delegate (object sender, EventArgs ev)
                {
                    // The load event is handled on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Stops the wave animation.
                        shimmer.IsActive = false;
                        // Hides the placeholder.
                        shimmer.IsVisible = false;
                    });
                };
                // HasImage drives both controls: rows without an image show neither the image nor
                // the shimmer.
                shimmer.SetBinding(SfShimmer.IsActiveProperty, "HasImage");
                // The image shows only when HasImage is true.
                img.SetBinding(CachedImageFF.IsVisibleProperty, "HasImage");
                // The image URL is bound one-way from Image through fvl.
                img.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, fvl);
                // The shimmer visibility is bound to HasImage as well.
                shimmer.SetBinding(CachedImageFF.IsVisibleProperty, "HasImage");

                // The image stack is vertically centered (proportional Y 0.5) at its natural size
                // (-1, -1).
                AbsoluteLayout.SetLayoutBounds(imageGrid, new Rectangle(0, 0.5, -1, -1));
                // Only Y is proportional; X stays at 0.
                AbsoluteLayout.SetLayoutFlags(imageGrid, AbsoluteLayoutFlags.YProportional);

                // The rounded container clips the image to corners scaled by reduzeFaktor, without
                // a border or shadow.
                TorreviaPancake pancake = new TorreviaPancake()
                {
                    Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent },
                    CornerRadius = 5 * LayoutSettings.reduzeFaktor,
                    Padding = 0,
                    Content = imageGrid,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                // The container is centered vertically in its absolute layout.
                AbsoluteLayout.SetLayoutBounds(pancake, new Rectangle(0, 0.5, -1, -1));
                // Only Y is proportional.
                AbsoluteLayout.SetLayoutFlags(pancake, AbsoluteLayoutFlags.YProportional);

                // Placed in column 0, row 0.
                g.Children.Add(new AbsoluteLayout()
                {
                    Children =
                    {
                        pancake
                    }
                }, 0, 0);

                // AddArrowToList adds the arrow to the row grid.
                AddArrowToList(g);

                // A thin bar bound to Farbe marks the POI's color.
                BoxView colorBar = new BoxView();
                // The bar color comes from the item's Farbe.
                colorBar.SetBinding(BoxView.BackgroundColorProperty, "Farbe");
                // The bar is as wide as the right content spacing.
                colorBar.WidthRequest = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight);
                // The bar gets a column of its own with that width.
                g.ColumnDefinitions.Add(new ColumnDefinition() { Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) });
                // The bar is placed in column 3.
                g.Children.Add(colorBar, 3, 0);

                // The text stack goes into column 1.
                StackLayout sl = new StackLayout();
                // Centered vertically within the row.
                sl.VerticalOptions = LayoutOptions.CenterAndExpand;

                // The title label of the row.
                TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                // Keeps the image's alternative text in step with the bound title; on platforms
                // other than iOS it is prefixed with the localized "image for" text.
                lblTitle.PropertyChanged += delegate (object sender, PropertyChangedEventArgs ev)
                {
                    // Reacts only to text changes.
                    if (ev.PropertyName == Label.TextProperty.PropertyName)
                    {
                        img.AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text;
                    }
                };

                // The title is centered vertically.
                lblTitle.VerticalOptions = LayoutOptions.CenterAndExpand;
                // The title text comes from the item's Title.
                lblTitle.SetBinding(Label.TextProperty, "Title");
                // The title goes into the text stack.
                sl.Children.Add(lblTitle);

                // The subtitle row: rating, star and distance on the left, opening text in an
                // auto-width column on the right.
                Grid subTitle = new Grid();
                subTitle.ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition() { Width = GridLength.Star },
                    new ColumnDefinition() { Width = GridLength.Auto }
                };
                // The subtitle is centered vertically.
                subTitle.VerticalOptions = LayoutOptions.CenterAndExpand;
                // A horizontal stack holds rating, star and distance.
                StackLayout sub = new StackLayout();
                sub.Orientation = StackOrientation.Horizontal;
                // The rating value label.
                TextLabel rating = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                // The rating text comes from RatingValue.
                rating.SetBinding(Label.TextProperty, "RatingValue");
                // Shown only when the item has ratings.
                rating.SetBinding(Label.IsVisibleProperty, "HasRatings");
                // A solid star icon label.
                TextLabel ratingStern = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFontAwesomeSolidSubList);
                // The star has a fixed yellow color.
                ratingStern.TextColor = Color.FromRgb(255, 195, 0);
                // The icon text is the star glyph.
                ratingStern.Text = FontAwesome.FAStar;
                // The star is visible only with ratings.
                ratingStern.SetBinding(Label.IsVisibleProperty, "HasRatings");
                // The rating comes first.
                sub.Children.Add(rating);
                // The star follows the rating.
                sub.Children.Add(ratingStern);
                // Decided once per template from itemData, not per row: the distance label exists
                // for all rows only when the first POI got a distance during loading.
                if (itemData.pois != null && itemData.pois.Any() && !string.IsNullOrEmpty(itemData.pois[0].Distance))
                {
                    // The distance label.
                    TextLabel item = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                    // Bound to the POI's Distance text.
                    item.SetBinding(Label.TextProperty, "Distance");
                    // Placed after the star.
                    sub.Children.Add(item);
                }
                // The stack goes into the left subtitle column.
                subTitle.Children.Add(sub, 0, 0);

                // The opening-hours text sits right-aligned, colored by OpenColor.
                TextLabel lblSub = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                // The text color comes from OpenColor.
                lblSub.SetBinding(Label.TextColorProperty, "OpenColor");
                // The text comes from Oeffnungstext.
                lblSub.SetBinding(Label.TextProperty, "Oeffnungstext");
                // Right-aligned in its column.
                lblSub.HorizontalTextAlignment = TextAlignment.End;
                // The whole subtitle row shows or hides through SubVisible.
                subTitle.SetBinding(Label.IsVisibleProperty, "SubVisible");

                // The opening text goes into the right column.
                subTitle.Children.Add(lblSub, 1, 0);
                // The subtitle goes below the title.
                sl.Children.Add(subTitle);

                // The text stack fills column 1.
                g.Children.Add(sl, 1, 0);

                // The grid is wrapped as the cell's view.
                return new ViewCell() { View = g };
            });
        }
    }
}
