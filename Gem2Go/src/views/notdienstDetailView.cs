/*
 * Shows one notdienst entry using the item handed over from the list, with no new server request.
 * loadDetailData fills the page on the main thread in this order: phone action, title block,
 * times, contact, info, extra HTML, and a map when coordinates exist. A separator line goes
 * between sections. The item is kept in itemData so getOnMapClickData can later build a map pin
 * from it.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Gem2Go.views
{
    public class notdienstDetailView : MasterDetailView
    {
        /// <summary>
        /// Null until loadDetailData has run; getOnMapClickData depends on it.
        /// </summary>
        notdienstItem itemData { get; set; }

        public notdienstDetailView(string typId = null)
        {
        }
        public override bool CanShare()
        {
            return true;
        }

        public override mapViewData getOnMapClickData()
        {
            // Before the detail data is loaded there is nothing to place on a map, so null is
            // returned.
            if(itemData == null)
            {
                return null;
            }
            // Always a single pin at the item's coordinates, titled with the item title.
            var mapViewData = new mapViewData()
            {
                Pins = new List<mapViewDataPin>()
            };
            mapViewData.Pins.Add(new mapViewDataPin() { Latitude = itemData.Latitude, Longitude = itemData.Longitude, PinTitle = itemData.Title });
            return mapViewData;
        }
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // Runs only when the source item is a notdienstItem; any other source leaves the page
            // empty.
            if (data != null && data.SourceItem is notdienstItem)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Tracks whether a section was already added, so each later section gets a
                    // separator line in front and the first one does not.
                    bool contentAdded = false;
                    itemData = (data.SourceItem as notdienstItem);
                    // The item is switched out of list mode and given the all-day and from-time
                    // format texts before it is displayed.
                    itemData.IsList = false;
                    itemData.AllDayLongFormatString = AppResourceTexts.lblAllDay;
                    itemData.UntilEndOfDayFormatString  = AppResourceTexts.lblTimeFrom;
                    ContactData contactData = new ContactData()
                    {
                        Vorname = itemData.Vorname,
                        Nachname = itemData.Name,
                        TitelVorangestellt = itemData.Titel,
                        Telefon1 = itemData.Tel,
                        Strasse = itemData.Strasse,
                        Hausnummer = itemData.HNr,
                        Plz = itemData.Plz,
                        Ort = itemData.Ort
                    };

                    // The phone action is offered only when a number exists; the hasActionBarItems
                    // call below reflects this choice.
                    if (!string.IsNullOrEmpty(itemData.Tel))
                    {
                        addActionBarItem(ActionType.Telefon, contactData);
                    }


                    LoadStartElements(null, itemData.Title, itemData.SubTitle, !hasActionBarItems(), true);

                    addActionsGrid();
                    // The times are HTML and are rendered in a centred web view under their own
                    // block title; the alt text appends the heading label text.
                    if (!string.IsNullOrEmpty(itemData.Zeiten))
                    {
                        if (contentAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        contentAdded = true;
                        TextLabel txtBlockTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        txtBlockTitle.Text = AppResourceTexts.lblNotdienstZeiten;
                        txtBlockTitle.AltText = txtBlockTitle.Text + " " + AppResourceTexts.lblUeberschrift;
                        WebViewRender content = new WebViewRender(center: true);
                        content.HtmlBodyContent = itemData.Zeiten;
                        addContainer(ContainerType.FullWidth, content, txtBlockTitle);
                    }

                    StackLayout contactBlock = addContactBlock(AppResourceTexts.contactContact, new ContactBlockData()
                    {
                        Vorname = itemData.Vorname,
                        Nachname = itemData.Name,
                        TitelVorangestellt = itemData.Titel,
                        Telefon1 = itemData.Tel,
                        Strasse = itemData.Strasse,
                        Hausnummer = itemData.HNr,
                        Plz = itemData.Plz,
                        Ort = itemData.Ort
                    }, ContactBlockVerwendung.Kontakt);
                    // addContactBlock can return null, and then no contact section or separator is
                    // added.
                    if (contactBlock != null)
                    {
                        if (contentAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        contentAdded = true;
                        addContainer(ContainerType.Content, contactBlock);
                    }
                    if (!string.IsNullOrEmpty(itemData.Info))
                    {
                        if (contentAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        contentAdded = true;
                        var webView = new WebViewRender(center: false);
                        webView.HtmlBodyContent = itemData.Info;
                        addContainer(ContainerType.FullWidth, webView);
                    }

                    // The extra HTML block is placed directly, without a separator and without
                    // changing contentAdded.
                    if (!string.IsNullOrEmpty(itemData.VorHtml))
                    {
                        var webView = new WebViewRender(center: true);
                        // In kiosk mode, link taps inside the HTML are handled here. Links
                        // starting with http open in the app's generic HTML link view and return
                        // true; any other URL returns true unless it is about:blank.
                        if (App.KioskGnr > 0)
                        {
                            webView.AllowLinkKlick = true;
                            webView.OnNavigateTo += (s, u) =>
                            {
                                var url = u.ToString();
                                if(url.StartsWith("http"))
                                {
                                    OnSwitchContent(this, new LoadContentEventArgs() { SourceItemData = new htmlLinkItem() { Url = url }, TargetFunktion =Gem2GoHttpConnection.Gem2GoFunktion.htmlLinkDetail, Target = LoadContentEventArgs.SwitchTarget.GenericView });
                                    return true;
                                }
                                else
                                {
                                    return url !="about:blank";
                                }
                            };
                        }
                        webView.HtmlBodyContent = itemData.VorHtml;
                        addContainer(ContainerType.FullWidth, webView);
                    }
                    // The map is skipped only when both latitude and longitude are NaN; the map
                    // bar button is enabled along with the map.
                    if (!(double.IsNaN(itemData.Latitude) && double.IsNaN(itemData.Longitude)))
                    {
                        if (contentAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        contentAdded = true;
                        addContainer(ContainerType.FullWidth, GetMap(new mapViewDataPin() { Latitude = itemData.Latitude, Longitude = itemData.Longitude, PinTitle = itemData.Title }, connection, this, null));
                        OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                    }

                });
            }
        }
    }
}
