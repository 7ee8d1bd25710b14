/*
 * Builds a detail page for one abteilungItem record from server data. loadDetailData fetches the
 * main record and continues only when exactly one comes back. It then fetches five related lists
 * one after another: persons, forms, responsibilities, ordinances and fees. Each request blocks on
 * its task's Result on the calling thread, while every view change is queued with
 * Device.BeginInvokeOnMainThread. The first queued block builds the header, action bar,
 * description, contact block, map and five hidden empty list sections, and the later blocks fill
 * and reveal those sections through locals that all the closures share.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.SfPdfViewer.XForms;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Gem2Go.views
{
    /// <summary>
    /// Detail view for one abteilungItem. It uses the page-building helpers it calls from
    /// MasterDetailView (addContainer, addActionBarItem, LoadStartElements and the item templates)
    /// and overrides sharing, map data and detail loading.
    /// </summary>
    public class abteilungDetailView : MasterDetailView
    {
        //converter for images
        ImageSourceValueConverter imageSrcConverter;

        /// <summary>
        /// Holds the loaded record. It stays null until the first main-thread block in
        /// loadDetailData runs, and it also stays null when the server did not return exactly one
        /// record; getOnMapClickData depends on this.
        /// </summary>
        abteilungItem itemData { get; set; }
        public abteilungDetailView()
        {
            // The int casts drop any fractional part of the layout sizes before they are stored as
            // preferred width and height.
            imageSrcConverter = new ImageSourceValueConverter()
            {
                PreferedWidth = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage),
                PreferedHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListImage),
            };
            // Starts empty so that getOnMapClickData reports no map until loading has filled the
            // record.
            itemData = null;
        }

        public override bool CanShare()
        {
            // Sharing is offered unconditionally, even before itemData has been loaded.
            return true;
        }

        //shortcuts for switching
        protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoHttpConnection.Gem2GoFunktion fnkt)
        {
            // Turns a list tap into a request to open the generic view for fnkt, with the tapped
            // row as source item. Event args of any other type are ignored. A tapped item that is
            // not an itemBase makes the cast throw.
            if (e is ItemTappedEventArgs)
            {
                OnSwitchContent(sender, new LoadContentEventArgs()
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fnkt,
                    SourceItemData = (itemBase)((ItemTappedEventArgs)e).Item
                });
            }
        }

        //open map with data from this view 
        public override mapViewData getOnMapClickData()
        {
            // Null means there is no map data: either the main-thread block has not run yet, or
            // the response did not contain exactly one record.
            if (itemData == null) { return null; }
            else
            {
                mapViewData data = new mapViewData();
                data.Pins = new List<mapViewDataPin>();
                // Exactly one pin is produced, at the record's coordinates and labelled with its
                // title. NaN coordinates are passed through as they are.
                data.Pins.Add(new mapViewDataPin()
                {
                    Latitude = itemData.Latitude,
                    Longitude = itemData.Longitude,
                    PinTitle = itemData.Title
                });
                return data;
            }
        }

        /// <summary>
        /// Each server request is waited on synchronously through Result on the calling thread, so
        /// the six requests run strictly in sequence. All control creation and changes are posted
        /// to the main thread.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // Main record request: the name of data.Funktion is passed as the function string,
            // with detailonr and onrgnr as key/value pairs built from data's numbers.
            var abteilunglist = connection.getDataList<jsonAbteilungListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>[]{
                    new KeyValuePair<string, string>("detailonr",data.DetailOnr.ToString()),
                    new KeyValuePair<string, string>("onrgnr",data.DetailOnrGnr.ToString())
                }).Result;

            // Nothing is built unless the list holds exactly one record. A null, empty or
            // multi-record result leaves the view unchanged and itemData null, and none of the
            // follow-up lists is requested.
            if (abteilunglist != null && abteilunglist.Count == 1)
            {
                // These locals are declared outside the lambdas so that every closure below shares
                // them. The first main-thread block assigns them, and the later blocks fill and
                // reveal the same controls. If a later block ran before the first, the locals
                // would still be null and its null checks would skip that list.
                TorreviaListView lvPersons = null;
                BoxView personLine = null;
                StackLayout slPerson = null;
                TorreviaListView lvVerordnung = null;
                BoxView verordnungLine = null;
                StackLayout slVerordnung = null;
                TextLabel lblVerordnung = null;
                TorreviaListView lvGebuehr = null;
                BoxView gebuehrLine = null;
                StackLayout slGebuehr = null;
                TextLabel lblGebuehr = null;
                TorreviaListView lvZustaendigkeit = null;
                BoxView zustaendigkeitLine = null;
                StackLayout slZustaendigkeit = null;
                TextLabel lblZustaendigkeit = null;
                TorreviaListView lvFormular = null;
                BoxView formularLine = null;
                StackLayout slFormular = null;
                TextLabel lblFormular = null;

                // Builds the page skeleton. It is queued before any of the list blocks below,
                // which depend on the controls it creates.
                Device.BeginInvokeOnMainThread(() =>
                {
                    //some things to display
                    bool needline = false;

                    // itemData is replaced here, on the main thread, from the single JSON record
                    // together with the connection's Gnr.
                    itemData = new abteilungItem();
                    itemData.loadFromJson(connection.Gnr, false, abteilunglist[0]);

                    //add actions to bar
                    if (!string.IsNullOrEmpty(itemData.Tel))
                    {
                        // Each action bar entry is added only for a non-empty value, so a record
                        // without a phone number gets no phone action.
                        addActionBarItem(ActionType.Telefon, new ContactData()
                        {
                            Telefon1 = itemData.Tel
                        });
                    }
                    if (!string.IsNullOrEmpty(itemData.Email))
                    {
                        addActionBarItem(ActionType.Mail, new ContactData()
                        {
                            EMail = itemData.Email
                        });
                    }
                    if (!string.IsNullOrEmpty(itemData.Title))
                    {
                        // The combined contact entry needs a title plus at least one of phone or
                        // e-mail. For example, a title with only an e-mail still yields it, and
                        // the address fields may be empty.
                        if (!string.IsNullOrEmpty(itemData.Tel) || !string.IsNullOrEmpty(itemData.Email))
                        {
                            addActionBarItem(ActionType.Contact, new ContactData()
                            {
                                Nachname = itemData.Title,
                                Telefon1 = itemData.Tel,
                                Strasse = itemData.Strasse,
                                Hausnummer = itemData.HNr,
                                Plz = itemData.Plz,
                                Ort = itemData.Ort,
                                EMail = itemData.Email
                            });
                        }
                    }

                    // Must run after the action bar items are added, because the last argument is
                    // computed from whether any exist.
                    LoadStartElements(itemData.Foto,
                        itemData.Title,
                        null,
                        !hasActionBarItems() //first element?
                        );
                    addActionsGrid();

                    //load description in web-view
                    if (!string.IsNullOrEmpty(itemData.Text) || !string.IsNullOrEmpty(itemData.Zimmer) || !string.IsNullOrEmpty(itemData.Amtsgebaeude))
                    {
                        // needline starts false, so the first section added gets no separator
                        // above it. Each section that is added sets needline, so the next section
                        // gets a line above it.
                        if (needline)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        needline = true;


                        // The block is entered when any of Text, Zimmer or Amtsgebaeude is
                        // non-empty. The two extra fields are appended only when they hold more
                        // than whitespace, so a whitespace-only Zimmer with empty Text produces an
                        // empty body.
                        var wvDescription = new WebViewRender(false, false);
                        string html = itemData.Text;
                        if (!string.IsNullOrWhiteSpace(itemData.Amtsgebaeude))
                        {
                            // Each extra field goes on its own line, and <br /> is inserted only
                            // when html already has content. For example, Text "Open daily" with
                            // Amtsgebaeude "East wing" gives "Open daily<br /><b>" +
                            // AmtsgebaeudeUe + ":</b> East wing". With empty Text, the result
                            // starts directly with the bold caption.
                            html += (!string.IsNullOrEmpty(html) ? "<br />" : "") + "<b>" + itemData.AmtsgebaeudeUe + ":</b> " + itemData.Amtsgebaeude;
                        }
                        if (!string.IsNullOrWhiteSpace(itemData.Zimmer))
                        {
                            // The room line uses the fixed resource caption lblZimmer, whereas the
                            // building line takes its caption from the record's own
                            // AmtsgebaeudeUe.
                            html += (!string.IsNullOrEmpty(html) ? "<br />" : "") + "<b>" + AppResourceTexts.lblZimmer + ":</b> " + itemData.Zimmer;
                        }
                        wvDescription.HtmlBodyContent = html;
                        addContainer(ContainerType.FullWidth, wvDescription);
                    }

                    //contactaddress
                    StackLayout slContact = addContactBlock(AppResourceTexts.contactAdress, new ContactBlockData()
                    {
                        Plz = itemData.Plz,
                        Ort = itemData.Ort,
                        Strasse = itemData.Strasse,
                        Hausnummer = itemData.HNr,
                        Telefon1 = itemData.Tel,
                        EMail = itemData.Email
                    }, ContactBlockVerwendung.Kontakt);
                    // A null result from addContactBlock means no contact section is added, and
                    // needline keeps its previous value.
                    if (slContact != null)
                    {
                        if (needline)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        needline = true;
                        addContainer(ContainerType.Content, slContact, true, true);
                    }

                    //Fuehrungspersonen

                    slPerson = new StackLayout();
                    // Each list section is created hidden and empty here and is revealed only by
                    // its own main-thread block once data arrives. Page order is fixed now:
                    // persons, forms, responsibilities, ordinances, fees.
                    slPerson.IsVisible = false;

                    lvPersons = new TorreviaListView(false);
                    lvPersons.CanScroll = false;

                    lvPersons.ItemTapped += (sender, e) =>
                    {
                        // Person rows open personDetail through DoSwitchContent. Resetting
                        // SelectedItem afterwards clears the row's selection so it does not stay
                        // highlighted.
                        DoSwitchContent(sender, e, Gem2GoHttpConnection.Gem2GoFunktion.personDetail);
                        lvPersons.SelectedItem = null;
                    };
                    //listview für positionen
                    lvPersons.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                    var selectorp2 = new AlternateColorDataTemplateSelector();
                    // The third template argument is false only when the app runs as
                    // Gem2GoSOLNOREN. The selector alternates the even and odd templates across
                    // the rows.
                    selectorp2.EvenTemplate = getPersonItemTemplateItem(true, false, App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNOREN);
                    selectorp2.OddTemplate = getPersonItemTemplateItem(false, false, App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNOREN);
                    lvPersons.ItemTemplate = selectorp2;

                    //töpfe

                    if (needline)
                    {
                        // The separator exists only when an earlier section was added, and it
                        // stays hidden until the persons block finds rows. Otherwise personLine
                        // stays null, which the later null check allows for.
                        addContainer(ContainerType.Line, personLine = LayoutSettings.getLayoutLine());
                        personLine.IsVisible = false;
                    }
                    // needline is set even though this section may stay hidden, so every later
                    // section is always given its own hidden separator line.
                    needline = true;
                    // Only the StackLayout is placed on the page now. The list view becomes its
                    // child only when person data arrives.
                    addContainer(ContainerType.ListOnDetail, slPerson, true, true);


                    //Formulare

                    slFormular = new StackLayout();
                    slFormular.IsVisible = false;

                    lvFormular = new TorreviaListView(false);
                    lvFormular.CanScroll = false;

                    lvFormular.ItemTapped += (sender, e) =>
                    {
                        // Form rows are cast to formularItem. A row with a null Url does nothing
                        // beyond clearing its selection.
                        var item = (formularItem)e.Item;
                        if (item.Url != null)
                        {
                            // A URL whose lower-cased text contains getdocument.ashx is opened as
                            // a file action, with name, URL, size and extension taken from the
                            // item, so GetDocument.ashx in any casing matches. Every other URL is
                            // opened as a web action.
                            if (item.Url.ToLower().Contains("getdocument.ashx"))
                            {
                                // Unlike the list handlers that open detail views, these actions
                                // are raised with this view as sender rather than the list.
                                OnSwitchContent(this, new ActionLoadEventArgs()
                                {
                                    TypeOfAction = ActionType.File,
                                    ActionValue = new FileData()
                                    {
                                        FileBez = item.Bezeichnung,
                                        FileUrl = item.Url,
                                        FileSize = item.Dateisize,
                                        FileExtension = item.Dateiextension
                                    }
                                });
                            }
                            else
                            {
                                OnSwitchContent(this, new ActionLoadEventArgs()
                                {
                                    TypeOfAction = ActionType.Web,
                                    ActionValue = item.Url
                                });
                            }
                        }
                        lvFormular.SelectedItem = null;
                    };

                    //listview für positionen
                    lvFormular.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                    var selectorFormular = new AlternateColorDataTemplateSelector();
                    // Forms, responsibilities, ordinances and fees all use the simple item
                    // template; only persons use the person template.
                    selectorFormular.EvenTemplate = getSimpleItemTemplate(true);
                    selectorFormular.OddTemplate = getSimpleItemTemplate(false);
                    lvFormular.ItemTemplate = selectorFormular;

                    //töpfe
                    if (needline)
                    {
                        addContainer(ContainerType.Line, formularLine = LayoutSettings.getLayoutLine());
                        formularLine.IsVisible = false;
                    }
                    needline = true;
                    addContainer(ContainerType.ListOnDetail, slFormular, true, true);

                    //Zuständigkeit
                    slZustaendigkeit = new StackLayout();
                    slZustaendigkeit.IsVisible = false;

                    lvZustaendigkeit = new TorreviaListView(false);
                    lvZustaendigkeit.CanScroll = false;

                    lvZustaendigkeit.ItemTapped += (sender, e) =>
                    {
                        // Responsibility rows open kontaktDetail directly instead of going through
                        // DoSwitchContent, so no event-type check is made and the item must be an
                        // itemBase.
                        OnSwitchContent(sender, new LoadContentEventArgs()
                        {
                            Target = LoadContentEventArgs.SwitchTarget.GenericView,
                            TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.kontaktDetail,
                            SourceItemData = (itemBase)e.Item
                        });
                        lvZustaendigkeit.SelectedItem = null;
                    };

                    //listview für positionen
                    lvZustaendigkeit.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                    var selectorZustaendigkeit = new AlternateColorDataTemplateSelector();
                    selectorZustaendigkeit.EvenTemplate = getSimpleItemTemplate(true);
                    selectorZustaendigkeit.OddTemplate = getSimpleItemTemplate(false);
                    lvZustaendigkeit.ItemTemplate = selectorZustaendigkeit;

                    //töpfe
                    if (needline)
                    {
                        addContainer(ContainerType.Line, zustaendigkeitLine = LayoutSettings.getLayoutLine());
                        zustaendigkeitLine.IsVisible = false;
                    }
                    needline = true;
                    addContainer(ContainerType.ListOnDetail, slZustaendigkeit, true, true);

                    //Verordnungen
                    slVerordnung = new StackLayout();
                    slVerordnung.IsVisible = false;

                    lvVerordnung = new TorreviaListView(false);
                    lvVerordnung.CanScroll = false;

                    lvVerordnung.ItemTapped += (sender, e) =>
                    {
                        // Ordinance rows open VERORDNUNGDETAIL through the shared DoSwitchContent
                        // path.
                        DoSwitchContent(sender, e, Gem2GoHttpConnection.Gem2GoFunktion.VERORDNUNGDETAIL);
                        lvVerordnung.SelectedItem = null;
                    };

                    //listview für positionen
                    lvVerordnung.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                    var selectorVerordnung = new AlternateColorDataTemplateSelector();
                    selectorVerordnung.EvenTemplate = getSimpleItemTemplate(true);
                    selectorVerordnung.OddTemplate = getSimpleItemTemplate(false);
                    lvVerordnung.ItemTemplate = selectorVerordnung;

                    //töpfe
                    if (needline)
                    {
                        addContainer(ContainerType.Line, verordnungLine = LayoutSettings.getLayoutLine());
                        verordnungLine.IsVisible = false;
                    }
                    needline = true;
                    addContainer(ContainerType.ListOnDetail, slVerordnung, true, true);

                    //Gebuehren
                    slGebuehr = new StackLayout();
                    slGebuehr.IsVisible = false;

                    lvGebuehr = new TorreviaListView(false);
                    lvGebuehr.CanScroll = false;

                    lvGebuehr.ItemTapped += (sender, e) =>
                    {
                        // A fee marked nurzustaendigkeit with a positive zustaendigkeitOnr is
                        // opened as the responsible contact instead of as a fee. A zero or
                        // negative number falls back to the fee detail.
                        if (((gebuehrItem)e.Item).nurzustaendigkeit && ((gebuehrItem)e.Item).zustaendigkeitOnr > 0)
                        {
                            gebuehrItem item = (gebuehrItem)e.Item;
                            // The item's onr is overwritten in place; for example,
                            // zustaendigkeitOnr 57 sets onr to "57". The item handed on therefore
                            // carries the contact number, and the change remains on the list item
                            // for later taps.
                            item.onr = item.zustaendigkeitOnr.ToString();
                            OnSwitchContent(sender, new LoadContentEventArgs()
                            {
                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.kontaktDetail,
                                SourceItemData = item
                            });
                        }
                        else
                        {
                            OnSwitchContent(sender, new LoadContentEventArgs()
                            {
                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gebuehrenDetail,
                                SourceItemData = (itemBase)e.Item
                            });
                        }

                        lvGebuehr.SelectedItem = null;
                    };

                    //listview für positionen
                    lvGebuehr.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                    var selectorGebuehr = new AlternateColorDataTemplateSelector();
                    selectorGebuehr.EvenTemplate = getSimpleItemTemplate(true);
                    selectorGebuehr.OddTemplate = getSimpleItemTemplate(false);
                    lvGebuehr.ItemTemplate = selectorGebuehr;

                    //töpfe

                    if (needline)
                    {
                        addContainer(ContainerType.Line, gebuehrLine = LayoutSettings.getLayoutLine());
                        gebuehrLine.IsVisible = false;
                    }
                    needline = true;
                    addContainer(ContainerType.ListOnDetail, slGebuehr, true, true);

                    //load foldertext in webview
                    if (!string.IsNullOrEmpty(itemData.VorHtml))
                    {
                        // VorHtml is shown in a second web view placed after the list sections.
                        // Link handling is switched on only when App.KioskGnr is greater than
                        // zero.
                        var wvDescription = new WebViewRender(true, false);
                        if (App.KioskGnr > 0)
                        {
                            wvDescription.AllowLinkKlick = true;
                            wvDescription.OnNavigateTo += (s, u) =>
                            {
                                string url = u.ToString();
                                // Any URL starting with "http", https included, is routed into the
                                // in-app htmlLink view and the handler returns true. Any other URL
                                // returns true unless it is exactly about:blank, which returns
                                // false.
                                if (url.StartsWith("http"))
                                {
                                    this.OnSwitchContent(this, new LoadContentEventArgs()
                                    {
                                        SourceItemData = new htmlLinkItem()
                                        {
                                            Url = url
                                        },
                                        TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.htmlLink,
                                        Target = LoadContentEventArgs.SwitchTarget.GenericView
                                    });
                                    return true;
                                }
                                else
                                {
                                    return (url != "about:blank");
                                }
                            };
                        }
                        wvDescription.HtmlBodyContent = itemData.VorHtml;
                        addContainer(ContainerType.FullWidth, wvDescription);
                    }

                    //look on map if we have a gps point
                    if (!(double.IsNaN(itemData.Latitude) && double.IsNaN(itemData.Longitude)))
                    {
                        needline = true;
                        addContainer(ContainerType.FullWidth, GetMap(new mapViewDataPin()
                        {
                                        Latitude = itemData.Latitude,
                                        Longitude = itemData.Longitude,
                                        PinTitle = itemData.Title
                        }, connection, this));
                        //show button in navbar
                        OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                    }
                });

                //personen
                var personlist = connection.getDataList<jsonFuehrungsPersonListItem>(Gem2GoHttpConnection.Gem2GoFunktion.ABTEILUNGPERSON.ToString(), new KeyValuePair<string, string>[]{
                new KeyValuePair<string, string>("detailonr",abteilunglist.First().onrAsInt.ToString()),
                new KeyValuePair<string, string>("onrgnr",data.DetailOnrGnr.ToString())
                }).Result;

                // The follow-up requests use onrAsInt of the returned record rather than
                // data.DetailOnr, together with the original onrgnr. Each one starts only after
                // the previous one has completed, and a null or empty result leaves its section
                // hidden.
                if (personlist != null && personlist.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // A fresh collection is filled completely and then assigned once to
                        // ItemsSource.
                        ObservableCollection<itemBase> ls = new ObservableCollection<itemBase>();

                        //add to listview
                        foreach (var item in personlist)
                        {
                            // Entries that are null or have no person are skipped. From each
                            // remaining entry only the first person is used, and it takes the
                            // entry's funktion. For example, three entries where one has an empty
                            // person list yield two rows.
                            if (item != null && item.person.Count > 0)
                            {
                                personItem person = new personItem();
                                person.loadFromJson(connection.Gnr, false, item.person.First());
                                person.Funktion = item.funktion;
                                ls.Add(person);
                            }
                        }

                        //set listviews
                        if (lvPersons != null)
                        {
                            // The persons section gets no header label, unlike the other four. The
                            // list is attached and the section made visible here even when every
                            // entry was skipped.
                            lvPersons.ItemsSource = ls;
                            slPerson.Children.Add(lvPersons);
                            slPerson.IsVisible = true;
                        }
                        if (personLine != null)
                        {
                            // The separator appears only if at least one row survived filtering.
                            // If all entries were skipped, the line stays hidden while the empty
                            // section becomes visible.
                            personLine.IsVisible = ls.Count > 0;
                        }
                    });
                }

                //formulare
                var formularlist = connection.getDataList<jsonFormularListItem>(Gem2GoHttpConnection.Gem2GoFunktion.ABTEILUNGFORMULAR.ToString(), new KeyValuePair<string, string>[]{
                new KeyValuePair<string, string>("detailonr",abteilunglist.First().onrAsInt.ToString()),
                new KeyValuePair<string, string>("onrgnr",data.DetailOnrGnr.ToString())
                }).Result;

                // Each form entry is converted one-to-one, without the filtering used for persons.
                if (formularlist != null && formularlist.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ObservableCollection<itemBase> ls = new ObservableCollection<itemBase>();

                        //add to listview
                        foreach (var item in formularlist)
                        {
                            formularItem formular = new formularItem();
                            formular.loadFromJson(connection.Gnr, false, item);
                            ls.Add(formular);
                        }

                        //set listviews
                        if (lvFormular != null)
                        {
                            lvFormular.ItemsSource = ls;
                            // The header label is created at fill time and placed above the list.
                            // Its AltText appends the lblUeberschrift resource to the label text,
                            // separated by a single space.
                            lblFormular = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            lblFormular.Text = AppResourceTexts.lblFormulare;
                            lblFormular.AltText = lblFormular.Text + " " + AppResourceTexts.lblUeberschrift;
                            slFormular.Children.Add(lblFormular);
                            slFormular.Children.Add(lvFormular);
                            slFormular.IsVisible = true;
                        }
                        if (formularLine != null)
                        {
                            // ls.Count is always positive here because formularlist had entries
                            // and none are dropped, so the line becomes visible whenever
                            // formularLine exists.
                            formularLine.IsVisible = ls.Count > 0;
                        }
                    });
                }

                //zuständigkeit
                var zustaendigkeitlist = connection.getDataList<jsonZustaendigkeitListItem>(Gem2GoHttpConnection.Gem2GoFunktion.ABTEILUNGZUSTAENDIGKEIT.ToString(), new KeyValuePair<string, string>[]{
                new KeyValuePair<string, string>("detailonr",abteilunglist.First().onrAsInt.ToString()),
                new KeyValuePair<string, string>("onrgnr",data.DetailOnrGnr.ToString())
                }).Result;

                // Responsibility entries follow the same one-to-one fill, header and reveal
                // pattern as the forms.
                if (zustaendigkeitlist != null && zustaendigkeitlist.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ObservableCollection<itemBase> ls = new ObservableCollection<itemBase>();

                        //add to listview
                        foreach (var item in zustaendigkeitlist)
                        {
                            zustaendigkeitItem zustaendigkeit = new zustaendigkeitItem();
                            zustaendigkeit.loadFromJson(connection.Gnr, false, item);
                            ls.Add(zustaendigkeit);
                        }

                        //set listviews
                        if (lvZustaendigkeit != null)
                        {
                            lvZustaendigkeit.ItemsSource = ls;
                            lblZustaendigkeit = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            lblZustaendigkeit.Text = AppResourceTexts.lblZustaendigkeiten;
                            lblZustaendigkeit.AltText = lblZustaendigkeit.Text + " " + AppResourceTexts.lblUeberschrift;
                            slZustaendigkeit.Children.Add(lblZustaendigkeit);
                            slZustaendigkeit.Children.Add(lvZustaendigkeit);
                            slZustaendigkeit.IsVisible = true;
                        }
                        if (zustaendigkeitLine != null)
                        {
                            zustaendigkeitLine.IsVisible = ls.Count > 0;
                        }
                    });
                }

                //Verordnungen
                var verordnunglist = connection.getDataList<jsonVerordnungListItem>(Gem2GoHttpConnection.Gem2GoFunktion.ABTEILUNGVERORDNUNG.ToString(), new KeyValuePair<string, string>[]{
                new KeyValuePair<string, string>("detailonr",abteilunglist.First().onrAsInt.ToString()),
                new KeyValuePair<string, string>("onrgnr",data.DetailOnrGnr.ToString())
                }).Result;

                // Ordinances are filled the same way. Because each request blocks before the next
                // starts, a slow ordinance request also delays the fees section.
                if (verordnunglist != null && verordnunglist.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ObservableCollection<itemBase> ls = new ObservableCollection<itemBase>();

                        //add to listview
                        foreach (var item in verordnunglist)
                        {
                            verordnungItem verordnung = new verordnungItem();
                            verordnung.loadFromJson(connection.Gnr, false, item);
                            ls.Add(verordnung);
                        }

                        //set listviews
                        if (lvVerordnung != null)
                        {
                            lvVerordnung.ItemsSource = ls;
                            lblVerordnung = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            lblVerordnung.Text = AppResourceTexts.lblVerordnungen;
                            lblVerordnung.AltText = lblVerordnung.Text + " " + AppResourceTexts.lblUeberschrift;
                            slVerordnung.Children.Add(lblVerordnung);
                            slVerordnung.Children.Add(lvVerordnung);
                            slVerordnung.IsVisible = true;
                        }
                        if (verordnungLine != null)
                        {
                            verordnungLine.IsVisible = ls.Count > 0;
                        }
                    });
                }

                //Gebuehren
                var gebuehrlist = connection.getDataList<jsonGebuehrListItem>(Gem2GoHttpConnection.Gem2GoFunktion.ABTEILUNGGEBUEHREN.ToString(), new KeyValuePair<string, string>[]{
                new KeyValuePair<string, string>("detailonr",abteilunglist.First().onrAsInt.ToString()),
                new KeyValuePair<string, string>("onrgnr",data.DetailOnrGnr.ToString())
                }).Result;

                // Fees are the last list to load; the gebuehrItem objects built here are the ones
                // the fee tap handler casts and may modify.
                if (gebuehrlist != null && gebuehrlist.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ObservableCollection<itemBase> ls = new ObservableCollection<itemBase>();

                        //add to listview
                        foreach (var item in gebuehrlist)
                        {
                            gebuehrItem gebuehr = new gebuehrItem();
                            gebuehr.loadFromJson(connection.Gnr, false, item);
                            ls.Add(gebuehr);
                        }

                        //set listviews
                        if (lvGebuehr != null)
                        {
                            lvGebuehr.ItemsSource = ls;
                            lblGebuehr = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            lblGebuehr.Text = AppResourceTexts.lblGebuehren;
                            lblGebuehr.AltText = lblGebuehr.Text + " " + AppResourceTexts.lblUeberschrift;
                            slGebuehr.Children.Add(lblGebuehr);
                            slGebuehr.Children.Add(lvGebuehr);
                            slGebuehr.IsVisible = true;
                        }
                        if (gebuehrLine != null)
                        {
                            gebuehrLine.IsVisible = ls.Count > 0;
                        }
                    });
                }
            }
        }
    }
}
