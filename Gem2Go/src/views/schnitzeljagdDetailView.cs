/*
 * Shows one trail with its stations and the user's stored progress, and resets that progress when
 * asked. loadDetailData is the entry point: it can first reset the user's progress on the server
 * and delete the local score records, then fetch the trail details. On the main thread it fills
 * itemData and nextPois and adds the action-bar buttons, text, facts table, contact block, map and
 * station list. getOnMapClickData later reads those two fields to build the full-screen map, and
 * OnSizeAllocated keeps the facts table's label column sized to the screen. getListItemTemplate
 * supplies the row layout for the station list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Gem2Go.views;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.XForms.Shimmer;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views
{
    /// <summary>
    /// Detail page for one trail, built on MasterDetailView, which supplies the container, map,
    /// contact-block and action-bar helpers used below.
    /// </summary>
    public class schnitzeljagdDetailView : MasterDetailView
    {
        /// <summary>
        /// Facts table, kept as a field so OnSizeAllocated can resize its first column after the
        /// page is laid out; it stays null until data has loaded.
        /// </summary>
        private Grid detailGrid;
        /// <summary>
        /// Trail loaded from the first JSON record in loadDetailData, and read again later by
        /// getOnMapClickData.
        /// </summary>
        private zentero.data.sql.schnitzeljagdItem itemData { get; set; }

        public schnitzeljagdDetailView() : base()
        {
        }

        /// <summary>
        /// Gives the label column half of the free width: the page width minus the 10 units of
        /// ColumnSpacing set on detailGrid and the left and right content spacing. With width 400
        /// and spacings of 16 each, the column becomes (400 - 10 - 16 - 16) / 2 = 179.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            // The size can be allocated before the data has loaded, when detailGrid does not exist
            // yet, so the check avoids a null access.
            if (detailGrid != null && detailGrid.ColumnDefinitions.Count > 0)
            {
                detailGrid.ColumnDefinitions[0].Width = (width - 10 - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight)) / 2;
            }

            base.OnSizeAllocated(width, height);
        }

        /// <summary>
        /// Stations collected during loadDetailData; the station list and the map pins both read
        /// this same list.
        /// </summary>
        private List<poiItem> nextPois = new List<poiItem>();

        /// <summary>
        /// Builds the map content in three parts: a pin for the trail itself, one tappable pin for
        /// each collected station, and a route made from the polygon. It reads itemData without a
        /// null check, so it expects loadDetailData to have run first.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            mapViewData rt = new mapViewData();
            rt.Pins = new List<mapViewDataPin>();

            // The trail pin is added only when both coordinates are real numbers, so a trail
            // without a position shows its stations alone.
            if (!Double.IsNaN(itemData.Latitude) && !Double.IsNaN(itemData.Longitude))
            {
                rt.Pins.Add(new mapViewDataPin { Latitude = itemData.Latitude, Longitude = itemData.Longitude, PinTitle = itemData.bez, PinFoto = itemData.foto, PinIcon = itemData.MapIcon, PinIconDesc = itemData.MapIconDesc });

            }

            if (nextPois != null)
            {
                foreach (poiItem np in nextPois)
                {
                    // Tapping a station pin opens that station in the generic view, the same
                    // target the station list uses, with the station itself as source data.
                    rt.Pins.Add(new mapViewDataPin
                        {
                            Latitude = np.Latitude,
                            Longitude = np.Longitude,
                            PinTitle = np.bez,
                            PinFoto = np.foto,
                            PinIcon = np.mapIcon,
                            PinIconDesc = np.mapIconDesc,
                            ClickInfo = np.text,
                            ClickActionData = new LoadContentEventArgs
                            {
                                TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.poiDetail,
                                SourceItemData = np,
                                Target = LoadContentEventArgs.SwitchTarget.GenericView
                            }
                        });
                }
            }

            // A route point is kept only if it has both coordinates and a non-empty title, and
            // each kept point takes the trail's map icon. A polygon of three points where one
            // lacks a title gives a route of two pins.
            if (itemData.polygon != null)
            {
                rt.Route = itemData.polygon.Where<gpsLocation>(pi => !Double.IsNaN(pi.Latitude) && !Double.IsNaN(pi.Longitude) && !String.IsNullOrEmpty(pi.Title)).Select<gpsLocation, mapViewDataPin>(pi => new mapViewDataPin { PinTitle = pi.Title, Latitude = pi.Latitude, Longitude = pi.Longitude, PinIcon = itemData.MapIcon, PinIconDesc = itemData.MapIconDesc }).ToList<mapViewDataPin>();
            }

            return (rt);
        }

        /// <summary>
        /// Reacts only to list taps: the tapped row's item is cast to itemBase and passed on with
        /// the requested function and this page's KachelPosition. Any other event type is ignored.
        /// </summary>
        protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoHttpConnection.Gem2GoFunktion fnkt)
        {
            if (e is ItemTappedEventArgs)
            {
                OnSwitchContent(sender, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = fnkt, KachelPosition = this._loaderData.KachelPosition, SourceItemData = (itemBase)((ItemTappedEventArgs)e).Item });
            }
        }

        /// <summary>
        /// Turns one of the five known codes 722 to 726 into its label text. Any other value is
        /// shown as the raw number in markers, so 730 gives "-(730)-".
        /// </summary>
        private string getDifficulty(int difficulty)
        {
            switch (difficulty)
            {
                case 722:
                    return (AppResourceTexts.lblRouteSchwierigkeitSehrLeicht);
                case 723:
                    return (AppResourceTexts.lblRouteSchwierigkeitLeicht);
                case 724:
                    return (AppResourceTexts.lblRouteSchwierigkeitMittel);
                case 725:
                    return (AppResourceTexts.lblRouteSchwierigkeitSchwer);
                case 726:
                    return (AppResourceTexts.lblRouteSchwierigkeitSehrSchwer);
            }

            return "-(" + difficulty.ToString() + ")-";
        }

        /// <summary>
        /// Loads and builds the whole page. A schnitzeljagdUserSettingsRead request first resets
        /// progress and then loads like bindItemDetails; every other request goes straight to the
        /// detail fetch. Network calls wait synchronously through Result, and all view changes are
        /// posted to the main thread.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, MasterDetailView.DetailLoadingData data)
        {
            if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagdUserSettingsRead)
            {
                // The stored trail credentials default to empty strings when none are saved, and
                // are passed to the server unchanged.
                String username = SqlDatabase.getSetting<String>(0, userSetting.SettingType.SNUser, "");
                String passwort = SqlDatabase.getSetting<String>(0, userSetting.SettingType.SNEmail, "");

                // Local score records for this trail are deleted only when the server reports that
                // the reset succeeded. On failure they stay, and the page is rebuilt from the
                // unchanged data.
                if (connection.resetSchnitzeJagd(data.DetailOnr.ToString(), username, passwort).Result)
                {
                    List<schnitzeljagdUserPunkteItem> swis = SqlDatabase.SchnitzelJagdList(connection.Gnr, username, passwort);
                    // Keeps only the records whose trail number equals the requested DetailOnr. A
                    // null list from the database leaves uiItems null, so nothing is deleted.
                    var uiItems = swis != null ? swis.Where(w=>w.onrAsInt.Equals(data.DetailOnr)).ToList() : null;
                    if (uiItems != null)
                    {
                        foreach (var uiItem in uiItems)
                        {
                            SqlDatabase.SchnitzelJagdDel(uiItem);
                        }
                    }
                }

                // The function is switched so the rest of the method runs as a normal detail load.
                // The later leaderboard check for schnitzeljagdBeendet is therefore never met
                // after a reset.
                data.Funktion = Gem2GoHttpConnection.Gem2GoFunktion.bindItemDetails;
            }

            // Fetches the trail by its number and its municipality number. Only the first record
            // is used, and an empty or null result leaves the page unbuilt.
            var sjlist = connection.getDataList<jsonRouteListItem>(Gem2GoHttpConnection.Gem2GoFunktion.bindItemDetails.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            if (sjlist != null && sjlist.Count > 0)
            {
                // Everything below changes views, so it runs on the UI thread, as Xamarin.Forms
                // requires.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // withHead records whether a section has already been added, so a separator
                    // line is drawn only before the second and later sections.
                    bool withHead = false;
                    itemData = new schnitzeljagdItem();
                    this.itemData.loadFromJson(connection.Gnr, false, sjlist[0]);

                    // When the page was opened from a route list row that has a map icon, that
                    // icon replaces the one from the JSON record, so the list and the map show the
                    // same icon.
                    if (data.SourceItem != null && data.SourceItem is routesListListItem && !String.IsNullOrEmpty(((routesListListItem)data.SourceItem).MapIcon))
                    {
                        this.itemData.MapIcon = ((routesListListItem)data.SourceItem).MapIcon;
                    }

                    // Only trail types 6991, 6992 and 6993 use the per-station progress and the
                    // start/reset buttons. everyoneDone starts true, and a station with an
                    // unfinished record turns it false.
                    bool requireConfirmationUiItem = ((itemData.schnitzeljagdtyp == 6991) || (itemData.schnitzeljagdtyp == 6992) || (itemData.schnitzeljagdtyp == 6993));
                    bool everyoneDone = true;

                    // a reload (the restart) lists the stations anew
                    nextPois.Clear();
                    if (itemData.pois != null && itemData.pois.Count > 0)
                    {
                        // The user's local score records, read with the same stored credentials as
                        // the reset above.
                        var sjList = SqlDatabase.SchnitzelJagdList(itemData.Gnr, SqlDatabase.getSetting<String>(0, userSetting.SettingType.SNUser, ""), SqlDatabase.getSetting<String>(0, userSetting.SettingType.SNEmail, ""));
                        bool askAccsessData = true;
                        foreach (poiItem poi in itemData.pois)
                        {
                            if (!askAccsessData)
                            {
                                break;
                            }

                            // A station counts as unfinished when its record has not been sent,
                            // or, for the three progress types, when its quiz is not solved. Its
                            // user points are copied from the record for display.
                            if (sjList != null && sjList.Any((a) => a.onrAsInt == itemData.onrAsInt && a.poiOnr == poi.onrAsInt))
                            {
                                schnitzeljagdUserPunkteItem sjItem = sjList.FirstOrDefault(a => a.onrAsInt == itemData.onrAsInt && a.poiOnr == poi.onrAsInt);
                                if (!sjItem.sent || (requireConfirmationUiItem && !sjItem.quizSolved)) { askAccsessData = false; everyoneDone = false; }
                                poi.userpunkte = sjList.FirstOrDefault(a => a.onrAsInt == itemData.onrAsInt && a.poiOnr == poi.onrAsInt).userpunkte;
                            }
                            else if (requireConfirmationUiItem)
                            {
                                askAccsessData = false;
                                everyoneDone = false;
                            }

                            // The points label is singular for exactly 1 point, plural for 2 or
                            // more, and absent for 0 or less.
                            poi.SubTitleFormat = poi.punkte > 0 ? (poi.punkte == 1 ? AppResourceTexts.lblPunkt : AppResourceTexts.lblPunkte) : null;

                            // Maps the check-in code of the station to the label naming its
                            // check-in methods. Any code other than 6901 to 6906 falls through to
                            // the GPS-and-QR label.
                            if (poi.sicherheitsstufe == 6901)
                            {
                                poi.QrGpsString = AppResourceTexts.lblHasGps;
                            }
                            else if (poi.sicherheitsstufe == 6902)
                            {
                                poi.QrGpsString = AppResourceTexts.lblHasQr;
                            }
                            else if (poi.sicherheitsstufe == 6903)
                            {
                                poi.QrGpsString = AppResourceTexts.lblHasBeacon;
                            }
                            else if (poi.sicherheitsstufe == 6904)
                            {
                                poi.QrGpsString = AppResourceTexts.lblHasGpsBeacon;
                            }
                            else if (poi.sicherheitsstufe == 6905)
                            {
                                poi.QrGpsString = AppResourceTexts.lblHasQrBeacon;
                            }
                            else if (poi.sicherheitsstufe == 6906)
                            {
                                poi.QrGpsString = AppResourceTexts.lblHasGpsQrBeacon;
                            }
                            else
                            {
                                poi.QrGpsString = AppResourceTexts.lblHasGpsQr;
                            }

                            nextPois.Add(poi);
                        }
                    }

                    // The action buttons have to be added before LoadStartElements, because that
                    // call decides from hasActionBarItems whether to show the extra info grid.
                    if (requireConfirmationUiItem)
                    {
                        // An unfinished trail offers Start. A finished one offers Reset only if
                        // the trail allows a restart, otherwise neither button is shown.
                        if (!everyoneDone)
                        {
                            addActionBarItem(MasterDetailView.ActionType.StartSchnitzeljagd, itemData);
                        }
                        else if (itemData.schnitzeljagdNeustartErlaubt)
                        {
                            addActionBarItem(MasterDetailView.ActionType.ResetSchnitzeljagd, itemData);
                        }
                        // Types 6992 and 6993 also get login and leaderboard buttons, whatever the
                        // progress.
                        if ((itemData.schnitzeljagdtyp == 6992) || (itemData.schnitzeljagdtyp == 6993))
                        {
                            addActionBarItem(MasterDetailView.ActionType.SNLogin, itemData);
                            addActionBarItem(MasterDetailView.ActionType.Bestenliste, itemData);
                        }
                    }

                    LoadStartElements(itemData.Image, itemData.Title, coloredBackground: !hasActionBarItems());

                    addActionsGrid();

                    if (!string.IsNullOrEmpty(this.itemData.text))
                    {
                        if (withHead)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        withHead = true;

                        // The description is HTML and is rendered in a full-width web view. It is
                        // the first possible section, so it never gets a separator above it.
                        var wvr = new WebViewRender(false, false, true);
                        wvr.HtmlBodyContent = itemData.text;

                        addContainer(ContainerType.FullWidth, wvr);
                    }

                    // Appends one auto-height row to the grid: the right-aligned label goes in
                    // column 0 and the bold, left-aligned value in column 1 of that new last row.
                    var labelWithValue = new Action<Grid, String, String>(
                        (Grid g, string label, String value) =>
                    {
                        g.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                        TextLabel lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        lbl.Text = label;
                        lbl.HorizontalTextAlignment = TextAlignment.End;

                        g.Children.Add(lbl, 0, g.RowDefinitions.Count - 1);

                        lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                        lbl.Text = value;
                        lbl.HorizontalTextAlignment = TextAlignment.Start;

                        g.Children.Add(lbl, 1, g.RowDefinitions.Count - 1);
                    });

                    // The column spacing of 10 is the same 10 that OnSizeAllocated subtracts. The
                    // first width uses appContainerWidth, since the page size may not be known
                    // yet.
                    detailGrid = new Grid() { ColumnSpacing = 10, RowSpacing = 0 };
                    detailGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (LayoutSettings.appContainerWidth - 10 - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight)) / 2 });
                    detailGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

                    // Each fact becomes a row only when it has a value, with its unit appended as
                    // text, so a length of "12.5" is shown as "12.5km".
                    if (!string.IsNullOrEmpty(itemData.startort))
                    {
                        labelWithValue(this.detailGrid, AppResourceTexts.lblRouteStart, itemData.startort);
                    }
                    if (!string.IsNullOrEmpty(itemData.destination))
                    {
                        labelWithValue(this.detailGrid, AppResourceTexts.lblRouteEnde, itemData.destination);
                    }
                    if (!string.IsNullOrEmpty(itemData.length))
                    {
                        labelWithValue(this.detailGrid, AppResourceTexts.lblRouteLaenge, itemData.length + "km");
                    }
                    if (!string.IsNullOrEmpty(itemData.time))
                    {
                        labelWithValue(this.detailGrid, AppResourceTexts.lblRouteDauer, itemData.time + "h");
                    }
                    if (!string.IsNullOrEmpty(itemData.highest))
                    {
                        labelWithValue(this.detailGrid, AppResourceTexts.lblRouteHoechsterPunkt, itemData.highest + "m");
                    }
                    if (!string.IsNullOrEmpty(itemData.lowest))
                    {
                        labelWithValue(this.detailGrid, AppResourceTexts.lblRouteNiedrigsterPunkt, itemData.lowest + "m");
                    }
                    // Path shares are shown only when greater than zero, as whole numbers followed
                    // by "%".
                    if (itemData.asphaltpahts > 0)
                    {
                        labelWithValue(this.detailGrid, AppResourceTexts.lblRouteAsphalt, itemData.asphaltpahts.ToString() + "%");
                    }
                    if (itemData.garvalpaths > 0)
                    {
                        labelWithValue(this.detailGrid, AppResourceTexts.lblRouteSchotter, itemData.garvalpaths.ToString() + "%");
                    }
                    if (itemData.wildpaths > 0)
                    {
                        labelWithValue(this.detailGrid, AppResourceTexts.lblRouteWaldWiesenweg, itemData.wildpaths.ToString() + "%");
                    }
                    // The yes/no facts are added only when true, so these rows only ever show the
                    // yes label.
                    if (itemData.beschilderung)
                    {
                        labelWithValue(this.detailGrid, AppResourceTexts.lblRouteBeschildert, itemData.beschilderung ? AppResourceTexts.lblJa : AppResourceTexts.lblNein);
                    }
                    if (itemData.familyfriendly)
                    {
                        labelWithValue(this.detailGrid, AppResourceTexts.lblRouteFamilientauglich, itemData.familyfriendly ? AppResourceTexts.lblJa : AppResourceTexts.lblNein);
                    }
                    if (itemData.kinderwagentauglich)
                    {
                        labelWithValue(this.detailGrid, AppResourceTexts.lblRouteKinderwagentauglich, itemData.kinderwagentauglich ? AppResourceTexts.lblJa : AppResourceTexts.lblNein);
                    }

                    // The facts block and its heading are added only if at least one row was
                    // created. The heading's AltText adds the heading word for screen readers.
                    if (this.detailGrid.Children.Count > 0)
                    {
                        if (withHead)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        withHead = true;

                        var lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lblHeader.Text = AppResourceTexts.lblDetails;
                        lblHeader.AltText = lblHeader.Text + " " + AppResourceTexts.lblUeberschrift;

                        addContainer(ContainerType.Content, this.detailGrid, layoutHeader: lblHeader);
                    }

                    // The address block needs both postcode and town; street and house number may
                    // be empty. addContactBlock may return null, and then nothing is added.
                    if (!string.IsNullOrEmpty(itemData.plz) && !String.IsNullOrEmpty(itemData.ort))
                    {
                        var sl = addContactBlock(null, new ContactBlockData { Plz = itemData.plz, Ort = itemData.ort, Strasse = itemData.strasse, Hausnummer = itemData.hnr }, ContactBlockVerwendung.Kontakt);
                        if (sl != null)
                        {
                            addContainer(ContainerType.Content, sl, true, true, true);
                        }
                    }

                    bool mapAdded = false;
                    // An embedded map, centred on the trail's position and titled with the start
                    // place, is shown only when a start place and valid coordinates exist. Adding
                    // it also enables the map button.
                    if (!string.IsNullOrEmpty(itemData.startort) && !Double.IsNaN(itemData.Latitude) && !Double.IsNaN(itemData.Longitude))
                    {
                        if (withHead)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        withHead = true;

                        addContainer(ContainerType.FullWidth, GetMap(new mapViewDataPin { Latitude = itemData.Latitude, Longitude = itemData.Longitude, PinTitle = itemData.startort, PinFoto = itemData.foto, PinIcon = itemData.MapIcon, PinIconDesc = itemData.MapIconDesc }, connection, this), true, true, true);
                        OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                        mapAdded = true;
                    }

                    if (itemData.pois != null && itemData.pois.Count > 0)
                    {
                        if (withHead)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        withHead = true;

                        var lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lblHeader.Text = AppResourceTexts.lblPois;
                        lblHeader.AltText = lblHeader.Text + " " + AppResourceTexts.lblUeberschrift;

                        // Tapping a station opens it in the generic view. The selection is then
                        // cleared so the row does not stay highlighted.
                        var lvPois = new TorreviaListView();
                        lvPois.ItemTapped += ((sender, e) =>
                        {
                            DoSwitchContent(sender, e, Gem2GoHttpConnection.Gem2GoFunktion.poiDetail);
                            lvPois.SelectedItem = null;
                        });
                        lvPois.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                        // Rows alternate between the even and odd templates, which differ only in
                        // their bound background colours.
                        lvPois.ItemTemplate = new AlternateColorDataTemplateSelector {
                            EvenTemplate = this.getListItemTemplate(true),
                            OddTemplate = this.getListItemTemplate(false)
                        };
                        // The list gets a copy of nextPois as an ObservableCollection, so later
                        // changes to nextPois do not reach the list.
                        lvPois.ItemsSource = new ObservableCollection<itemBase> (nextPois);

                        addContainer(ContainerType.ListOnDetail, lvPois, layoutHeader: lblHeader);
                        
                    }

                    // Without an embedded map, the map button is still enabled when a polygon or
                    // at least one station exists, since getOnMapClickData can show those.
                    if (!mapAdded)
                    {
                        if (itemData.polygon != null || (nextPois != null && nextPois.Count > 0))
                        {
                            OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                        }
                    }

                    // After a finished run of type 6992 or 6993, opened with schnitzeljagdBeendet,
                    // the page goes on by itself to the leaderboard for this trail.
                    if (everyoneDone)
                    {
                        if (itemData.schnitzeljagdtyp == 6992 ||
                            itemData.schnitzeljagdtyp == 6993)
                        {
                            if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagdBeendet)
                            {

                                // Waits 250 ms on a background task and then posts the switch to
                                // the main thread, so the switch runs outside this build pass.
                                Task.Factory.StartNew(async () =>
                                {
                                    await Task.Delay(250);
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        OnSwitchContent(this, new LoadContentEventArgs
                                        {
                                            Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                            TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.snRankingList,
                                            SourceItemData = this.itemData
                                        });
                                    });
                                });
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Builds one station row: a fixed image column, a star-sized text column and a narrow
        /// colour strip on the right. It binds HasImage, Image, Title, SubTitle and Farbe on the
        /// row's item. even selects the background colour pair from the theme.
        /// </summary>
        protected DataTemplate getListItemTemplate(bool even)
        {
            return new DataTemplate(() =>
            {
                Grid gLItem = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition
                        {
                            Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing)
                        },

                        new ColumnDefinition()
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition
                        {
                            Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem)
                        }
                    }
                };
                // The background is bound to the theme's colour rather than set once, so the
                // colour follows the theme.
                gLItem.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                gLItem.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0.0, 0.0, 0.0);

                CachedImageFF img = new CachedImageFF(false);
                LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImageWithCorners);
                // The image is made one unit shorter than the list-image layout gives it; the
                // shimmer below then copies that size.
                img.HeightRequest = img.HeightRequest - 1;

                // A shimmer with the row's background colour sits under the image while it loads.
                // It has the same size as the image, so the two overlap exactly in the
                // AbsoluteLayout.
                SfShimmer shimmer = new SfShimmer();
                Grid shimmerGrid = new Grid {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Star }
                    }
                };
                BoxView shimmerBox = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                shimmerBox.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                shimmerGrid.Children.Add(shimmerBox, 0, 0);
                shimmer.CustomView = shimmerGrid;
                shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                shimmer.WidthRequest = img.WidthRequest;
                shimmer.HeightRequest = img.HeightRequest;
                Xamarin.Forms.AbsoluteLayout al = new Xamarin.Forms.AbsoluteLayout
                {
                    Children = { shimmer, img }
                };

                // When the image finishes loading, the shimmer is stopped and hidden on the UI
                // thread, because AfterLoading may be raised on another thread.
                img.AfterLoading += (object sender, EventArgs ev) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        shimmer.IsActive = false;
                        shimmer.IsVisible = false;
                    });
                };
                // Items without an image have neither the image nor an active shimmer, which
                // leaves the image cell empty.
                shimmer.SetBinding(SfShimmer.IsActiveProperty, "HasImage");
                img.SetBinding(VisualElement.IsVisibleProperty, "HasImage");

                img.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, fvl);
                shimmer.SetBinding(CachedImageFF.IsVisibleProperty, "HasImage");

                // Width and height of -1 let the layout take its own size, and the proportional Y
                // of 0.5 centres it vertically.
                Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(al, new Rectangle(0, 0.5, -1, -1));
                Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(al, Xamarin.Forms.AbsoluteLayoutFlags.YProportional);

                // The rounded frame clips the image to its corners; the radius is 5 scaled by
                // LayoutSettings.reduzeFaktor.
                TorreviaPancake vImg = new TorreviaPancake
                {
                    Border = new TorreviaBorder
                    {
                        Thickness = 0,
                        Color = Color.Transparent
                    },
                    CornerRadius = 5 * LayoutSettings.reduzeFaktor,
                    Padding = 0,
                    Content = al,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                Xamarin.Forms.AbsoluteLayout.SetLayoutBounds(vImg, new Rectangle(0, 0.5, -1, -1));
                Xamarin.Forms.AbsoluteLayout.SetLayoutFlags(vImg, Xamarin.Forms.AbsoluteLayoutFlags.YProportional);
                gLItem.Children.Add(new Xamarin.Forms.AbsoluteLayout { Children = { vImg } }, 0, 0);


                AddArrowToList(gLItem);

                // The colour strip shows each item's Farbe and is as wide as the right content
                // spacing.
                BoxView colorRow = new BoxView();

                colorRow.SetBinding(BoxView.BackgroundColorProperty, "Farbe");
                colorRow.WidthRequest = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight);

                gLItem.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight)
                });
                // The strip goes into column 3, at the far right of the row.
                gLItem.Children.Add(colorRow, 3, 0);

                StackLayout sl = new StackLayout() { VerticalOptions = LayoutOptions.CenterAndExpand };
                TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                // Whenever the bound title changes, the image's AltText is rebuilt from it, with
                // the "image for" text in front on platforms other than iOS.
                lblTitle.PropertyChanged += (object sender, PropertyChangedEventArgs ev) =>
                {
                    if (ev.PropertyName == Label.TextProperty.PropertyName)
                    {
                        img.AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text;
                    }
                };
                lblTitle.SetBinding(Label.TextProperty, "Title");
                sl.Children.Add(lblTitle);
                TextLabel lblSubTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                lblSubTitle.SetBinding(Label.TextProperty, "SubTitle");
                sl.Children.Add(lblSubTitle);
                gLItem.Children.Add(sl, 1, 0);

                // Each call of the template factory builds a new cell, so the closures above refer
                // only to that cell's own image, shimmer and title.
                return new ViewCell { View = gLItem };
            });
        }
    }
}
