/*
 * Shows the detail page of one gemeindebetrieb record. loadDetailData fetches the record and, when
 * exactly one comes back, its form groups, blocking on both HTTP results. It then posts all UI
 * building to the main thread, where itemData is filled and the page is assembled: action bar
 * items, header, contact block, opening times, HTML text, person and responsibility lists, forms,
 * extra HTML and a map. A local firstContainer flag is shared by these steps to place separator
 * lines between blocks. getOnMapClickData and AddOeffnungszeiten read itemData, so they only
 * produce content after loadDetailData has set it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using zentero.data.sql;
using zentero.data.json;
using zentero.data;
using Newtonsoft.Json;
using static zentero.data.Gem2GoHttpConnection;
using System.Collections.ObjectModel;
using Syncfusion.SfPicker.XForms;
using Xamarin.Essentials;

namespace Gem2Go.views
{
    public class gemeindebetriebDetailView : MasterDetailView
    {
        #region Constructor
        /// <summary>
        /// itemData starts as null, so getOnMapClickData returns null until loadDetailData has
        /// filled it on the main thread.
        /// </summary>
        public gemeindebetriebDetailView()
        {
            itemData = null;
        }
        #endregion

        /// <summary>
        /// Diese Funktion liefert zurück ob auf diesem Detailview die shareFunction ausgeführt werden kann
        /// </summary>
        /// <returns></returns>
        public override bool CanShare()
        {
            return true;
        }

        /// <summary>
        /// Reacts only to ItemTappedEventArgs and ignores any other event args. It casts the tapped
        /// item to itemBase and requests a generic view that runs the given function with that item
        /// as source. The person list uses it with personDetail and the responsibility list with
        /// kontaktDetail.
        /// </summary>
        protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoFunktion fnkt)
        {
            if (e is ItemTappedEventArgs ie)
            {
                OnSwitchContent(sender, new LoadContentEventArgs()
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fnkt,
                    SourceItemData = (itemBase)ie.Item
                });
            }
        }

        /// <summary>
        /// Builds a map payload with a single pin taken from the loaded record's coordinates,
        /// title, photo and map icon.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            if (itemData == null) return null;
            var md = new mapViewData();
            md.Pins = new List<mapViewDataPin>();
            md.Pins.Add(new mapViewDataPin()
            {
                Latitude = itemData.Latitude,
                Longitude = itemData.Longitude,
                PinTitle = itemData.Title,
                PinFoto = itemData.Foto,
                PinIcon = itemData.MapIcon,
                PinIconDesc = itemData.MapIconDesc
            });
            return md;
        }


        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // The lookup key is the pair detailonr/onrgnr from the loading data. Calling .Result
            // blocks until the request completes, so all network work finishes before any UI work
            // is posted.
            List<jsonGemeindeBetriebListItem> gemeindeBetrieblist = connection.getDataList<jsonGemeindeBetriebListItem>(data.Funktion.ToString(),
                     new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                     new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            // The page is built only for exactly one match. A null list, an empty list or several
            // matches leave the view without content.
            if (gemeindeBetrieblist != null && gemeindeBetrieblist.Count == 1)
            {
                // The forms request uses the onr of the loaded record, read through the
                // jsonDataItem cast, rather than data.DetailOnr. It runs here, before switching
                // threads, so the main-thread lambda never waits on the network.
                List<jsonFormularListItem> formularlist = connection.getDataList<jsonFormularListItem>(Gem2GoFunktion.GetFormView.ToString(),
                    new KeyValuePair<string, string>("detailonr", ((jsonDataItem)gemeindeBetrieblist[0]).onrAsInt.ToString()),
                    new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

                Device.BeginInvokeOnMainThread(() =>
                {
                    // firstContainer starts false and becomes true after a block is added. Later
                    // blocks test it to put a separator line in front of themselves, so the first
                    // block on the page gets none.
                    bool firstContainer = false;
                    itemData = new gemeindebetriebItem();
                    itemData.loadFromJson(connection.Gnr, false, gemeindeBetrieblist[0]);

                    // The phone action uses the first non-empty number of AdrTel1, AdrTel2 and
                    // KonTel1. Example: if AdrTel1 is empty and AdrTel2 is set, the action dials
                    // AdrTel2 with Title as surname. Only the contact-person variant carries first
                    // name and titles.
                    if (!string.IsNullOrEmpty(itemData.AdrTel1))
                    {
                        addActionBarItem(ActionType.Telefon, new ContactData() { Telefon1 = itemData.AdrTel1, Nachname = itemData.Title });
                    }
                    else if (!string.IsNullOrEmpty(itemData.AdrTel2))
                    {
                        addActionBarItem(ActionType.Telefon, new ContactData() { Telefon1 = itemData.AdrTel2, Nachname = itemData.Title });
                    }
                    else if (!string.IsNullOrEmpty(itemData.KonTel1))
                    {
                        addActionBarItem(ActionType.Telefon, new ContactData() { Telefon1 = itemData.KonTel1, Vorname = itemData.KonVorname, Nachname = itemData.KonNachname, TitelVorangestellt = itemData.KonTitel, TitelNachgestellt = itemData.KonHTitel });
                    }

                    // The mail action prefers the address e-mail. Otherwise it uses the contact
                    // person's e-mail together with their name parts. If both are empty, no mail
                    // action is added.
                    if (!string.IsNullOrEmpty(itemData.AdrEmail))
                    {
                        addActionBarItem(ActionType.Mail, new ContactData() { EMail = itemData.AdrEmail, Nachname = itemData.Title });
                    }
                    else if (!string.IsNullOrEmpty(itemData.KonEmail))
                    {
                        addActionBarItem(ActionType.Mail, new ContactData() { EMail = itemData.KonEmail, Vorname = itemData.KonVorname, Nachname = itemData.KonNachname, TitelVorangestellt = itemData.KonTitel, TitelNachgestellt = itemData.KonHTitel });
                    }

                    // A contact card is built from the address when a street or AdrTel1 exists,
                    // with AdrTel2 stored as Mobile. Otherwise it is built from the contact person
                    // when either name part is set. If neither applies, no card is added.
                    if (!string.IsNullOrEmpty(itemData.AdrStrasse) || !string.IsNullOrEmpty(itemData.AdrTel1))
                    {
                        addActionBarItem(ActionType.Contact, new ContactData()
                        {
                            Nachname = itemData.Title,
                            Telefon1 = itemData.AdrTel1,
                            Mobile = itemData.AdrTel2,
                            Strasse = itemData.AdrStrasse,
                            Hausnummer = itemData.AdrHNr,
                            Plz = itemData.AdrPlz,
                            Ort = itemData.AdrOrt,
                            EMail = itemData.AdrEmail,
                            Web = itemData.AdrLink
                        });
                    }
                    else if (!string.IsNullOrEmpty(itemData.KonVorname) || !string.IsNullOrEmpty(itemData.KonNachname))
                    {
                        addActionBarItem(ActionType.Contact, new ContactData()
                        {
                            Vorname = itemData.KonVorname,
                            Nachname = itemData.KonNachname,
                            TitelVorangestellt = itemData.KonTitel,
                            TitelNachgestellt = itemData.KonHTitel,
                            Telefon1 = itemData.KonTel1,
                            Strasse = itemData.KonAdress,
                            EMail = itemData.KonEmail
                        });

                    }
                    // This call must come after the action bar items above, because its fourth
                    // argument is computed from hasActionBarItems(). addActionsGrid follows it.
                    LoadStartElements(itemData.Image, itemData.Title, null, !hasActionBarItems(), false, true);
                    addActionsGrid();
                    // The contact block is built once here. It is placed either before the text
                    // (type 4200) or after the opening times (any other type), so it is added at
                    // most once.
                    StackLayout contactBlock = addContactBlock(AppResourceTexts.contactAdress, new MasterDetailView.ContactBlockData()
                    {
                        Strasse = itemData.AdrStrasse,
                        Hausnummer = itemData.AdrHNr,
                        Plz = itemData.AdrPlz,
                        Ort = itemData.AdrOrt,
                        Telefon1 = itemData.AdrTel1,
                        Telefon2 = itemData.AdrTel2,
                        EMail = itemData.AdrEmail,
                        Web = itemData.AdrLink,
                        WebBez = itemData.AdrLinkBez
                    }, MasterDetailView.ContactBlockVerwendung.Kontakt);
                    // With Darstellungkontakttypid 4200, the order is contact block, opening
                    // times, then HTML text. With any other value, the order is HTML text, opening
                    // times, then contact block.
                    if (itemData.Darstellungkontakttypid == 4200)
                    {
                        if (contactBlock != null)
                        {
                            if (firstContainer)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            firstContainer = true;
                            addContainer(ContainerType.Content, contactBlock, true, true, true);
                        }
                        // The separator before the opening times depends only on Zeiten.
                        // AddOeffnungszeiten is called anyway and may add Oeffnungszeiten content
                        // or nothing.
                        if (!string.IsNullOrEmpty(itemData.Zeiten))
                        {
                            if (firstContainer)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            firstContainer = true;
                        }
                        AddOeffnungszeiten();
                    }
                    if (!string.IsNullOrEmpty(itemData.Text))
                    {
                        // The record's HTML body is rendered full width. On iOS, view resizing is
                        // turned off and the view fills both directions. The HTML is assigned
                        // after the container is added.
                        WebViewRender textContent = new WebViewRender(false, false, true)
                        {
                            NoBounces = true
                        };
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            textContent.NoWebViewResize = true;
                            textContent.VerticalOptions = LayoutOptions.FillAndExpand;
                            textContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                        }
                        if (firstContainer)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        firstContainer = true;
                        addContainer(ContainerType.FullWidth, textContent);
                        textContent.HtmlBodyContent = itemData.Text;
                    }

                    // This is the counterpart of the 4200 branch above. Here the opening times
                    // follow the text.
                    if (itemData.Darstellungkontakttypid != 4200)
                    {
                        if (!string.IsNullOrEmpty(itemData.Zeiten))
                        {
                            if (firstContainer)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            firstContainer = true;
                        }
                        AddOeffnungszeiten();
                    }

                    if (contactBlock != null && itemData.Darstellungkontakttypid != 4200)
                    {
                        if (firstContainer)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        firstContainer = true;
                        addContainer(ContainerType.Content, contactBlock, true, true, true);
                    }


                    //PERSONEN TAILIEREN

                    List<fuehrungspersonItem> f = new List<fuehrungspersonItem>();
                    // The person list collects up to three leading persons, in order Person1 to
                    // Person3 and skipping nulls, followed by all Mitarbeiter.
                    if (itemData.Person1 != null)
                    {
                        f.Add(itemData.Person1);
                    }
                    if (itemData.Person2 != null)
                    {
                        f.Add(itemData.Person2);
                    }
                    if (itemData.Person3 != null)
                    {
                        f.Add(itemData.Person3);
                    }
                    if (itemData.Mitarbeiter != null && itemData.Mitarbeiter.Count > 0)
                    {
                        f.AddRange(itemData.Mitarbeiter);
                    }
                    if (f.Count > 0)
                    {
                        // The list does not scroll and is sized to show every row. Its height is
                        // RowHeight times the count plus 5; for example, a 60-point row and 4
                        // persons give 245.
                        TorreviaListView lvPersons = new TorreviaListView(false);
                        lvPersons.CanScroll = false;
                        lvPersons.ItemsSource = new ObservableCollection<itemBase>(f);
                        // A tap opens personDetail for the tapped person. Resetting SelectedItem
                        // keeps the row from staying selected.
                        lvPersons.ItemTapped += (object sender, ItemTappedEventArgs e) =>
                        {
                            DoSwitchContent(sender, e, Gem2GoFunktion.personDetail);
                            lvPersons.SelectedItem = null;
                        };
                        lvPersons.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                        lvPersons.HeightRequest = (lvPersons.RowHeight * f.Count) + 5;
                        // The third template argument is true unless the app runs as
                        // Gem2GoSOLNOREN. Even and odd rows differ only in the first flag.
                        lvPersons.ItemTemplate = new AlternateColorDataTemplateSelector()
                        {
                            EvenTemplate = getPersonItemTemplateItem(true, false, (App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNOREN)),
                            OddTemplate = getPersonItemTemplateItem(false, false, (App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNOREN))
                        };
                        if (firstContainer)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        firstContainer = true;
                        addContainer(ContainerType.ListOnDetail, lvPersons);
                    }

                    //ZUSTÄNDIGKEITEN
                    if (itemData.Zustaendigkeiten != null && itemData.Zustaendigkeiten.Count > 0)
                    {
                        StackLayout zustand = new StackLayout();
                        // The header label's AltText appends the heading suffix to its visible
                        // text.
                        TextLabel txtZustaendigkeiten = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        txtZustaendigkeiten.Text = AppResourceTexts.lblZustaendigkeiten;
                        txtZustaendigkeiten.AltText = txtZustaendigkeiten.Text + " " + AppResourceTexts.lblUeberschrift;
                        zustand.Children.Add(txtZustaendigkeiten);

                        TorreviaListView lvZustaendigkeiten = new TorreviaListView(false);
                        lvZustaendigkeiten.CanScroll = false;
                        lvZustaendigkeiten.ItemsSource = new ObservableCollection<itemBase>(itemData.Zustaendigkeiten);
                        lvZustaendigkeiten.ItemTapped += (object sender, ItemTappedEventArgs e) =>
                        {
                            DoSwitchContent(sender, e, Gem2GoFunktion.kontaktDetail);
                            lvZustaendigkeiten.SelectedItem = null;
                        };
                        lvZustaendigkeiten.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                        lvZustaendigkeiten.HeightRequest = (lvZustaendigkeiten.RowHeight * itemData.Zustaendigkeiten.Count) + 5;
                        // The stripe flags depend on how many container blocks exist at this
                        // point. With an even count, EvenTemplate gets false and OddTemplate gets
                        // true; with an odd count, the two are swapped.
                        lvZustaendigkeiten.ItemTemplate = new AlternateColorDataTemplateSelector()
                        {
                            EvenTemplate = getSimpleItemTemplate((containerBlocks.Count % 2 == 0 ? false : true)),
                            OddTemplate = getSimpleItemTemplate(!(containerBlocks.Count % 2 == 0 ? false : true))
                        };
                        zustand.Children.Add(lvZustaendigkeiten);

                        if (firstContainer)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        firstContainer = true;
                        addContainer(ContainerType.ListOnDetail, zustand);
                    }

                    // formularListItem is replaced on every load and filled with one formularItem
                    // per JSON form group.
                    formularListItem = new List<formularItem>();
                    if (formularlist != null && formularlist.Count > 0)
                    {
                        foreach (var jsonItem in formularlist)
                        {
                            formularItem item = new formularItem();
                            item.loadFromJson(connection.Gnr, true, jsonItem);
                            if (item != null)
                            {
                                formularListItem.Add(item);
                            }
                        }

                        if (formularListItem != null && formularListItem.Count > 0)
                        {
                            if (firstContainer)
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }
                            firstContainer = true;

                            // Flattens the groups into one list of forms. Each form gets its
                            // group's Bezeichnung in TypoBez, and groups whose formulare is null
                            // are skipped.
                            List<formularItem> newTableList = new List<formularItem>();
                            foreach (var t in formularListItem)
                            {
                                if (t.formulare != null)
                                {
                                    foreach (var formular in t.formulare)
                                    {
                                        formular.TypoBez = t.Bezeichnung;
                                        newTableList.Add(formular);
                                    }
                                }

                            }
                            if (newTableList != null && newTableList.Any())
                            {
                                StackLayout formView = new StackLayout();

                                TorreviaListView lvFormular = new TorreviaListView(false);
                                lvFormular.CanScroll = false;
                                // Taps on forms are routed by URL. A URL containing
                                // getdocument.ashx, compared in lower case, opens as a file action
                                // with name, URL, size and extension. Any other non-null URL opens
                                // as a web action. A null URL only resets the selection.
                                lvFormular.ItemTapped += (object sender, ItemTappedEventArgs e) =>
                                {
                                    var ie = (formularItem)e.Item;
                                    if (ie.Url != null)
                                    {
                                        if (ie.Url.ToLower().Contains("getdocument.ashx"))
                                        {
                                            OnSwitchContent(this, new MasterDetailView.ActionLoadEventArgs()
                                            {
                                                TypeOfAction = MasterDetailView.ActionType.File,
                                                ActionValue =
                                                 new MasterDetailView.FileData()
                                                 {
                                                     FileBez = ie.Bezeichnung,
                                                     FileUrl = ie.Url,
                                                     FileSize = ie.Dateisize,
                                                     FileExtension = ie.Dateiextension
                                                 }
                                            });
                                        }
                                        else
                                        {
                                            OnSwitchContent(this, new MasterDetailView.ActionLoadEventArgs()
                                            { TypeOfAction = MasterDetailView.ActionType.Web, ActionValue = ie.Url });
                                        }
                                    }

                                    lvFormular.SelectedItem = null;
                                };
                                lvFormular.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                                // The forms list uses fixed stripe flags (true for even rows,
                                // false for odd) and, unlike the other two lists, sets no
                                // HeightRequest.
                                lvFormular.ItemTemplate = new AlternateColorDataTemplateSelector()
                                {
                                    EvenTemplate = getSimpleItemTemplate(true),
                                    OddTemplate = getSimpleItemTemplate(false)
                                };
                                lvFormular.ItemsSource = new ObservableCollection<itemBase>(newTableList);

                                TextLabel txtFormularBeschr = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                txtFormularBeschr.Text = AppResourceTexts.lblFormulare;
                                txtFormularBeschr.AltText = txtFormularBeschr.Text + " " + AppResourceTexts.lblUeberschrift;

                                formView.Children.Add(txtFormularBeschr);
                                formView.Children.Add(lvFormular);
                                addContainer(ContainerType.ListOnDetail, formView);

                            }

                        }
                    }

                    // Extra HTML is rendered full width. Link handling is attached only when
                    // KioskGnr is greater than 0. Then a URL starting with "http", which includes
                    // https, opens an htmlLinkDetail view and the handler returns true. Any other
                    // URL returns whether it differs from about:blank.
                    if (!string.IsNullOrEmpty(itemData.VorHtml))
                    {
                        WebViewRender vorHtml = new WebViewRender(true, false, true);
                        if (App.KioskGnr > 0)
                        {
                            vorHtml.AllowLinkKlick = true;
                            vorHtml.OnNavigateTo += (object s, Uri u) =>
                            {
                                string url = u.ToString();
                                if (url.StartsWith("http"))
                                {
                                    OnSwitchContent(this, new LoadContentEventArgs()
                                    {
                                        SourceItemData = new htmlLinkItem() { Url = url },
                                        TargetFunktion = Gem2GoFunktion.htmlLinkDetail,
                                        Target = LoadContentEventArgs.SwitchTarget.GenericView
                                    });
                                    return true;
                                }
                                return url != "about:blank";
                            };
                        }
                        vorHtml.HtmlBodyContent = itemData.VorHtml;
                        addContainer(ContainerType.FullWidth, vorHtml);

                    }

                    // The map appears only when neither coordinate is NaN. A separator line always
                    // comes before it, regardless of firstContainer, and the map bar button is
                    // switched on.
                    if (!double.IsNaN(itemData.Latitude) && !double.IsNaN(itemData.Longitude))
                    {
                        addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        addContainer(ContainerType.FullWidth, GetMap(new mapViewDataPin()
                        {
                            Latitude = itemData.Latitude,
                            Longitude = itemData.Longitude,
                            PinTitle = itemData.Title,
                            PinFoto = itemData.Foto,
                            PinIcon = itemData.MapIcon,
                            PinIconDesc = itemData.MapIconDesc
                        }, connection, this));
                        OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                        firstContainer = true;
                    }




                });
            }
        }

        /// <summary>
        /// Set on the main thread inside loadDetailData. getOnMapClickData and AddOeffnungszeiten
        /// read it.
        /// </summary>
        private gemeindebetriebItem itemData { get; set; }
        /// <summary>
        /// Holds the form groups of the last load. It is rebuilt from the server list each time
        /// loadDetailData builds the page.
        /// </summary>
        private List<formularItem> formularListItem { get; set; }

        /// <summary>
        /// Needs itemData to be set. It handles two HTML sources: Oeffnungszeiten, headed by
        /// Oeffnungszeitenue, and Zeiten. An Open or Closed status adds its green or red status
        /// label with that header as a separate container right away. Any other status keeps the
        /// header for the HTML block instead.
        /// </summary>
        private void AddOeffnungszeiten()
        {
            WebViewRender oeffnungszeitenWebView = null;
            TextLabel txtOeffnungszeitenHeader = null;
            // This part runs when Oeffnungszeiten has text or the status is not Unknown. So a
            // known status alone still adds the status label.
            if (!string.IsNullOrEmpty(itemData.Oeffnungszeiten) || itemData.Oeffnungsstatus != Oeffnungsstatus.Unknown)
            {
                TextLabel txtoz = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                txtoz.Text = itemData.Oeffnungszeitenue;
                txtoz.AltText = txtoz.Text + " " + AppResourceTexts.lblUeberschrift;
                TextLabel txtOpen = null;
                switch (itemData.Oeffnungsstatus)
                {
                    case Oeffnungsstatus.Open:
                        txtOpen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        txtOpen.Text = AppResourceTexts.lblNowOpen;
                        txtOpen.TextColor = Color.Green;
                        addContainer(ContainerType.Content, txtOpen, txtoz);
                        break;
                    case Oeffnungsstatus.Closed:
                        txtOpen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        txtOpen.Text = AppResourceTexts.lblNowClosed;
                        txtOpen.TextColor = Color.Red;
                        addContainer(ContainerType.Content, txtOpen, txtoz);
                        break;
                    default:
                        txtOeffnungszeitenHeader = txtoz;
                        break;
                }
                if (!string.IsNullOrEmpty(itemData.Oeffnungszeiten))
                {
                    oeffnungszeitenWebView = new WebViewRender(true, false, true);
                    oeffnungszeitenWebView.HtmlBodyContent = itemData.Oeffnungszeiten;
                }
            }
            WebViewRender zeitenWebView = null;
            TextLabel txtZeiten = null;
            // Zeiten gets its own open-times header only when Oeffnungszeiten is empty. Otherwise
            // it shares the block under the Oeffnungszeiten header.
            if (!string.IsNullOrEmpty(itemData.Zeiten))
            {
                if (string.IsNullOrEmpty(itemData.Oeffnungszeiten))
                {
                    txtZeiten = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    txtZeiten.Text = AppResourceTexts.lblOpenTimes;
                    txtZeiten.AltText = txtZeiten.Text + " " + AppResourceTexts.lblUeberschrift;
                }
                zeitenWebView = new WebViewRender(true, false, true);
                zeitenWebView.HtmlBodyContent = itemData.Zeiten;
            }
            // When Oeffnungszeiten exists, it and any Zeiten view share one full-width container.
            // Otherwise Zeiten stands alone. Example: status Open, Oeffnungszeiten empty and
            // Zeiten set give a status container, then Zeiten with the open-times header.
            if (oeffnungszeitenWebView != null)
            {
                addContainer(ContainerType.FullWidth, oeffnungszeitenWebView, txtOeffnungszeitenHeader, zeitenWebView, txtZeiten);
            }
            else if (zeitenWebView != null)
            {
                addContainer(ContainerType.FullWidth, zeitenWebView, txtZeiten);
            }
        }
    }
}
