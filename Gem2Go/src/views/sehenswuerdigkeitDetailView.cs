/*
 * Builds the detail page for one sight record. loadDetailData fetches the record for the requested
 * detail and group numbers and waits on each request's Result. It fills itemData from the first
 * result and, when that result's flags ask for it, also fetches linked calendar entries and up to
 * five events into prepared list views. All view work is then queued to the main thread. There,
 * phone, mail and contact buttons are picked by a fallback order over the address, two contact
 * persons and a board member, and the sections are appended in a fixed order through addContainer.
 * getKalenderItemTemplate supplies the row templates for both lists, DoSwitchContent turns a tap
 * into a navigation request, and getOnMapClickData reuses itemData to give the map a single pin.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.XForms.Shimmer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Color = Xamarin.Forms.Color;
using Device = Xamarin.Forms.Device;
using Label = Xamarin.Forms.Label;

#endregion

namespace Gem2Go.views
{
    public class sehenswuerdigkeitDetailView : MasterDetailView
    {
        /// <summary>
        /// Converter handed to the image URL binding in the row template built by
        /// getKalenderItemTemplate.
        /// </summary>
        private ImageSourceValueConverter imageSrcConverter;
        /// <summary>
        /// Label slot shared by several sections of the main-thread layout code. Each section
        /// overwrites it before adding it, so afterwards it holds only the last label built.
        /// </summary>
        private TextLabel lbl;

        /// <summary>
        /// Record shown by this page. The constructor creates it empty, loadDetailData fills it
        /// with loadFromJson, and both the layout code and getOnMapClickData read from it.
        /// </summary>
        private sehenswuerdigkeitItem itemData { get; set; }

        /// <summary>
        /// Starts with an empty record, so itemData is not null before any data has been loaded.
        /// </summary>
        public sehenswuerdigkeitDetailView()
        {
            itemData = new sehenswuerdigkeitItem();
        }
        /// <summary>
        /// Tells the host page that this detail view offers sharing.
        /// </summary>
        public override bool CanShare()
        {
            return true;
        }

        /// <summary>
        /// Gives the map a list with a single pin built from the record's coordinates, title, photo
        /// and map icon. Returns null when there is no record.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            if (itemData == null) return null;
            var data = new mapViewData {Pins = new List<mapViewDataPin>()};

            data.Pins.Add(new mapViewDataPin
            {
                Latitude = itemData.Latitude,
                Longitude = itemData.Longitude,
                PinTitle = itemData.Title,
                PinFoto = itemData.foto,
                PinIcon = itemData.MapIcon,
                PinIconDesc = itemData.MapIconDesc
            });

            return data;
        }

        /// <summary>
        /// Requests the item for data.Funktion, passing the detail and group numbers as the query
        /// pairs "detailonr" and "onrgnr", and blocks on Result. If the list is null or empty,
        /// nothing is built. Otherwise only items[0] is used and any further entries are ignored.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            var items = connection
                .getDataList<jsonSehenswuerdigkeitListItem>(data.Funktion.ToString(), new[]
                {
                    new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                    new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())
                }).Result;
            if (items != null && items.Count > 0)
            {
                // The JSON lists stay null unless their section is requested. The item lists start
                // empty, so the later Count reads have a list to work on.
                List<jsonKalenderListItem> jsonKalender = null;
                var kalender = new List<kalenderItem>();

                List<jsonVeranstaltungListItem> jsonVeranstaltung = null;
                var veranstaltungen = new List<veranstaltungItem>();

                // Must run before the calendar and event requests, because those read onrAsInt and
                // onrGnrAsInt from the loaded record rather than from the incoming request data.
                itemData.loadFromJson(connection.Gnr, false, items[0]);

                // Holders for the two optional lists. A skipped or empty section leaves its holder
                // without children, and the main-thread code adds a holder only when it has
                // children.
                var slKalender = new StackLayout();
                var slVeranstaltungen = new StackLayout();

                // Only an explicit true on the first result triggers the calendar request; false
                // skips the whole calendar section.
                if (items[0].showkalendar == true)
                {
                    // Fetches calendar entries tied to this record, using the kalender function
                    // name and the record's own ids as "detailonr" and "onrgnr".
                    jsonKalender = connection.getDataList<jsonKalenderListItem>(
                        Gem2GoHttpConnection.Gem2GoFunktion.kalender.ToString(),
                        new[]
                        {
                            new KeyValuePair<string, string>("detailonr", itemData.onrAsInt.ToString()),
                            new KeyValuePair<string, string>("onrgnr", itemData.onrGnrAsInt.ToString())
                        }).Result;
                    if (jsonKalender != null && jsonKalender.Count > 0)
                    {
                        // Section header for the calendar list. AltText is the header text
                        // followed by the heading resource text.
                        var kalenderLabel = LayoutSettings
                            .getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        kalenderLabel.Text = AppResourceTexts.lblKalenderTermine;
                        kalenderLabel.AltText = $"{kalenderLabel.Text} {AppResourceTexts.lblUeberschrift}";

                        kalender = new List<kalenderItem>();
                        // Converts every calendar entry with no upper limit, unlike the events
                        // list below, which keeps at most five.
                        for (var i = 0; i < jsonKalender.Count; i++)
                        {
                            var currentItem = new kalenderItem();
                            currentItem.loadFromJson(connection.Gnr, true, jsonKalender[i]);
                            if (currentItem != null) kalender.Add(currentItem);
                        }

                        var kalenderList = new TorreviaListView(false);
                        // True when at least one entry has a photo. It decides whether rows
                        // reserve an image column, so all rows line up even when only some entries
                        // have photos.
                        var hasImages = kalender.Any(x => !string.IsNullOrEmpty(x.foto));
                        // The even and odd templates differ only in the theme color names they
                        // bind for the row and shimmer backgrounds.
                        var kalenderTemplateSelector = new AlternateColorDataTemplateSelector
                        {
                            EvenTemplate = getKalenderItemTemplate(hasImages, false, true),
                            OddTemplate = getKalenderItemTemplate(hasImages, false, false)
                        };
                        kalenderList.ItemTemplate = kalenderTemplateSelector;
                        kalenderList.ItemsSource = new ObservableCollection<itemBase>(kalender);
                        // Height is fixed up front as row height times entry count, plus 10 scaled
                        // by reduzeFaktor. For example, a row height of 60, three entries and a
                        // reduzeFaktor of 1 give 60 * 3 + 10 = 190.
                        kalenderList.HeightRequest =
                            (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) *
                             kalender.Count) + (10 * LayoutSettings.reduzeFaktor);
                        // A tap on a row goes through DoSwitchContent with the kalenderDetail
                        // function, so the tapped calendar item opens in its own detail view.
                        kalenderList.ItemTapped +=
                            (s, e) => DoSwitchContent(s, e, Gem2GoHttpConnection.Gem2GoFunktion.kalenderDetail);
                        // Uses the same list item height as the HeightRequest calculation above,
                        // so the fixed height covers every row.
                        kalenderList.RowHeight =
                            (int) LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);

                        // Header first, then the list. The holder is only attached to the page
                        // later, on the main thread.
                        slKalender.Children.Add(kalenderLabel);
                        slKalender.Children.Add(kalenderList);
                    }
                }

                // Events section. It mirrors the calendar section and runs only when showva on the
                // first result is explicitly true.
                if (items[0].showva == true)
                {
                    // Uses the Veranstaltungen function name with the same ids taken from the
                    // loaded record.
                    jsonVeranstaltung = connection.getDataList<jsonVeranstaltungListItem>(
                        Gem2GoHttpConnection.Gem2GoFunktion.Veranstaltungen.ToString(),
                        new[]
                        {
                            new KeyValuePair<string, string>("detailonr", itemData.onrAsInt.ToString()),
                            new KeyValuePair<string, string>("onrgnr", itemData.onrGnrAsInt.ToString())
                        }).Result;
                    if (jsonVeranstaltung != null && jsonVeranstaltung.Count > 0)
                    {
                        var vLabel = LayoutSettings
                            .getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        vLabel.Text = AppResourceTexts.lblVeranstaltungsTermine;
                        vLabel.AltText = $"{vLabel.Text} {AppResourceTexts.lblUeberschrift}";

                        veranstaltungen = new List<veranstaltungItem>();
                        // Take(5) caps the list at five events. With the 60-unit row example, the
                        // list height is then at most 5 * 60 + 10 = 310.
                        foreach (var current in jsonVeranstaltung.Take(5))
                        {
                            var currentItem = new veranstaltungItem();
                            currentItem.loadFromJson(connection.Gnr, true, current);
                            if (currentItem != null) veranstaltungen.Add(currentItem);
                        }

                        var vList = new TorreviaListView(false);
                        // Event items expose their photo as Foto, while calendar items use foto.
                        var hasImages = veranstaltungen.Any(x => !string.IsNullOrEmpty(x.Foto));
                        var vTemplateSelector = new AlternateColorDataTemplateSelector();
                        // Events reuse the calendar row template, so each event item is bound
                        // through the same Title, SubTitle, Image and HasImage property names.
                        vTemplateSelector.EvenTemplate = getKalenderItemTemplate(hasImages, false, true);
                        vTemplateSelector.OddTemplate = getKalenderItemTemplate(hasImages, false, false);
                        vList.ItemTemplate = vTemplateSelector;
                        vList.ItemsSource = new ObservableCollection<itemBase>(veranstaltungen);
                        vList.HeightRequest =
                            (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) *
                             veranstaltungen.Count) + (10 * LayoutSettings.reduzeFaktor);
                        // Event taps go through DoSwitchContent with veranstaltungDetail as the
                        // target function.
                        vList.ItemTapped +=
                            (s, e) => DoSwitchContent(s, e, Gem2GoHttpConnection.Gem2GoFunktion.veranstaltungDetail);
                        vList.RowHeight =
                            (int) LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);

                        slVeranstaltungen.Children.Add(vLabel);
                        slVeranstaltungen.Children.Add(vList);
                    }
                }

                // Everything below changes the visible page, so it is queued to the main thread.
                // The lists built above are captured by this closure and attached only at its end.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Phone button: the first non-empty number wins, in this order: address phone
                    // 1, address phone 2, contact 1, contact 2, board member. At most one phone
                    // button is added, and none when all five numbers are empty.
                    if (!string.IsNullOrEmpty(itemData.adrtel1))
                    {
                        addActionBarItem(ActionType.Telefon,
                            new ContactData
                            {
                                Telefon1 = itemData.adrtel1,
                                Vorname = itemData.adrvorname,
                                Nachname = itemData.adrnachname
                            });
                    }
                    else if (!string.IsNullOrEmpty(itemData.adrtel2))
                    {
                        // The second address number is still paired with the address first and
                        // last name.
                        addActionBarItem(ActionType.Telefon,
                            new ContactData
                            {
                                Telefon1 = itemData.adrtel2,
                                Vorname = itemData.adrvorname,
                                Nachname = itemData.adrnachname
                            });
                    }
                    else if (!string.IsNullOrEmpty(itemData.KonTel1))
                    {
                        // Contact person numbers carry their leading and trailing titles as well
                        // as the name.
                        addActionBarItem(ActionType.Telefon, new ContactData
                        {
                            Telefon1 = itemData.KonTel1,
                            Vorname = itemData.KonVorname1,
                            Nachname = itemData.KonNachname1,
                            TitelVorangestellt = itemData.KonTitel1,
                            TitelNachgestellt = itemData.KonHTitel1
                        });
                    }
                    else if (!string.IsNullOrEmpty(itemData.KonTel2))
                    {
                        addActionBarItem(ActionType.Telefon, new ContactData
                        {
                            Telefon1 = itemData.KonTel2,
                            Vorname = itemData.KonVorname2,
                            Nachname = itemData.KonNachname2,
                            TitelVorangestellt = itemData.KonTitel2,
                            TitelNachgestellt = itemData.KonHTitel2
                        });
                    }
                    else if (!string.IsNullOrEmpty(itemData.VorTel1))
                    {
                        addActionBarItem(ActionType.Telefon, new ContactData
                        {
                            Telefon1 = itemData.VorTel1,
                            Vorname = itemData.VorVorname,
                            Nachname = itemData.VorNachname,
                            TitelVorangestellt = itemData.VorTitel,
                            TitelNachgestellt = itemData.VorHTitel
                        });
                    }

                    // Mail button: same fallback idea over the address, contact 1, contact 2 and
                    // board member e-mail. cd stays null, and no button is added, when all of them
                    // are empty.
                    ContactData cd = null;
                    if (!string.IsNullOrEmpty(itemData.adremail))
                    {
                        cd = new ContactData
                        {
                            EMail = itemData.adremail,
                            Vorname = itemData.adrvorname,
                            Nachname = itemData.adrnachname
                        };
                    }
                    else if (!string.IsNullOrEmpty(itemData.KonEmail1))
                    {
                        cd = new ContactData
                        {
                            EMail = itemData.KonEmail1,
                            Vorname = itemData.KonVorname1,
                            Nachname = itemData.KonNachname1,
                            TitelVorangestellt = itemData.KonTitel1,
                            TitelNachgestellt = itemData.KonHTitel1
                        };
                    }
                    else if (!string.IsNullOrEmpty(itemData.KonEmail2))
                    {
                        cd = new ContactData
                        {
                            EMail = itemData.KonEmail2,
                            Vorname = itemData.KonVorname2,
                            Nachname = itemData.KonNachname2,
                            TitelVorangestellt = itemData.KonTitel2,
                            TitelNachgestellt = itemData.KonHTitel2
                        };
                    }
                    else if (!string.IsNullOrEmpty(itemData.VorEmail))
                    {
                        cd = new ContactData
                        {
                            EMail = itemData.VorEmail,
                            Vorname = itemData.VorVorname,
                            Nachname = itemData.VorNachname,
                            TitelVorangestellt = itemData.VorTitel,
                            TitelNachgestellt = itemData.VorHTitel
                        };
                    }

                    if (cd != null)
                    {
                        addActionBarItem(ActionType.Mail, cd);
                    }

                    // cd is cleared and reused for the contact button. The address block wins if
                    // it has a first name, a last name or a company.
                    cd = null;
                    if (!string.IsNullOrEmpty(itemData.adrvorname) ||
                        !string.IsNullOrEmpty(itemData.adrnachname) ||
                        !string.IsNullOrEmpty(itemData.adrfirma))
                    {
                        // When a company is set, Vorname becomes empty and the company is put into
                        // Nachname. For example, names "A" and "B" with company "C" give Vorname
                        // "" and Nachname "C". The street and place here come from the kon fields,
                        // not the adr fields.
                        cd = new ContactData
                        {
                            Vorname = string.IsNullOrEmpty(itemData.adrfirma) ? itemData.adrvorname : "",
                            Nachname = string.IsNullOrEmpty(itemData.adrfirma) ? itemData.adrnachname : itemData.adrfirma,
                            Mobile = itemData.adrtel2,
                            Telefon1 = itemData.adrtel1,
                            Strasse = itemData.konstrasse,
                            Hausnummer = itemData.konhnr,
                            Plz = itemData.konplz,
                            Ort = itemData.konstadt,
                        };
                    } else if (!string.IsNullOrEmpty(itemData.KonVorname1) || 
                               !string.IsNullOrEmpty(itemData.KonNachname1))
                    {
                        // Contact person 1 is chosen when either of its name parts is set. Its
                        // whole address text goes into Strasse.
                        cd = new ContactData
                        {
                            Vorname = itemData.KonVorname1,
                            Nachname = itemData.KonNachname1,
                            TitelVorangestellt = itemData.KonTitel1,
                            TitelNachgestellt = itemData.KonHTitel1,
                            Telefon1 = itemData.KonTel1,
                            Strasse = itemData.KonAdress1,
                            EMail = itemData.KonEmail1,
                        };
                    }
                    else if (!string.IsNullOrEmpty(itemData.KonVorname2) || 
                             !string.IsNullOrEmpty(itemData.KonNachname2))
                    {
                        cd = new ContactData
                        {
                            Vorname = itemData.KonVorname2,
                            Nachname = itemData.KonNachname2,
                            TitelVorangestellt = itemData.KonTitel2,
                            TitelNachgestellt = itemData.KonHTitel2,
                            Telefon1 = itemData.KonTel2,
                            Strasse = itemData.KonAdress2,
                            EMail = itemData.KonEmail2,
                        };
                    }
                    else if (!string.IsNullOrEmpty(itemData.VorTel1))
                    {
                        // The board member is chosen by phone number, not by name, and gets
                        // neither e-mail nor address.
                        cd = new ContactData
                        {
                            Vorname = itemData.VorVorname,
                            Nachname = itemData.VorNachname,
                            TitelVorangestellt = itemData.VorTitel,
                            TitelNachgestellt = itemData.VorHTitel,
                            Telefon1 = itemData.VorTel1,
                        };
                    }

                    if (cd != null)
                    {
                        addActionBarItem(ActionType.Contact, cd);
                    }

                    // The last argument is true only when none of the three buttons above was
                    // added, which is why the buttons are registered before this call.
                    LoadStartElements(itemData.Image, itemData.Title, null, !hasActionBarItems());
                    addActionsGrid();

                    // Each text section below checks this flag before it is added and sets it
                    // afterwards, so a divider line goes between sections but not above the first
                    // one.
                    var hasACLine = false;
                    if (!string.IsNullOrEmpty(itemData.text))
                    {
                        // Main description HTML, shown in a full-width web view.
                        var wv = new WebViewRender();
                        wv.HtmlBodyContent = itemData.text;

                        if (hasACLine) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        hasACLine = true;
                        addContainer(ContainerType.FullWidth, wv);
                    }

                    // Opening section: shown when there is an opening-hours text or a status other
                    // than None. Otherwise the Zeiten text is shown in its place, so at most one
                    // of the two sections appears.
                    if (!string.IsNullOrEmpty(itemData.oeffnungszeiten) || itemData.Oeffnungsstatus != Oeffnungsstatus.None)
                    {
                        if (hasACLine) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        hasACLine = true;
                        var oeffHz = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        // Header text comes from the record's Oeffnungszeitenue field, not from a
                        // resource text.
                        oeffHz.Text = itemData.Oeffnungszeitenue;
                        oeffHz.AltText =
                            $"{oeffHz.Text} {AppResourceTexts.lblUeberschrift}";
                        // Only Geoeffnet (green label) and Geschlossen (red label) add a status
                        // line. Any other status adds no label.
                        switch (itemData.Oeffnungsstatus)
                        {
                            case Oeffnungsstatus.Geoeffnet:
                            {
                                lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                lbl.Text = AppResourceTexts.lblNowOpen;
                                lbl.TextColor = Color.Green;
                                // The status label is passed together with the opening-hours
                                // header. The hours web view below passes the same header object.
                                addContainer(ContainerType.Content, lbl, oeffHz);
                                break;
                            }
                            case Oeffnungsstatus.Geschlossen:
                            {
                                lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                lbl.Text = AppResourceTexts.lblNowClosed;
                                lbl.TextColor = Color.Red;
                                addContainer(ContainerType.Content, lbl, oeffHz);
                                break;
                            }
                        }

                        // The hours HTML is added only when text exists, so a record with only a
                        // status shows just the colored label.
                        if (!string.IsNullOrEmpty(itemData.oeffnungszeiten))
                        {
                            var oeffWv = new WebViewRender(true);
                            oeffWv.HtmlBodyContent = itemData.oeffnungszeiten;
                            addContainer(ContainerType.FullWidth, oeffWv, oeffHz);
                        }
                    }
                    else if (!string.IsNullOrEmpty(itemData.Zeiten))
                    {
                        // Fallback section for Zeiten, shown under the Notdienst times heading.
                        if (hasACLine) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        hasACLine = true;
                        lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lbl.Text = AppResourceTexts.lblNotdienstZeiten;
                        lbl.AltText = $"{lbl.Text} {AppResourceTexts.lblUeberschrift}";

                        var wv = new WebViewRender(true);
                        wv.HtmlBodyContent = itemData.Zeiten;
                        addContainer(ContainerType.FullWidth, wv, lbl);
                    }

                    // First contact block: postal address and web link under the address heading.
                    // When addContactBlock returns null, neither the line nor the block is added.
                    var ssLayout = addContactBlock(AppResourceTexts.contactAdress, new ContactBlockData
                    {
                        Plz = itemData.adrplz,
                        Ort = itemData.adrort,
                        Strasse = itemData.adrstrasse,
                        Hausnummer = itemData.adrhnr,
                        Web = itemData.adrlink,
                        WebBez = itemData.adrlinkbez
                    },
                        ContactBlockVerwendung.Kontakt);

                    if (ssLayout != null)
                    {
                        // This block and the next one add their divider unconditionally and
                        // neither read nor set hasACLine.
                        addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        addContainer(ContainerType.Content, ssLayout, true, true, true);
                    }

                    // Second block: company or names, the kon address fields, both address phones
                    // and the address e-mail. No heading is passed; a separate uppercase contact
                    // subtitle is added just before it.
                    ssLayout = addContactBlock(null, new ContactBlockData
                    {
                        Bezeichnung = itemData.adrfirma,
                        Vorname = itemData.adrvorname,
                        Nachname = itemData.adrnachname,
                        Plz = itemData.konplz,
                        Ort = itemData.konstadt,
                        Strasse = itemData.konstrasse,
                        Hausnummer = itemData.konhnr,
                        Telefon1 = itemData.adrtel1,
                        Telefon2 = itemData.adrtel2,
                        EMail = itemData.adremail
                    }, ContactBlockVerwendung.Kontakt);

                    if (ssLayout != null)
                    {
                        addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        var threeDTLSubTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout
                            .LabelDetailHeaderSubTitleBonus);
                        threeDTLSubTitle.LineBreakMode = LineBreakMode.TailTruncation;
                        threeDTLSubTitle.VerticalTextAlignment =
                            TextAlignment.Center;
                        threeDTLSubTitle.HorizontalTextAlignment =
                            TextAlignment.Center;
                        threeDTLSubTitle.Text = AppResourceTexts.lblKontakt.ToUpper();
                        addContainer(ContainerType.Content, threeDTLSubTitle);
                        addContainer(ContainerType.Content, ssLayout, true, true, true);
                    }

                    // A TypId of "2" skips the board member block and both contact person blocks.
                    // Any other value, including null, shows them.
                    if (itemData.TypId != "2")
                    {
                        // The board member block is built only when a first or last name is
                        // present; otherwise ssLayout becomes null and the block is skipped.
                        ssLayout = string.IsNullOrEmpty(itemData.VorVorname) &&
                                   string.IsNullOrEmpty(itemData.VorNachname)
                            ? null
                            : addContactBlock(null, new ContactBlockData
                            {
                                Vorname = itemData.VorVorname,
                                Nachname = itemData.VorNachname,
                                TitelVorangestellt = itemData.VorTitel,
                                TitelNachgestellt = itemData.VorHTitel,
                                Plz = itemData.VorPlz,
                                Ort = itemData.VorOrt,
                                Hausnummer = itemData.VorHNr,
                                Strasse = itemData.VorStrasse,
                                EMail = itemData.VorEmail,
                                Telefon1 = itemData.VorTel1
                            }, ContactBlockVerwendung.Vorstand);

                        if (ssLayout != null)
                        {
                            if (hasACLine) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            hasACLine = true;
                            var threeDTLSubTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout
                                .LabelDetailHeaderSubTitleBonus);
                            threeDTLSubTitle.LineBreakMode = LineBreakMode.TailTruncation;
                            threeDTLSubTitle.VerticalTextAlignment =
                                TextAlignment.Center;
                            threeDTLSubTitle.HorizontalTextAlignment =
                                TextAlignment.Center;
                            // The subtitle is the board member's uppercased function, or the
                            // uppercased board resource text when no function is given.
                            threeDTLSubTitle.Text = string.IsNullOrEmpty(itemData.VorFunktion)
                                ? AppResourceTexts.lblVorstand.ToUpper()
                                : itemData.VorFunktion.ToUpper();
                            addContainer(ContainerType.Content, threeDTLSubTitle);
                            addContainer(ContainerType.Content, ssLayout, true, true, true);
                        }

                        // Both contact person blocks are built before either is added. Each one
                        // needs a first or last name, otherwise it stays null.
                        ssLayout = string.IsNullOrEmpty(itemData.KonVorname1) &&
                                   string.IsNullOrEmpty(itemData.KonNachname1)
                            ? null
                            : addContactBlock(null, new ContactBlockData
                            {
                                Vorname = itemData.KonVorname1,
                                Nachname = itemData.KonNachname1,
                                TitelVorangestellt = itemData.KonTitel1,
                                TitelNachgestellt = itemData.KonHTitel1,
                                Plz = itemData.KonPlz1,
                                Ort = itemData.KonOrt1,
                                Hausnummer = itemData.KonHNr1,
                                Strasse = itemData.KonStrasse1,
                                EMail = itemData.KonEmail1,
                                Telefon1 = itemData.KonTel1
                            }, ContactBlockVerwendung.Ansprechperson);

                        var ssLayout2 = string.IsNullOrEmpty(itemData.KonVorname2) &&
                                        string.IsNullOrEmpty(itemData.KonNachname2)
                            ? null
                            : addContactBlock(null, new ContactBlockData
                            {
                                Vorname = itemData.KonVorname2,
                                Nachname = itemData.KonNachname2,
                                TitelVorangestellt = itemData.KonTitel2,
                                TitelNachgestellt = itemData.KonHTitel2,
                                Plz = itemData.KonPlz2,
                                Ort = itemData.KonOrt2,
                                Hausnummer = itemData.KonHNr2,
                                Strasse = itemData.KonStrasse2,
                                EMail = itemData.KonEmail2,
                                Telefon1 = itemData.KonTel2
                            }, ContactBlockVerwendung.Ansprechperson);

                        if (ssLayout != null)
                        {
                            if (hasACLine) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            hasACLine = true;
                            var threeDTLSubTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout
                                .LabelDetailHeaderSubTitleBonus);
                            threeDTLSubTitle.LineBreakMode = LineBreakMode.TailTruncation;
                            threeDTLSubTitle.VerticalTextAlignment =
                                TextAlignment.Center;
                            threeDTLSubTitle.HorizontalTextAlignment =
                                TextAlignment.Center;
                            // Uses the uppercased function of contact person 1, or the generic
                            // contact person text when it is empty.
                            threeDTLSubTitle.Text = string.IsNullOrEmpty(itemData.KonFunktion1)
                                ? AppResourceTexts.lblAnsprechperson.ToUpper()
                                : itemData.KonFunktion1.ToUpper();
                            addContainer(ContainerType.Content, threeDTLSubTitle);
                            addContainer(ContainerType.Content, ssLayout, true, true, true);
                        }

                        if (ssLayout2 != null)
                        {
                            if (hasACLine) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            hasACLine = true;
                            var threeDTLSubTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout
                                .LabelDetailHeaderSubTitleBonus);
                            threeDTLSubTitle.LineBreakMode = LineBreakMode.TailTruncation;
                            threeDTLSubTitle.VerticalTextAlignment =
                                TextAlignment.Center;
                            threeDTLSubTitle.HorizontalTextAlignment =
                                TextAlignment.Center;
                            // Same fallback for contact person 2, using its own function field.
                            threeDTLSubTitle.Text = string.IsNullOrEmpty(itemData.KonFunktion2)
                                ? AppResourceTexts.lblAnsprechperson.ToUpper()
                                : itemData.KonFunktion2.ToUpper();
                            addContainer(ContainerType.Content, threeDTLSubTitle);
                            addContainer(ContainerType.Content, ssLayout2, true, true, true);
                        }
                    }

                    // Directions: the header and the HTML go into one stack added as a single
                    // content block. Unlike the sections around it, this one leaves hasACLine
                    // unchanged.
                    if (!string.IsNullOrEmpty(itemData.anfahrt))
                    {
                        ssLayout = new StackLayout();
                        lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lbl.Text = AppResourceTexts.lblAnfahrt;
                        lbl.AltText = $"{lbl.Text} {AppResourceTexts.lblUeberschrift}";
                        ssLayout.Children.Add(lbl);

                        var wv = new WebViewRender(true);
                        wv.HtmlBodyContent = itemData.anfahrt;
                        ssLayout.Children.Add(wv);

                        if (hasACLine) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        addContainer(ContainerType.Content, ssLayout, true, true, true);
                    }

                    // Products HTML under its own header, with a divider when an earlier section
                    // set hasACLine.
                    if (!string.IsNullOrEmpty(itemData.produkte))
                    {
                        if (hasACLine) addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        hasACLine = true;
                        lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lbl.Text = AppResourceTexts.lblProducts;
                        lbl.AltText = $"{lbl.Text} {AppResourceTexts.lblUeberschrift}";

                        var wv = new WebViewRender(true);
                        wv.HtmlBodyContent = itemData.produkte;
                        addContainer(ContainerType.FullWidth, wv, lbl);
                    }

                    // Extra HTML block, added full width with no divider. When App.KioskGnr is
                    // above 0, link taps are intercepted.
                    if (!string.IsNullOrEmpty(itemData.VorHtml))
                    {
                        var wv = new WebViewRender(true);
                        if (App.KioskGnr > 0)
                        {
                            wv.AllowLinkKlick = true;
                            // Navigation handler: any URI whose text starts with "http" (so https
                            // too) opens as an htmlLinkItem in the generic view and returns true.
                            // "about:blank" returns false, and every other URI returns true.
                            wv.OnNavigateTo += (s, u) =>
                            {
                                var uriString = u.ToString();
                                if (uriString.StartsWith("http"))
                                {
                                    OnSwitchContent(this, new LoadContentEventArgs
                                    {
                                        SourceItemData = new htmlLinkItem { Url = uriString },
                                        TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.htmlLinkDetail,
                                        Target = LoadContentEventArgs.SwitchTarget.GenericView
                                    });
                                    return true;
                                }
                                else
                                {
                                    return !string.Equals(uriString, "about:blank");
                                }
                            };
                        }

                        wv.HtmlBodyContent = itemData.VorHtml;
                        addContainer(ContainerType.FullWidth, wv);
                    }

                    // The map needs both coordinates to be real numbers. NaN in either one skips
                    // the divider, the map and the map bar button.
                    if (!double.IsNaN(itemData.Latitude) && !double.IsNaN(itemData.Longitude))
                    {
                        addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                        // The pin passed to GetMap carries the same fields that getOnMapClickData
                        // puts into its single pin.
                        addContainer(ContainerType.FullWidth, GetMap(new mapViewDataPin
                        {
                            Latitude = itemData.Latitude,
                            Longitude = itemData.Longitude,
                            PinTitle = itemData.Title,
                            PinFoto = itemData.foto,
                            PinIcon = itemData.MapIcon,
                            PinIconDesc = itemData.MapIconDesc
                        }, connection, this), true, true, true);

                        // The map bar button is enabled only on this path, so records without
                        // coordinates do not get it.
                        OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                    }

                    // Adds a divider based on the record's own ShowKalendar flag, independent of
                    // whether slKalender ended up with children.
                    if (itemData.ShowKalendar == true)
                    {
                        addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                    }

                    // The lists come last, calendar before events, each only if its holder was
                    // filled in the loading step.
                    if (slKalender.Children.Count > 0)
                    {
                        addContainer(ContainerType.Content, slKalender, true, true, true);
                    }

                    if (slVeranstaltungen.Children.Count > 0)
                    {
                        addContainer(ContainerType.Content, slVeranstaltungen, true, true, true);
                    }
                });
            }
        }

        /// <summary>
        /// Returns a template whose factory builds a fresh cell per row: a two-column grid with a
        /// left column for a date badge or an image, and a right column holding Title and SubTitle.
        /// hasDateView takes precedence over hasImages. With neither, the left column is 0 wide.
        /// even chooses the background color name.
        /// </summary>
        protected DataTemplate getKalenderItemTemplate(bool hasImages, bool hasDateView, bool even)
        {
            return new DataTemplate(() =>
            {
                var colorLayoutRow1 = new Grid
                {
                    Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0),
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition
                        {
                            // Left column width: the ListImage width when hasDateView is true,
                            // else ListImageWithSpaceing when hasImages is true, else 0.
                            Width = hasDateView
                                ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage)
                                : hasImages
                                    ? LayoutSettings.getLayoutWidth(
                                        LayoutSettings.LayoutWidth.ListImageWithSpaceing)
                                    : 0
                        },
                        new ColumnDefinition()
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition
                        { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) }
                    }
                };
                // The row background is bound by name to the theme color, so a theme change
                // updates existing rows too.
                colorLayoutRow1.SetBinding(VisualElement.BackgroundColorProperty,
                    ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));

                var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                View imageView = null;

                if (hasDateView)
                {
                    // Date badge: a single-column grid with the day in the top row and the month
                    // in the bottom row.
                    var dateGrid = new Grid
                    {
                        RowSpacing = 0,
                        ColumnSpacing = 0,
                        ColumnDefinitions = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                        },
                        Padding = new Thickness(5, 0, 0, 0),
                        RowDefinitions = new RowDefinitionCollection
                        {
                            new RowDefinition(), new RowDefinition()
                        }
                    };

                    var tlDay = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListDateItem);
                    // Day and month both bind DateListViewDate through ListSourceValueConverter
                    // with the parameters "dd" and "MM". The "{0}." string format adds a period
                    // after each result.
                    tlDay.SetBinding(Label.TextProperty, new Binding("DateListViewDate",
                        BindingMode.OneWay, new ListSourceValueConverter(), "dd", "{0}."));
                    tlDay.HorizontalOptions = LayoutOptions.Center;
                    tlDay.VerticalOptions = LayoutOptions.End;

                    dateGrid.Children.Add(tlDay, 0, 0);

                    var tlMonth = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListDateItem);
                    tlMonth.SetBinding(Label.TextProperty, new Binding("DateListViewDate",
                        BindingMode.OneWay, new ListSourceValueConverter(), "MM", "{0}."));
                    tlMonth.HorizontalOptions = LayoutOptions.Center;
                    tlMonth.VerticalOptions = LayoutOptions.Start;
                    dateGrid.Children.Add(tlMonth, 0, 1);

                    var dateFrame = new ExtendedFrame()
                    {
                        Content = dateGrid,
                        BorderWidth = 1,
                        BorderRadius = 10,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Padding = 0,
                        BackgroundColor = Color.Transparent
                    };

                    dateFrame.SetBinding(ExtendedFrame.OutlineColorProperty,
                        ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));

                    // The badge is a square one eighth of the container width; a width of 400
                    // gives a 50 by 50 badge.
                    dateFrame.WidthRequest = LayoutSettings.appContainerWidth * 0.125;
                    dateFrame.HeightRequest = LayoutSettings.appContainerWidth * 0.125;

                    imageView = dateFrame;
                } else if (hasImages)
                {
                    // Image path: a shimmer placeholder sits behind the cached image in an
                    // AbsoluteLayout until the image finishes loading.
                    var img = new CachedImageFF(false, true);
                    LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImageWithCorners);
                    // The image is one unit shorter than its preset. The shimmer below copies the
                    // reduced size, so both stay the same size.
                    img.HeightRequest = img.HeightRequest - 1;

                    var shimmer = new SfShimmer();
                    var shimmerImage = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition {Width = GridLength.Star}
                        },
                        RowDefinitions = new RowDefinitionCollection
                        {
                            new RowDefinition {Height = GridLength.Star}
                        }
                    };
                    var shimmerImageColor = new BoxView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    };
                    // The shimmer's custom view and base color use the row's own background color,
                    // so only the white wave stands out.
                    shimmerImageColor.SetBinding(VisualElement.BackgroundColorProperty,
                        ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                    shimmerImage.Children.Add(shimmerImageColor, 0, 0);
                    shimmer.CustomView = shimmerImage;
                    shimmer.SetBinding(SfShimmer.WaveColorProperty,
                        ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                    shimmer.SetBinding(SfShimmer.ColorProperty,
                        ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                    shimmer.WidthRequest = img.WidthRequest;
                    shimmer.HeightRequest = img.HeightRequest;

                    var grid = new AbsoluteLayout();
                    grid.Children.Add(shimmer);
                    grid.Children.Add(img);

                    // Once the image has loaded, the shimmer is stopped and hidden. The change is
                    // queued to the main thread.
                    img.AfterLoading += (sender, ev) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            shimmer.IsActive = false;
                            shimmer.IsVisible = false;
                        });
                    };

                    // HasImage drives both views: the image and the shimmer are visible, and the
                    // shimmer active, only for items that have an image.
                    shimmer.SetBinding(SfShimmer.IsActiveProperty, "HasImage");
                    img.SetBinding(VisualElement.IsVisibleProperty, "HasImage");

                    // The image URL comes from the Image property through imageSrcConverter, bound
                    // one-way.
                    img.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, imageSrcConverter);
                    shimmer.SetBinding(VisualElement.IsVisibleProperty, "HasImage");

                    // The title is bound only further down, so the image alt text is rebuilt
                    // whenever the title text changes. Platforms other than iOS get the "image
                    // for" prefix.
                    lblTitle.PropertyChanged += (sender, ev) =>
                    {
                        if (ev.PropertyName == Label.TextProperty.PropertyName)
                        {
                            img.AltText = $"{(Device.RuntimePlatform != "iOS" ? $"{AppResourceTexts.sprbildfor} " : "")} {lblTitle.Text}";
                        }
                    };

                    // The rounded frame clips the image and the shimmer to a corner radius of 5
                    // times reduzeFaktor, with no border and no shadow.
                    var listImageFrame = new TorreviaPancake
                    {
                        Border = new TorreviaBorder {Thickness = 0, Color = Color.Transparent},
                        CornerRadius = 5 * LayoutSettings.reduzeFaktor,
                        Padding = 0,
                        Content = grid,
                        HasShadow = false,
                        IsClippedToBounds = true
                    };

                    imageView = listImageFrame;
                }

                if (imageView != null)
                {
                    // Bounds (0, 0.5, -1, -1) with only Y proportional place the view at the left
                    // edge, centered vertically, at its own requested size, since -1 means auto
                    // size.
                    AbsoluteLayout.SetLayoutBounds(imageView, new Rectangle(0, 0.5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(imageView, AbsoluteLayoutFlags.YProportional);

                    colorLayoutRow1.Children.Add(new AbsoluteLayout {Children = {imageView}}, 0, 0);
                }

                // The text column is centered vertically in the row and holds Title above
                // SubTitle.
                var txtSspDetail = new StackLayout {VerticalOptions = LayoutOptions.CenterAndExpand};
                lblTitle.SetBinding(Label.TextProperty, "Title");
                txtSspDetail.Children.Add(lblTitle);

                var txtHstDetail = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                txtHstDetail.SetBinding(Label.TextProperty, "SubTitle");
                txtSspDetail.Children.Add(txtHstDetail);

                colorLayoutRow1.Children.Add(txtSspDetail, 1, 0);
                // Receives the row grid only after both columns have been filled.
                AddArrowToList(colorLayoutRow1);

                return new ViewCell {View = colorLayoutRow1};
            });
        }

        /// <summary>
        /// List taps forward the tapped item as itemBase, together with the tile position from
        /// _loaderData. Gesture taps read their command parameter instead. Any other event type
        /// does nothing.
        /// </summary>
        protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoHttpConnection.Gem2GoFunktion fnkt)
        {
            if (e is ItemTappedEventArgs args)
            {
                OnSwitchContent(sender, new LoadContentEventArgs
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fnkt,
                    KachelPosition = _loaderData.KachelPosition,
                    SourceItemData = (itemBase) args.Item
                });
            } else if (e is TappedEventArgs tappedEventArgs)
            {
                if (fnkt == Gem2GoHttpConnection.Gem2GoFunktion.Veranstaltungen ||
                    fnkt == Gem2GoHttpConnection.Gem2GoFunktion.news)
                {
                    // For Veranstaltungen and news the parameter is cast to gelbeseiteItem. Only
                    // its onr and onrgnr are copied, into a new item whose Bez is the matching
                    // list title.
                    var cItem = (gelbeseiteItem) tappedEventArgs.Parameter;
                    OnSwitchContent(sender, new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = fnkt,
                        SourceItemData = new gelbeseiteItem
                        {
                            Bez = fnkt == Gem2GoHttpConnection.Gem2GoFunktion.Veranstaltungen
                                ? AppResourceTexts.lblVeranstaltungen
                                : AppResourceTexts.lblNews,
                            onr = cItem.onr,
                            onrgnr = cItem.onrgnr
                        }
                    });
                }
                else
                {
                    // For any other function the gesture parameter is cast to newsItem and passed
                    // on unchanged.
                    OnSwitchContent(sender, new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = fnkt,
                        SourceItemData = (newsItem) tappedEventArgs.Parameter
                    });
                }
            }
        }
    }
}
