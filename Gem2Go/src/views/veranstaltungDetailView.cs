/*
 * Shows the details of one event and, for internal club events, lets a signed-in member reply yes,
 * maybe or no. loadDetailData fetches the event list and, when the sender is a
 * vereinsInteresseItem, also fetches the registrations. With exactly one event it fills itemData,
 * picks the date in termin and keeps the registrations for that date. Without a club sender the
 * page is built from plain sections on the main thread. With one, AddNewVeranstaltungsView builds
 * a card holding the voting area, status, map, presale text and contacts. Voting icon taps set
 * votingCode and open a note sheet whose confirm button sends the reply in a background task, then
 * reloads the registrations and refills slMembers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views {
    /// <summary>
    /// Detail view of a single event, including the member voting for club events.
    /// </summary>
    public class veranstaltungDetailView : MasterDetailView {
        /// <summary>
        /// Shared busy indicator handed in by the constructor. The confirm handler switches it on
        /// before the background send, and a finally block switches it off again whether the send
        /// succeeds, fails or throws.
        /// </summary>
        private busyIndicatorView busyLoader;
        /// <summary>
        /// Stays null until loadDetailData receives exactly one event. getOnMapClickData checks for
        /// null and returns no map data until then, so a map request before loading finishes is
        /// harmless.
        /// </summary>
        private veranstaltungItem itemData;
        /// <summary>
        /// Kept from loadDetailData because the confirm handler runs much later and needs the same
        /// connection to send the reply, reload registrations and read Gnr and SessionId.
        /// </summary>
        private Gem2GoHttpConnection connection;
        /// <summary>
        /// Set only when the sender item's runtime type is exactly vereinsInteresseItem. When it is
        /// set, the card layout is used instead of the plain sections, and its Members value is the
        /// starting total for the pending count in GetMembersLayout.
        /// </summary>
        private vereinsInteresseItem vereinsInteresseSenderItem;
        /// <summary>
        /// Registration items for the selected date, rebuilt by each call of loadDetailData. It is
        /// an empty list, not null, when an event was found but no registration matched or none
        /// were loaded.
        /// </summary>
        private List<veranstaltungAnmeldungItem> anmeldungsItemDataList;
        /// <summary>
        /// Raw result of the event request. Only index 0 is ever read, and only after the count
        /// check, for the internal flag, the registration URL and the registration deadline.
        /// </summary>
        private List<jsonVeranstaltungListItem> veranstaltunglist;
        /// <summary>
        /// Container for the members summary. After a successful vote its children are cleared and
        /// refilled, so the container that is already on the page shows the new counts without
        /// rebuilding the page.
        /// </summary>
        private StackLayout slMembers;
        /// <summary>
        /// Reply code chosen by the last voting icon tap: 6400 for the agree icon, 6401 for maybe,
        /// 6402 for disagree. It stays 0 until an icon is tapped and is read only when the confirm
        /// button is tapped.
        /// </summary>
        private int votingCode;
        /// <summary>
        /// Created lazily on the first feedback sheet and then reused by every later sheet. Text
        /// typed before switching from one reply icon to another therefore stays, and the confirm
        /// handler reads the note from this one field.
        /// </summary>
        private TorreviaMaterialTextField inputAnnotation;
        /// <summary>
        /// Registration number of the current user's own reply. int.MinValue means no reply exists,
        /// and any value of 0 or below opens the voting sheet automatically. A successful vote
        /// stores the server's status here, and the next vote sends it back.
        /// </summary>
        private int vaanmeldeOnr = int.MinValue;
        /// <summary>
        /// Date the page refers to. DateTime.MinValue means no date is selected. It comes from the
        /// sender's Datum text, or else from the event's first start, and both the registration
        /// filter and the vote submission use it.
        /// </summary>
        private DateTime termin = DateTime.MinValue;

        /// <summary>
        /// View constructor.
        /// </summary>
        public veranstaltungDetailView(busyIndicatorView busyLoader) {
            // Only the indicator is stored here. Everything else is filled by loadDetailData,
            // which the base view calls with the connection and the request data.
            this.busyLoader = busyLoader;
            itemData = null;
        }

        /// <summary>
        /// Sharing is offered for every event, whether or not data has loaded yet.
        /// </summary>
        public override bool CanShare() {
            return true;
        }

        /// <summary>
        /// Builds map data with one pin for the loaded event. The pin title is the venue name, or
        /// the event title when the venue is empty. The pin gets a click action that opens
        /// VenueLink only when a venue link exists. Before data is loaded it returns null instead
        /// of an empty pin list.
        /// </summary>
        public override mapViewData getOnMapClickData() {
            if (itemData == null) {
                return null;
            }
            mapViewData mapData = new mapViewData { Pins = new List<mapViewDataPin>() };
            mapViewDataPin pin = new mapViewDataPin { Latitude = itemData.Latitude, Longitude = itemData.Longitude };
            pin.PinTitle = !string.IsNullOrEmpty(itemData.Venue) ? itemData.Venue : itemData.Title;
            pin.PinFoto = itemData.Foto;
            pin.PinIcon = itemData.mapIcon;
            pin.PinIconDesc = itemData.mapIconDesc;
            if (string.IsNullOrEmpty(itemData.VenueLink)) {
                pin.ClickActionData = null;
            } else {
                LoadContentByUrlEventArgs clickAction = new LoadContentByUrlEventArgs();
                clickAction.Url = itemData.VenueLink;
                pin.ClickActionData = clickAction;
            }
            mapData.Pins.Add(pin);
            return mapData;
        }

        /// <summary>
        /// Loads everything and then hands layout work to the main thread. Each request is awaited
        /// with .Result, so the calling thread blocks until the event list and, for club senders,
        /// the registration list have arrived. Only an answer with exactly one event produces any
        /// layout.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, MasterDetailView.DetailLoadingData data) {
            this.connection = connection;
            // Club events are fetched from the "veranstaltung" list. Every other function uses its
            // enum name as the list name. The detail number and the group number from the request
            // go in as the detailonr and onrgnr parameters.
            veranstaltunglist = connection.getDataList<jsonVeranstaltungListItem>(data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.vereinsVeranstaltung ? "veranstaltung" : data.Funktion.ToString(), new KeyValuePair<string, string>[] { new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString()) }).Result;
            List<jsonVeranstaltungAnmeldung> registrations = null;
            // The exact type comparison means a subclass of vereinsInteresseItem does not count as
            // a club sender. Such a sender gets the plain layout and no registration request.
            if (data.SenderItem != null && data.SenderItem.GetType() == typeof(vereinsInteresseItem)) {
                vereinsInteresseSenderItem = (vereinsInteresseItem)(object)data.SenderItem;
                registrations = connection.getDataList<jsonVeranstaltungAnmeldung>("veranstaltunganmeldung", new KeyValuePair<string, string>[] { new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString()) }).Result;
                // The sender's Datum must match day.month.year hour:minute:second exactly under
                // invariant culture. If parsing fails, the out argument leaves termin at
                // DateTime.MinValue, and the fallback below then applies.
                DateTime.TryParseExact(vereinsInteresseSenderItem.Datum, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out termin);
            }
            // A null list, an empty list or more than one event leaves itemData null and builds no
            // layout at all.
            if (veranstaltunglist != null && veranstaltunglist.Count == 1) {
                itemData = new veranstaltungItem();
                itemData.loadFromJson(connection.Gnr, false, veranstaltunglist[0]);
                anmeldungsItemDataList = new List<veranstaltungAnmeldungItem>();
                if (registrations != null) {
                    // The first event date is used only when the sender gave no parseable date.
                    // For example, an unparsable Datum together with an event whose first start is
                    // 18:00 leaves termin at that 18:00 start.
                    if (termin == DateTime.MinValue && itemData.Dates != null && itemData.Dates.Count > 0) {
                        termin = itemData.Dates.First().dtVon;
                    }
                    // Registration dates are compared with termin converted to UTC. A termin of
                    // kind Unspecified is treated as local time by ToUniversalTime. For example, a
                    // local 18:00 in a zone two hours ahead of UTC matches registrations stored as
                    // 16:00 UTC. Registrations for other dates of the same event are dropped.
                    registrations = registrations.Where(w => w.datum == termin.ToUniversalTime()).ToList();
                    if (registrations.Count > 0) {
                        // If several registrations are marked as the user's own, the first one's
                        // number is kept. Without one, vaanmeldeOnr stays at its previous value,
                        // initially int.MinValue.
                        if (registrations.Any(a => a.isUser)) {
                            vaanmeldeOnr = registrations.FirstOrDefault(f => f.isUser).onrAsInt;
                        }
                        // Each remaining JSON registration becomes an item loaded with the
                        // connection's Gnr, in the server's order. That same order later fixes the
                        // badge columns.
                        foreach (jsonVeranstaltungAnmeldung registration in registrations) {
                            veranstaltungAnmeldungItem registrationItem = new veranstaltungAnmeldungItem();
                            registrationItem.loadFromJson(connection.Gnr, true, registration);
                            anmeldungsItemDataList.Add(registrationItem);
                        }
                    }
                }
                // Events without a club sender get the plain layout. Every view change is posted
                // to the main thread, and the method returns here so the card layout below is not
                // built as well.
                if (vereinsInteresseSenderItem == null) {
                    Device.BeginInvokeOnMainThread(() => {
                        // Records whether a section has already been added, so a separator line is
                        // placed only between two sections and never above the first one.
                        bool needsLine = false;
                        // Only one phone action is offered: KonTel1 when set, otherwise KonTel2.
                        if (!string.IsNullOrEmpty(itemData.KonTel1)) {
                            addActionBarItem(MasterDetailView.ActionType.Telefon, new ContactData { Telefon1 = itemData.KonTel1, Vorname = itemData.KonVorname, Nachname = itemData.KonNachname, TitelVorangestellt = itemData.KonTitel, TitelNachgestellt = itemData.KonhTitel }, null, null, null, false);
                        } else if (!string.IsNullOrEmpty(itemData.KonTel2)) {
                            addActionBarItem(MasterDetailView.ActionType.Telefon, new ContactData { Telefon1 = itemData.KonTel2, Vorname = itemData.KonVorname, Nachname = itemData.KonNachname, TitelVorangestellt = itemData.KonTitel, TitelNachgestellt = itemData.KonhTitel }, null, null, null, false);
                        }
                        if (!string.IsNullOrEmpty(itemData.KonEmail)) {
                            addActionBarItem(MasterDetailView.ActionType.Mail, new ContactData { EMail = itemData.KonEmail, Vorname = itemData.KonVorname, Nachname = itemData.KonNachname, TitelVorangestellt = itemData.KonTitel, TitelNachgestellt = itemData.KonhTitel }, null, null, null, false);
                        }
                        // The contact action appears when either name part is present and carries
                        // the full address, both phone numbers, mail and web link.
                        if (!string.IsNullOrEmpty(itemData.KonVorname) || !string.IsNullOrEmpty(itemData.KonNachname)) {
                            addActionBarItem(MasterDetailView.ActionType.Contact, new ContactData { Vorname = itemData.KonVorname, Nachname = itemData.KonNachname, TitelVorangestellt = itemData.KonTitel, TitelNachgestellt = itemData.KonhTitel, Mobile = itemData.KonTel2, Telefon1 = itemData.KonTel1, Strasse = itemData.KonStrasse, Hausnummer = itemData.KonhNr, Plz = itemData.KonPlz, Ort = itemData.KonOrt, EMail = itemData.KonEmail, Web = itemData.KonLink }, null, null, null, false);
                        }
                        // A shop URL takes precedence. The public registration action is used only
                        // without a shop URL and only for events that are not internal.
                        if (!string.IsNullOrEmpty(itemData.ShopUrl)) {
                            addActionBarItem(MasterDetailView.ActionType.ShopUrl, itemData.ShopUrl, null, null, null, false);
                        } else if (!string.IsNullOrEmpty(itemData.AnmeldeUrl) && !itemData.Intern) {
                            addActionBarItem(MasterDetailView.ActionType.VAAnmeldung, itemData, null, null, null, false);
                        }
                        // The file action passes URL, size, label and extension together so the
                        // action can describe the download.
                        if (!string.IsNullOrEmpty(itemData.Datei)) {
                            addActionBarItem(MasterDetailView.ActionType.File, new MasterDetailView.FileData { FileUrl = itemData.Datei, FileSize = itemData.DateiSize, FileBez = itemData.DateiBez, FileExtension = itemData.DateiExtension }, AppResourceTexts.lblFile, null, null, false);
                        }
                        // The calendar action is added only when the event has at least one date.
                        VeranstaltungDatum firstDate = itemData.Dates.FirstOrDefault();
                        if (firstDate != null && vereinsInteresseSenderItem == null) {
                            addActionBarItem(MasterDetailView.ActionType.CalenderEvents, itemData, null, null, null, false);
                        }
                        if (!string.IsNullOrEmpty(connection.SessionId) && veranstaltunglist[0].intern && !string.IsNullOrEmpty(veranstaltunglist[0].anmeldeurl) && vereinsInteresseSenderItem != null) {
                            addActionBarItem(MasterDetailView.ActionType.VMVAAnmeldung, GetVotingMessageBottomInfoSheetEventArgs(BuildVotingGrid(), false, "Bitte stimmen Sie ab!", FontAwesome.FABallot, LoadBottomInfoSheetEventArgs.Status.Grey), null, null, null, false);
                        }

                        // Date line below the title
                        StringBuilder dateText = new StringBuilder();
                        if (firstDate != null) {
                            VeranstaltungDatum date = itemData.Dates[0];
                            if (termin != DateTime.MinValue) {
                                if (itemData.Dates.Any(a => a.dtVon == termin)) {
                                    date = itemData.Dates.FirstOrDefault(f => f.dtVon == termin);
                                }
                            }
                            // With more than one date the line starts with the text marking it as
                            // the next date.
                            if (itemData.Dates.Count > 1) {
                                dateText.Append(vereinsInteresseSenderItem == null ? AppResourceTexts.lblTerminNext + " " : "");
                            }
                            // DayOfWeek counts from Sunday as 0, so the number passed runs from 1
                            // for Sunday to 7 for Saturday. A Wednesday, which is 3, is passed as
                            // 4. The date part is always day.month.year.
                            dateText.AppendFormat("{0}: {1}", AppResourceTexts.lblTermin, TextDayLong((int)date.dtVon.DayOfWeek + 1) + " " + date.dtVon.ToString("dd.MM.yyyy"));
                            // Time text is added only when the event wants times shown. All-day
                            // dates get the all-day label. An end at exactly 23:59:59 is treated
                            // as open-ended and shows only the start. Any other range, for example
                            // 18:00 to 22:30, appends " 18:00 - 22:30".
                            if (itemData.ShowTime) {
                                if (date.isGanztaegig) {
                                    dateText.Append(AppResourceTexts.lblAllDay);
                                } else if (date.dtBis.Hour == 23 && date.dtBis.Minute == 59 && date.dtBis.Second == 59) {
                                    dateText.AppendFormat(AppResourceTexts.lblTimeFrom, date.dtVon.ToString("HH:mm"));
                                } else {
                                    dateText.AppendFormat(" {0} - {1}", date.dtVon.ToString("HH:mm"), date.dtBis.ToString("HH:mm"));
                                }
                            }
                        }
                        // All action bar items must already be added at this point, because the
                        // flag passed here is computed from whether any exist.
                        LoadStartElements(itemData.Foto, itemData.Title, dateText.ToString(), !hasActionBarItems(), true, true, false, null);
                        addActionsGrid(false);

                        if (!string.IsNullOrEmpty(connection.SessionId) && veranstaltunglist[0].intern && !string.IsNullOrEmpty(veranstaltunglist[0].anmeldeurl) && vereinsInteresseSenderItem != null) {
                            StackLayout deadlineLayout = new StackLayout();
                            TextLabel deadlineHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock, null, false);
                            deadlineHeader.Text = AppResourceTexts.lblVMAnmeldeschluss;
                            deadlineHeader.AltText = deadlineHeader.Text + " " + AppResourceTexts.lblUeberschrift;
                            TextLabel deadlineValue = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null, false);
                            deadlineValue.Text = veranstaltunglist[0].anmeldenbis.ToLocalTime().ToString("dd.MM.yyyy HH:mm");
                            deadlineLayout.Children.Add(deadlineHeader);
                            deadlineLayout.Children.Add(deadlineValue);
                            addContainer(MasterDetailView.ContainerType.Content, deadlineLayout, true, true, true);
                            slMembers = new StackLayout();
                            if (anmeldungsItemDataList != null && anmeldungsItemDataList.Count != 0) {
                                slMembers.Children.Add(GetMembersLayout(anmeldungsItemDataList));
                            }
                            if (vaanmeldeOnr <= 0) {
                                ShowVotingMessage(BuildVotingGrid(), false, AppResourceTexts.textVMAbstimmen, FontAwesome.FABallot, LoadBottomInfoSheetEventArgs.Status.Grey);
                            }
                            addContainer(MasterDetailView.ContainerType.Content, slMembers, true, true, true);
                        }
                        // The planning status is shown bold and centred as its own content block.
                        // Outside bonus world an empty zero-spacing StackLayout is pushed onto
                        // containerBlocks first.
                        if (!string.IsNullOrEmpty(itemData.PlanungsStatus)) {
                            StackLayout statusLayout = new StackLayout();
                            TextLabel statusLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold, null, false);
                            statusLabel.HorizontalTextAlignment = TextAlignment.Center;
                            statusLabel.Text = itemData.PlanungsStatus;
                            if (!Tools.IsBonusWorld) {
                                containerBlocks.Push(new StackLayout { Spacing = 0d });
                            }
                            statusLayout.Children.Add(statusLabel);
                            addContainer(MasterDetailView.ContainerType.Content, statusLayout, true, true, true);
                        }
                        // The HTML description fills the full width. A separator is added first
                        // only if an earlier section set needsLine.
                        if (!string.IsNullOrEmpty(itemData.Text)) {
                            if (needsLine) {
                                addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                            }
                            needsLine = true;
                            WebViewRender textView = new WebViewRender(false, false, true);
                            textView.HtmlBodyContent = itemData.Text;
                            addContainer(MasterDetailView.ContainerType.FullWidth, textView, null, null, null);
                        }
                        // The organiser title uses KonTitel, or the salutation when no title
                        // exists. addContactBlock can return null, and then neither the block nor
                        // its separator is added.
                        StackLayout contactBlock = addContactBlock(AppResourceTexts.contactVeranstalter, new MasterDetailView.ContactBlockData { Bezeichnung = itemData.KonVeranstalter, Vorname = itemData.KonVorname, Nachname = itemData.KonNachname, TitelVorangestellt = string.IsNullOrEmpty(itemData.KonTitel) ? itemData.KonAnrede : itemData.KonTitel, TitelNachgestellt = itemData.KonhTitel, Plz = itemData.KonPlz, Ort = itemData.KonOrt, Strasse = itemData.KonStrasse, Hausnummer = itemData.KonhNr, Telefon1 = itemData.KonTel1, Telefon2 = itemData.KonTel2, EMail = itemData.KonEmail, Web = itemData.KonLink, WebBez = itemData.KonLinkBez }, MasterDetailView.ContactBlockVerwendung.Kontakt, itemData.Logo, "Logo");
                        if (contactBlock != null) {
                            if (needsLine) {
                                addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                            }
                            needsLine = true;
                            addContainer(MasterDetailView.ContainerType.Content, contactBlock, true, true, true);
                        }
                        // The venue block has no logo. Its content follows the same null rule as
                        // the organiser block.
                        contactBlock = addContactBlock(AppResourceTexts.contactVeranstaltungsort, new MasterDetailView.ContactBlockData { Bezeichnung = itemData.Venue, Plz = itemData.AdrPlz, Ort = itemData.AdrOrt, Strasse = itemData.AdrStrasse, Hausnummer = itemData.AdrhNr, Telefon1 = itemData.AdrTel1, Telefon2 = itemData.AdrTel2, EMail = itemData.AdrEmail, Web = itemData.AdrLink, WebBez = itemData.AdrLinkBez }, MasterDetailView.ContactBlockVerwendung.Kontakt, null, null);
                        if (contactBlock != null) {
                            if (needsLine) {
                                addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                            }
                            needsLine = true;
                            addContainer(MasterDetailView.ContainerType.Content, contactBlock, true, true, true);
                        }
                        // Presale HTML gets its own full-width web view. Link handling is switched
                        // on only in kiosk mode, that is when App.KioskGnr is above 0.
                        if (!string.IsNullOrEmpty(itemData.VorHtml)) {
                            WebViewRender presaleView = new WebViewRender(true, false, true);
                            if (App.KioskGnr > 0) {
                                presaleView.AllowLinkKlick = true;
                                presaleView.OnNavigateTo += (s, u) => {
                                    string url = u.ToString();
                                    // Any URL starting with "http", which includes https, opens
                                    // inside the app as an htmlLink item in the generic view, and
                                    // the handler returns true. For every other URL the handler
                                    // returns true unless the URL is exactly about:blank.
                                    if (url.StartsWith("http")) {
                                        OnSwitchContent(this, new LoadContentEventArgs { SourceItemData = new htmlLinkItem { Url = url }, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.htmlLink, Target = LoadContentEventArgs.SwitchTarget.GenericView });
                                        return true;
                                    }
                                    return url != "about:blank";
                                };
                            }
                            presaleView.HtmlBodyContent = itemData.VorHtml;
                            addContainer(MasterDetailView.ContainerType.FullWidth, presaleView, null, null, null);
                        }
                        // The map is added only when both coordinates are numbers. The pin is
                        // built the same way as in getOnMapClickData, and the map button in the
                        // bar is switched on with it.
                        if (!double.IsNaN(itemData.Latitude) && !double.IsNaN(itemData.Longitude)) {
                            if (needsLine) {
                                addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                            }
                            needsLine = true;
                            mapViewDataPin pin = new mapViewDataPin { Latitude = itemData.Latitude, Longitude = itemData.Longitude };
                            pin.PinTitle = !string.IsNullOrEmpty(itemData.Venue) ? itemData.Venue : itemData.Title;
                            pin.PinFoto = itemData.Foto;
                            pin.PinIcon = itemData.mapIcon;
                            pin.PinIconDesc = itemData.mapIconDesc;
                            if (string.IsNullOrEmpty(itemData.VenueLink)) {
                                pin.ClickActionData = null;
                            } else {
                                LoadContentByUrlEventArgs clickAction = new LoadContentByUrlEventArgs();
                                clickAction.Url = itemData.VenueLink;
                                pin.ClickActionData = clickAction;
                            }
                            addContainer(MasterDetailView.ContainerType.Map, GetMap(pin, connection, this, null), true, true, true);
                            OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                        }
                    });
                    return;
                }
                // Club senders reach this point, and the card layout is built instead of the plain
                // sections.
                AddNewVeranstaltungsView();
            }
        }

        // Summary of the member replies with a filterable row of member badges.
        private StackLayout GetMembersLayout(List<veranstaltungAnmeldungItem> anmeldungsItemDataList) {
            // Builds the reply summary: a header, four count tiles and a horizontally scrolling
            // row of member badges. Three of the tiles act as mutually exclusive filters on the
            // badge row. The filter flags and the captured list live in the tap closures, so each
            // call of this method has its own filter state.
            StackLayout membersLayout = new StackLayout();
            TextLabel headerLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock, null, false);
            headerLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            headerLabel.Text = AppResourceTexts.textVMTeilnehmer;
            headerLabel.AltText = string.Concat(headerLabel.Text, " ", AppResourceTexts.lblUeberschrift);
            // Vertical padding is one percent of the app container height and there is no
            // horizontal padding.
            headerLabel.Padding = new Thickness(0d, LayoutSettings.appContainerHeight * 0.01);
            Grid reactionGrid = new Grid();
            reactionGrid.HorizontalOptions = LayoutOptions.Start;
            reactionGrid.ColumnSpacing = 10d;
            Grid countGrid = new Grid();
            countGrid.Padding = new Thickness(LayoutSettings.appContainerWidth * 0.03, 0d, LayoutSettings.appContainerWidth * 0.03, 0d);
            // Every tile is a rounded pancake with corner radius 5 on a theme-white background.
            // The labels inside use the action colour.
            TorreviaPancake panLblAgree = new TorreviaPancake();
            panLblAgree.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            panLblAgree.CornerRadius = 5d;
            TorreviaPancake panLblDisagree = new TorreviaPancake();
            panLblDisagree.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            panLblDisagree.CornerRadius = 5d;
            TorreviaPancake panLblMaybe = new TorreviaPancake();
            panLblMaybe.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            panLblMaybe.CornerRadius = 5d;
            TorreviaPancake panLblPending = new TorreviaPancake();
            panLblPending.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            panLblPending.CornerRadius = 5d;
            TextLabel lblAgree = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null, false);
            TextLabel lblMaybe = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null, false);
            TextLabel lblDisagree = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null, false);
            TextLabel lblPending = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null, false);
            lblAgree.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
            lblDisagree.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
            lblMaybe.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
            lblPending.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
            lblAgree.Padding = new Thickness(LayoutSettings.appContainerWidth * 0.005, LayoutSettings.appContainerHeight * 0.005, LayoutSettings.appContainerWidth * 0.005, LayoutSettings.appContainerHeight * 0.005);
            lblDisagree.Padding = new Thickness(LayoutSettings.appContainerWidth * 0.005, LayoutSettings.appContainerHeight * 0.005, LayoutSettings.appContainerWidth * 0.005, LayoutSettings.appContainerHeight * 0.005);
            lblMaybe.Padding = new Thickness(LayoutSettings.appContainerWidth * 0.005, LayoutSettings.appContainerHeight * 0.005, LayoutSettings.appContainerWidth * 0.005, LayoutSettings.appContainerHeight * 0.005);
            lblPending.Padding = new Thickness(LayoutSettings.appContainerWidth * 0.005, LayoutSettings.appContainerHeight * 0.005, LayoutSettings.appContainerWidth * 0.005, LayoutSettings.appContainerHeight * 0.005);
            TapGestureRecognizer tapAgree = new TapGestureRecognizer();
            TapGestureRecognizer tapMaybe = new TapGestureRecognizer();
            TapGestureRecognizer tapDisagree = new TapGestureRecognizer();
            TorreviaBorder bordAgree = new TorreviaBorder();
            TorreviaBorder bordMaybe = new TorreviaBorder();
            TorreviaBorder bordDisagree = new TorreviaBorder();
            panLblAgree.Border = bordAgree;
            panLblMaybe.Border = bordMaybe;
            panLblDisagree.Border = bordDisagree;
            // At most one of these flags is true at a time. Each tap handler clears the other two
            // whenever it activates its own filter.
            bool isAgreeActive = false;
            bool isDisAgreeActive = false;
            bool isMaybeActive = false;
            // Keeps the unfiltered list. The tap handlers reassign the captured parameter to a
            // filtered copy, and this reference is what restores the full list.
            List<veranstaltungAnmeldungItem> defaultAnmeldungsList = anmeldungsItemDataList;

            // Filter by replies "yes"
            tapAgree.Tapped += (s, e) => {
                // A first tap on the agree tile marks it with a border of thickness 4 and removes
                // the borders of the other two. It then shows only replies with code 6400. A
                // second tap on the same tile removes the filter and shows every badge again.
                if (!isAgreeActive) {
                    ((Xamarin.Forms.PancakeView.Border)bordAgree).Color = Color.FromHex("32873C");
                    bordAgree.Thickness = 4;
                    panLblDisagree.Border.Thickness = 0;
                    panLblMaybe.Border.Thickness = 0;
                    isAgreeActive = true;
                    // When another filter was active, the captured list holds only that filter's
                    // replies, so it must be reset before filtering. For example, after the
                    // disagree filter it contains only 6402 entries, and filtering those for 6400
                    // would always give an empty row.
                    if (isDisAgreeActive || isMaybeActive) {
                        anmeldungsItemDataList = defaultAnmeldungsList;
                    }
                    isDisAgreeActive = false;
                    isMaybeActive = false;
                    reactionGrid.Children.Clear();
                    // Badges go into column i of row 0, which keeps them in one horizontal line.
                    // The grid is cleared first, so old badges never stay behind the new ones.
                    anmeldungsItemDataList = anmeldungsItemDataList.Where(w => w.StatusTypId == 6400).ToList();
                    for (int i = 0; i < anmeldungsItemDataList.Count; i++) {
                        reactionGrid.Children.Add(GetMemberReactionLayout(anmeldungsItemDataList[i].StatusTypId, anmeldungsItemDataList[i].Abbreviation, anmeldungsItemDataList[i].Vorname, anmeldungsItemDataList[i].Nachname, anmeldungsItemDataList[i].Anmerkung), i, 0);
                    }
                    return;
                }
                // The second tap on an active tile: its border goes away and the full list is
                // shown again.
                bordAgree.Thickness = 0;
                isAgreeActive = false;
                anmeldungsItemDataList = defaultAnmeldungsList;
                reactionGrid.Children.Clear();
                for (int i = 0; i < anmeldungsItemDataList.Count; i++) {
                    reactionGrid.Children.Add(GetMemberReactionLayout(anmeldungsItemDataList[i].StatusTypId, anmeldungsItemDataList[i].Abbreviation, anmeldungsItemDataList[i].Vorname, anmeldungsItemDataList[i].Nachname, anmeldungsItemDataList[i].Anmerkung), i, 0);
                }
            };

            // Filter by replies "maybe"
            tapMaybe.Tapped += (s, e) => {
                // Same toggle as the agree tile, for replies with code 6401 and with its own
                // border colour.
                if (!isMaybeActive) {
                    ((Xamarin.Forms.PancakeView.Border)bordMaybe).Color = Color.FromHex("E07000");
                    bordMaybe.Thickness = 4;
                    panLblDisagree.Border.Thickness = 0;
                    panLblAgree.Border.Thickness = 0;
                    isMaybeActive = true;
                    // Resets the list when the agree or disagree filter was active. Without this
                    // the maybe filter would run on an already filtered subset.
                    if (isDisAgreeActive || isAgreeActive) {
                        anmeldungsItemDataList = defaultAnmeldungsList;
                    }
                    isDisAgreeActive = false;
                    isAgreeActive = false;
                    reactionGrid.Children.Clear();
                    anmeldungsItemDataList = anmeldungsItemDataList.Where(w => w.StatusTypId == 6401).ToList();
                    for (int i = 0; i < anmeldungsItemDataList.Count; i++) {
                        reactionGrid.Children.Add(GetMemberReactionLayout(anmeldungsItemDataList[i].StatusTypId, anmeldungsItemDataList[i].Abbreviation, anmeldungsItemDataList[i].Vorname, anmeldungsItemDataList[i].Nachname, anmeldungsItemDataList[i].Anmerkung), i, 0);
                    }
                    return;
                }
                // The maybe filter is switched off and every badge is rebuilt from the full list.
                bordMaybe.Thickness = 0;
                isMaybeActive = false;
                anmeldungsItemDataList = defaultAnmeldungsList;
                reactionGrid.Children.Clear();
                for (int i = 0; i < anmeldungsItemDataList.Count; i++) {
                    reactionGrid.Children.Add(GetMemberReactionLayout(anmeldungsItemDataList[i].StatusTypId, anmeldungsItemDataList[i].Abbreviation, anmeldungsItemDataList[i].Vorname, anmeldungsItemDataList[i].Nachname, anmeldungsItemDataList[i].Anmerkung), i, 0);
                }
            };

            // Filter by replies "no"
            tapDisagree.Tapped += (s, e) => {
                // Same toggle as the other tiles, for replies with code 6402.
                if (!isDisAgreeActive) {
                    ((Xamarin.Forms.PancakeView.Border)bordDisagree).Color = Color.FromHex("e00033");
                    bordDisagree.Thickness = 4;
                    panLblAgree.Border.Thickness = 0;
                    panLblMaybe.Border.Thickness = 0;
                    isDisAgreeActive = true;
                    // Resets the list when the agree or maybe filter was active, before filtering
                    // for disagreement.
                    if (isAgreeActive || isMaybeActive) {
                        anmeldungsItemDataList = defaultAnmeldungsList;
                    }
                    isAgreeActive = false;
                    isMaybeActive = false;
                    reactionGrid.Children.Clear();
                    anmeldungsItemDataList = anmeldungsItemDataList.Where(w => w.StatusTypId == 6402).ToList();
                    for (int i = 0; i < anmeldungsItemDataList.Count; i++) {
                        reactionGrid.Children.Add(GetMemberReactionLayout(anmeldungsItemDataList[i].StatusTypId, anmeldungsItemDataList[i].Abbreviation, anmeldungsItemDataList[i].Vorname, anmeldungsItemDataList[i].Nachname, anmeldungsItemDataList[i].Anmerkung), i, 0);
                    }
                    return;
                }
                // The disagree filter is switched off and every badge is rebuilt from the full
                // list.
                bordDisagree.Thickness = 0;
                isDisAgreeActive = false;
                anmeldungsItemDataList = defaultAnmeldungsList;
                reactionGrid.Children.Clear();
                for (int i = 0; i < anmeldungsItemDataList.Count; i++) {
                    reactionGrid.Children.Add(GetMemberReactionLayout(anmeldungsItemDataList[i].StatusTypId, anmeldungsItemDataList[i].Abbreviation, anmeldungsItemDataList[i].Vorname, anmeldungsItemDataList[i].Nachname, anmeldungsItemDataList[i].Anmerkung), i, 0);
                }
            };
            // The pending tile gets no tap recognizer, so it shows a number but never filters.
            panLblAgree.GestureRecognizers.Add(tapAgree);
            panLblMaybe.GestureRecognizers.Add(tapMaybe);
            panLblDisagree.GestureRecognizers.Add(tapDisagree);

            // Count the replies; every reply lowers the number of pending members
            int agreeCount = 0;
            // The counts run once, on the unfiltered list, when the layout is built, so later
            // filtering never changes them. Every reply lowers the pending number, including one
            // with an unknown code. For example, 12 members with 5 replies of which 3 agree give
            // 3, 0, 0 and 7.
            int maybeCount = 0;
            int disagreeCount = 0;
            int pendingCount = vereinsInteresseSenderItem.Members;
            foreach (veranstaltungAnmeldungItem member in anmeldungsItemDataList) {
                switch (member.StatusTypId) {
                    case 6400:
                        agreeCount++;
                        break;
                    case 6401:
                        maybeCount++;
                        break;
                    case 6402:
                        disagreeCount++;
                        break;
                }
                pendingCount--;
            }
            // Each tile label has two lines: the caption, then the count after a line break.
            lblAgree.Text = string.Concat(AppResourceTexts.textVMZusagen, "\n", agreeCount.ToString());
            lblMaybe.Text = string.Concat(AppResourceTexts.textVMUnsicher, "\n", maybeCount.ToString());
            lblDisagree.Text = string.Concat(AppResourceTexts.textVMAbsagen, "\n", disagreeCount.ToString());
            lblPending.Text = string.Concat(AppResourceTexts.textVMAusstehend, "\n", pendingCount.ToString());
            panLblAgree.Content = lblAgree;
            panLblDisagree.Content = lblDisagree;
            panLblMaybe.Content = lblMaybe;
            panLblPending.Content = lblPending;
            // The tiles sit in four columns in the order agree, maybe, disagree, pending, each
            // with the padded label as its content.
            countGrid.Children.Add(panLblAgree, 0, 0);
            countGrid.Children.Add(panLblMaybe, 1, 0);
            countGrid.Children.Add(panLblDisagree, 2, 0);
            countGrid.Children.Add(panLblPending, 3, 0);
            // The first fill shows every reply, one badge per column.
            for (int i = 0; i < anmeldungsItemDataList.Count; i++) {
                reactionGrid.Children.Add(GetMemberReactionLayout(anmeldungsItemDataList[i].StatusTypId, anmeldungsItemDataList[i].Abbreviation, anmeldungsItemDataList[i].Vorname, anmeldungsItemDataList[i].Nachname, anmeldungsItemDataList[i].Anmerkung), i, 0);
            }
            // Horizontal scrolling with a hidden scroll bar lets any number of badges fit in one
            // row.
            ScrollView reactionScroll = new ScrollView();
            reactionScroll.Orientation = ScrollOrientation.Horizontal;
            reactionScroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            reactionScroll.Padding = new Thickness(LayoutSettings.appContainerWidth * 0.01, LayoutSettings.appContainerHeight * 0.01, 0d, 0d);
            reactionScroll.Content = reactionGrid;
            membersLayout.Children.Add(headerLabel);
            membersLayout.Children.Add(countGrid);
            membersLayout.Children.Add(reactionScroll);
            return membersLayout;
        }

        // Round badge with the member's initials and a small icon for the reply.
        private AbsoluteLayout GetMemberReactionLayout(int typeId, string abbreviation, string firstName, string lastName, string statement) {
            // Builds one member badge: a round avatar showing the initials, with a small reply
            // icon pinned to its bottom right corner.
            AbsoluteLayout reactionLayout = new AbsoluteLayout();
            TorreviaPancake avatar = new TorreviaPancake();
            avatar.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            // A radius of 30 makes the avatar a 60 by 60 circle, since width and height are both
            // twice the radius.
            double radius = 30d;
            avatar.CornerRadius = radius;
            avatar.WidthRequest = avatar.HeightRequest = radius * 2d;
            TapGestureRecognizer tapInfo = new TapGestureRecognizer();
            // Tapping a badge opens a sheet with the first name and last name side by side and the
            // note below them. An empty or missing note leaves only the caption and a colon.
            tapInfo.Tapped += (s, e) => {
                StackLayout infoLayout = new StackLayout();
                infoLayout.Padding = new Thickness(0d, LayoutSettings.appContainerHeight * 0.0125);
                Grid nameGrid = new Grid();
                nameGrid.Padding = new Thickness(0d, 0d, 0d, LayoutSettings.appContainerHeight * 0.0125);
                TextLabel firstNameLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung, null, false);
                TextLabel lastNameLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung, null, false);
                TextLabel statementLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung, null, false);
                firstNameLabel.Text = AppResourceTexts.frmVorname + ": " + firstName;
                lastNameLabel.Text = AppResourceTexts.frmNachname + ": " + lastName;
                statementLabel.Text = AppResourceTexts.textVMAnmerkung + ": " + (!string.IsNullOrEmpty(statement) ? statement : "");
                nameGrid.Children.Add(firstNameLabel, 0, 0);
                nameGrid.Children.Add(lastNameLabel, 1, 0);
                infoLayout.Children.Add(nameGrid);
                infoLayout.Children.Add(statementLabel);
                ShowVotingMessage(infoLayout, false, AppResourceTexts.textVMMemberInfo, FontAwesome.FAInfoSquare, LoadBottomInfoSheetEventArgs.Status.Grey);
            };
            avatar.GestureRecognizers.Add(tapInfo);
            TextLabel abbreviationLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFotoOverlay, null, false);
            // The initials are always shown in upper case.
            abbreviationLabel.Text = abbreviation.ToUpper();
            // The font size is capped at a third of the diameter, 60 / 3 = 20 here. A layout size
            // of 24 drops to 20, while a size of 18 stays as it is.
            if (abbreviationLabel.CustomFontSize > radius * 2d / 3d) {
                abbreviationLabel.CustomFontSize = radius * 2d / 3d;
            }
            abbreviationLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
            abbreviationLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            abbreviationLabel.VerticalOptions = LayoutOptions.FillAndExpand;
            abbreviationLabel.HorizontalTextAlignment = TextAlignment.Center;
            abbreviationLabel.VerticalTextAlignment = TextAlignment.Center;
            avatar.Content = abbreviationLabel;
            TextLabel badgeIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidReactionBadge, null);
            // Half the icon's font size is used as the corner radius, so the white background is
            // rounded around the icon.
            double badgeRadius = badgeIcon.CustomFontSize / 2d;
            TorreviaPancake badge = new TorreviaPancake { CornerRadius = badgeRadius };
            badge.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            // Position (1, 1) with PositionProportional places the badge at the bottom right of
            // the layout. Width and height of -1 leave the size to the content.
            AbsoluteLayout.SetLayoutBounds(badge, new Rectangle(1d, 1d, -1d, -1d));
            AbsoluteLayout.SetLayoutFlags(badge, AbsoluteLayoutFlags.PositionProportional);
            // Each known reply code gets its icon and its theme colour. Any other code leaves the
            // icon text unset, so the white badge shows no symbol.
            switch (typeId) {
                case 6400:
                    badgeIcon.Text = FontAwesome.FACheckCircle;
                    badgeIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorVMAgree"));
                    break;
                case 6401:
                    badgeIcon.Text = FontAwesome.FAQuestionCircle;
                    badgeIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorVMMaybe"));
                    break;
                case 6402:
                    badgeIcon.Text = FontAwesome.FAMinusCircle;
                    badgeIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorVMDisagree"));
                    break;
            }
            badge.Content = badgeIcon;
            reactionLayout.Children.Add(avatar);
            reactionLayout.Children.Add(badge);
            return reactionLayout;
        }

        // Three icons to reply yes, maybe or no.
        private Grid BuildVotingGrid() {
            // Builds three white icons in one auto-height row, centred, with 70 units between the
            // columns and two percent of the container height above and below.
            Grid votingGrid = new Grid();
            votingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            votingGrid.HorizontalOptions = LayoutOptions.Center;
            votingGrid.VerticalOptions = LayoutOptions.Center;
            votingGrid.ColumnSpacing = 70d;
            votingGrid.Padding = new Thickness(0d, LayoutSettings.appContainerHeight * 0.02, 0d, LayoutSettings.appContainerHeight * 0.02);
            TextLabel agreeIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidBottomBar, null);
            TextLabel maybeIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidBottomBar, null);
            TextLabel disagreeIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidBottomBar, null);
            TapGestureRecognizer tapAgree = new TapGestureRecognizer();
            TapGestureRecognizer tapMaybe = new TapGestureRecognizer();
            TapGestureRecognizer tapDisagree = new TapGestureRecognizer();
            // Each icon opens the note sheet coloured for its reply and records the code. The code
            // is read only when confirm is tapped, so the last icon tapped decides what is sent.
            tapAgree.Tapped += (s, e) => {
                ShowVotingMessage(BuildVotingFeedbackStackLayout(LoadBottomInfoSheetEventArgs.Status.Green), false, AppResourceTexts.textVMVotingAgree, FontAwesome.FACheckCircle, LoadBottomInfoSheetEventArgs.Status.Green);
                votingCode = 6400;
            };
            tapMaybe.Tapped += (s, e) => {
                ShowVotingMessage(BuildVotingFeedbackStackLayout(LoadBottomInfoSheetEventArgs.Status.Orange), false, AppResourceTexts.textVMVotingMaybe, FontAwesome.FAQuestionCircle, LoadBottomInfoSheetEventArgs.Status.Orange);
                votingCode = 6401;
            };
            tapDisagree.Tapped += (s, e) => {
                ShowVotingMessage(BuildVotingFeedbackStackLayout(LoadBottomInfoSheetEventArgs.Status.Red), false, AppResourceTexts.textVMVotingDisagree, FontAwesome.FAMinusCircle, LoadBottomInfoSheetEventArgs.Status.Red);
                votingCode = 6402;
            };
            agreeIcon.GestureRecognizers.Add(tapAgree);
            maybeIcon.GestureRecognizers.Add(tapMaybe);
            disagreeIcon.GestureRecognizers.Add(tapDisagree);
            agreeIcon.Text = FontAwesome.FACheckCircle;
            maybeIcon.Text = FontAwesome.FAQuestionCircle;
            disagreeIcon.Text = FontAwesome.FAMinusCircle;
            // Screen readers announce the same reply texts that head the note sheets.
            AutomationProperties.SetName(agreeIcon, AppResourceTexts.textVMVotingAgree);
            AutomationProperties.SetName(maybeIcon, AppResourceTexts.textVMVotingMaybe);
            AutomationProperties.SetName(disagreeIcon, AppResourceTexts.textVMVotingDisagree);
            agreeIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            maybeIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            disagreeIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            votingGrid.Children.Add(agreeIcon, 0, 0);
            votingGrid.Children.Add(maybeIcon, 1, 0);
            votingGrid.Children.Add(disagreeIcon, 2, 0);
            return votingGrid;
        }

        // Note field and confirm button that sends the reply.
        private StackLayout BuildVotingFeedbackStackLayout(LoadBottomInfoSheetEventArgs.Status status) {
            // The sheet is 40 percent of the app container height, since that height is divided by
            // 2.5.
            StackLayout feedbackLayout = new StackLayout();
            feedbackLayout.HeightRequest = LayoutSettings.appContainerHeight / 2.5;
            // Reusing one field keeps a typed note when the member switches to another reply icon.
            if (inputAnnotation == null) {
                inputAnnotation = new TorreviaMaterialTextField();
            }
            inputAnnotation.Padding = new Thickness(0d, LayoutSettings.appContainerHeight * 0.01, 0d, LayoutSettings.appContainerHeight * 0.01);
            inputAnnotation.Placeholder = AppResourceTexts.textVMAnmerkungHeader;
            inputAnnotation.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));
            StackLayout buttonContent = new StackLayout { Spacing = 0d };
            buttonContent.VerticalOptions = LayoutOptions.FillAndExpand;
            buttonContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            buttonContent.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            Grid buttonGrid = new Grid();
            buttonGrid.VerticalOptions = LayoutOptions.CenterAndExpand;
            buttonGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            buttonGrid.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));
            TextLabel confirmLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed, null, false);
            confirmLabel.Text = AppResourceTexts.lblBonusActionSheetBestaetigen;
            confirmLabel.VerticalTextAlignment = TextAlignment.Center;
            confirmLabel.LineBreakMode = LineBreakMode.TailTruncation;
            // The text colour follows the status. Orange picks the maybe colour, Green the bonus
            // green, and every other status, including Red, the bonus red. The chevron uses the
            // same rule.
            confirmLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(status == LoadBottomInfoSheetEventArgs.Status.Orange ? "ColorVMMaybe" : status == LoadBottomInfoSheetEventArgs.Status.Green ? "ColorBonusActionGreen" : "ColorBonusActionRed"));
            // Label and chevron are hidden from the accessibility tree. The surrounding button
            // carries the name instead, so the button is read once.
            AutomationProperties.SetIsInAccessibleTree(confirmLabel, false);
            buttonGrid.Children.Add(confirmLabel, 0, 0);
            TextLabel chevronLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed, null, false);
            chevronLabel.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
            chevronLabel.VerticalTextAlignment = TextAlignment.Center;
            chevronLabel.Text = FontAwesome.FAChevronRight;
            chevronLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(status == LoadBottomInfoSheetEventArgs.Status.Orange ? "ColorVMMaybe" : status == LoadBottomInfoSheetEventArgs.Status.Green ? "ColorBonusActionGreen" : "ColorBonusActionRed"));
            AutomationProperties.SetIsInAccessibleTree(chevronLabel, false);
            buttonGrid.Children.Add(chevronLabel, 1, 0);
            buttonContent.Children.Add(buttonGrid);
            // The button has a transparent border of thickness 0, corners scaled by reduzeFaktor,
            // no shadow and clipped content.
            TorreviaPancake confirmButton = new TorreviaPancake { VerticalOptions = LayoutOptions.Center };
            TorreviaBorder confirmBorder = new TorreviaBorder { Thickness = 0 };
            ((Xamarin.Forms.PancakeView.Border)confirmBorder).Color = Color.Transparent;
            confirmButton.Border = confirmBorder;
            confirmButton.CornerRadius = 10d * LayoutSettings.reduzeFaktor;
            confirmButton.Padding = 0d;
            confirmButton.Content = buttonContent;
            confirmButton.HasShadow = false;
            confirmButton.IsClippedToBounds = true;
            AutomationProperties.SetName(confirmButton, confirmLabel.Text);
            AutomationProperties.SetIsInAccessibleTree(confirmButton, true);
            TapGestureRecognizer tapConfirm = new TapGestureRecognizer();
            // The tap shows the busy indicator and then runs the network work on a background
            // task, so the UI stays responsive while it waits.
            tapConfirm.Tapped += (s, e) => {
                busyLoader.setLoading(true);
                Task.Factory.StartNew(() => {
                    try {
                        try {
                            // termin is sent in the same day.month.year hour:minute:second pattern
                            // used when it was parsed at load. If no date was found,
                            // DateTime.MinValue is formatted and sent.
                            string votingDate = termin.ToString("dd.MM.yyyy HH:mm:ss");
                            // Sends the event number, the chosen code, the note text and the
                            // user's previous registration number. The previous number is
                            // int.MinValue when the user had no reply yet.
                            jsonStatusResponse response = connection.setVaAnmeldungVerein(itemData.onrAsInt, votingCode, inputAnnotation != null ? inputAnnotation.Text : "", vaanmeldeOnr, votingDate).Result;
                            // A positive status counts as success and becomes the user's
                            // registration number for later votes. A null response or a status of
                            // 0 or below shows the error sheet instead.
                            if (response != null && response.status > 0) {
                                vaanmeldeOnr = response.status;
                                // The reload uses the loaded event's own numbers, not the original
                                // request data, and is filtered to termin in UTC like the first
                                // load.
                                List<jsonVeranstaltungAnmeldung> registrations = connection.getDataList<jsonVeranstaltungAnmeldung>("veranstaltunganmeldung", new KeyValuePair<string, string>[] { new KeyValuePair<string, string>("detailonr", itemData.onrAsInt.ToString()), new KeyValuePair<string, string>("onrgnr", itemData.onrGnrAsInt.ToString()) }).Result;
                                if (registrations != null && registrations.Count != 0) {
                                    registrations = registrations.Where(w => w.datum == termin.ToUniversalTime()).ToList();
                                }
                                List<veranstaltungAnmeldungItem> updatedItems = new List<veranstaltungAnmeldungItem>();
                                if (registrations != null && registrations.Count != 0) {
                                    foreach (jsonVeranstaltungAnmeldung registration in registrations) {
                                        veranstaltungAnmeldungItem registrationItem = new veranstaltungAnmeldungItem();
                                        registrationItem.loadFromJson(connection.Gnr, true, registration);
                                        updatedItems.Add(registrationItem);
                                    }
                                }
                                // Views may only change on the main thread. The existing slMembers
                                // is cleared and refilled so the block on the page updates in
                                // place, and an empty result leaves it empty.
                                Device.BeginInvokeOnMainThread(() => {
                                    if (slMembers == null) {
                                        slMembers = new StackLayout();
                                    } else {
                                        slMembers.Children.Clear();
                                    }
                                    if (updatedItems != null && updatedItems.Count != 0) {
                                        slMembers.Children.Add(GetMembersLayout(updatedItems));
                                    }
                                    slMembers.ForceLayout();
                                    ShowMessageInfoSheet(AppResourceTexts.textVMVotingSuccess, true, LoadBottomInfoSheetEventArgs.Status.Green);
                                });
                            } else {
                                Device.BeginInvokeOnMainThread(() => {
                                    ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData, true, LoadBottomInfoSheetEventArgs.Status.Red);
                                });
                            }
                        } catch (Exception) {
                            // Any exception from the request or the reload shows the same error
                            // sheet as a failed status. Nothing is rethrown.
                            Device.BeginInvokeOnMainThread(() => {
                                ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData, true, LoadBottomInfoSheetEventArgs.Status.Red);
                            });
                        }
                    } finally {
                        // Runs on the background task after success, failure or exception, so the
                        // busy indicator never stays on.
                        busyLoader.setLoading(false);
                    }
                });
            };
            confirmButton.GestureRecognizers.Add(tapConfirm);
            feedbackLayout.Children.Add(inputAnnotation);
            feedbackLayout.Children.Add(confirmButton);
            return feedbackLayout;
        }

        /// <summary>
        /// Wraps the sheet settings in one object. It is used both to open a sheet at once and as
        /// the stored value of the voting action bar item, which opens it later.
        /// </summary>
        private LoadBottomInfoSheetEventArgs GetVotingMessageBottomInfoSheetEventArgs(View content, bool autoHide, string meldung, string icon, LoadBottomInfoSheetEventArgs.Status status) {
            return new LoadBottomInfoSheetEventArgs { Content = content, AutoHide = autoHide, EStatus = status, Meldung = meldung, FAMeldungIcon = icon };
        }

        private void ShowVotingMessage(View content, bool autoHide, string meldung, string icon, LoadBottomInfoSheetEventArgs.Status status) {
            // Sheets are requested through OnSwitchContent with a null sender.
            OnSwitchContent(null, GetVotingMessageBottomInfoSheetEventArgs(content, autoHide, meldung, icon, status));
        }

        // Card layout used when the event is opened from a club.
        private void AddNewVeranstaltungsView() {
            // Builds the club card layout on the main thread. It reads the fields that
            // loadDetailData filled just before, so it must run after them.
            Device.BeginInvokeOnMainThread(() => {
                bool needsLine = false;
                // Holds the description view, if one is created, so SlideFrame can be attached at
                // the very end once the card exists.
                WebViewRender textView = null;
                // The phone action uses KonTel1, falling back to KonTel2, exactly as in the plain
                // layout.
                if (!string.IsNullOrEmpty(itemData.KonTel1)) {
                    addActionBarItem(MasterDetailView.ActionType.Telefon, new ContactData { Telefon1 = itemData.KonTel1, Vorname = itemData.KonVorname, Nachname = itemData.KonNachname, TitelVorangestellt = itemData.KonTitel, TitelNachgestellt = itemData.KonhTitel }, null, null, null, false);
                } else if (!string.IsNullOrEmpty(itemData.KonTel2)) {
                    addActionBarItem(MasterDetailView.ActionType.Telefon, new ContactData { Telefon1 = itemData.KonTel2, Vorname = itemData.KonVorname, Nachname = itemData.KonNachname, TitelVorangestellt = itemData.KonTitel, TitelNachgestellt = itemData.KonhTitel }, null, null, null, false);
                }
                if (!string.IsNullOrEmpty(itemData.KonEmail)) {
                    addActionBarItem(MasterDetailView.ActionType.Mail, new ContactData { EMail = itemData.KonEmail, Vorname = itemData.KonVorname, Nachname = itemData.KonNachname, TitelVorangestellt = itemData.KonTitel, TitelNachgestellt = itemData.KonhTitel }, null, null, null, false);
                }
                if (!string.IsNullOrEmpty(itemData.KonVorname) || !string.IsNullOrEmpty(itemData.KonNachname)) {
                    addActionBarItem(MasterDetailView.ActionType.Contact, new ContactData { Vorname = itemData.KonVorname, Nachname = itemData.KonNachname, TitelVorangestellt = itemData.KonTitel, TitelNachgestellt = itemData.KonhTitel, Mobile = itemData.KonTel2, Telefon1 = itemData.KonTel1, Strasse = itemData.KonStrasse, Hausnummer = itemData.KonhNr, Plz = itemData.KonPlz, Ort = itemData.KonOrt, EMail = itemData.KonEmail, Web = itemData.KonLink }, null, null, null, false);
                }
                // Same priority as the plain layout: shop URL first, public registration only for
                // events that are not internal.
                if (!string.IsNullOrEmpty(itemData.ShopUrl)) {
                    addActionBarItem(MasterDetailView.ActionType.ShopUrl, itemData.ShopUrl, null, null, null, false);
                } else if (!string.IsNullOrEmpty(itemData.AnmeldeUrl) && !itemData.Intern) {
                    addActionBarItem(MasterDetailView.ActionType.VAAnmeldung, itemData, null, null, null, false);
                }
                if (!string.IsNullOrEmpty(itemData.Datei)) {
                    addActionBarItem(MasterDetailView.ActionType.File, new MasterDetailView.FileData { FileUrl = itemData.Datei, FileSize = itemData.DateiSize, FileBez = itemData.DateiBez, FileExtension = itemData.DateiExtension }, AppResourceTexts.lblFile, null, null, false);
                }
                VeranstaltungDatum firstDate = itemData.Dates.FirstOrDefault();
                if (firstDate != null && vereinsInteresseSenderItem == null) {
                    addActionBarItem(MasterDetailView.ActionType.CalenderEvents, itemData, null, null, null, false);
                }
                // Internal events with a registration URL offer a voting action while a session
                // exists. The action stores a ready-made sheet holding the three reply icons.
                if (!string.IsNullOrEmpty(connection.SessionId) && veranstaltunglist[0].intern && !string.IsNullOrEmpty(veranstaltunglist[0].anmeldeurl) && vereinsInteresseSenderItem != null) {
                    addActionBarItem(MasterDetailView.ActionType.VMVAAnmeldung, GetVotingMessageBottomInfoSheetEventArgs(BuildVotingGrid(), false, "Bitte stimmen Sie ab!", FontAwesome.FABallot, LoadBottomInfoSheetEventArgs.Status.Grey), null, null, null, false);
                }

                // Date line below the title
                StringBuilder dateText = new StringBuilder();
                if (firstDate != null) {
                    // Prefers the date whose start equals termin, so the header shows the date the
                    // club item referred to rather than simply the first one.
                    VeranstaltungDatum date = itemData.Dates[0];
                    if (termin != DateTime.MinValue && itemData.Dates.Any(a => a.dtVon == termin)) {
                        date = itemData.Dates.FirstOrDefault(f => f.dtVon == termin);
                    }
                    if (itemData.Dates.Count > 1) {
                        dateText.Append(vereinsInteresseSenderItem == null ? AppResourceTexts.lblTerminNext + " " : "");
                    }
                    // Same day number rule as the plain layout: the DayOfWeek value plus one,
                    // giving 1 for Sunday up to 7 for Saturday.
                    dateText.AppendFormat("{0}: {1}", AppResourceTexts.lblTermin, TextDayLong((int)date.dtVon.DayOfWeek + 1) + " " + date.dtVon.ToString("dd.MM.yyyy"));
                    // Time text follows the plain layout rules: all-day label, start only for an
                    // end at 23:59:59, otherwise a start and end range.
                    if (itemData.ShowTime) {
                        if (date.isGanztaegig) {
                            dateText.Append(AppResourceTexts.lblAllDay);
                        } else if (date.dtBis.Hour == 23 && date.dtBis.Minute == 59 && date.dtBis.Second == 59) {
                            dateText.AppendFormat(AppResourceTexts.lblTimeFrom, date.dtVon.ToString("HH:mm"));
                        } else {
                            dateText.AppendFormat(" {0} - {1}", date.dtVon.ToString("HH:mm"), date.dtBis.ToString("HH:mm"));
                        }
                    }
                }
                LoadStartElements(itemData.Foto, itemData.Title, dateText.ToString(), !hasActionBarItems(), true, true, false, null);
                addActionsGrid(false);
                // The description sits in a StackLayout fixed at four percent of the container
                // height, so only a strip shows until SlideFrame expands it. Links are allowed and
                // handled by NavigateTo.
                if (!string.IsNullOrEmpty(itemData.Text)) {
                    if (needsLine) {
                        addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                    }
                    needsLine = true;
                    StackLayout textLayout = new StackLayout();
                    textLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                    textLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                    textView = new WebViewRender(false, false, true);
                    textView.AllowLinkKlick = true;
                    textView.OnNavigateTo += (s, u) => {
                        return NavigateTo(u);
                    };
                    textView.HtmlBodyContent = itemData.Text;
                    textLayout.Children.Add(textView);
                    textLayout.HeightRequest = LayoutSettings.appContainerHeight * 0.04;
                    addContainer(MasterDetailView.ContainerType.FullWidth, textLayout, true, true, true);
                }
                // The card has corner radius 15, a drop shadow and a white background. Its content
                // is stacked without spacing in this order: voting, status, map, presale,
                // contacts.
                TorreviaPancake card = new TorreviaPancake();
                card.CornerRadius = 15d;
                card.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
                TorreviaDropShadow cardShadow = new TorreviaDropShadow();
                card.Shadow = cardShadow;
                StackLayout cardContent = new StackLayout();
                cardContent.Spacing = 0d;
                // The voting area needs a session, an internal event and a registration URL.
                // slMembers is created fresh here and filled when registrations exist, and the
                // deadline is shown in local time.
                if (!string.IsNullOrEmpty(connection.SessionId) && veranstaltunglist[0].intern && !string.IsNullOrEmpty(veranstaltunglist[0].anmeldeurl) && vereinsInteresseSenderItem != null) {
                    StackLayout votingLayout = new StackLayout();
                    Grid deadlineGrid = new Grid();
                    deadlineGrid.Padding = new Thickness(0d, LayoutSettings.appContainerHeight * 0.01);
                    TextLabel deadlineHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock, null, false);
                    deadlineHeader.Text = AppResourceTexts.lblVMAnmeldeschluss + ":";
                    deadlineHeader.AltText = deadlineHeader.Text + " " + AppResourceTexts.lblUeberschrift;
                    deadlineHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
                    deadlineHeader.HorizontalTextAlignment = TextAlignment.End;
                    TextLabel deadlineValue = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null, false);
                    deadlineValue.Text = veranstaltunglist[0].anmeldenbis.ToLocalTime().ToString("dd.MM.yyyy HH:mm");
                    deadlineValue.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
                    deadlineValue.HorizontalTextAlignment = TextAlignment.Start;
                    deadlineGrid.Children.Add(deadlineHeader, 0, 0);
                    deadlineGrid.Children.Add(deadlineValue, 1, 0);
                    slMembers = new StackLayout();
                    if (anmeldungsItemDataList != null && anmeldungsItemDataList.Count != 0) {
                        slMembers.Children.Add(GetMembersLayout(anmeldungsItemDataList));
                    }
                    // A user without their own reply, vaanmeldeOnr 0 or below with int.MinValue as
                    // the start value, gets the voting sheet opened at once. After a successful
                    // vote the positive number stops this.
                    if (vaanmeldeOnr <= 0) {
                        ShowVotingMessage(BuildVotingGrid(), false, AppResourceTexts.textVMAbstimmen, FontAwesome.FABallot, LoadBottomInfoSheetEventArgs.Status.Grey);
                    }
                    // The voting block uses the action colour as background, which is why its
                    // labels are bound to white.
                    votingLayout.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                    votingLayout.Children.Add(slMembers);
                    votingLayout.Children.Add(deadlineGrid);
                    cardContent.Children.Add(votingLayout);
                }
                // The status line goes into the card. Outside bonus world an empty StackLayout is
                // still pushed onto containerBlocks first.
                if (!string.IsNullOrEmpty(itemData.PlanungsStatus)) {
                    StackLayout statusLayout = new StackLayout();
                    TextLabel statusLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold, null, false);
                    statusLabel.HorizontalTextAlignment = TextAlignment.Center;
                    statusLabel.Text = itemData.PlanungsStatus;
                    if (!Tools.IsBonusWorld) {
                        containerBlocks.Push(new StackLayout { Spacing = 0d });
                    }
                    statusLayout.Children.Add(statusLabel);
                    cardContent.Children.Add(statusLayout);
                }
                // The map goes inside the card, while any separator line is added to the page
                // before it. The pin is built as in getOnMapClickData, and the map button is
                // switched on.
                if (!double.IsNaN(itemData.Latitude) && !double.IsNaN(itemData.Longitude)) {
                    if (needsLine) {
                        addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                    }
                    needsLine = true;
                    mapViewDataPin pin = new mapViewDataPin { Latitude = itemData.Latitude, Longitude = itemData.Longitude };
                    pin.PinTitle = !string.IsNullOrEmpty(itemData.Venue) ? itemData.Venue : itemData.Title;
                    pin.PinFoto = itemData.Foto;
                    pin.PinIcon = itemData.mapIcon;
                    pin.PinIconDesc = itemData.mapIconDesc;
                    if (string.IsNullOrEmpty(itemData.VenueLink)) {
                        pin.ClickActionData = null;
                    } else {
                        LoadContentByUrlEventArgs clickAction = new LoadContentByUrlEventArgs();
                        clickAction.Url = itemData.VenueLink;
                        pin.ClickActionData = clickAction;
                    }
                    cardContent.Children.Add(GetMap(pin, connection, this, null));
                    OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                }
                // Kiosk link handling matches the plain layout: URLs starting with "http" open in
                // the app, and the handler returns false only for about:blank.
                if (!string.IsNullOrEmpty(itemData.VorHtml)) {
                    WebViewRender presaleView = new WebViewRender(true, false, true);
                    if (App.KioskGnr > 0) {
                        presaleView.AllowLinkKlick = true;
                        presaleView.OnNavigateTo += (s, u) => {
                            string url = u.ToString();
                            if (url.StartsWith("http")) {
                                OnSwitchContent(this, new LoadContentEventArgs { SourceItemData = new htmlLinkItem { Url = url }, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.htmlLink, Target = LoadContentEventArgs.SwitchTarget.GenericView });
                                return true;
                            }
                            return url != "about:blank";
                        };
                    }
                    presaleView.HtmlBodyContent = itemData.VorHtml;
                    presaleView.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
                    cardContent.Children.Add(presaleView);
                }
                // The contact block is always added, even when it contains only headers.
                cardContent.Children.Add(AddNewContactBlock(AppResourceTexts.contactVeranstalter, AppResourceTexts.contactVeranstaltungsort));
                card.Content = cardContent;
                // A separator goes between the description and the card only when a description
                // was added.
                if (needsLine) {
                    addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine(), null, null, null);
                }
                needsLine = true;
                addContainer(MasterDetailView.ContainerType.FullWidth, card, null, null, null);
                // Expand and collapse handling is attached only when a description view exists.
                if (textView != null) {
                    SlideFrame(textView, card);
                }
            });
        }

        // Contact block with organiser and venue rows.
        private StackLayout AddNewContactBlock(string headerContact, string headerdestination) {
            // Builds two icon and text grids, organiser and venue, with an auto-width icon column
            // and a star value column. Rows are appended with a running counter, so missing fields
            // leave no gaps.
            StackLayout contactLayout = new StackLayout();
            contactLayout.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
            StackLayout contentLayout = new StackLayout();
            contentLayout.Padding = new Thickness(LayoutSettings.appContainerWidth * 0.03, LayoutSettings.appContainerHeight * 0.01, 0d, LayoutSettings.appContainerHeight * 0.01);
            Grid contactGrid = new Grid();
            contactGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            contactGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contactGrid.ColumnSpacing = 15d;
            contactGrid.RowSpacing = 10d;
            Grid destinationGrid = new Grid();
            destinationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            destinationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            destinationGrid.ColumnSpacing = 15d;
            destinationGrid.RowSpacing = 10d;
            TextLabel valueLabel;
            // The same header object is used for the organiser. If headerContact is empty, the
            // header is still added but without text.
            TextLabel headerLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitleBonus, null, false);
            TextLabel iconLabel;
            int row = 0;
            if (!string.IsNullOrEmpty(headerContact)) {
                headerLabel.Text = headerContact;
            }
            contentLayout.Children.Add(headerLabel);
            if (!string.IsNullOrEmpty(itemData.KonVeranstalter)) {
                iconLabel = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidNewContactBlock, null);
                valueLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewNewContactBlock, null, false);
                iconLabel.Text = FontAwesome.FAUser;
                valueLabel.Text = itemData.KonVeranstalter;
                contactGrid.Children.Add(iconLabel, 0, row);
                contactGrid.Children.Add(valueLabel, 1, row);
                row++;
            }
            // && binds before ||, so the row appears when street and house number are both set, or
            // when postcode and town are both set. Missing parts leave gaps, for example "Main St
            // 5 ,  " without a postcode.
            if (!string.IsNullOrEmpty(itemData.KonStrasse) && !string.IsNullOrEmpty(itemData.KonhNr) || !string.IsNullOrEmpty(itemData.KonPlz) && !string.IsNullOrEmpty(itemData.KonOrt)) {
                iconLabel = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidNewContactBlock, null);
                valueLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewNewContactBlock, null, false);
                iconLabel.Text = FontAwesome.FAMapPin;
                valueLabel.Text = itemData.KonStrasse + " " + itemData.KonhNr + " , " + itemData.KonPlz + " " + itemData.KonOrt;
                contactGrid.Children.Add(iconLabel, 0, row);
                contactGrid.Children.Add(valueLabel, 1, row);
                row++;
            }
            if (!string.IsNullOrEmpty(itemData.KonTel1)) {
                iconLabel = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidNewContactBlock, null);
                valueLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewNewContactBlock, null, false);
                iconLabel.Text = FontAwesome.FAMobile;
                valueLabel.Text = itemData.KonTel1;
                // A tap on the phone number starts a call only on phones and outside kiosk mode.
                if (Device.Idiom == TargetIdiom.Phone && App.KioskGnr == 0) {
                    TapGestureRecognizer tgr = new TapGestureRecognizer();
                    tgr.Tapped += (sender, e) => {
                        // The handler reads CommandParameter at tap time, so setting it just after
                        // attaching the handler is enough.
                        OnSwitchContent(sender, (MasterDetailView.ActionLoadEventArgs)tgr.CommandParameter);
                    };
                    tgr.CommandParameter = new MasterDetailView.ActionLoadEventArgs { TypeOfAction = MasterDetailView.ActionType.Telefon, ActionValue = new ContactData { Telefon1 = itemData.KonTel1, TitelVorangestellt = itemData.KonTitel, TitelNachgestellt = itemData.KonhTitel, Vorname = itemData.KonVorname, Nachname = itemData.KonNachname } };
                    valueLabel.GestureRecognizers.Add(tgr);
                }
                contactGrid.Children.Add(iconLabel, 0, row);
                contactGrid.Children.Add(valueLabel, 1, row);
                row++;
            }
            if (!string.IsNullOrEmpty(itemData.KonEmail)) {
                iconLabel = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidNewContactBlock, null);
                valueLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewNewContactBlock, null, false);
                iconLabel.Text = FontAwesome.FAEnvelope;
                valueLabel.Text = itemData.KonEmail;
                // A tap on the mail address is enabled on every device type, but only outside
                // kiosk mode.
                if (App.KioskGnr == 0) {
                    TapGestureRecognizer tgr = new TapGestureRecognizer();
                    tgr.Tapped += (sender, e) => {
                        OnSwitchContent(sender, (MasterDetailView.ActionLoadEventArgs)tgr.CommandParameter);
                    };
                    tgr.CommandParameter = new MasterDetailView.ActionLoadEventArgs { TypeOfAction = MasterDetailView.ActionType.Mail, ActionValue = new ContactData { EMail = itemData.KonEmail, TitelVorangestellt = itemData.KonTitel, TitelNachgestellt = itemData.KonhTitel, Vorname = itemData.KonVorname, Nachname = itemData.KonNachname } };
                    valueLabel.GestureRecognizers.Add(tgr);
                }
                contactGrid.Children.Add(iconLabel, 0, row);
                contactGrid.Children.Add(valueLabel, 1, row);
                row++;
            }
            contentLayout.Children.Add(contactGrid);
            // The venue section gets its own header only when a venue caption is given.
            if (!string.IsNullOrEmpty(headerdestination)) {
                headerLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitleBonus, null, false);
                headerLabel.Text = headerdestination;
                contentLayout.Children.Add(headerLabel);
            }
            // The venue rows go into a separate grid, so the counter restarts at 0 when the venue
            // header was added.
            if (headerLabel.Text == headerdestination) {
                row = 0;
            }
            // The venue name row uses the map pin icon, as does the address row below it.
            if (!string.IsNullOrEmpty(itemData.AdrStaetteBez)) {
                iconLabel = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidNewContactBlock, null);
                valueLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewNewContactBlock, null, false);
                iconLabel.Text = FontAwesome.FAMapPin;
                valueLabel.Text = itemData.AdrStaetteBez;
                destinationGrid.Children.Add(iconLabel, 0, row);
                destinationGrid.Children.Add(valueLabel, 1, row);
                row++;
            }
            // Same street or postcode rule as the organiser address, applied to the venue fields.
            if (!string.IsNullOrEmpty(itemData.AdrStrasse) && !string.IsNullOrEmpty(itemData.AdrhNr) || !string.IsNullOrEmpty(itemData.AdrPlz) && !string.IsNullOrEmpty(itemData.AdrOrt)) {
                iconLabel = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidNewContactBlock, null);
                valueLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewNewContactBlock, null, false);
                iconLabel.Text = FontAwesome.FAMapPin;
                valueLabel.Text = itemData.AdrStrasse + " " + itemData.AdrhNr + " , " + itemData.AdrPlz + " " + itemData.AdrOrt;
                destinationGrid.Children.Add(iconLabel, 0, row);
                destinationGrid.Children.Add(valueLabel, 1, row);
                row++;
            }
            contentLayout.Children.Add(destinationGrid);
            contactLayout.Children.Add(contentLayout);
            return contactLayout;
        }

        /// <summary>
        /// Expands or collapses the description when it gets the focus.
        /// </summary>
        public void SlideFrame(WebViewRender wvr, TorreviaPancake panView) {
            // isTaped records whether the description is expanded. focused blocks a second Focused
            // event while an animation is still running.
            bool isTaped = false;
            bool focused = false;
            wvr.Focused += async (s, e) => {
                if (!focused) {
                    focused = true;
                    if (!isTaped) {
                        // Grows the web view to the card's TranslationY plus its requested height
                        // minus four percent of the container height, over 250 ms. The parent's
                        // HeightRequest of -1 then removes the fixed height so the text can take
                        // its full size.
                        await wvr.LayoutTo(new Rectangle(wvr.Bounds.X, wvr.Bounds.Y, wvr.Bounds.Width, panView.TranslationY + wvr.HeightRequest - LayoutSettings.appContainerHeight * 0.04), 250u);
                        StackLayout parentLayout = (StackLayout)wvr.Parent;
                        parentLayout.HeightRequest = -1d;
                        parentLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                        parentLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                        parentLayout.ForceLayout();
                        isTaped = true;
                        // Unfocusing right away lets the next tap raise Focused again, which is
                        // what toggles the state.
                        wvr.Unfocus();
                    } else {
                        // Collapses the view to height 0 over 250 ms, then restores the parent's
                        // fixed four percent height and top alignment.
                        await wvr.LayoutTo(new Rectangle(wvr.Bounds.X, wvr.Bounds.Y, wvr.Bounds.Width, 0d), 250u);
                        StackLayout parentLayout = (StackLayout)wvr.Parent;
                        parentLayout.VerticalOptions = LayoutOptions.Start;
                        parentLayout.HeightRequest = LayoutSettings.appContainerHeight * 0.04;
                        isTaped = false;
                        wvr.Unfocus();
                    }
                    // Released only after the awaited animation, so taps during an animation are
                    // ignored.
                    focused = false;
                }
            };
        }
    }
}
