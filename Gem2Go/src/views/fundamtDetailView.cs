/*
 * Loads one lost-and-found record and builds its detail page from it. loadDetailData uses a
 * fundamtItem already passed in data.SourceItem; otherwise it fetches the JSON for the requested
 * detail numbers over the connection and keeps the first converted entry. Building the page then
 * runs on the UI thread. It adds action bar entries for phone, mail, contact and provider, a title
 * header, and then sections for opening hours, contact block, categories and message text. A
 * separator line goes before each of these sections once an earlier one has been added.
 */
using Syncfusion.XForms.ImageEditor;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class fundamtDetailView : MasterDetailView
    {
        #region variables
        #region items
        /// <summary>
        /// Item currently shown; assigned inside the UI-thread callback of loadDetailData and read
        /// only there.
        /// </summary>
        private zentero.data.sql.fundamtItem itemData { get; set; }

        #endregion
        #endregion
        #region constructor

        public fundamtDetailView(string typId= null) : base()
        { }
        #endregion
        #region share
        /// <summary>
        /// Reports sharing as available for every detail item, with no check on the loaded data.
        /// </summary>
        public override bool CanShare()
        {
            return true;
        }

        #endregion

        #region methods
        /// <summary>
        /// Runs in two stages: first make sure data.SourceItem holds a fundamtItem, then render it.
        /// If neither stage yields such an item, nothing is built.
        /// </summary>
        protected override void loadDetailData(zentero.data.Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            if (data != null)
            {
                // An item of the right type that is already supplied skips the network request
                // entirely.
                if (data.SourceItem == null || !(data.SourceItem is zentero.data.sql.fundamtItem))
                {
                    #region load data

                    // .Result blocks the calling thread until the request finishes; detailonr and
                    // onrgnr come straight from the loading data.
                    var lostAndFundData = connection.getDataList<zentero.data.json.jsonFundamt>(data.Funktion.ToString(),
                        new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                        new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
                    if (lostAndFundData != null && lostAndFundData.Count > 0)
                    {
                        var lostAndFundList = new List<zentero.data.sql.fundamtItem>();
                        // Every entry is converted, and each gets the type lists and message text
                        // of the response's first element, but only the first item is kept below.
                        foreach (var entry in lostAndFundData[0].fundamt)
                        {
                            var lostAndFundItem = new zentero.data.sql.fundamtItem();
                            lostAndFundItem.loadFromJson(connection.Gnr, true, entry);
                            lostAndFundItem.loadTypen(lostAndFundData[0]);
                            lostAndFundItem.Meldungstext = lostAndFundData[0].meldungstext;
                            lostAndFundList.Add(lostAndFundItem);
                        }

                        // An empty result leaves SourceItem untouched, so the render check below
                        // is skipped and the page stays empty.
                        if (lostAndFundList.Count > 0)
                            data.SourceItem = lostAndFundList[0];
                    }

                    #endregion
                }
            }
            if (data != null && data.SourceItem is zentero.data.sql.fundamtItem)
            {
                // Control creation is queued to the main thread, so this method returns before the
                // page is built.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    // Becomes true once any section has been added; each later section checks it
                    // to put a separator line above itself. Example: with opening hours and
                    // contact data present, there is no line before the hours and one line before
                    // the contact block.
                    var lastControlEmpty = false;

                    itemData = data.SourceItem as zentero.data.sql.fundamtItem;
                    if (!string.IsNullOrEmpty(itemData.Tel))
                        addActionBarItem(ActionType.Telefon ,new ContactData() { Telefon1 = itemData.Tel });
                    if (!string.IsNullOrEmpty(itemData.Email))
                        addActionBarItem(ActionType.Mail, new ContactData() {  EMail=itemData.Email });
                    if (!string.IsNullOrEmpty(itemData.Title))
                    {
                        // The contact action needs a title plus at least one of phone or email; an
                        // address alone does not produce it.
                        if (!string.IsNullOrEmpty(itemData.Tel) || !string.IsNullOrEmpty(itemData.Email))
                        {
                            addActionBarItem(ActionType.Contact, new ContactData()
                            {
                                Nachname = itemData.Fundbuero,
                                Strasse = itemData.Strasse,
                                Ort = itemData.Ort,
                                Telefon1 = itemData.Tel,
                                EMail = itemData.Email
                            });
                        }
                    }

                    // The last argument is true only when none of the phone, mail or contact
                    // actions above were added.
                    LoadStartElements(null, itemData.Title, null, !hasActionBarItems());

                    addActionsGrid();

                    // Whitespace-only opening hours are skipped, unlike the other fields, which
                    // only check for empty.
                    if (!string.IsNullOrWhiteSpace(itemData.Oeffnungszeiten))
                    {
                        #region Öffnungszeiten
                        if (lastControlEmpty)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        lastControlEmpty = true;
                        Label lblOpenTimes = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                        lblOpenTimes.Text = AppResourceTexts.lblOpenTimes;

                        WebViewRender openTimeContent = new WebViewRender();
                        openTimeContent.HtmlBodyContent = itemData.Oeffnungszeiten;

                        addContainer(ContainerType.FullWidth, openTimeContent, lblOpenTimes);
                        #endregion
                    }
                    #region Kontactdaten

                    // Contact block may come back null, and then neither the block nor its
                    // separator line is added.
                    var kontactDaten = addContactBlock(AppResourceTexts.contactAdress, new ContactBlockData
                    {
                        Bezeichnung = itemData.Fundbuero,
                        Ort = itemData.Ort,
                        Strasse = itemData.Strasse,
                        Telefon1 = itemData.Tel,
                        FaxNummer = itemData.Fax,
                        EMail = itemData.Email
                    }, ContactBlockVerwendung.Kontakt);
                    if (kontactDaten != null)
                    {
                        if (lastControlEmpty)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        lastControlEmpty = true;
                        addContainer(ContainerType.Content, kontactDaten, true, true, true);
                    }
                    #endregion
                    #region Kategorien
                    // int.MinValue marks an item without a type. Otherwise a bold heading is
                    // followed by one label per entry in FundamtTyps.
                    if (itemData.TypId != int.MinValue)
                    {
                        if (lastControlEmpty)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        lastControlEmpty = true;

                        StackLayout stackCategories = new StackLayout();

                        Label lblKontakt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                        lblKontakt.Text = AppResourceTexts.lblKategorie;
                        stackCategories.Children.Add(lblKontakt);
                        foreach (var fildFundamtTyp in itemData.FundamtTyps)
                        {
                            lblKontakt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                            lblKontakt.Text = fildFundamtTyp.Bezeichnung;
                            stackCategories.Children.Add(lblKontakt);
                        }
                        addContainer(ContainerType.Content, stackCategories, true, true, true);

                    }

                    #endregion
                    #region fundamt provider
                    // The provider entry gets a label text, the logo URL with its objId=5 part
                    // replaced by objId=4, and null. A second actions grid is then added for it.
                    if (!string.IsNullOrEmpty(itemData.ProviderLogoUrl))
                    {
                        addActionBarItem(ActionType.Provider, new List<string>() { AppResourceTexts.lblServiceVon, itemData.ProviderLogoUrl.Replace("objId=5","objId=4"),null });
                        addActionsGrid(true);
                    }
                    #endregion
                    #region fundamt message

                    // The message text is rendered as HTML and always placed last, after the
                    // categories.
                    if (!string.IsNullOrEmpty(itemData.Meldungstext))
                    {
                        if (lastControlEmpty)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        lastControlEmpty = true;

                        WebViewRender messageContent = new WebViewRender(false);
                        messageContent.HtmlBodyContent = itemData.Meldungstext;

                        addContainer(ContainerType.FullWidth, messageContent);
                    }
                    #endregion
                });
            }
        }


        #endregion
    }
}
