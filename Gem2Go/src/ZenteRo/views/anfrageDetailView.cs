/*
 * Shows either one stored inquiry (category, HTML text, map position, attached files and answers)
 * or a form for sending a new inquiry or a reply to an answer. loadDetailData picks the mode from
 * DetailOnr. A positive value fetches one record and renders it read-only; otherwise categories,
 * an intro text and privacy data are loaded on the calling thread, and the form is then built on
 * the main thread. The form's send tap validates every field, stores the contact data and submits
 * through setAnfrage, together with photos gathered by addFoto and an optional map marker. The
 * entry fields, map, photo list and thumbnail strip are kept as fields because the send handler,
 * OnSizeAllocated and ClearAnfrageForm use them after the form is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using XF.Material.Forms.UI;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Gem2Go.views
{
    /// <summary>
    /// Detail page whose whole content is created in loadDetailData; the constructor only stores
    /// the busy indicator and the category mode.
    /// </summary>
    public class anfrageDetailView : MasterDetailView
    {
        /// <summary>
        /// Parameters handed to loadDetailData; DetailOnr and DetailOnrGnr from the base class
        /// select and address a stored record, the fields here shape the input form.
        /// </summary>
        public class AnfrageDetailLoadingData : DetailLoadingData
        {
            /// <summary>
            /// Initial map centre for the form; read only when the photo and map section is built,
            /// then centred with a 500 m radius.
            /// </summary>
            public double latitude;
            public double longitude;
            /// <summary>
            /// When true the form fetches the inquiry categories, shows the button to the user's
            /// inquiries (outside reply mode), adds the photo and map section when not in kiosk
            /// mode, takes marker coordinates on send and afterwards asks about push notifications.
            /// </summary>
            public bool erweiterteAnfrage;
            /// <summary>
            /// Marks the address field with an asterisk and makes the send handler validate it with
            /// the word pattern; when false the trimmed address is sent as typed, even if empty.
            /// </summary>
            public bool adresseRequired;
            public jsonAnfrageListItem anfrage;
            public int antwortOnr;
            // the sender states the place (address, position on the map, photos) in the form
            public bool ManualAddresse = true;
        }

        public object AutoResetEvent { get; private set; }
        /// <summary>
        /// Connection kept by loadDetailData; the send handler calls setAnfrage on it and uses its
        /// Gnr for the push tag.
        /// </summary>
        private Gem2GoHttpConnection httpConnection;
        /// <summary>
        /// When true no category combo is built, even with several categories, and the category
        /// sent is taken from the loading data's TypoId, and only if that id is among the fetched
        /// categories.
        /// </summary>
        private bool usedForTypo;
        /// <summary>
        /// Photos chosen for the inquiry. A new list is created only when the photo and map section
        /// is built, so it stays null otherwise and setAnfrage then gets null for both photo
        /// arrays.
        /// </summary>
        private List<App.FotoData> fotoFiles;

        /// <summary>
        /// Shared busy indicator, switched on around the GPS lookup and around sending.
        /// </summary>
        private busyIndicatorView busyLoader;
        /// <summary>
        /// Exists only when a category list was built. When it exists, its selected value is sent
        /// as the category and takes precedence over the typo value.
        /// </summary>
        private FilterCombo comboKategorie;
        /// <summary>
        /// Horizontal thumbnail strip under the photo buttons; it is hidden while it has no photos.
        /// </summary>
        private StackLayout slFiles;
        /// <summary>
        /// Map of the input form, or null when the photo and map section is absent; the GPS and
        /// clear buttons write its marker and the send handler reads it.
        /// </summary>
        private MapViewRender map;

        /// <summary>
        /// Form inputs. Name, address, phone and e-mail are prefilled from stored user settings and
        /// written back after a valid send when not in kiosk mode.
        /// </summary>
        private TorreviaMaterialTextField entryName;
        private TorreviaMaterialTextField entryAnschrift;
        private TorreviaMaterialTextField entryEMail;
        private TorreviaMaterialTextField entryTelefon;
        private TorreviaMaterialTextField entryBetreff;
        /// <summary>
        /// Multi-line inquiry text, checked by isInputInvalidEditRender rather than by the text
        /// field's own validation.
        /// </summary>
        private EditorRender editorAnfrage;

        /// <summary>
        /// Last width seen by OnSizeAllocated, so height-only changes do not resize the map.
        /// </summary>
        private double curWidth;
        /// <summary>
        /// Sets the form map to half the allocated height whenever the width changes, for example
        /// on rotation: an allocation of 360 by 640 followed by 640 by 360 changes the width, so
        /// the map becomes 180 high.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // curWidth starts at 0, so the first allocation with a non-zero width always passes
            // this check.
            if ((curWidth != width))
            {
                curWidth = width;
                // The map is null until the form's map section is built and stays null in display
                // mode or without that section.
                if (map != null)
                {
                    map.HeightRequest = (height / 2);
                }
            }
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Only stores the busy indicator and the category mode; nothing is loaded until the base
        /// class calls loadDetailData.
        /// </summary>
        public anfrageDetailView(busyIndicatorView biv, bool usedForTypo = false)
        {
            this.busyLoader = biv;
            this.usedForTypo = usedForTypo;
        }

        /// <summary>
        /// Carrier placed in SourceItemData when the reply button of an answer is tapped; the form
        /// branch of loadDetailData recognises this type in SourceItem and prefills a reply. Its
        /// overrides provide no title, subtitle, image or JSON loading.
        /// </summary>
        public class AnfrageAntwortHelper : itemBase
        {
            /// <summary>
            /// Displayed inquiry being answered; its sender, phone, e-mail, subject and category
            /// prefill the reply form, and its onr is sent as the reference.
            /// </summary>
            public anfrageItem anfrage;
            /// <summary>
            /// Onr of the answer being replied to, passed to setAnfrage next to the inquiry's onr.
            /// </summary>
            public int antwortOnr;

            protected override string getImage()
            {
                return null;
            }

            protected override string getSubTitle()
            {
                return null;
            }

            protected override string getTitle()
            {
                return null;
            }

            protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens a tapped file of the attachment list as a File action, built from the dateiItem's
        /// name, URL, size and extension; other event types or items do nothing.
        /// </summary>
        protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoHttpConnection.Gem2GoFunktion fnkt)
        {
            if (e is ItemTappedEventArgs)
            {
                ItemTappedEventArgs ite = (ItemTappedEventArgs)e;
                if (ite.Item is dateiItem)
                {
                    this.OnSwitchContent(sender, new ActionLoadEventArgs()
                    {
                        TypeOfAction = ActionType.File,
                        ActionValue = new FileData()
                        {
                            FileBez = ((dateiItem)ite.Item).dateibez,
                            FileUrl = ((dateiItem)ite.Item).datei,
                            FileSize = ((dateiItem)ite.Item).dateisize,
                            FileExtension = ((dateiItem)ite.Item).fileextenstion
                        }
                    });

                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Builds the page in one of two modes. Network and database calls block on Result on the
        /// calling thread, and every view is created inside Device.BeginInvokeOnMainThread. If data
        /// is not AnfrageDetailLoadingData, only the connection is stored and nothing is shown.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            var loadingData = data as AnfrageDetailLoadingData;

            // Stored before the type check so that loadFromJson calls and the later send handler
            // use this connection.
            httpConnection = connection;

            if (loadingData != null)
            {
                // A positive onr shows an existing inquiry read-only; zero or a negative value
                // leads to the input form.
                if (loadingData.DetailOnr > 0)
                {
                    // Requests the record by device id (the unique id when present, otherwise the
                    // plain device id, URL-escaped), the detail onr and its onrgnr, and waits for
                    // the list.
                    var tmp2 = connection.getDataList<jsonAnfrageListItem>(Gem2GoHttpConnection.Gem2GoFunktion.AnfrageSetSb.ToString(), new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(Gem2GoHttpConnection.AppUniqueDeviceId ?? Gem2GoHttpConnection.AppDeviceId)), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

                    // Any count other than exactly one record leaves the page empty; the method
                    // still returns without building the form.
                    if (tmp2 != null && tmp2.Count == 1)
                    {
                        var itemData = new anfrageItem();
                        itemData.loadFromJson(httpConnection.Gnr, false, tmp2[0]);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Tracks whether a section has been added, so a separator line is
                            // inserted only between sections and never above the first.
                            bool gotTheContent = false;
                            if (!string.IsNullOrEmpty(itemData.datei))
                            {
                                gotTheContent = false;
                                // The action bar item must be added before LoadStartElements,
                                // because that call's fourth argument is computed from
                                // hasActionBarItems().
                                this.addActionBarItem(ActionType.File, new FileData()
                                {
                                    FileUrl = itemData.datei,
                                    FileExtension = itemData.dateiExtension
                                }, AppResourceTexts.lblFile);
                            }

                            this.LoadStartElements(null, itemData.Title, itemData.SubTitle, !hasActionBarItems(), false, true, false);
                            this.addActionsGrid(false);

                            // Category row: a two-column grid with an auto-width bold label and
                            // the category name in the remaining width.
                            if (!string.IsNullOrEmpty(itemData.typobez))
                            {
                                if (gotTheContent)
                                {
                                    this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                }
                                gotTheContent = true;

                                var tg = new Grid();
                                tg.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                                tg.ColumnDefinitions.Add(new ColumnDefinition());

                                Label tgl;
                                tgl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                                tgl.Text = AppResourceTexts.lblKategorie;
                                tg.Children.Add(tgl, 0, 0);

                                tgl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                                tgl.Text = itemData.typobez;
                                tg.Children.Add(tgl, 1, 0);

                                this.addContainer(ContainerType.Content, tg);
                            }

                            // HTML body of the inquiry in a full-width web view.
                            if (!string.IsNullOrEmpty(itemData.text))
                            {
                                if (gotTheContent)
                                {
                                    this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                }
                                gotTheContent = true;

                                var tv = new WebViewRender();
                                tv.HtmlBodyContent = itemData.text;
                                this.addContainer(ContainerType.FullWidth, tv);
                            }

                            // The map is skipped only when both coordinates are NaN, so a record
                            // with one valid coordinate still gets a 350-high map with a pin
                            // titled by the record's bez.
                            if (!((Double.IsNaN(itemData.latitude)) && (Double.IsNaN(itemData.longitude))))
                            {
                                gotTheContent = true;
                                View kmv = GetMap(new mapViewDataPin()
                                {
                                    Latitude = itemData.latitude,
                                    Longitude = itemData.longitude,
                                    PinTitle = itemData.bez
                                }, connection, this);
                                kmv.HeightRequest = 350;
                                this.addContainer(ContainerType.Content, kmv);
                            }

                            // The attachment list always gets a separator above it and does not
                            // set gotTheContent, so the next section adds its own line only if an
                            // earlier section set the flag.
                            if (itemData.dateien != null && itemData.dateien.Count > 0)
                            {
                                this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                                // listview for all the files
                                var itemList = new TorreviaListView(false);
                                // Routes the tap to DoSwitchContent, then clears the selection so
                                // the row does not stay highlighted.
                                itemList.ItemTapped += (sender, e) =>
                                {
                                    this.DoSwitchContent(sender, e, Gem2GoHttpConnection.Gem2GoFunktion.TorreviaDokSb);
                                    ((ListView)sender).SelectedItem = null;
                                };
                                itemList.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);

                                // Rows alternate between the even and odd background templates.
                                AlternateColorDataTemplateSelector lDT = new AlternateColorDataTemplateSelector();
                                lDT.EvenTemplate = this.getListItemTemplate(true);
                                lDT.OddTemplate = this.getListItemTemplate(false);
                                itemList.ItemTemplate = lDT;

                                itemList.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<itemBase>(itemData.dateien);
                                this.addContainer(ContainerType.ListOnDetail, itemList);
                            }

                            // Each answer adds a date row, its HTML text and a reply button,
                            // separated from the previous section by a line.
                            if (itemData.antworten != null)
                            {
                                foreach (var answer in itemData.antworten)
                                {
                                    if (gotTheContent)
                                    {
                                        this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                    }
                                    gotTheContent = true;

                                    var tg = new Grid();
                                    tg.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                                    tg.ColumnDefinitions.Add(new ColumnDefinition());

                                    Label tgl;
                                    tgl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                                    tgl.Text = AppResourceTexts.lblDatum;
                                    tg.Children.Add(tgl, 0, 0);

                                    tgl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                                    // The answer date is shown in local time as day.month.year
                                    // followed by 24-hour hours and minutes.
                                    tgl.Text = answer.datum.ToLocalTime().ToString("dd.MM.yyyy HH:mm");
                                    tg.Children.Add(tgl, 1, 0);

                                    this.addContainer(ContainerType.FormInput, tg);

                                    var tv = new WebViewRender();
                                    tv.HtmlBodyContent = answer.text;
                                    this.addContainer(ContainerType.FullWidth, tv);

                                    var myButton = LayoutSettings.getLayoutButton();
                                    myButton.Text = AppResourceTexts.btnAntworten;
                                    this.addContainer(ContainerType.FormInput, myButton);

                                    // The reply button requests this detail function again with an
                                    // AnfrageAntwortHelper holding this inquiry and the answer's
                                    // onr; the lambda captures the current answer, so each button
                                    // replies to its own answer.
                                    myButton.Clicked += (s, e) =>
                                    {
                                        this.OnSwitchContent(this, new LoadContentEventArgs()
                                        {
                                            SourceItemData = new AnfrageAntwortHelper()
                                            {
                                                anfrage = itemData,
                                                antwortOnr = answer.onrAsInt
                                            },
                                            TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.anfrageDetail,
                                            Target = LoadContentEventArgs.SwitchTarget.GenericView
                                        });
                                    };
                                }
                            }
                        });
                    }

                    // Returns right after scheduling; the view content appears later when the main
                    // thread runs the queued block.
                    return;
                }
                else
                {
                    // Both lists stay null unless the inquiry is extended; kategorien is also
                    // checked later in the send handler when the category comes from TypoId.
                    List<jsonTypoListItem> kategorien = null;
                    List<ListBoxHelper.ListBoxEntry> typoFilter = null;

                    if (loadingData.erweiterteAnfrage)
                    { // Anfragetypen
                        kategorien = connection.getDataList<jsonTypoListItem>(Gem2GoHttpConnection.Gem2GoFunktion.AnfragetypenGet.ToString(), new KeyValuePair<string, string>("katid", "ANFRAGE")).Result;
                        // The combo list is built only for more than one category and not in
                        // category mode. It starts with a no-selection entry of value 0, so three
                        // categories give four entries.
                        if (kategorien != null && kategorien.Count() > 1 && usedForTypo == false)
                        {
                            typoFilter = new List<ListBoxHelper.ListBoxEntry>();
                            typoFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblKeineAuswahl });
                            foreach (var kat in kategorien)
                            {
                                typoFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = kat.onrAsInt, Text = kat.bez });
                            }
                        }
                    }

                    // Text
                    var tmpText = connection.getDataList<jsonTextListItem>(Gem2GoHttpConnection.Gem2GoFunktion.AnfragetextGetSb.ToString(), null).Result;
                    // The intro text from the server is used only when exactly one text item comes
                    // back; otherwise it stays null and the resource default is shown.
                    textItem itemDataAnfrageText = null;
                    if (tmpText != null && tmpText.Count == 1)
                    {
                        itemDataAnfrageText = new textItem();
                        itemDataAnfrageText.loadFromJson(httpConnection.Gnr, false, tmpText[0]);
                    }

                    // Datenschutzlist

                    datenschutzItem datenschutzItem = null;
                    // Candidate communities used to find the one matching the connection's Gnr; a
                    // match enables the privacy link in the intro text.
                    List<gemeindeFavorite> FavList = new List<gemeindeFavorite>();
                    // Kiosk mode wins, then several specific run modes, each loading one fixed
                    // community configuration; when the configuration is missing the list stays
                    // empty and no privacy link is shown.
                    if (App.KioskGnr > 0)
                    {
                        var gk = SqlDatabase.gemeindeKonfigGet(App.KioskGnr);
                        if (gk != null)
                        {
                            FavList.Add(new gemeindeFavorite() { Gnr = gk.Gnr, Name = gk.MobileName, HasApp = true });
                        }
                    }
                    else if (App.ApplicationRunAs == App.AppRunAs.TalroNo)
                    {
                        var gk = SqlDatabase.gemeindeKonfigGet(2182);
                        if (gk != null)
                        {
                            FavList.Add(new gemeindeFavorite() { Gnr = gk.Gnr, Name = gk.MobileName, HasApp = true });
                        }
                    }
                    else if (App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa)
                    {
                        var gk = SqlDatabase.gemeindeKonfigGet(3091);
                        if (gk != null)
                        {
                            FavList.Add(new gemeindeFavorite() { Gnr = gk.Gnr, Name = gk.MobileName, HasApp = true, Width = LayoutSettings.appContainerWidthCurrent });
                        }
                    }
                    else if (App.ApplicationRunAs == App.AppRunAs.Kommunalmesse)
                    {
                        var gk = SqlDatabase.gemeindeKonfigGet(3108);
                        if (gk != null)
                        {
                            FavList.Add(new gemeindeFavorite() { Gnr = gk.Gnr, Name = gk.MobileName, HasApp = true, Width = LayoutSettings.appContainerWidthCurrent });
                        }
                    }
                    else if (App.ApplicationRunAs == App.AppRunAs.CompanyGreen)
                    {
                        var gk = SqlDatabase.gemeindeKonfigGet(20112);
                        if (gk != null)
                        {
                            FavList.Add(new gemeindeFavorite() { Gnr = gk.Gnr, Name = gk.MobileName, HasApp = true });
                        }
                    }
                    else
                    {
                        // Default case: an inner join of the known communities with the stored
                        // favourites by Gnr, so only communities that are both known and
                        // favourited are kept, newest LastUsed first. HasAmtswege is cleared when
                        // HasApp is set, and HasMapfinder when either of the other two is set.
                        var gemeindeList = FavoritenView.gemeinden;
                        if (gemeindeList != null && gemeindeList.Any())
                        {
                            FavList = new List<gemeindeFavorite>(gemeindeList.Join(SqlDatabase.gemeindeFavoriteGetList(), gmd => gmd.Gnr, fav => fav.Gnr, (gmd, fav) => new gemeindeFavorite()
                            {
                                Gnr = gmd.Gnr,
                                Name = gmd.Name,
                                LastUsed = fav.LastUsed,
                                HasApp = gmd.HasApp,
                                HasAmtswege = gmd.HasAmtswege && !gmd.HasApp,
                                HasMapfinder = gmd.HasMapfinder && !gmd.HasAmtswege && !gmd.HasApp,
                                Width = LayoutSettings.appContainerWidthCurrent
                            }).OrderByDescending(x => x.LastUsed));
                        }
                    }
                    // The privacy item is created only when the connection's community is in the
                    // list; with duplicate Gnr entries the first one in list order is used.
                    if (FavList != null && FavList.Any(a => a.Gnr == connection.Gnr))
                    {
                        var Gemeinde = FavList.FirstOrDefault(a => a.Gnr == connection.Gnr);

                        datenschutzItem = new datenschutzItem()
                        {
                            Bezeichnung = Gemeinde.Name.Trim(),
                            Text = AppResourceTexts.txtDatenschutzInfo,
                            Gnr = Gemeinde.Gnr,
                            onrgnr = Gemeinde.Gnr.ToString(),
                            HasApp = Gemeinde.HasApp
                        };
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The header uses the source item's title without a subtitle; without a
                        // source item no header elements are loaded.
                        if (loadingData != null && loadingData.SourceItem != null)
                        {
                            this.LoadStartElements(null, loadingData.SourceItem.Title, null, false, false, false, true);
                        }

                        AnfrageAntwortHelper srcAnfrage = null;
                        // A reply is detected purely by the source item's type; srcAnfrage then
                        // drives prefilling, category preselection and the reference onrs sent.
                        if (loadingData.SourceItem is AnfrageAntwortHelper)
                        {
                            srcAnfrage = loadingData.SourceItem as AnfrageAntwortHelper;
                        }

                        // Meine Anfragen
                        if (loadingData.erweiterteAnfrage && srcAnfrage == null)
                        {
                            // The button to the user's inquiries is offered only for extended
                            // inquiries that are not replies.
                            var btnAnfragen = LayoutSettings.getLayoutButton();
                            btnAnfragen.Text = AppResourceTexts.btnMeineAnfragen;
                            btnAnfragen.Clicked += (s, e) => { SwitchToMeineAnfragen(btnAnfragen.Text); };

                            // In kiosk mode a zero-height spacer takes the button's place, and
                            // SwitchToMeineAnfragen also does nothing there.
                            if (App.KioskGnr <= 0)
                            {
                                this.addContainer(ContainerType.FormInput, btnAnfragen);
                            }
                            else
                            {
                                var sld = LayoutSettings.getLayoutSpacer();
                                sld.Spacing = 0;
                                sld.HeightRequest = 0;
                                this.addContainer(ContainerType.FullWidth, sld, false, false);
                            }
                        }

                        // Text ----------------
                        var viewText = new WebViewRender(true)
                        {
                            AllowLinkKlick = true,
                            NoWebViewResize = true,
                            NoBounces = true,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        };
                        // Link handling in the intro text: web, mail and phone links open as a Web
                        // action, the internal privacy link opens the privacy list, about:blank
                        // returns false, and every other URL returns true without doing anything.
                        viewText.OnNavigateTo += new WebViewRender.NavigateTo((s, u) =>
                        {
                            var url = u.ToString();
                            // The http prefix also covers https links.
                            if (url.StartsWith("http") || url.StartsWith("mailto") || url.StartsWith("tel"))
                            {
                                OnSwitchContent(this, new ActionLoadEventArgs()
                                {
                                    TypeOfAction = ActionType.Web,
                                    ActionValue = url
                                });
                                return true;
                            }
                            else if (url.StartsWith("zentero"))
                            {
                                // The privacy link is written into the HTML only when
                                // datenschutzItem is set, so the opened list receives a non-null
                                // item.
                                if (url.IndexOf("datenschutzlist") >= 0)
                                {
                                    OnSwitchContent(this, new LoadContentEventArgs()
                                    {
                                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                        TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.DatenschutzlistGetSb,
                                        SourceItemData = datenschutzItem
                                    });
                                }
                            }
                            else if (url.StartsWith("about:blank"))
                            {
                                return false;
                            }

                            return true;
                        });

                        // HTML Text aus DB
                        string tmpDefaultAnfrageText = null;
                        // A server text shorter than 10 characters counts as missing: an
                        // 8-character text is replaced by the resource default, and clearing
                        // itemDataAnfrageText keeps only one of the two texts in the HTML.
                        if (itemDataAnfrageText == null || string.IsNullOrEmpty(itemDataAnfrageText.Text) || itemDataAnfrageText.Text.Length < 10)
                        {
                            // Default
                            tmpDefaultAnfrageText = AppResourceTexts.lblAnfrageEinleitungstext;
                            itemDataAnfrageText = null;
                        }
                        // Three layouts: default text with the privacy link in the same paragraph,
                        // server text followed by a paragraph with the link, or the text alone
                        // without a link.
                        if (datenschutzItem != null)
                        {
                            if (tmpDefaultAnfrageText != null)
                            {
                                viewText.HtmlBodyContent =
                                    "<p>" + tmpDefaultAnfrageText + "<br/ >" +
                                    "<a href=\"zentero://datenschutzlist\">" + AppResourceTexts.txtDatenschutzInfo + "</a></p>";
                            }
                            else
                            {
                                viewText.HtmlBodyContent =
                                    ((itemDataAnfrageText != null && !string.IsNullOrEmpty(itemDataAnfrageText.Text)) ? itemDataAnfrageText.Text : "") +
                                    "<p>" +
                                    "<a href=\"zentero://datenschutzlist\">" + AppResourceTexts.txtDatenschutzInfo + "</a></p>";
                            }
                        }
                        else
                        {
                            viewText.HtmlBodyContent =
                                (tmpDefaultAnfrageText != null ? "<p>" + tmpDefaultAnfrageText + "</p>" : "") +
                                ((itemDataAnfrageText != null && !string.IsNullOrEmpty(itemDataAnfrageText.Text)) ? itemDataAnfrageText.Text : "");
                        }

                        // Zero-height spacer placed above the intro text.
                        StackLayout sl = LayoutSettings.getLayoutSpacer();
                        sl.Spacing = 0;
                        sl.HeightRequest = 0;
                        this.addContainer(ContainerType.FullWidth, sl, false, false);

                        this.addContainer(ContainerType.Content, viewText);

                        // Regular Form
                        var slForm = new StackLayout();
                        slForm.Spacing = 0;
                        // The form container is added while still empty; the fields appended to
                        // the same StackLayout later in this block appear inside it.
                        this.addContainer(ContainerType.FullWidth, slForm, true, true, false);

                        // --------------------
                        entryName = new TorreviaMaterialTextField
                        {
                            Placeholder = AppResourceTexts.frmName + "*",
                            Text = SqlDatabase.getSetting<String>(0, userSetting.SettingType.AnfrageName, "")
                        };

                        // The asterisk follows adresseRequired, matching the send handler, which
                        // checks the address only when it is required.
                        entryAnschrift = new TorreviaMaterialTextField
                        {
                            Placeholder = AppResourceTexts.frmAnschrift + (loadingData.adresseRequired ? "*" : ""),
                            Text = SqlDatabase.getSetting<String>(0, userSetting.SettingType.AnfrageAnschrift, "")
                        };

                        // Phone has no asterisk: it may stay empty and is checked against the
                        // phone pattern only when something was typed.
                        entryTelefon = new TorreviaMaterialTextField
                        {
                            Placeholder = AppResourceTexts.frmTelefon ?? "",
                            InputType = MaterialTextFieldInputType.Telephone
                        };
                        entryTelefon.Text = SqlDatabase.getSetting<String>(0, userSetting.SettingType.AnfrageTelefon, "");

                        entryEMail = new TorreviaMaterialTextField
                        {
                            Placeholder = AppResourceTexts.frmEMail + "*",
                            InputType = MaterialTextFieldInputType.Email,
                            Text = SqlDatabase.getSetting<string>(0, userSetting.SettingType.AnfrageEmail, "")
                        };

                        // Subject is required but, unlike the contact fields, is never prefilled
                        // from settings.
                        entryBetreff = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmBetreff + "*" };
                        {
                            // All single-line inputs share the odd background colour, the same
                            // colour SetInputBackgroundColor restores for optional fields.
                            entryName.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                            entryAnschrift.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                            entryTelefon.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                            entryEMail.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                            entryBetreff.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                        }

                        // The editor is bound to white background and black text, while the
                        // validation helper later switches it to the odd background or red.
                        editorAnfrage = new EditorRender();
                        editorAnfrage.Placeholder = AppResourceTexts.lblPlaceholderAnfrageText;
                        editorAnfrage.ShowBorder = false;
                        editorAnfrage.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
                        editorAnfrage.SetBinding(Editor.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBlack)));

                        // On iOS the editor grows as text is typed; other platforms keep the fixed
                        // height set below.
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            editorAnfrage.AutoSize = EditorAutoSizeOption.TextChanges;
                        }

                        // A reply overrides the stored name, phone and e-mail with the original
                        // sender's values, keeps the stored address and prefixes the original
                        // subject with AW.
                        if (srcAnfrage != null)
                        {
                            entryName.Text = srcAnfrage.anfrage.absender;
                            entryTelefon.Text = srcAnfrage.anfrage.tel;
                            entryEMail.Text = srcAnfrage.anfrage.email;
                            entryBetreff.Text = "AW: " + srcAnfrage.anfrage.bez;
                        }

                        // Fixed 180-unit editor height.
                        editorAnfrage.HeightRequest = 180;

                        // Text fields get no top padding; the category and text blocks use
                        // DetailSpacingTop instead.
                        var defaultTopPadding = 0;
                        {
                            // Each field sits in its own padded wrapper followed by a spacer;
                            // focusControl relies on this, finding the subject's wrapper in slForm
                            // and scrolling to the spacer before it.
                            var tg = new StackLayout()
                            {
                                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), defaultTopPadding, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                            };
                            tg.Children.Add(entryName);
                            slForm.Children.Add(tg);
                            slForm.Children.Add(LayoutSettings.getLayoutSpacer("ColorBackgroundEven"));
                        }

                        {
                            var tg = new StackLayout()
                            {
                                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), defaultTopPadding, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                            };
                            tg.Children.Add(entryAnschrift);
                            slForm.Children.Add(tg);
                            slForm.Children.Add(LayoutSettings.getLayoutSpacer("ColorBackgroundEven"));
                        }

                        {
                            var tg = new StackLayout()
                            {
                                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), defaultTopPadding, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                            };
                            tg.Children.Add(entryEMail);
                            slForm.Children.Add(tg);
                            slForm.Children.Add(LayoutSettings.getLayoutSpacer("ColorBackgroundEven"));
                        }

                        {
                            var tg = new StackLayout()
                            {
                                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), defaultTopPadding, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                            };
                            tg.Children.Add(entryTelefon);
                            slForm.Children.Add(tg);
                            slForm.Children.Add(LayoutSettings.getLayoutSpacer("ColorBackgroundEven"));
                        }

                        {
                            var tg = new StackLayout()
                            {
                                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), defaultTopPadding, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                            };
                            tg.Children.Add(entryBetreff);
                            slForm.Children.Add(tg);
                            slForm.Children.Add(LayoutSettings.getLayoutSpacer("ColorBackgroundEven"));
                        }

                        // Bereich
                        if (typoFilter != null)
                        {
                            // Category block: a heading and the combo inside a panel with rounded
                            // top corners on the odd background.
                            var combop = new StackLayout();
                            TorreviaPancake pc = new TorreviaPancake() { CornerRadius = new CornerRadius(5, 5, 0, 0)};
                            pc.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));

                            var layCombo = new StackLayout()
                            {
                                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                            } ;
                            layCombo.HorizontalOptions = LayoutOptions.FillAndExpand;

                            comboKategorie = new FilterCombo(AppResourceTexts.lblKategorie, true, false);
                            // The combo box takes 75 percent of the app container width.
                            comboKategorie.comboBox.WidthRequest = LayoutSettings.appContainerWidth * 0.75;
                            comboKategorie.Padding = new Thickness(0, 0, 0, (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));
                            comboKategorie.ComboBoxSource = typoFilter;

                            var title = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFormInputLabel);
                            title.Padding = new Thickness(10,(int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), 0,0);
                            title.Text = AppResourceTexts.lblKategorie ?? "";
                            title.HorizontalTextAlignment = TextAlignment.Start;
                            comboKategorie.HorizontalOptions = LayoutOptions.CenterAndExpand;

                            combop.Children.Add(title);
                            combop.Children.Add(comboKategorie);

                            pc.Content = combop;

                            layCombo.Children.Add(pc);
                            slForm.Children.Add(layCombo);
                            slForm.Children.Add(LayoutSettings.getLayoutSpacer("ColorBackgroundEven"));

                            // Selected Item
                            ListBoxHelper.ListBoxEntry selItem = null;
                            // In reply mode the original inquiry's category is preselected when it
                            // exists in the list; otherwise the first entry, the no-selection
                            // value 0, is used.
                            if (srcAnfrage != null && srcAnfrage.anfrage != null && srcAnfrage.anfrage.typoonr > 0 && typoFilter.Any(a => (int)a.Value == srcAnfrage.anfrage.typoonr))
                            {
                                selItem = typoFilter.FirstOrDefault(a => (int)a.Value == srcAnfrage.anfrage.typoonr);
                            }

                            if (selItem == null)
                            {
                                selItem = typoFilter.FirstOrDefault();
                            }

                            // The combo is positioned by the index of the chosen entry in its own
                            // source list.
                            comboKategorie.SelectedIndex = comboKategorie.ComboBoxSource.IndexOf(selItem);
                        }

                        // lbl is captured by the send handler so validation can recolour this
                        // heading together with the editor.
                        TextLabel lbl;
                        // Title
                        {
                            // Text block: the inquiry heading and the editor inside a rounded
                            // panel; the editor's parent is tg, which SetInputEditorColor
                            // recolours.
                            var tg = new StackLayout();
                            TorreviaPancake pc = new TorreviaPancake() { CornerRadius = new CornerRadius(5, 5, 0, 0) };
                            pc.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));

                            var layText = new StackLayout()
                            {
                                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
                            };
                            lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFormInputLabel);
                            lbl.HorizontalTextAlignment = TextAlignment.Start;
                            lbl.Text = " " + AppResourceTexts.frmAnfrage + "*";
                            lbl.Padding = new Thickness(0, (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), 0, 0);

                            tg.Padding = new Thickness(10, 0, 0, 0);
                            tg.Children.Add(lbl);
                            tg.Children.Add(editorAnfrage);

                            pc.Content = tg;

                            layText.Children.Add(pc);
                            slForm.Children.Add(layText);
                            slForm.Children.Add(LayoutSettings.getLayoutSpacer("ColorBackgroundEven"));
                        }

                        //  Map------------
                        if (loadingData.erweiterteAnfrage && App.KioskGnr == 0)
                        {
                            // Photo and map section only for extended inquiries when KioskGnr is
                            // exactly 0; fotoFiles is created new here, so building the form again
                            // starts with no photos.
                            fotoFiles = new List<App.FotoData>();

                            Button ct1 = LayoutSettings.getLayoutButton();
                            Button ct2 = LayoutSettings.getLayoutButton();

                            // Order in the form: file picker, spacer, camera, spacer, thumbnail
                            // strip, then the GPS button, the map overlay and the clear-marker
                            // button.
                            slForm.Children.Add(ct1);
                            slForm.Children.Add(LayoutSettings.getLayoutSpacer("ColorBackgroundEven"));
                            slForm.Children.Add(ct2);
                            slForm.Children.Add(LayoutSettings.getLayoutSpacer("ColorBackgroundEven"));
                            slForm.Children.Add(this.slFiles = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Center, HeightRequest = 70, IsVisible = false, Padding = new Thickness(0, 0, 0, (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)) });
                            this.slFiles.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));

                            ct2.Text = AppResourceTexts.btnCamera;
                            ct2.Clicked += delegate
                            {
                                // The launchers are optional app delegates; when one is not set
                                // the tap does nothing. Chosen photos come back through addFoto.
                                App.GetCameraLauncher?.Invoke(addFoto);
                            };

                            ct1.Text = AppResourceTexts.btnFotoFile;
                            ct1.Clicked += delegate
                            {
                                App.GetFotoLauncher?.Invoke(true, addFoto);
                            };

                            var ct4 = LayoutSettings.getLayoutButton();
                            ct4.Text = AppResourceTexts.lblClearMarker;
                            ct4.Clicked += delegate
                            {
                                // Removing the marker means the send handler finds no markerData
                                // and sends NaN coordinates.
                                this.map.markerData = null;
                            };

                            var ct3 = LayoutSettings.getLayoutButton();
                            ct3.Text = AppResourceTexts.btnGetPosition;
                            ct3.Clicked += delegate
                            {
                                // After a location permission check, the GPS query runs off the
                                // main thread. Its result is applied on the main thread, where the
                                // busy indicator is switched off both on failure and on success.
                                if (App.CheckPermission(new App.AppPermission[1] { App.AppPermission.Location }, true, null))
                                {
                                    busyLoader.setLoading(true);
                                    Task.Run(() =>
                                    {
                                        var loc = App.GetGpsLocation?.Invoke(false);
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            // A null location, including when no GPS delegate is
                                            // set, shows the GPS error message and sets no marker.
                                            if (loc == null)
                                            {
                                                App.GetMessageBoxDialog?.Invoke(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgGpsError, App.MessageBoxButtons.Ok);
                                            }
                                            else
                                            {
                                                // The marker gets the GPS position and the map
                                                // centres on it with a 500 m radius.
                                                this.map.markerData = new mapViewDataPin() { Latitude = loc.lat, Longitude = loc.lng, PinTitle = AppResourceTexts.lblMarker };
                                                this.map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(loc.lat, loc.lng), new Distance(500)));
                                            }
                                            busyLoader.setLoading(false);
                                        });
                                    });
                                }
                            };

                            // The map fills an AbsoluteLayout proportionally; the map type toggle
                            // lies on top at 5 percent from the left and 9 percent from the top
                            // with its natural size, given by the -1 width and height.
                            var mapStack = new StackLayout();
                            AbsoluteLayout.SetLayoutBounds(mapStack, new Rectangle(0.0, 0.0, 1.0, 1.0));
                            AbsoluteLayout.SetLayoutFlags(mapStack, (AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional));

                            ActionImage ahbSatelit;
                            ahbSatelit = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FARoad, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
                            AbsoluteLayout.SetLayoutBounds(ahbSatelit, new Rectangle(0.05, 0.09, -1, -1));
                            AbsoluteLayout.SetLayoutFlags(ahbSatelit, AbsoluteLayoutFlags.PositionProportional);
                            ahbSatelit.VerticalOptions = LayoutOptions.CenterAndExpand;
                            AbsoluteLayout.SetLayoutBounds(ahbSatelit, new Rectangle(0.05, 0.09, -1, -1));
                            AbsoluteLayout.SetLayoutFlags(ahbSatelit, AbsoluteLayoutFlags.PositionProportional);

                            // The second renderer argument is 16 when offline mode is enabled and
                            // 19 otherwise; which renderer class is used depends on a flag on the
                            // connection class.
                            bool llsgEnabled = HttpRequest.EnableOfflineMode;
                            if (Gem2GoHttpConnection.IsHuaweiMobileServicesAvailable == true)
                            {
                                map = new HuaweiMapViewRender(true, llsgEnabled ? 16f : 19f);
                            }
                            else
                            {
                                map = new TorreviaMapViewRender(true, llsgEnabled ? 16f : 19f);
                            }
                            map.UseMapMarker = true;
                            // Initial height is half the current container height; OnSizeAllocated
                            // later sets it to half the page height when the width changes.
                            map.HeightRequest = LayoutSettings.appContainerHeightCurrent / 2;
                            map.ZoomControlsEnabled = true;

                            // The GPS button goes directly above the map overlay.
                            slForm.Children.Add(ct3);

                            TapGestureRecognizer ahbSatelitTap = new TapGestureRecognizer();
                            // Toggles between street and satellite, stores the choice in the user
                            // settings and switches the icon: in satellite view the road icon with
                            // the standard alt text offers the way back.
                            ahbSatelitTap.Tapped += (s, e) =>
                            {
                                map.MapType = map.MapType == MapType.Street ? MapType.Satellite : MapType.Street;
                                SqlDatabase.setSetting<string>(0, userSetting.SettingType.MapViewMapType, this.map.MapType.ToString());
                                if (map.MapType == MapType.Satellite)
                                {
                                    ahbSatelit.FAText = FontAwesome.FARoad;
                                    ahbSatelit.AltText = AppResourceTexts.sprmapstandard;
                                }
                                else
                                {
                                    ahbSatelit.FAText = FontAwesome.FAAfrika;
                                    ahbSatelit.AltText = AppResourceTexts.sprmapsatellit;
                                }
                            };
                            ahbSatelit.GestureRecognizers.Add(ahbSatelitTap);

                            // Restores the stored map type; if the stored text does not parse, the
                            // renderer keeps its own type, and the icon below is set from whatever
                            // type is active.
                            var tmpType = MapType.Street;
                            if (Enum.TryParse<MapType>(SqlDatabase.getSetting<string>(0, userSetting.SettingType.MapViewMapType, MapType.Street.ToString()), out tmpType))
                            {
                                map.MapType = tmpType;
                            }
                            if (map.MapType == MapType.Satellite)
                            {
                                ahbSatelit.FAText = FontAwesome.FARoad;
                                ahbSatelit.AltText = AppResourceTexts.sprmapstandard;
                            }
                            else
                            {
                                ahbSatelit.FAText = FontAwesome.FAAfrika;
                                ahbSatelit.AltText = AppResourceTexts.sprmapsatellit;
                            }

                            AbsoluteLayout.SetLayoutBounds(map, new Rectangle(0.0, 0.0, 1.0, 1.0));
                            AbsoluteLayout.SetLayoutFlags(map, (AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional));
                            var absolutePos = new AbsoluteLayout();
                            mapStack.Children.Add(map);

                            absolutePos.Children.Add(mapStack);
                            absolutePos.Children.Add(ahbSatelit);

                            slForm.Children.Add(absolutePos);
                            slForm.Children.Add(ct4);
                            slForm.Children.Add(LayoutSettings.getLayoutSpacer("ColorBackgroundEven"));

                            // The map initially centres on the coordinates from the loading data
                            // with a 500 m radius.
                            map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(loadingData.latitude, loadingData.longitude), new Distance(500)));
                        }

                        // Action-Bar
                        var slActionBar = new StackLayout()
                        {
                            Spacing = 0,
                            BackgroundColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorAction)
                        };
                        // The theme binding overrides the fixed action colour set in the
                        // initializer.
                        slActionBar.SetBinding(VisualElement.BackgroundColorProperty,
                        ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBar)));

                        slActionBar.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar); // Used for Layout%

                        slActionBar.HorizontalOptions = LayoutOptions.FillAndExpand;
                        slActionBar.VerticalOptions = LayoutOptions.CenterAndExpand;

                        {
                            var labQLL = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionSubmit);
                            labQLL.LineBreakMode = LineBreakMode.TailTruncation;
                            labQLL.VerticalTextAlignment = TextAlignment.Center;
                            labQLL.HorizontalTextAlignment = TextAlignment.Center;
                            labQLL.VerticalOptions = LayoutOptions.CenterAndExpand;
                            labQLL.HorizontalOptions = LayoutOptions.Center;
                            labQLL.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));
                            labQLL.Text = AppResourceTexts.frmSend;
                            slActionBar.Children.Add(labQLL);

                            TapGestureRecognizer actionLabItemTapped = new TapGestureRecognizer();
                            // Send handler: all checks run before any early exit, so every invalid
                            // field is coloured and listed in one message instead of only the
                            // first one.
                            actionLabItemTapped.Tapped += async (o, e) =>
                            {
                                // Check for Input
                                bool hasError = false;
                                var tmpErrorMessage = "";
                                // The word pattern needs at least one letter, digit or underscore
                                // anywhere, so "a" passes and "!!!" does not.
                                if (entryName.isInputInvalid(@"\w+", out var sName))
                                {
                                    tmpErrorMessage += String.Format(AppResourceTexts.frmErrorRequiredField, entryName.Placeholder) + "\r\n\r\n";
                                    hasError = true;
                                }

                                // Address defaults to the trimmed text; when required, the
                                // validated value replaces it.
                                var sAnschrift = (entryAnschrift.Text ?? "").Trim();
                                if (loadingData.adresseRequired)
                                {
                                    if (entryAnschrift.isInputInvalid(@"\w+", out sAnschrift))
                                    {
                                        tmpErrorMessage += String.Format(AppResourceTexts.frmErrorRequiredField, entryAnschrift.Placeholder) + "\r\n\r\n";
                                        hasError = true;
                                    }
                                }
                                else
                                {
                                    // An optional address gets its normal background back,
                                    // clearing a red mark from an earlier attempt.
                                    entryAnschrift.SetInputBackgroundColor(nameof(ThemeColor.ColorBackgroundOdd));
                                }

                                var sTelefon = (entryTelefon.Text ?? "").Trim();
                                if (!string.IsNullOrEmpty(sTelefon))
                                {
                                    // A typed phone number must match the shared phone pattern; an
                                    // empty one is sent as an empty string.
                                    if (entryTelefon.isInputInvalid(ContactData.telValidationRegex, out sTelefon))
                                    {
                                        tmpErrorMessage += String.Format(AppResourceTexts.frmErrorTelNumber, entryTelefon.Placeholder) + "\r\n\r\n";
                                        hasError = true;
                                    }
                                }
                                else
                                {
                                    entryTelefon.SetInputBackgroundColor(nameof(ThemeColor.ColorBackgroundOdd));
                                }

                                if (entryEMail.isInputInvalid(ContactData.emailValidationRegex, out var sEMail))
                                {
                                    tmpErrorMessage += String.Format(AppResourceTexts.frmErrorEmail, entryEMail.Placeholder) + "\r\n\r\n";
                                    hasError = true;
                                }

                                if (entryBetreff.isInputInvalid(@"\w+", out var sBetreff))
                                {
                                    tmpErrorMessage += String.Format(AppResourceTexts.frmErrorRequiredField, entryBetreff.Placeholder) + "\r\n\r\n";
                                    hasError = true;
                                }

                                // The editor is checked with the local helper, which also
                                // recolours the heading label.
                                if (isInputInvalidEditRender(editorAnfrage, @"\w+", out var sAnfrage, lbl))
                                {
                                    tmpErrorMessage += String.Format(AppResourceTexts.frmErrorRequiredField, AppResourceTexts.frmAnfrage + "*") + "\r\n\r\n";
                                    hasError = true;
                                }

                                // On any error the page scrolls to the top and shows the collected
                                // messages in a red sheet, and nothing is sent.
                                if (hasError)
                                {
                                    // Scroll to Top to Show the given Error Text
                                    await this.scrollView.ScrollToAsync(0, 0, true);

                                    if (!string.IsNullOrEmpty(tmpErrorMessage))
                                    {
                                        ShowMessageInfoSheet(tmpErrorMessage, true, LoadBottomInfoSheetEventArgs.Status.Red);
                                    }

                                    return;
                                }


                                // NaN coordinates are sent when there is no marker or the inquiry
                                // is not extended.
                                double latitude = Double.NaN;
                                double longitude = Double.NaN;

                                busyLoader.setLoading(true);
                                try
                                {
                                    // Save Data
                                    if (App.KioskGnr == 0)
                                    {
                                        // Contact data is stored only outside kiosk mode and
                                        // before sending, so it is kept even when the send then
                                        // fails.
                                        SqlDatabase.setSetting<string>(0, userSetting.SettingType.AnfrageName, sName);
                                        SqlDatabase.setSetting<string>(0, userSetting.SettingType.AnfrageAnschrift, sAnschrift);
                                        SqlDatabase.setSetting<string>(0, userSetting.SettingType.AnfrageTelefon, sTelefon);
                                        SqlDatabase.setSetting<string>(0, userSetting.SettingType.AnfrageEmail, sEMail);
                                    }

                                    // get maybe from Map
                                    if (loadingData.erweiterteAnfrage == true && this.map != null && this.map.markerData != null)
                                    {
                                        // Coordinates come only from a marker set on the map of an
                                        // extended inquiry.
                                        latitude = this.map.markerData.Latitude;
                                        longitude = this.map.markerData.Longitude;
                                    }

                                    int typo = 0;
                                    // The category from TypoId is used only in category mode with
                                    // a source item, a positive id and that id among the fetched
                                    // categories; because categories are fetched only for extended
                                    // inquiries, typo stays 0 otherwise.
                                    if (usedForTypo && kategorien != null && data.SourceItem != null && data.TypoId > 0 && kategorien.Any(a => a.onrAsInt == data.TypoId))
                                    {
                                        typo = data.TypoId;
                                    }

                                    // The photo streams and file names go as two arrays in the
                                    // same order; reference onrs are 0 for a new inquiry. The
                                    // category is the combo's value when the combo exists,
                                    // otherwise typo.
                                    var onr = await httpConnection.setAnfrage(sName, sEMail, sTelefon, sAnschrift, sBetreff, sAnfrage, latitude, longitude, fotoFiles == null ? null : fotoFiles.Select(f => f.msFileData).ToArray(), fotoFiles == null ? null : fotoFiles.Select(f => f.FileName).ToArray(), srcAnfrage != null ? srcAnfrage.anfrage.onrAsInt : 0, srcAnfrage != null ? srcAnfrage.antwortOnr : 0, this.comboKategorie != null ? (int)this.comboKategorie.SelectedItem.Value : typo);
                                    // The form is reset only after setAnfrage returns; when it
                                    // throws, the catch runs and the input stays in place.
                                    ClearAnfrageForm();
                                    // A simple inquiry shows a note and then opens the user's
                                    // inquiries; an extended one asks whether to subscribe to push
                                    // messages.
                                    if (!loadingData.erweiterteAnfrage)
                                    {
                                        App.GetMessageBoxDialog?.Invoke(AppResourceTexts.dlgTitleNote, AppResourceTexts.dlgSucAnfrageSent, App.MessageBoxButtons.Ok, delegate (object s, App.MessageBoxResult eb)
                                        {
                                            SwitchToMeineAnfragen(AppResourceTexts.btnMeineAnfragen);
                                        });
                                    }
                                    else
                                    {
                                        // Yes and No are offered for the first two platform
                                        // arguments of OnPlatform and Cancel and Ok for the third;
                                        // the check below treats Yes, or Ok on the third, as
                                        // consent.
                                        var mboxbtn = DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Cancel | App.MessageBoxButtons.Ok);
                                        App.GetMessageBoxDialog?.Invoke(AppResourceTexts.dlgTitleNote, AppResourceTexts.dlgSucAnfrageSentGetPush, mboxbtn,
                                            delegate (object s, App.MessageBoxResult eb)
                                            {
                                                if (eb.ButtonClicked == DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
                                                {
                                                    // The push tag uses the onr returned by setAnfrage
                                                    // and the connection's Gnr for both Gnr and OnrGnr,
                                                    // named after the subject.
                                                    OnSwitchContent(this, new ActionLoadEventArgs()
                                                    {
                                                        ActionValue = new pushTags()
                                                        {
                                                            Gnr = httpConnection.Gnr,
                                                            Onr = onr,
                                                            OnrGnr = httpConnection.Gnr,
                                                            FunktionTypId = (int)Gem2GoHttpConnection.Gem2GoFunktion.AnfrageSetSb,
                                                            Bez = "Anfrage:" + sBetreff,
                                                            PushDelay = 0
                                                        },
                                                        TypeOfAction = ActionType.PushTagAdd
                                                    });
                                                }

                                                // Runs whichever button was pressed, after the
                                                // optional push subscription.
                                                SwitchToMeineAnfragen(AppResourceTexts.btnMeineAnfragen);
                                            });
                                    }

                                    // After a successful send an event is logged with the
                                    // instance's mobile name.
                                    var dictionary = new System.Collections.Generic.Dictionary<string, string>();
                                    dictionary.Add("gemeinde", Tools.instanceConfig.MobileName);
                                    App.LogEvent?.Invoke("sentInquiry", dictionary);
                                }
                                catch (Exception exc)
                                {
                                    // Any exception from saving or sending is logged and reported
                                    // with the could-not-save message.
                                    Logger.Log?.Invoke(exc.ToString());
                                    App.GetMessageBoxDialog?.Invoke(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotSaveAnfrage, App.MessageBoxButtons.Ok);
                                }
                                finally
                                {
                                    // Runs on success, validation pass and exception alike, so the
                                    // busy indicator never stays on after a send attempt.
                                    busyLoader.setLoading(false);
                                }
                            };
                            slActionBar.GestureRecognizers.Add(actionLabItemTapped);

                            // The send bar is added last, below the whole form.
                            this.addContainer(ContainerType.FullWidth, slActionBar, false, false, false);
                        }

                        // After 250 ms, so the views above can be created, this scrolls without
                        // animation so that the view before the subject's wrapper is centred. It
                        // does so only when name, address and e-mail are all prefilled, which
                        // brings the subject into view.
                        Action focusControl = new Action(async () =>
                        {
                            // Warten für gesamte Erstellung der benötigten Bildschirminhalte

                            await Task.Delay(250);

                            if (this.entryBetreff != null)
                            {
                                var selInput = (this.entryName != null && !string.IsNullOrEmpty(entryName.Text)
                                && this.entryAnschrift != null && !string.IsNullOrEmpty(entryAnschrift.Text)
                                && this.entryEMail != null && !string.IsNullOrEmpty(entryEMail.Text)) ? entryBetreff : null;

                                if (selInput != null && ((Element)selInput).Parent != null)
                                {
                                    var itemIndex = slForm.Children.IndexOf((View)((Element)selInput).Parent);
                                    // The guard requires a view before the wrapper, because that
                                    // preceding spacer is the scroll target.
                                    if (itemIndex > 0)
                                    {
                                        View scrollItem = slForm.Children[itemIndex - 1];
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await this.scrollView.ScrollToAsync(scrollItem, ScrollToPosition.Center, false);
                                        });
                                    }
                                }
                            }
                        });
                        // The scroll logic runs as a started task so the queued main-thread block
                        // does not wait for the delay.
                        new Task(focusControl).Start();
                    });
                }
            }
        }

        /// <summary>
        /// Row template for the attachment list: a one-column grid with the even or odd background,
        /// a word-wrapped label bound to Title and the list arrow.
        /// </summary>
        protected Xamarin.Forms.DataTemplate getListItemTemplate(bool even)
        {
            return new DataTemplate(() =>
            {
                Grid grid = new Grid()
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition()
                    },
                };

                grid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                grid.Padding =
                    new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                    0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);

                var mySL = new StackLayout();
                {
                    mySL.VerticalOptions = LayoutOptions.CenterAndExpand;

                    var textLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                    textLabel.LineBreakMode = LineBreakMode.WordWrap;
                    textLabel.SetBinding(Label.TextProperty, "Title");
                    mySL.Children.Add(textLabel);
                }
                grid.Children.Add(mySL, 0, 0);

                // Arrows
                AddArrowToList(grid);

                return new ViewCell()
                {
                    View = grid
                };
            });
        }

        /// <summary>
        /// Adds picked photos up to a limit of four, ignores files whose name is already in the
        /// list and shows a removable thumbnail for each new one. The limit is checked before each
        /// file: with three photos and two picked, the first is added and the second shows the
        /// limit message and ends the loop.
        /// </summary>
        void addFoto(App.FotoData[] files)
        {
			int intMaxFotos = 4;

			foreach (var file in files)
			{
                Logger.Log?.Invoke("> " + file.FileName);
				if (fotoFiles.Count >= intMaxFotos)
				{
					App.GetMessageBoxDialog?.Invoke(AppResourceTexts.dlgTitleNote, string.Format(AppResourceTexts.dlgErrMaxFotos, intMaxFotos), App.MessageBoxButtons.Ok);
					return;
				}

                // Duplicates are recognised by file name only.
                if (!fotoFiles.Where((App.FotoData s) => s.FileName == file.FileName).Any())
				{
					fotoFiles.Add(file);
					slFiles.IsVisible = true;

					// Each time the image needs data, the stored stream is rewound and copied into
					// a new MemoryStream, so the image gets its own copy instead of the stream
					// later uploaded.
					Image img = new TaggedImage()
					{
						Source = ImageSource.FromStream(() =>
						{
							var tmpStreamNew = new MemoryStream();
							file.msFileData.Seek(0, SeekOrigin.Begin);
							file.msFileData.CopyTo(tmpStreamNew);
							tmpStreamNew.Seek(0, SeekOrigin.Begin);
							return tmpStreamNew;
						}),
						WidthRequest = 60,
						HeightRequest = 60,
						Aspect = Aspect.AspectFit,
						AltText = 
                        (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + file.FileName + ". " + AppResourceTexts.sprclicktoopenpic
					};
					slFiles.Children.Add(img);
					// The recognizer carries the photo as its parameter; a tap removes both the
					// thumbnail and that photo and hides the strip once none are left.
					TapGestureRecognizer tap = new TapGestureRecognizer
					{
						CommandParameter = file
					};
					tap.Tapped += delegate (object st, EventArgs et)
					{
						slFiles.Children.Remove((Image)st);
						fotoFiles.Remove((App.FotoData)((TappedEventArgs)et).Parameter);
						if (fotoFiles.Count == 0)
						{
							slFiles.IsVisible = false;
						}
					};
					img.GestureRecognizers.Add(tap);
				}
			}
        }

        /// <summary>
        /// Returns true when the editor text is invalid. Value is the trimmed text, or null when
        /// the input is not an EditorRender or is empty. Only blanks, such as "   ", trim to empty
        /// and count as invalid. Invalid input turns red with white placeholder and text, and the
        /// heading turns white; valid input gets the normal colours back.
        /// </summary>
        bool isInputInvalidEditRender(InputView input, string validationExpression, out string Value, TextLabel editorHeaderLabel = null)
        {
            Value = null;

            if (input is EditorRender && !string.IsNullOrEmpty(((EditorRender)input).Text))
            {
                Value = ((EditorRender)input).Text.Trim();
            }

            if (string.IsNullOrEmpty(Value) || !System.Text.RegularExpressions.Regex.IsMatch(Value, validationExpression))
            {
                SetInputEditorColor(input, nameof(ThemeColor.ColorRed), nameof(ThemeColor.White), nameof(ThemeColor.White));
                if (editorHeaderLabel != null)
                {
                    editorHeaderLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.White)));
                }
                return true;
            }

            SetInputEditorColor(input, nameof(ThemeColor.ColorBackgroundOdd), nameof(ThemeColor.ColorDetailText), nameof(ThemeColor.ColorBlack));
            if (editorHeaderLabel != null)
            {
                editorHeaderLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));
            }

            return false;
        }

        /// <summary>
        /// Binds background, placeholder and text colour of the editor to theme colours, and also
        /// the background of its parent, which therefore must be a View; for the inquiry editor
        /// that parent is the panel content tg.
        /// </summary>
        void SetInputEditorColor(InputView input, string color = nameof(ThemeColor.ColorBackgroundOdd), string placeholderColor = nameof(ThemeColor.ColorDetailText), string textColor = nameof(ThemeColor.ColorBlack))
        {
            ((Xamarin.Forms.View)input.Parent).SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(color));
            input.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(color));
            input.SetBinding(Editor.PlaceholderColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(placeholderColor));
            input.SetBinding(Editor.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(textColor));
        }
        /// <summary>
        /// Resets the form after sending: the contact fields are reloaded from the settings, which
        /// outside kiosk mode were just written with the sent values, so they keep those values.
        /// The inquiry text, photos and marker are cleared, while the subject and the category
        /// selection stay as they were.
        /// </summary>
        void ClearAnfrageForm()
        {
            // wieder Standardwerte setzen
            entryName.Text = zentero.data.SqlDatabase.getSetting<String>(0, zentero.data.sql.userSetting.SettingType.AnfrageName, "");
            entryEMail.Text = zentero.data.SqlDatabase.getSetting<String>(0, zentero.data.sql.userSetting.SettingType.AnfrageEmail, "");

            editorAnfrage.Text = "";

            entryAnschrift.Text = zentero.data.SqlDatabase.getSetting<String>(0, zentero.data.sql.userSetting.SettingType.AnfrageAnschrift, "");
            entryTelefon.Text = zentero.data.SqlDatabase.getSetting<String>(0, zentero.data.sql.userSetting.SettingType.AnfrageTelefon, "");

            // Photos exist only together with the thumbnail strip, so both are cleared under the
            // same check.
            if (slFiles != null)
            {
                slFiles.Children.Clear();
                slFiles.IsVisible = false;
                fotoFiles?.Clear();
            }

            if (map != null && map.markerData != null)
            {
                map.markerData = null;
            }
        }

        /// <summary>
        /// Opens the list of the user's inquiries with a menu item carrying the given text; in
        /// kiosk mode (KioskGnr of 0 or less is required) nothing happens.
        /// </summary>
        private void SwitchToMeineAnfragen(string text)
        {
            if (App.KioskGnr <= 0)
            {
                this.OnSwitchContent(this, new LoadContentEventArgs()
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.AnfrageGet,
                    SourceItemData = new menuItem()
                    {
                        Text = text,
                        KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.AnfrageGet
                    }
                });
            }
        }
    }
}
