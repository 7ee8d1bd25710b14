/*
 * Loads one official date by object number and municipality, builds an amtlicherTerminItem from
 * the first record and fills the detail page on the main thread. File and calendar action-bar
 * entries are registered first. Then the header text with weekday, date and time is composed and
 * handed to LoadStartElements, followed by the action grid, the place label and the HTML text. The
 * built item is kept in itemData and passed to the calendar action.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{

    public class amtlicherTerminDetailView : MasterDetailView
    {
        amtlicherTerminItem itemData { get; set; }
        public amtlicherTerminDetailView()
        {
            itemData = null;
        }

        public override bool CanShare() { return true; }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {

            // Sends detailonr and onrgnr, and blocks on Result until the list arrives.
            List<jsonAmtlicherTermin> terminlist = connection.getDataList<jsonAmtlicherTermin>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            // A null or empty answer leaves the page unfilled, and any records after the first are
            // ignored.
            if (terminlist != null && terminlist.Count > 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    bool br = false;

                    itemData = new amtlicherTerminItem();
                    itemData.loadFromJson(connection.Gnr, false, terminlist[0]);
                    // Null when the item has no dates, which suppresses both the calendar action
                    // and the date line.
                    VeranstaltungDatum date = itemData.Dates.FirstOrDefault();

                    //Datei-Button
                    if (!string.IsNullOrEmpty(itemData.Datei))
                    {
                        br = false;
                        addActionBarItem(ActionType.File, new FileData() { FileUrl = itemData.Datei, FileSize = itemData.DateiSize, FileBez = itemData.DateiBez, FileExtension = itemData.DateiExtension }, AppResourceTexts.lblFile);
                    }
                    //Kalender
                    if (date != null)
                    {
                        addActionBarItem(ActionType.CalenderEvents, itemData);
                    }


                    //Content 
                    StringBuilder text = new StringBuilder();
                    if (date != null)
                    {
                        // The shown date is always the first entry; when there are more, the text
                        // is prefixed as the next date.
                        if (itemData.Dates.Count > 1) { text.Append(AppResourceTexts.lblTerminNext + " "); }
                        // DayOfWeek counts from Sunday as 0, so TextDayLong receives a 1-based
                        // day: a Monday (1) is passed as 2.
                        text.AppendFormat("{0}: {1}", AppResourceTexts.lblTermin, TextDayLong((int)date.dtVon.DayOfWeek + 1) + " " + date.dtVon.ToString("dd.MM.yyyy"));
                        if (itemData.ShowTime)
                        {
                            if (itemData.Dates[0].isGanztaegig) { text.Append(AppResourceTexts.lblAllDay); }
                            else
                            {
                                // An end of exactly 23:59:59 counts as open-ended, so only the
                                // start is shown. 18:00 to 23:59:59 yields the from-text with
                                // 18:00, while 18:00 to 20:00 yields " 18:00 - 20:00".
                                if (itemData.Dates[0].dtBis.Hour == 23 && itemData.Dates[0].dtBis.Minute == 59 && itemData.Dates[0].dtBis.Second == 59)
                                {
                                    text.AppendFormat(AppResourceTexts.lblTimeFrom, itemData.Dates[0].dtVon.ToString("HH:mm"));
                                }
                                else { text.AppendFormat(" {0} - {1}", itemData.Dates[0].dtVon.ToString("HH:mm"), itemData.Dates[0].dtBis.ToString("HH:mm")); }
                            }

                        }
                    }
                    // Must come after the addActionBarItem calls, because the fourth argument
                    // depends on whether any action-bar item was added.
                    LoadStartElements(null, itemData.Title, text.ToString(), !hasActionBarItems(), true);

                    addActionsGrid();

                    if (!string.IsNullOrEmpty(itemData.Ort))
                    {
                        TextLabel lblOrt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        lblOrt.Text = AppResourceTexts.lblOrt + ": " + itemData.Ort;
                        addContainer(ContainerType.Content, lblOrt);
                    }

                    //Text ausgeben
                    if (!string.IsNullOrEmpty(itemData.Text))
                    {
                        if (br) { addContainer(ContainerType.Line, LayoutSettings.getLayoutLine()); }
                        br = true;
                        WebViewRender wvr = new WebViewRender(false, usePadding: false);
                        wvr.HtmlBodyContent = itemData.Text;
                        addContainer(ContainerType.FullWidth, wvr);
                    }
                });
            }
        }
    }
}
