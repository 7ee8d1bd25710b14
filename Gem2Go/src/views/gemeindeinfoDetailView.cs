/*
 * Shows the detail page of one municipality info record: it fetches the record, fills a
 * gemeindeinfoItem and builds the action bar and content containers from whichever fields are
 * filled. loadDetailData goes on only when the server returns exactly one record. It stores that
 * record's number in the loading data and then does all layout on the main thread. Blocks are
 * added in a fixed order: header, actions, opening hours, contact block, HTML text, map and
 * contact data HTML. getOnMapClickData reads the same itemData that the load fills, and empty
 * fields simply skip their block.
 */
using System;
using System.Collections.Generic;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using zentero.data;
using FFImageLoading.Forms;
using Syncfusion.SfImageEditor.XForms;
using Application = Xamarin.Forms.Application;
using Syncfusion.SfPicker.XForms;
using static Gem2Go.WebViewRender;

namespace Gem2Go.views
{
    public class gemeindeinfoDetailView : MasterDetailView
    {
        #region Konstruktor
        /// <summary>
        /// Created in the constructor and filled in place by loadFromJson, so getOnMapClickData and
        /// loadDetailData share one instance.
        /// </summary>
        private gemeindeinfoItem itemData { get; set; }

        public gemeindeinfoDetailView()
        {
            itemData = new gemeindeinfoItem();
        }
        #endregion

        #region Override Virtual
        public override Boolean CanShare()
        {
            return true;
        }

        /// <summary>
        /// The pin title falls back from Title to Ortname to the generic lblGemeinde text; for
        /// example, an empty Title with Ortname "A" gives "A".
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            if (itemData == null)
                return null;

            mapViewData _onMapClickData = new mapViewData() { Pins = new List<mapViewDataPin>() };

            _onMapClickData.Pins.Add(new mapViewDataPin()
            {
                Latitude = itemData.Latitude,
                Longitude = itemData.Longitude,
                PinTitle = !String.IsNullOrEmpty(itemData.Title) ? itemData.Title : (!String.IsNullOrEmpty(itemData.Ortname) ? itemData.Ortname : AppResourceTexts.lblGemeinde),
                PinIcon = itemData.MapIcon,
                PinIconDesc = itemData.MapIconDesc,
            });

            return _onMapClickData;
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // .Result blocks until the list arrives; only the function name is sent, with no
            // further parameters.
            List<jsonGemeindeInfo> _gemeindeInfolist = connection.getDataList<jsonGemeindeInfo>(data.Funktion.ToString()).Result;

            // Zero or several records leave the page empty; only a single record is shown.
            if (_gemeindeInfolist != null && _gemeindeInfolist.Count == 1)
            {
                // The record number is set on the loading data before the UI work is queued.
                data.DetailOnr = _gemeindeInfolist[0].onrAsInt;

                Device.BeginInvokeOnMainThread(() =>
                {
                    itemData.loadFromJson(connection.Gnr, false, _gemeindeInfolist[0]);

                    // The title joins AmtsBez and Bezeichnung; Trim drops the stray space when one
                    // of them is empty, so an empty AmtsBez with "Y" gives "Y".
                    LoadStartElements(itemData.Image,
                                    (itemData.AmtsBez + " " + itemData.Bezeichnung).Trim());

                    // Only one call action is added: Tel1 when it is set, otherwise Tel2.
                    if (!String.IsNullOrEmpty(itemData.Tel1))
                    {
                        addActionBarItem(ActionType.Telefon, new ContactData() { Telefon1 = itemData.Tel1, Nachname = itemData.Bezeichnung });
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(itemData.Tel2))
                        {
                            addActionBarItem(ActionType.Telefon, new ContactData() { Telefon1 = itemData.Tel2, Nachname = itemData.Bezeichnung });
                        }
                    }

                    if (!String.IsNullOrEmpty(itemData.Email))
                    {
                        addActionBarItem(ActionType.Mail, new ContactData() { EMail = itemData.Email, Nachname = itemData.Bezeichnung });
                    }

                    if (!String.IsNullOrEmpty(itemData.Bezeichnung))
                    {
                        // The contact entry prefixes AmtsBez and a space only when AmtsBez is set,
                        // prefers the certified e-mail over the plain one, and stores Tel2 as the
                        // mobile number.
                        addActionBarItem(ActionType.Contact, new ContactData()
                        {
                            Nachname = (!String.IsNullOrEmpty(itemData.AmtsBez) ? itemData.AmtsBez + " " : "") + itemData.Bezeichnung,
                            Mobile = itemData.Tel2,
                            Telefon1 = itemData.Tel1,
                            Strasse = itemData.Strasse,
                            Plz = itemData.Plz,
                            Ort = itemData.Ort,
                            EMail = !String.IsNullOrEmpty(itemData.ZertifizierteEmail) ? itemData.ZertifizierteEmail : itemData.Email,
                            Web = itemData.Url
                        });
                    }

                    // The action grid is built after all the action bar items above have been
                    // registered.
                    addActionsGrid();

                    WebViewRender _oeffnungszeitenHtmlView = null;
                    TextLabel _oeffnungszeitenHeader = null;
                    // The hours section appears when there is hours text or a status other than
                    // Nicht_festgelegt, even if only one of the two exists.
                    if (!String.IsNullOrEmpty(itemData.Oeffnungszeiten) || itemData.Oeffnungsstatus != Oeffnungsstatus.Nicht_festgelegt)
                    {
                        TextLabel _labelOeffnungszeiten = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        _labelOeffnungszeiten.Text = itemData.Oeffnungszeitenue;
                        _labelOeffnungszeiten.AltText = _labelOeffnungszeiten.Text + " " + AppResourceTexts.lblUeberschrift;

                        // For open or closed, a green or red status line and the hours header go
                        // into their own content container, and _oeffnungszeitenHeader stays null;
                        // any other status keeps the header for the full-width HTML container.
                        switch (itemData.Oeffnungsstatus)
                        {
                            case Oeffnungsstatus.Geoeffnet:
                                TextLabel _nowOpen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                _nowOpen.Text = AppResourceTexts.lblNowOpen;
                                _nowOpen.TextColor = Color.Green;
                                addContainer(ContainerType.Content, _nowOpen, _labelOeffnungszeiten);
                                break;
                            case Oeffnungsstatus.Geschlossen:
                                TextLabel _nowClosed = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                _nowClosed.Text = AppResourceTexts.lblNowClosed;
                                _nowClosed.TextColor = Color.Red;
                                addContainer(ContainerType.Content, _nowClosed, _labelOeffnungszeiten);
                                break;
                            default:
                                _oeffnungszeitenHeader = _labelOeffnungszeiten;
                                break;
                        }

                        // The HTML view is made only when there is hours text, so a status alone
                        // shows just the status container.
                        if (!String.IsNullOrEmpty(itemData.Oeffnungszeiten))
                        {
                            _oeffnungszeitenHtmlView = new WebViewRender(true, false, true);
                            _oeffnungszeitenHtmlView.HtmlBodyContent = itemData.Oeffnungszeiten;
                        }
                    }

                    WebViewRender _zeitenHtmlView = null;
                    TextLabel _labelZeiten = null;
                    if (!String.IsNullOrEmpty(itemData.Zeiten))
                    {
                        // The times block gets its own lblOpenTimes header only when there is no
                        // hours text; otherwise it is shown under the hours block without a
                        // header.
                        if (String.IsNullOrEmpty(itemData.Oeffnungszeiten))
                        {
                            _labelZeiten = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            _labelZeiten.Text = AppResourceTexts.lblOpenTimes;
                            _labelZeiten.AltText = _labelZeiten.Text + " " + AppResourceTexts.lblUeberschrift;
                        }

                        _zeitenHtmlView = new WebViewRender(true, false, true);
                        _zeitenHtmlView.HtmlBodyContent = itemData.Zeiten;
                    }

                    // When hours HTML exists, it and the times view share one full-width
                    // container, and null headers or views are passed through as they are;
                    // otherwise the times view gets its own container.
                    if (_oeffnungszeitenHtmlView != null)
                    {
                        addContainer(MasterDetailView.ContainerType.FullWidth, _oeffnungszeitenHtmlView, _oeffnungszeitenHeader, _zeitenHtmlView, _labelZeiten);
                    }
                    else if (_zeitenHtmlView != null)
                    {
                        addContainer(MasterDetailView.ContainerType.FullWidth, _zeitenHtmlView, _labelZeiten);
                    }

                    StackLayout _stackAddressBlock = addContactBlock(null, new ContactBlockData()
                    {
                        Bezeichnung = (!String.IsNullOrEmpty(itemData.AmtsBez) ? itemData.AmtsBez + " " : "") + itemData.Bezeichnung,
                        Plz = itemData.Plz,
                        Ort = itemData.Ort,
                        Strasse = itemData.Strasse,
                        Telefon1 = itemData.Tel1,
                        Telefon2 = itemData.Tel2,
                        EMail = itemData.Email,
                        PEC = itemData.ZertifizierteEmail,
                        Web = itemData.Url
                    }, ContactBlockVerwendung.Kontakt);

                    // addContactBlock can return null, and then no container is added.
                    if (_stackAddressBlock != null)
                    {
                        addContainer(MasterDetailView.ContainerType.Content, _stackAddressBlock, true, true, true);
                    }

                    if (!String.IsNullOrEmpty(itemData.VorHtml))
                    {
                        WebViewRender _vorHtmlView = new WebViewRender(true, false, true);

                        // Link handling is switched on only when App.KioskGnr is above 0.
                        if (App.KioskGnr > 0)
                        {
                            _vorHtmlView.AllowLinkKlick = true;
                            _vorHtmlView.OnNavigateTo += (object s, Uri u) =>
                            {
                                String _navigateToURL = u.ToString();
                                // Links starting with "http", which also matches https, open
                                // inside the app as an htmlLinkDetail view and the handler returns
                                // true; about:blank returns false, and any other URL returns true.
                                if (_navigateToURL.StartsWith("http"))
                                {
                                    this.OnSwitchContent(this, new LoadContentEventArgs()
                                    {
                                        SourceItemData = new htmlLinkItem()
                                        {
                                            Url = _navigateToURL
                                        },
                                        TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.htmlLinkDetail,
                                        Target = LoadContentEventArgs.SwitchTarget.GenericView
                                    });
                                    return true;
                                }
                                else
                                {
                                    if (_navigateToURL == "about:blank")
                                        return false;
                                    else
                                        return true;
                                }

                            };

                        }

                        _vorHtmlView.HtmlBodyContent = itemData.VorHtml;

                        addContainer(MasterDetailView.ContainerType.FullWidth, _vorHtmlView);
                    }
                    
                    // The map is added only when both coordinates are set; a single value passes
                    // the outer check but not the inner one.
                    if (!Double.IsNaN(itemData.Latitude) || !Double.IsNaN(itemData.Longitude))
                    {
                        if (!Double.IsNaN(itemData.Latitude) && !Double.IsNaN(itemData.Longitude))
                        {
                            addContainer(ContainerType.FullWidth, GetMap(new mapViewDataPin()
                            {
                                Latitude = itemData.Latitude,
                                Longitude = itemData.Longitude,
                                PinTitle = !String.IsNullOrEmpty(itemData.Title) ? itemData.Title : (!String.IsNullOrEmpty(itemData.Ortname) ? itemData.Ortname : AppResourceTexts.lblGemeinde),
                                PinIcon = itemData.MapIcon,
                                PinIconDesc = itemData.MapIconDesc,
                            }, connection, this, null), true, true, true);

                            // Shows the map bar button alongside the inline map.
                            OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                        }
                    }

                    // Contact data comes as HTML and is rendered last, under its own
                    // lblContactData header.
                    if (!String.IsNullOrEmpty(itemData.KontaktDaten))
                    {
                        TextLabel _contactDataLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        _contactDataLabel.Text = AppResourceTexts.lblContactData;
                        _contactDataLabel.AltText = _contactDataLabel.Text + " " + AppResourceTexts.lblUeberschrift;

                        WebViewRender _contactDataView = new WebViewRender(true, false, true);
                        _contactDataView.HtmlBodyContent = itemData.KontaktDaten;

                        addContainer(ContainerType.FullWidth, _contactDataView, _contactDataLabel);
                    }
                });
            }
        }
        #endregion
    }
}
