/*
 * Builds the detail page for one office-hours entry. loadDetailData fetches the data with a
 * blocking call, takes only the first returned element and then composes the page on the main
 * thread. The page shows the title block, the general office hours as HTML under an optional
 * heading, and then each person's contact block with that person's own hours. A separator line is
 * added only between sections and between persons.
 */
using zentero.data;
using zentero.data.sql;
using zentero.data.json;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class sprechzeitenDetailView : MasterDetailView
    {
        /// <summary>
        /// Assigned inside the main-thread callback, so it is only valid once that callback has
        /// run.
        /// </summary>
        private sprechzeitenItem itemData { get; set; }

        public sprechzeitenDetailView() : base() { }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // .Result blocks the calling loader thread until the request finishes; the entry is
            // identified by detailonr and onrgnr.
            List<jsonsprechzeiten> sprechzeitenlist = connection.getDataList<jsonsprechzeiten>(data.Funktion.ToString(),
                                                                              new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                                                                              new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            // A null or empty result leaves the page without detail content; only the first
            // element is used when several come back.
            if (sprechzeitenlist != null && sprechzeitenlist.Count > 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Starts false so the first section added gets no leading line; each later
                    // section is preceded by one.
                    bool needsLine = false;
                    itemData = new sprechzeitenItem();
                    itemData.loadFromJson(connection.Gnr, false, sprechzeitenlist[0]);

                    LoadStartElements(itemData.Image, itemData.Title, null, true, false, true);


                    if (!string.IsNullOrEmpty(itemData.zeiten))
                    {
                        if (needsLine) { addContainer(ContainerType.Line, LayoutSettings.getLayoutLine()); }
                        needsLine = true;

                        TextLabel sprechzeitenHeaderLabel = null;
                        // The heading is optional; without one, null is passed and the hours block
                        // appears without a header.
                        if (!string.IsNullOrEmpty(itemData.headerzeiten))
                        {
                            sprechzeitenHeaderLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            sprechzeitenHeaderLabel.Text = itemData.headerzeiten;
                            sprechzeitenHeaderLabel.AltText = sprechzeitenHeaderLabel.Text + " " + AppResourceTexts.lblUeberschrift;
                        }

                        WebViewRender wvr_sprechzeiten = new WebViewRender(true, false, true)
                        {
                            HtmlBodyContent = itemData.zeiten
                        };
                        addContainer(ContainerType.FullWidth, wvr_sprechzeiten, sprechzeitenHeaderLabel);
                    }


                    if (itemData.personen != null && itemData.personen.Count > 0)
                    {
                        if (needsLine) { addContainer(ContainerType.Line, LayoutSettings.getLayoutLine()); }
                        needsLine = true;

                        if (!string.IsNullOrEmpty(itemData.sprechtageheader))
                        {
                            TextLabel sprechtageHeaderLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            sprechtageHeaderLabel.Text = itemData.sprechtageheader;
                            sprechtageHeaderLabel.AltText = sprechtageHeaderLabel.Text + " " + AppResourceTexts.lblUeberschrift;
                            addContainer(ContainerType.Content, sprechtageHeaderLabel);
                        }

                        foreach (Personal person in itemData.personen)
                        {
                            // This is a reference comparison with the first entry, so a line goes
                            // before every person except the first instance.
                            if (person != itemData.personen[0])
                            {
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            }

                            Xamarin.Forms.StackLayout slPersonZeiten = addContactBlock(null,
                                                                       new ContactBlockData { Nachname = person.name, Telefon1 = person.tel },
                                                                       ContactBlockVerwendung.Kontakt, null, null);

                            // A person with hours gets the contact block as the header of a
                            // full-width HTML block. Without hours, the contact block is added
                            // alone as content, and nothing is added if the contact block is null.
                            WebViewRender wvr_personZeiten = null;
                            if (!string.IsNullOrEmpty(person.zeiten))
                            {
                                wvr_personZeiten = new WebViewRender(true, false, true)
                                {
                                    HtmlBodyContent = person.zeiten
                                };
                            }

                            if (wvr_personZeiten != null)
                            {
                                addContainer(ContainerType.FullWidth, wvr_personZeiten, slPersonZeiten);
                            }
                            else if (slPersonZeiten != null)
                            {
                                addContainer(ContainerType.Content, slPersonZeiten, true, true, true);
                            }
                        }
                    }
                });
            }
        }
    }
}
