/*
 * Builds the detail screen of one property listing and supplies its map pin. loadDetailData uses
 * the immobilieListItem it is given, or fetches the listing with DetailOnr and DetailOnrGnr and
 * keeps only the first result. Then, on the main thread, it adds the action bar and header, an
 * HTML description, a two-column grid of label and value rows, a map and a provider logo entry.
 * The grid is kept in detailGrid so OnSizeAllocated can resize its label column. itemData is kept
 * so getOnMapClickData can return the same pin that the inline map shows.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using zentero.data.sql;
using zentero.data.json;
using zentero.data;

namespace Gem2Go.views
{
    public class immobilienDetailView : MasterDetailView
    {
        /// <summary>
        /// Null until loadDetailData builds the grid. OnSizeAllocated checks for this because
        /// layout can run before any data is loaded.
        /// </summary>
        private Grid detailGrid = null;

        /// <summary>
        /// Set on the UI thread while the content is built; until then getOnMapClickData returns
        /// null.
        /// </summary>
        private immobilieListItem itemData { get; set; }

        public immobilienDetailView(string typId = null)
        {
        }

        public override bool CanShare()
        {
            return (true);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if (detailGrid != null)
            {
                if (detailGrid.ColumnDefinitions.Count > 0)
                {
                    // Keeps the label column at half the free width: the total width minus the 10
                    // units of column spacing and the left and right content spacing. Example:
                    // width 400 with spacings of 15 and 15 gives (400 - 10 - 30) / 2 = 180.
                    detailGrid.ColumnDefinitions[0].Width = (width - 10 - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight)) / 2;
                }
            }
            base.OnSizeAllocated(width, height);
        }

        public override mapViewData getOnMapClickData()
        {
            if (itemData == null)
            {
                return (null);
            }
            // A single pin with the listing's coordinates and title, matching the pin passed to
            // GetMap for the inline map.
            mapViewData result = new mapViewData() { Pins= new List<mapViewDataPin>() };
            result.Pins.Add(new mapViewDataPin() { Latitude = itemData.Latitude, Longitude = itemData.Longitude, PinTitle = itemData.Title });
            return (result);
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            if (data != null)
            {
                // Fetches when no item was passed or the item has another type. The request is
                // filtered by DetailOnr and DetailOnrGnr.
                if ((data.SourceItem == null) || (!(data.SourceItem is immobilieListItem)))
                {
                    List<jsonImmobilien> lstData = connection.getDataList<jsonImmobilien>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
                    if ((lstData != null) && (lstData.Count > 0))
                    {
                        List<immobilieListItem> lst = new List<immobilieListItem>();
                        // Every listing in the first response entry is converted and given that
                        // whole entry through loadTypen, but only the first converted item is
                        // used.
                        foreach (var jde in lstData[0].immobilien)
                        {
                            immobilieListItem it = new immobilieListItem();
                            it.loadFromJson(connection.Gnr, true, jde);
                            it.loadTypen(lstData[0]);
                            lst.Add(it);
                        }
                        // The fetched item is written back into data.SourceItem, so the check
                        // below treats it like a passed-in item.
                        if (lst.Count > 0)
                        {
                            data.SourceItem = lst[0];
                        }
                    }
                }
            }
            if ((data != null) && (data.SourceItem is immobilieListItem))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Tracks whether a section was already added, so separator lines appear only
                    // between sections and never above the first one.
                    bool bHasElements = false;
                    StackLayout cElements = new StackLayout();

                    itemData = data.SourceItem as immobilieListItem;
                    if (!String.IsNullOrEmpty(itemData.DetailUrl))
                    {
                        // Added before LoadStartElements because that call receives whether any
                        // action bar item exists.
                        this.addActionBarItem(ActionType.Web, itemData.DetailUrl);
                    }
                    this.LoadStartElements(itemData.BildUrl, itemData.Title, null, !this.hasActionBarItems(), false, true);
                    this.addActionsGrid();
                    if (!String.IsNullOrEmpty(itemData.Beschreibung))
                    {
                        if (bHasElements) { this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine()); } else { bHasElements = true; }
                        // The description is HTML, so it is rendered in a web view instead of a
                        // label.
                        WebViewRender wvr = new WebViewRender(false, false, true);
                        wvr.HtmlBodyContent = itemData.Beschreibung;
                        this.addContainer(ContainerType.FullWidth, wvr);
                    }

                    // Appends one auto-height row, with the caption right-aligned in column 0 and
                    // the value bold and left-aligned in column 1. RowDefinitions.Count - 1 is the
                    // index of the row just added. When an action is given, only the value label
                    // becomes tappable, and a tap raises the action through OnSwitchContent.
                    Action<Grid, string, string, ActionLoadEventArgs> addLabelRowToGrid = (Grid g, String label, String value, ActionLoadEventArgs ale) =>
                    {
                        g.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        Label lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        lbl.Text = label;
                        lbl.HorizontalTextAlignment = TextAlignment.End;
                        g.Children.Add(lbl, 0, g.RowDefinitions.Count - 1);
                        lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                        lbl.Text = value;
                        lbl.HorizontalTextAlignment = TextAlignment.Start;
                        g.Children.Add(lbl, 1, g.RowDefinitions.Count - 1);
                        if (ale != null)
                        {
                            TapGestureRecognizer tap = new TapGestureRecognizer();
                            tap.Tapped += (object s, EventArgs e) =>
                            {
                                this.OnSwitchContent(this, ale);
                            };
                            lbl.GestureRecognizers.Add(tap);
                        }
                    };

                    detailGrid = new Grid() { ColumnSpacing = 10, RowSpacing = 0 };
                    // The first width uses the same formula as OnSizeAllocated, based on
                    // appContainerWidth, until the real page width is known. The star column takes
                    // the rest.
                    detailGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (LayoutSettings.appContainerWidth - 10 - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight)) / 2 });
                    detailGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

                    if (!String.IsNullOrEmpty(itemData.FilterArtText))
                    {
                        addLabelRowToGrid(detailGrid, AppResourceTexts.lblImmoArt, itemData.FilterArtText, null);
                    }
                    if (!String.IsNullOrEmpty(itemData.FilterTypText))
                    {
                        addLabelRowToGrid(detailGrid, AppResourceTexts.lblImmoTyp, itemData.FilterTypText, null);
                    }
                    // A room count or purchase price of zero or less leaves its row out; the
                    // string fields are skipped when they are empty.
                    if (itemData.AnzahlZimmer > 0)
                    {
                        addLabelRowToGrid(detailGrid, AppResourceTexts.lblImmoZimmer, itemData.AnzahlZimmer.ToString(), null);
                    }
                    if (!String.IsNullOrEmpty(itemData.Flaeche))
                    {
                        // Units are appended as text, so the value strings are shown exactly as
                        // delivered.
                        addLabelRowToGrid(detailGrid, AppResourceTexts.lblImmoFlaeche, itemData.Flaeche + "m²", null);
                    }
                    if (itemData.KaufPreis > 0)
                    {
                        addLabelRowToGrid(detailGrid, AppResourceTexts.lblImmoKaufpreis, itemData.KaufPreis.ToString() + "€", null);
                    }
                    if (!String.IsNullOrEmpty(itemData.Kaufpreis_qm))
                    {
                        addLabelRowToGrid(detailGrid, AppResourceTexts.lblImmoKaufpreisQm, itemData.Kaufpreis_qm + "€/m²", null);
                    }
                    if (!String.IsNullOrEmpty(itemData.MietPreis))
                    {
                        addLabelRowToGrid(detailGrid, AppResourceTexts.lblImmoMiete, itemData.MietPreis + "€", null);
                    }

                    if (!String.IsNullOrEmpty(itemData.ObjektArt))
                    {
                        addLabelRowToGrid(detailGrid, AppResourceTexts.lblImmoObjektart, itemData.ObjektArt, null);
                    }
                    // The address row appears only when both postal code and town are set; street
                    // and house number are optional. Example: street Main St, number 12, code 3400
                    // and town Town give Main St 12, a line break, then 3400 Town.
                    if ((!String.IsNullOrEmpty(itemData.Plz)) && (!String.IsNullOrEmpty(itemData.Ort)))
                    {
                        StringBuilder sbOrt = new StringBuilder();
                        if (!String.IsNullOrEmpty(itemData.Strasse))
                        {
                            sbOrt.AppendFormat("{0}", itemData.Strasse);
                        }
                        if (!String.IsNullOrEmpty(itemData.Hnr))
                        {
                            // The format {1}{0} writes the separator first, so a space precedes
                            // the house number only when a street was written.
                            sbOrt.AppendFormat("{1}{0}", itemData.Hnr, (sbOrt.Length > 0) ? " " : "");
                        }
                        if (sbOrt.Length > 0)
                        {
                            if ((!String.IsNullOrEmpty(itemData.Plz)) || (!String.IsNullOrEmpty(itemData.Ort)))
                            {
                                sbOrt.Append("\r\n");
                            }
                        }
                        if (!String.IsNullOrEmpty(itemData.Plz))
                        {
                            sbOrt.AppendFormat("{0}", itemData.Plz);
                        }
                        if (!String.IsNullOrEmpty(itemData.Ort))
                        {
                            sbOrt.AppendFormat("{1}{0}", itemData.Ort, (!String.IsNullOrEmpty(itemData.Plz)) ? " " : "");
                        }
                        addLabelRowToGrid(detailGrid, AppResourceTexts.lblImmoObjektadresse, sbOrt.ToString(), null);
                    }
                    // The provider name is tappable only when a provider URL exists. It then opens
                    // that URL as a web action, the same as the web row below.
                    if (!String.IsNullOrEmpty(itemData.ProviderName))
                    {
                        addLabelRowToGrid(detailGrid, AppResourceTexts.lblImmoAnbieter, itemData.ProviderName, (String.IsNullOrEmpty(itemData.ProviderUrl)) ? null : new ActionLoadEventArgs() { TypeOfAction = ActionType.Web, ActionValue = itemData.ProviderUrl });
                    }
                    if (!String.IsNullOrEmpty(itemData.ProviderUrl))
                    {
                        addLabelRowToGrid(detailGrid, AppResourceTexts.lblImmoWeb, itemData.ProviderUrl, new ActionLoadEventArgs() { TypeOfAction = ActionType.Web, ActionValue = itemData.ProviderUrl });
                    }
                    // The details block and its heading are added only when at least one row was
                    // created.
                    if (detailGrid.Children.Count > 0)
                    {
                        if (bHasElements) { this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine()); } else { bHasElements = true; }
                        TextLabel lblDetails = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lblDetails.Text = AppResourceTexts.lblDetails;
                        // The alternative text is the heading text followed by the lblUeberschrift
                        // resource text.
                        lblDetails.AltText = lblDetails.Text + " " + AppResourceTexts.lblUeberschrift;
                        this.addContainer(ContainerType.Content, detailGrid, lblDetails);
                    }
                    // The map section is added when both coordinates are numbers. It always
                    // gets a separator line, even as the first section, and it also turns on the
                    // map bar button.
                    if ((!Double.IsNaN(itemData.Latitude)) && (!Double.IsNaN(itemData.Longitude)))
                    {
                        this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        this.addContainer(ContainerType.FullWidth, this.GetMap(
                            new mapViewDataPin() { Latitude = itemData.Latitude, Longitude = itemData.Longitude, PinTitle = itemData.Title },
                            connection, this), true, true, true);
                        this.OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                    }
                    if (!String.IsNullOrEmpty(itemData.ProviderLogoUrl))
                    {
                        // Adds a provider entry built from the lblServiceVon text, the logo URL
                        // with its objId query value changed from 5 to 4, and a null third value.
                        // addActionsGrid(true) then shows it at the end.
                        this.addActionBarItem(ActionType.Provider, new List<string>() { AppResourceTexts.lblServiceVon, itemData.ProviderLogoUrl.Replace("objId=5", "objId=4"), null });
                        this.addActionsGrid(true);
                    }
                });
            }
        }
    }
}
