/*
 * Fetches one person record and builds its detail page in a fixed order. loadDetailData asks the
 * connection for person records using the detail number, the group number and the tile position.
 * Only when exactly one record returns does it continue, on the main thread, by loading the record
 * into itemData and registering phone, mail and contact actions. It then builds the start elements
 * and action grid and appends sections for party, office building, room, hours, general text,
 * contact block and responsibilities. A local flag puts a separator line between sections but
 * never before the first one. Taps in the responsibilities list go through DoSwitchContent, which
 * passes the current tile position along.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class personDetailView : MasterDetailView
    {
        /// <summary>
        /// Created in the constructor, so it is never null. Its fields stay empty until a record is
        /// loaded.
        /// </summary>
        private personItem itemData { get; set; }

        public personDetailView()
        {
            itemData = new personItem();
        }

        public override bool CanShare()
        {
            return true;
        }

        /// <summary>
        /// Only ItemTappedEventArgs cause navigation, and any other event args are ignored. The
        /// tapped item must be an itemBase for the cast to succeed.
        /// </summary>
        protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoHttpConnection.Gem2GoFunktion fnkt)
        {
            if (e is ItemTappedEventArgs)
            {
                OnSwitchContent(sender, new LoadContentEventArgs
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fnkt,
                    KachelPosition = _loaderData.KachelPosition,
                    SourceItemData = (itemBase)((ItemTappedEventArgs)e).Item
                });
            }
        }

        /// <summary>
        /// Uses the person's title once it is loaded and falls back to the base title before that.
        /// </summary>
        public override string getTrackingTitle()
        {
            if(itemData != null && !string.IsNullOrEmpty(itemData.Title))
            {
                return itemData.Title;
            }

            return base.getTrackingTitle();
        }
        
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // The position parameter is sent only when it is positive. For example, a
            // KachelPosition of -1 or 0 is sent as "0". Result blocks until the request completes.
            List<jsonPersonListItem> personlist = connection.getDataList<jsonPersonListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString()),
                new KeyValuePair<string, string>("position", data.KachelPosition > 0 ? data.KachelPosition.ToString() : "0")
                ).Result;

            // No records or several records leave the page without content.
            if (personlist != null && personlist.Count == 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Starts as false so that the first section gets no leading line.
                    bool isSectionAdded  = false;
                    // The record must be loaded before any of the fields below are read.
                    itemData.loadFromJson(connection.Gnr, false, personlist[0]);

                    // Holds the data behind the phone, mail and contact actions. EMail falls back
                    // to the private address only when the business address is null or empty.
                    ContactData conData = new ContactData
                    {
                        Telefon1 = itemData.Tel,
                        TitelVorangestellt = itemData.Titel,
                        TitelNachgestellt = itemData.HTitel,
                        Nachname = itemData.Nachname,
                        Vorname = itemData.Vorname,
                        EMail = !string.IsNullOrEmpty(itemData.Email) ? itemData.Email : itemData.EmailPrivat,
                        Mobile = itemData.Mobil,
                        Strasse = itemData.Strasse,
                        Hausnummer = itemData.Hnr,
                        Ort = itemData.Ort,
                        Plz = itemData.Plz
                    };

                    // A single phone action is added when either the landline or the mobile number
                    // exists. Both numbers are carried in conData.
                    if (!string.IsNullOrEmpty(itemData.Tel))
                    {
                        addActionBarItem(ActionType.Telefon, conData);
                    } else if (!string.IsNullOrEmpty(itemData.Mobil))
                    {
                        addActionBarItem(ActionType.Telefon, conData);
                    }

                    // This checks the chosen address, so a person with only a private email still
                    // gets a mail action.
                    if (!string.IsNullOrEmpty(conData.EMail))
                    {
                        addActionBarItem(ActionType.Mail, conData);
                    }

                    // The contact action requires a last name.
                    if(!string.IsNullOrEmpty(itemData.Nachname))
                    {
                        addActionBarItem(ActionType.Contact, conData);
                    }

                    // Runs after the actions are registered so that hasActionBarItems reflects
                    // them. With no actions, the fourth argument becomes true.
                    LoadStartElements(itemData.Foto, itemData.Title, itemData.Funktion, !hasActionBarItems(), false, true, false);
                    addActionsGrid();

                    // The party is plain text in a label. The sections after it render HTML in web
                    // views.
                    if (!string.IsNullOrEmpty(itemData.ParteiBez))
                    {
                        //Starttrennlinie vor dem nächsten Containereintrag einfügen
                        if (isSectionAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }

                        isSectionAdded = true;

                        TextLabel lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lblHeader.Text = AppResourceTexts.lblPartei;
                        lblHeader.AltText = lblHeader.Text + " " + AppResourceTexts.lblUeberschrift;

                        TextLabel tlWebViewContent = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        tlWebViewContent.VerticalOptions = Xamarin.Forms.LayoutOptions.End;
                        tlWebViewContent.Text = itemData.ParteiBez;

                        addContainer(ContainerType.Content, tlWebViewContent, lblHeader);
                    }

                    if (!string.IsNullOrEmpty(itemData.Amtsgebaeude))
                    {
                        //Starttrennlinie vor dem nächsten Containereintrag einfügen
                        if (isSectionAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }

                        isSectionAdded = true;

                        TextLabel lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        // This header text comes from the record, not from the resource texts.
                        lblHeader.Text = itemData.AmtsgebaeudeUe;
                        lblHeader.AltText = lblHeader.Text + " " + AppResourceTexts.lblUeberschrift;

                        WebViewRender wvContent = new WebViewRender(true, false, true);
                        wvContent.HtmlBodyContent = itemData.Amtsgebaeude;

                        addContainer(ContainerType.FullWidth, wvContent, lblHeader);
                    }

                    if (!string.IsNullOrEmpty(itemData.Raum))
                    {
                        //Starttrennlinie vor dem nächsten Containereintrag einfügen
                        if (isSectionAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }

                        isSectionAdded = true;

                        TextLabel lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lblHeader.Text = AppResourceTexts.lblRaum;
                        lblHeader.AltText = lblHeader.Text + " " + AppResourceTexts.lblUeberschrift;

                        WebViewRender wvContent = new WebViewRender(true, false, true);
                        wvContent.HtmlBodyContent = itemData.Raum;

                        addContainer(ContainerType.FullWidth, wvContent, lblHeader);
                    }

                    if (!string.IsNullOrEmpty(itemData.Zeiten))
                    {
                        //Starttrennlinie vor dem nächsten Containereintrag einfügen
                        if (isSectionAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }

                        isSectionAdded = true;

                        TextLabel lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lblHeader.Text = AppResourceTexts.lblZeiten;
                        lblHeader.AltText = lblHeader.Text + " " + AppResourceTexts.lblUeberschrift;

                        WebViewRender wvContent = new WebViewRender(true, false, true);
                        wvContent.HtmlBodyContent = itemData.Zeiten;

                        addContainer(ContainerType.FullWidth, wvContent, lblHeader);
                    }

                    if (!string.IsNullOrEmpty(itemData.Text))
                    {
                        //Starttrennlinie vor dem nächsten Containereintrag einfügen
                        if (isSectionAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }

                        isSectionAdded = true;

                        TextLabel lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lblHeader.Text = AppResourceTexts.lblAllgemein;
                        lblHeader.AltText = lblHeader.Text + " " + AppResourceTexts.lblUeberschrift;
                        // Only the general section's header is aligned to the start.
                        lblHeader.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start;

                        WebViewRender wvContent = new WebViewRender(false, false, true);
                        wvContent.HtmlBodyContent = itemData.Text;

                        addContainer(ContainerType.FullWidth, wvContent, lblHeader);
                    }

                    // Telefon2 falls back to the private phone only when Mobil is null. An empty
                    // Mobil string is kept as it is. Both email addresses are passed separately.
                    StackLayout contactBlock = addContactBlock(AppResourceTexts.contactContact, new ContactBlockData
                    {
                        Nachname = itemData.Nachname,
                        Vorname = itemData.Vorname,
                        TitelVorangestellt = itemData.Titel,
                        TitelNachgestellt = itemData.HTitel,
                        EMail = itemData.Email,
                        EMailPrivat = itemData.EmailPrivat,
                        Telefon1 = itemData.Tel,
                        Telefon2 = itemData.Mobil ?? itemData.TelPrivat,
                        Strasse = itemData.Strasse,
                        Hausnummer = itemData.Hnr,
                        Ort = itemData.Ort,
                        Plz = itemData.Plz
                    }, ContactBlockVerwendung.Kontakt);

                    // addContactBlock may return null, and then neither a separator nor a block is
                    // added.
                    if (contactBlock != null)
                    {

                        //Starttrennlinie vor dem nächsten Containereintrag einfügen
                        if (isSectionAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }

                        isSectionAdded = true;
                        addContainer(ContainerType.Content, contactBlock, true, true, true);
                    }

                    // Responsibilities always come last and bring their own separator.
                    if (itemData.zustaendigkeiten != null && itemData.zustaendigkeiten.Count > 0)
                    {
                        getZustaendigkeit(AppResourceTexts.lblZustaendigFuer, itemData.zustaendigkeiten);
                    }
                });
            }
        }

        /// <summary>
        /// Adds a separator line, then an optional header and a non-scrolling list of
        /// responsibilities. The line is added unconditionally, without checking isSectionAdded. A
        /// null or empty list adds nothing at all.
        /// </summary>
        private void getZustaendigkeit(string header, List<zustaendigkeitItem> zustaendigkeitlist)
        {
            if (zustaendigkeitlist != null && zustaendigkeitlist.Count > 0)
            {
                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                TextLabel lblHeader = null;
                if (!string.IsNullOrEmpty(header))
                {
                    lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    lblHeader.Text = header;
                    lblHeader.AltText = lblHeader.Text + " " + AppResourceTexts.lblUeberschrift;
                }


                TorreviaListView lvZustaendigkeit = new TorreviaListView();
                lvZustaendigkeit.CanScroll = false;
                // The selection is cleared after each tap so no row stays highlighted and the same
                // row can be tapped again.
                lvZustaendigkeit.ItemTapped += (sender, e) =>
                {
                    DoSwitchContent(sender, e, Gem2GoHttpConnection.Gem2GoFunktion.kontaktDetail);
                    lvZustaendigkeit.SelectedItem = null;
                };

                // The fixed row height comes from the list item layout height. With scrolling off,
                // the list does not scroll on its own.
                lvZustaendigkeit.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);

                // Rows alternate between the even and odd templates.
                AlternateColorDataTemplateSelector tsZustaend = new AlternateColorDataTemplateSelector();
                tsZustaend.EvenTemplate = getSimpleItemTemplate(true);
                tsZustaend.OddTemplate = getSimpleItemTemplate(false);
                lvZustaendigkeit.ItemTemplate = tsZustaend;
                // The responsibilities are copied into a new collection typed as itemBase, which
                // the tap handler's cast relies on.
                lvZustaendigkeit.ItemsSource = new ObservableCollection<itemBase>(zustaendigkeitlist);

                addContainer(ContainerType.ListOnDetail, lvZustaendigkeit, lblHeader);
            }
        }
    }
}
