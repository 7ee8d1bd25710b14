/*
 * Builds the notification settings page. loadDetailData gathers server lists and the push tags
 * stored on the device, reconciles the user's interests with that local store, and relabels stored
 * reminder tags once per language. It then posts two batches of UI work to the main thread: first
 * the street section, then the general, interest, reminder, club and bonus sections and the test
 * button. Every switch row comes from addNotificationRow, which reports changes through
 * OnSwitchContent and PushesChanged. The street helpers share SavedItem, StrassenList,
 * comboHnrFilter and gridStrassenInteressenItems, so they only work after loadDetailData has set
 * them.
 */
using FFImageLoading.Work;
using zentero.data;
using zentero.data.json;
using static zentero.data.Logger;
using zentero.data.sql;
using MvvmHelpers;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.TextInputLayout;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Gem2Go.views
{
    /// <summary>
    /// A MasterDetailView page whose whole content is produced by the loadDetailData override. The
    /// constructor only stores its arguments, and every section is built as a collapsible block
    /// through GetExpander.
    /// </summary>
    public class pushListView : MasterDetailView
    {
        /// <summary>
        /// Combo for the saved street's hnrs entries. It is created only when the saved street
        /// resolves to exactly one StrassenList entry, so the street helpers that read its
        /// SelectedItem assume it exists and has a selection.
        /// </summary>
        FilterCombo comboHnrFilter;
        /// <summary>
        /// Busy indicator handed in by the caller and stored as given.
        /// </summary>
        busyIndicatorView busyView;
        /// <summary>
        /// Street choice passed to the constructor. When set, it replaces the street item read from
        /// the database, and it makes the first selection in comboHnrFilter replace the street tags
        /// at once instead of only saving the choice.
        /// </summary>
        pushStrassenSaveItem selectedStrassenItem;
        /// <summary>
        /// Street and HnrOnr choice in effect. It is read from the local database or taken from
        /// selectedStrassenItem, and it is written back every time the combo selection changes.
        /// </summary>
        pushStrassenSaveItem SavedItem;
        /// <summary>
        /// Server result for the saved street. After loading, StrassenList[0].strassen holds only
        /// the matched street, and StrassenList[0].interessen supplies the street topics shown for
        /// each entry of the combo.
        /// </summary>
        List<jsonPushStrassen> StrassenList;
        /// <summary>
        /// Connection kept from loadDetailData. The switch handlers and street helpers read its
        /// SessionId and Gnr later. This works because rows are only ever built inside
        /// loadDetailData, after conn has been assigned.
        /// </summary>
        Gem2GoHttpConnection conn = null;
        /// <summary>
        /// Two-column grid (text, switch) that updateStrassenNr empties and refills whenever the
        /// combo selection changes.
        /// </summary>
        Grid gridStrassenInteressenItems;
        /// <summary>
        /// Function code of the current load, forwarded with every PushesChanged call.
        /// </summary>
        Gem2GoHttpConnection.Gem2GoFunktion curFunktion;
        /// <summary>
        /// Change notification: the function code, whether a subscription was added, and a count.
        /// The count is int.MinValue when the caller supplies none.
        /// </summary>
        public delegate void PushListChanged(Gem2GoHttpConnection.Gem2GoFunktion funktion, bool add, int totalCount);
        public PushListChanged PushesChanged;
        /// <summary>
        /// Element to scroll into view once loading is done. It is set to the last child of a club
        /// or bonus block opened through data.DetailOnr. Bonus blocks are built after club blocks,
        /// so a bonus match overwrites a club match.
        /// </summary>
        View scrollToView;
        /// <summary>
        /// Raises PushesChanged when a listener is attached. A single switch toggle passes no count
        /// (int.MinValue), deleteAllStreetPushTags passes 0 and addAllStreetPushTags passes 1.
        /// </summary>
        protected void OnPushesChanged(Gem2GoHttpConnection.Gem2GoFunktion funktion, bool add, int totalCount = int.MinValue)
        {
            if (this.PushesChanged != null)
            {
                this.PushesChanged(funktion, add, totalCount);
            }
        }
        /// <summary>
        /// Entries of the saved street, filled in loadDetailData and turned into the combo's
        /// entries (Bezeichnung as text, onr as value).
        /// </summary>
        List<pushStrassenHnr> hnrList = new List<pushStrassenHnr>();
        /// <summary>
        /// Default-Konstruktor für masterDetailView
        /// </summary>
        public pushListView(busyIndicatorView biv, pushStrassenSaveItem Item = null) : base()
        {
            this.busyView = biv;
            this.selectedStrassenItem = Item;
        }


        /// <summary>
        /// Appends one Auto-height row to a two-column grid, with the text in column 0 and a
        /// PushSwitch in column 1. When typoOnr is positive, it replaces pushTag.TypoOnr as the id
        /// sent to the server on a toggle. The general row uses this for the standard interest,
        /// because the standard tag itself has no TypoOnr.
        /// </summary>
        void addNotificationRow(Grid grid, string label, string subTitle, pushTags pushTag, bool isDetail = false, int typoOnr = int.MinValue)
        {
            TextLabel lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            lbl.VerticalOptions = LayoutOptions.Center;
            lbl.Text = label;
            lbl.HorizontalTextAlignment = TextAlignment.Start;
            // The new row's index is RowDefinitions.Count - 1, and every Children.Add below relies
            // on it. For example, on a grid that already has two rows, the text and switch both go
            // into row 2.
            grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            // With a subtitle, title and subtitle are stacked vertically in one cell. Without a
            // subtitle, the bare title label fills the cell.
            if (!string.IsNullOrEmpty(subTitle))
            {
                var stack = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.Start,
                    Spacing = 3,
                };
                stack.Children.Add(lbl);
                lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                lbl.Text = subTitle;
                lbl.HorizontalTextAlignment = TextAlignment.Start;
                // Detail rows (stored reminders) show the date subtitle and, on a new line,
                // whatever GetRemindTime returns for the tag. Other subtitles, such as group
                // names, are italic and smaller; for example, a size of 18 becomes 15.
                if (isDetail)
                {
                    var remind = GetRemindTime(pushTag);
                    if (!string.IsNullOrEmpty(remind))
                    {
                        lbl.Text = lbl.Text + "\r\n" + remind;
                    }
                }
                else
                {
                    lbl.CustomFont = TextLabel.FontStyle.OpenSansItalic;
                    lbl.CustomFontSize = lbl.CustomFontSize / 1.2;
                }
                stack.Children.Add(lbl);
                grid.Children.Add(stack, 0, grid.RowDefinitions.Count - 1);
            }
            else
            {
                grid.Children.Add(lbl, 0, grid.RowDefinitions.Count - 1);
            }
            // The switch's accessible name is the row text prefixed with AppResourceTexts.sprpush.
            PushSwitch pushSwitch = new PushSwitch(AppResourceTexts.sprpush + " " + label);
            pushSwitch.VerticalOptions = LayoutOptions.Center;
            pushSwitch.HorizontalOptions = LayoutOptions.Center;
            pushSwitch.Tag = pushTag;
            // The switch starts On only when the tag's DataRecordId is positive. Rows built from a
            // matching stored tag therefore reflect that tag's stored record.
            pushSwitch.IsSwitchOn = pushTag.DataRecordId > 0 ? itemBase.SwitchStatus.On : itemBase.SwitchStatus.Off;
            // On a toggle, the tag goes to OnSwitchContent as PushTagAdd or PushTagDel, and
            // listeners get PushesChanged without a count. After that, the server is updated in
            // the background.
            pushSwitch.OnSwitchStatusChanged += (s, e) =>
            {
                this.OnSwitchContent(s, new ActionLoadEventArgs() { ActionValue = ((PushSwitch)s).Tag, TypeOfAction = e.NewState ? ActionType.PushTagAdd : ActionType.PushTagDel });
                OnPushesChanged(curFunktion, e.NewState);
                // The server call runs only with a session and an interest id. The id is typoOnr
                // when it is positive, otherwise a non-empty TypoOnr. Tags with neither, such as
                // the bonus tags, are changed only locally. Any exception is caught and ignored,
                // and the change already passed to OnSwitchContent stays in place.
                Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(this.conn.SessionId))
                            if (!string.IsNullOrEmpty(pushTag.TypoOnr) || typoOnr > 0)
                                await this.conn.setInteresse(typoOnr > 0 ? typoOnr.ToString() : pushTag.TypoOnr, e.NewState);
                    }
                    catch (Exception)
                    {

                    }
                });
            };
            grid.Children.Add(pushSwitch, 1, grid.RowDefinitions.Count - 1);
        }

        /// <summary>
        /// Ausführung bei Klick auf den Zurück-Button
        /// Rückführung auf Detail-Page
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Events und Ladevorgänge
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // conn and curFunktion must be set before any row exists, because the switch handlers
            // and street helpers read them later.
            conn = connection;
            this.curFunktion = data.Funktion;
            // Only the default run mode shows the region or municipality header. For any other
            // ApplicationRunAs the flag starts out true, so every AddHeader call guarded by it is
            // skipped.
            bool allgemeinHeaderAdded = App.ApplicationRunAs != default(App.AppRunAs);

            // The toolbar change is posted to the main thread, because this method otherwise works
            // through blocking .Result calls and touches UI only through posted work.
            Device.BeginInvokeOnMainThread(() =>
            {
                OnBarButtons(MainPage.BarButtons.ButtonHome);
            });

            /// Device-Liste laden
            List<pushInteressenItem> interessenPush = new List<pushInteressenItem>();
            List<jsonInteressenItem> allVereineInteressen = null;
            List<jsonPushListItem> pushBonusListNotGrouped = null;
            // Interest sync for the full page and the code-137 page. With a session, the server's
            // user interests are compared with the locally stored tags, so the local store matches
            // the server before any row is built.
            if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung || (int)data.Funktion == 137) //Nachrichtendienst Verwaltung komplett und Interessen
            {
                // Without a session the sync is skipped and the local tags stay as they are.
                if (!string.IsNullOrEmpty(connection.SessionId))
                {
                    /// UserInteressen laden 
                    var vereine = connection.getDataList<jsonInteressenItem>("userinteressen", new KeyValuePair<string, string>("useronr", connection.UserOnr.ToString())).Result;
                    if (vereine != null)
                    {
                        var currentTags = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);
                        if (currentTags == null)
                            currentTags = new List<pushTags>();
                        // Removal candidates are every local tag with a TypoOnr, plus the standard
                        // tag (Onr and FunktionTypId below 1, no TypoOnr, no HnrId). Each server
                        // interest that is found locally is taken off this list. Whatever remains
                        // afterwards is deleted.
                        var currentGsTags = currentTags.Where(w => !string.IsNullOrEmpty(w.TypoOnr) || w.Onr < 1 && w.FunktionTypId < 1 && string.IsNullOrEmpty(w.TypoOnr) && string.IsNullOrEmpty(w.HnrId)).ToList();
                        List<pushTags> toAdd = new List<pushTags>();
                        // Club interests are fetched here. They are used to find the gsonr of a
                        // newly added interest and are reused below for the club section, so no
                        // second request is needed.
                        allVereineInteressen = connection.getDataList<jsonInteressenItem>("interessenlistvereine", null).Result;
                        foreach (jsonInteressenItem interesse in vereine)
                        {

                            // The standard interest maps to the single standard tag. A missing
                            // standard tag is created with Onr 0 and FunktionTypId int.MinValue,
                            // which still satisfies the standard-tag filter on later loads.
                            if (interesse.isStandard)
                            {
                                pushTags push = currentTags.Where(x => x.Onr < 1 && x.FunktionTypId < 1 && string.IsNullOrEmpty(x.TypoOnr) && string.IsNullOrEmpty(x.HnrId)).FirstOrDefault();
                                if (push == null)
                                {
                                    push = new pushTags() { Gnr = connection.Gnr, Onr = 0, FunktionTypId = int.MinValue };
                                    toAdd.Add(push);
                                }
                                else
                                {
                                    currentGsTags.Remove(push);
                                }
                            }
                            else
                            {
                                // Other interests match by TypoOnr. A new tag takes the gsonr of
                                // the club interest with the same onr, or 0 when no club interest
                                // has that onr.
                                pushTags push = currentTags.Where(x => x.TypoOnr == interesse.onr).FirstOrDefault();
                                if (push == null)
                                {
                                    var currentVerein = allVereineInteressen?.Where(f => f.onr == interesse.onr).FirstOrDefault();
                                    push = new pushTags() { Gnr = connection.Gnr, TypoOnr = interesse.onr, Onr = currentVerein != null ? currentVerein.gsonr : 0 };
                                    toAdd.Add(push);
                                }
                                else
                                {
                                    currentGsTags.Remove(push);
                                }
                            }
                        }
                        // Only one change is reported to OnSwitchContent: the last tag touched,
                        // and additions win because they are processed after deletions. For
                        // example, two stale tags plus one new interest report PushTagAdd for the
                        // new tag. Two stale tags and nothing new report PushTagDel for the second
                        // stale tag.
                        pushTags latestPush = null;
                        bool latestPushAdd = false;
                        foreach (var del in currentGsTags)
                        {
                            SqlDatabase.gemeindePushTagDel(del);
                            latestPush = del;
                        }
                        foreach (var add in toAdd)
                        {
                            SqlDatabase.gemeindePushTagDel(add);
                            SqlDatabase.gemeindePushTagAdd(add);
                            latestPush = add;
                            latestPushAdd = true;
                        }
                        if (latestPush != null)
                            OnSwitchContent(null, new ActionLoadEventArgs() { ActionValue = latestPush, TypeOfAction = latestPushAdd ? ActionType.PushTagAdd : ActionType.PushTagDel });
                    }
                }

                // Every interest, including the standard one, becomes a pushInteressenItem here.
                // The standard one is moved into the general section further down.
                var interessen = connection.getDataList<jsonInteressenItem>("interessenlist", null).Result;
                if (interessen != null && interessen.Any())
                {
                    foreach (var entry in interessen)
                    {
                        var Push = new pushInteressenItem();
                        Push.loadFromJson(connection.Gnr, false, entry);
                        interessenPush.Add(Push);
                    }
                }
            }

            /// Device-Liste für Vereine laden
            List<pushInteressenItem> interessenPushVereine = new List<pushInteressenItem>();
            // Club interests appear only on the full management page (push_Verwaltung), not on the
            // code-137 page. allVereineInteressen is fetched here only if the sync did not already
            // load it.
            if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung)
            {
                if (allVereineInteressen == null)
                    allVereineInteressen = connection.getDataList<jsonInteressenItem>("interessenlistvereine", null).Result;
                if (allVereineInteressen != null && allVereineInteressen.Any())
                {
                    foreach (var entry in allVereineInteressen)
                    {
                        var Push = new pushInteressenItem();
                        Push.loadFromJson(connection.Gnr, false, entry);
                        interessenPushVereine.Add(Push);
                    }
                }
            }

            /// BonusWelt-Liste laden
            List<pushItem> pushBonusList = new List<pushItem>();
            // Bonus businesses are listed only on the full page, and only when the instance config
            // has HasBonusWelt.
            if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung && Tools.instanceConfig.HasBonusWelt)
            {
                if (pushBonusListNotGrouped == null)
                    pushBonusListNotGrouped = connection.getDataList<jsonPushListItem>("bonusweltpushlist", null).Result;
                if (pushBonusListNotGrouped != null && pushBonusListNotGrouped.Any())
                {
                    foreach (var entry in pushBonusListNotGrouped)
                    {
                        var Push = new pushItem();
                        Push.loadFromJson(connection.Gnr, false, entry);
                        pushBonusList.Add(Push);
                    }
                }
            }

            /// Gemeinde-Liste laden
            List<jsonGemeindePushListItem> pushGemeindeList = null;
            // The municipal topic list is requested for this tile's KachelGuid and the
            // connection's Gnr. Only the kacheldetail of its first element is used below.
            if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung || (int)data.Funktion == 138) //Nachrichtendienst Verwaltung komplett und Gemeinde
            {
                pushGemeindeList = connection.getDataList<jsonGemeindePushListItem>("getgemeindepush", new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("gnrs", connection.Gnr.ToString())).Result;
            }

            /// Aktuelle Device-Tags auslesen
            var pushTags = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);

            /// Allgemeine Push-Devices bereitlegen
            List<pushItem> allgemeinePush = new List<pushItem>();
            if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung || (int)data.Funktion == 137) //Nachrichtendienst Verwaltung komplett und Interessen
            {
                // On the full page and the code-137 page, the first entry of allgemeinePush is the
                // general row. It takes the standard interest's name and onrAsInt, and that
                // interest is removed from the interest list so it is not shown twice. Without a
                // standard interest, the row gets a generic text naming the region or
                // municipality, and standardTypoOnr stays int.MinValue, so toggling it makes no
                // server interest call.
                string pushBez = "";
                int standardTypoOnr = int.MinValue;
                if (interessenPush != null)
                {
                    if (interessenPush.Any(a => a.IsStandard))
                    {
                        var standardItem = interessenPush.Where(f => f.IsStandard).FirstOrDefault();
                        standardTypoOnr = standardItem.onrAsInt;
                        pushBez = standardItem.Bezeichnung;
                        interessenPush.Remove(standardItem);
                    }
                    else
                        pushBez = string.Format(AppResourceTexts.lblPushGenericInfo, App.IsShell(connection.Gnr) ? AppResourceTexts.lblRegion : AppResourceTexts.lblGemeinde);
                }
                allgemeinePush.Add(new pushItem() { bez = pushBez, standardTypoOnr = standardTypoOnr });
            }

            // Municipal topics follow the general row. A topic gets gruppenName as its subtitle
            // only when another topic with a different kachelgid has the same icontext. For
            // example, two topics both titled "Events" from different tiles each show their group
            // name, while a topic with a unique title shows none.
            if (pushGemeindeList != null && pushGemeindeList.Any())
            {
                foreach (var entry in pushGemeindeList[0].kacheldetail)
                {
                    var Push = new pushItem();
                    Push.loadFromJson(connection.Gnr, false, entry);
                    Push.bez = Push.bez;
                    if (pushGemeindeList[0].kacheldetail.Where(w => w.kachelgid != Push.kachelGid && w.icontext == Push.bez).Any())
                    {
                        Push.gruppenName = entry.gruppenName;
                    }
                    allgemeinePush.Add(Push);
                }
            }

            // Markieren muss-Devices mit vollständig Guid
            if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung || (int)data.Funktion == 138)
            {
                // Stored reminder tags are those with Onr above 0 and no TypoOnr, or those with
                // FunktionTypId above 0 and either a TypoOnr or full street details (HnrId,
                // StrassenName, Hausnummer).
                var markingTags = pushTags.Where(x => x.Onr > 0 && string.IsNullOrEmpty(x.TypoOnr) || (x.FunktionTypId > 0 && (x.TypoOnr != null || (x.HnrId != null && x.StrassenName != null && x.Hausnummer != null))));
                // Relabelling runs once per language. The FaqDevices setting (default 1) holds the
                // SprachId of the last run. It is written at the end even when the server returned
                // nothing, so the work is not repeated until SprachId changes.
                if (markingTags.Any() && SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.PushTagSprache, 1) != connection.SprachId)
                {
                    List<string> markingTypoGuids = new List<string>();
                    List<pushTags> markingPushTags = pushTags.Where(x => x.Onr > 0 && string.IsNullOrEmpty(x.TypoOnr) || (x.FunktionTypId > 0 && (x.TypoOnr != null || (x.HnrId != null && x.StrassenName != null && x.Hausnummer != null)))).ToList();
                    foreach (var marking in markingPushTags)
                    {
                        DateTime pushDate = marking.ObjektAktionsDatum;
                        // Only undated tags are relabelled (year 2000 or earlier, such as
                        // DateTime.MinValue), along with tags dated yesterday or later. Older tags
                        // are dropped later, when the rows are built.
                        if (pushDate.Year <= 2000 || pushDate.Date >= DateTime.Now.AddDays(-1).Date)
                        {
                            // The id sent is TypoOnr when present, otherwise Onr. All ids go out
                            // as one comma-separated detailonrs value, for example "12,345".
                            if (!string.IsNullOrEmpty(marking.TypoOnr))
                                markingTypoGuids.Add(marking.TypoOnr);
                            else
                                markingTypoGuids.Add(marking.Onr.ToString());
                        }
                    }
                    if (markingTypoGuids.Any())
                    {
                        var parameters = new List<KeyValuePair<string, string>>();
                        parameters.Add(new KeyValuePair<string, string>("detailonrs", string.Join(",", markingTypoGuids)));
                        var objektResult = connection.getDataList<jsonFaqListItem>("objektbez", parameters.ToArray()).Result;
                        if (objektResult != null && objektResult.Any())
                        {
                            foreach (var item in objektResult)
                            {
                                if (!string.IsNullOrEmpty(item.bez))
                                {
                                    // Results are matched to tags by TypoOnr first, then by Onr
                                    // against onrAsInt. The matched tag is stored again with the
                                    // new Bez through a delete and an add.
                                    var touchPush = markingPushTags.Where(w => w.TypoOnr == item.onr).FirstOrDefault();
                                    if (touchPush == null)
                                        touchPush = markingPushTags.Where(w => w.Onr == item.onrAsInt).FirstOrDefault();
                                    if (touchPush != null)
                                    {
                                        SqlDatabase.gemeindePushTagDel(touchPush);
                                        touchPush.Bez = item.bez;
                                        SqlDatabase.gemeindePushTagAdd(touchPush);
                                    }
                                }
                            }
                        }
                    }
                    SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.PushTagSprache, connection.SprachId);
                }
            }

            // Strasse
            bool first = true;
            // Street data is loaded only when the instance has HasStrassenPush and the page is the
            // full page or the code-136 page. A street handed to the constructor takes priority
            // over the stored one and sets first to false.
            if (Tools.instanceConfig.HasStrassenPush)
            {
                if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung || (int)data.Funktion == 136)
                {
                    SavedItem = SqlDatabase.gemeindeStrassenItemGet(connection.Gnr);
                    if (selectedStrassenItem != null)
                    {
                        first = false;
                        SavedItem = selectedStrassenItem;
                    }

                    if (SavedItem != null)
                    {
                        // The saved street is searched by name together with its HnrOnr. It counts
                        // as found when the first result lists a street with the same onr or the
                        // same name. The list is then cut down to that one street, preferring an
                        // onr match, and its hnrs fill hnrList.
                        this.StrassenList = connection.getDataList<jsonPushStrassen>(Gem2GoHttpConnection.Gem2GoFunktion.pushStrassenList.ToString(), new KeyValuePair<string, string>("search", SavedItem.StrBezeichnung), new KeyValuePair<string, string>("detailonr", SavedItem.HnrOnr)).Result;
                        if (this.StrassenList != null && this.StrassenList.Count > 0 && this.StrassenList[0].strassen != null && this.StrassenList[0].strassen.FirstOrDefault(x => x.onr == SavedItem.onr || x.bez == SavedItem.StrBezeichnung) != null)
                        {
                            var currentStrasse = this.StrassenList[0].strassen.FirstOrDefault(x => x.onr == SavedItem.onr);
                            if (currentStrasse == null)
                                currentStrasse = this.StrassenList[0].strassen.FirstOrDefault(x => x.bez == SavedItem.StrBezeichnung);
                            if (currentStrasse != null)
                            {
                                this.StrassenList[0].strassen.Clear();
                                this.StrassenList[0].strassen.Add(currentStrasse);
                            }

                            foreach (var entry in currentStrasse.hnrs)
                            {
                                var pushHnr = new pushStrassenHnr();
                                pushHnr.loadFromJson(connection.Gnr, false, entry);
                                hnrList.Add(pushHnr);
                            }
                        }
                    }
                }
            }



            // First UI batch: the page header and, where enabled, the street section. Work posted
            // from this method runs in posting order, so the street section appears before the
            // sections of the second batch.
            Device.BeginInvokeOnMainThread(() =>
            {
                #region View laden

                // The header text follows the function code: 136 and 137 get their own titles, and
                // every other code gets the management header.
                if ((int)data.Funktion == 136)
                {
                    LoadStartElements(null, AppResourceTexts.nachrichtendienstStrasse);
                }
                else if ((int)data.Funktion == 137)
                {
                    LoadStartElements(null, AppResourceTexts.nachrichtendienstInteressen);
                }
                else
                {
                    LoadStartElements(null, AppResourceTexts.lblPushVerwaltenHeader);
                }

                /// Hero für Allgemeine Benachrichtigungen
                if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung)
                {
                    // Hero row with an envelope icon and the lblLastpush text. Tapping it opens
                    // push_Verwaltung_Gemeinde with the general row item, allgemeinePush[0].
                    Grid allgemeinPushHero = new Grid()
                    {
                        HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ActionRow),
                        RowSpacing = 0,
                    };
                    allgemeinPushHero.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                    allgemeinPushHero.ColumnDefinitions.Add(new ColumnDefinition());
                    allgemeinPushHero.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));

                    AbsoluteLayout absoluteIcon = new AbsoluteLayout();

                    /// Icon Circle
                    CircledImage circleImg = new CircledImage();
                    circleImg.BorderColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorAction);
                    circleImg.AltText = AppResourceTexts.spriconfor + " " + AppResourceTexts.lblLastpush;
                    LayoutSettings.setLayoutImage(circleImg, LayoutSettings.LayoutImage.ActionGridButton);
                    AbsoluteLayout.SetLayoutBounds(circleImg, new Rectangle(0.5, 0.5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(circleImg, AbsoluteLayoutFlags.PositionProportional);
                    absoluteIcon.Children.Add(circleImg);

                    /// AwesomeFont Icon
                    FontAwesomeIconTextLabel faImage = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionGridIcon);
                    faImage.Text = FontAwesome.FAEnvelope;
                    AbsoluteLayout.SetLayoutBounds(faImage, new Rectangle(0.5, 0.5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(faImage, AbsoluteLayoutFlags.PositionProportional);
                    absoluteIcon.Children.Add(faImage);

                    StackLayout stackCircleLayout = new StackLayout();
                    stackCircleLayout.VerticalOptions = LayoutOptions.Center;
                    stackCircleLayout.HorizontalOptions = LayoutOptions.Start;
                    stackCircleLayout.Children.Add(absoluteIcon);

                    var label = new TextLabel() { Text = AppResourceTexts.lblLastpush };
                    AbsoluteLayout.SetLayoutBounds(label, new Rectangle(0, 0.5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.YProportional);

                    allgemeinPushHero.Children.Add(new AbsoluteLayout()
                    {
                        Children = { absoluteIcon },
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                    }, 0, 0);

                    allgemeinPushHero.Children.Add(new AbsoluteLayout()
                    {
                        Children = { label }
                    }, 1, 0);

                    // The handler reads tgr.CommandParameter at tap time, so assigning the
                    // parameter after attaching the handler still delivers the
                    // LoadContentEventArgs.
                    TapGestureRecognizer tgr = new TapGestureRecognizer();
                    tgr.Tapped += (sender, e) =>
                    {
                        this.OnSwitchContent(sender, (EventArgs)tgr.CommandParameter);
                    };
                    tgr.CommandParameter = new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung_Gemeinde, SourceItemData = allgemeinePush[0] };
                    allgemeinPushHero.GestureRecognizers.Add(tgr);
                }
                #endregion
                /// Strassenpush
                if (Tools.instanceConfig.HasStrassenPush && App.IndependentGnr != connection.Gnr)
                {
                    if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung || (int)data.Funktion == 136)
                    {
                        // Four Auto rows: the header, the choose-street button, the street name
                        // with the combo, and the topic rows in gridStrassenInteressenItems.
                        Grid strassePush = new Grid();
                        strassePush.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        strassePush.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        strassePush.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        strassePush.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                        var lblHeaderStrasse = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                        lblHeaderStrasse.Text = AppResourceTexts.lblStrassenPushHeader;
                        lblHeaderStrasse.HorizontalTextAlignment = TextAlignment.Start;
                        lblHeaderStrasse.Margin = new Thickness(0, 5, 0, 0);
                        strassePush.Children.Add(lblHeaderStrasse, 0, 0);

                        Button suchButton = LayoutSettings.getLayoutButton();
                        suchButton.Text = AppResourceTexts.lblStrasseWaehlen;
                        suchButton.VerticalOptions = LayoutOptions.Center;
                        // On the code-136 page the button opens pushStrassenFind; on every other
                        // page it opens faqStrassenFindSponsor.
                        suchButton.Clicked += (s, e) =>
                        {
                            this.OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = (int)data.Funktion == 136 ? Gem2GoHttpConnection.Gem2GoFunktion.pushStrassenFind : Gem2GoHttpConnection.Gem2GoFunktion.faqStrassenFindSponsor });
                        };
                        strassePush.Children.Add(suchButton, 0, 1);

                        StackLayout stackStrassenFilter = null;
                        bool streetAdded = false;
                        // Combo entries use Bezeichnung as text and onr as value. SavedItem.HnrOnr
                        // is compared against the string form of the value.
                        var filterEntries = hnrList.Select(sl => new ListBoxHelper.ListBoxEntry() { Text = sl.Bezeichnung, Value = sl.onr }).ToList();
                        // The combo and topic rows are built only when the saved street resolved
                        // to exactly one StrassenList entry with house numbers. Otherwise the
                        // section shows just its header and the button.
                        if (SavedItem != null && StrassenList != null && StrassenList.Count == 1 && hnrList.Any())
                        {
                            // The label shows the street name, followed in brackets by the
                            // fraktion of the first street that has one, for example "Main Street
                            // (North)". It stays empty when the result has no strassen.
                            string strItem = "";
                            if (StrassenList.FirstOrDefault().strassen != null)
                            {
                                if (StrassenList.FirstOrDefault().strassen.FirstOrDefault(f => !string.IsNullOrEmpty(f.fraktion)) != null)
                                    strItem = SavedItem != null ? SavedItem.StrBezeichnung + " (" + StrassenList.FirstOrDefault().strassen.FirstOrDefault(f => !string.IsNullOrEmpty(f.fraktion)).fraktion + ")" : "";
                                else
                                    strItem = SavedItem != null ? SavedItem.StrBezeichnung : "";
                            }
                            // When the page was opened with a DetailOnr equal to this street's
                            // onrAsInt, the street expander starts open.
                            if(data != null && data.DetailOnr > 0 && StrassenList.FirstOrDefault().strassen != null && StrassenList.FirstOrDefault().strassen.FirstOrDefault().onrAsInt == data.DetailOnr)
                            {
                                streetAdded = true;
                            }
                            stackStrassenFilter = new StackLayout();
                            stackStrassenFilter.VerticalOptions = LayoutOptions.FillAndExpand;
                            stackStrassenFilter.HorizontalOptions = LayoutOptions.FillAndExpand;

                            // The preselected index is the entry whose value equals HnrOnr or
                            // whose text equals HnrBezeichnung. When no entry matches, IndexOf of
                            // the null result gives -1.
                            comboHnrFilter = new FilterCombo("", hasHelp: true)
                            {
                                ComboBoxSource = filterEntries,
                                SelectedIndex = filterEntries.IndexOf(filterEntries.FirstOrDefault(x => x.Value.ToString() == SavedItem.HnrOnr || x.Text == SavedItem.HnrBezeichnung))
                            };

                            Grid navInfoStrasse = new Grid();
                            navInfoStrasse.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                            navInfoStrasse.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                            navInfoStrasse.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                            var defaultLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFilterActionLarger);
                            defaultLabel.VerticalOptions = LayoutOptions.Center;
                            defaultLabel.Text = strItem;

                            comboHnrFilter.HorizontalOptions = LayoutOptions.FillAndExpand;

                            stackStrassenFilter.Children.Add(comboHnrFilter);

                            navInfoStrasse.Children.Add(defaultLabel, 0, 0);
                            navInfoStrasse.Children.Add(stackStrassenFilter, 1, 0);
                            navInfoStrasse.HorizontalOptions = LayoutOptions.FillAndExpand;
                            navInfoStrasse.VerticalOptions = LayoutOptions.FillAndExpand;

                            strassePush.Children.Add(navInfoStrasse, 0, 2);

                            gridStrassenInteressenItems = new Grid();
                            gridStrassenInteressenItems.HorizontalOptions = LayoutOptions.FillAndExpand;
                            gridStrassenInteressenItems.VerticalOptions = LayoutOptions.FillAndExpand;
                            gridStrassenInteressenItems.ColumnDefinitions.Add(new ColumnDefinition());
                            gridStrassenInteressenItems.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                            strassePush.Children.Add(gridStrassenInteressenItems, 0, 3);

                            // While first is true (a normal open with no street passed in), a
                            // change only saves the choice. After that, a valid index first
                            // removes all street tags. Then updateStrassenNr, called with a
                            // sender, adds every street topic for the new selection and rebuilds
                            // the rows. In every case SavedItem takes the new HnrOnr and
                            // HnrBezeichnung and is stored.
                            comboHnrFilter.SelectionChanged += (s, e) =>
                            {
                                if (comboHnrFilter.SelectedIndex < 0)
                                    return;
                                if (!first)
                                {
                                    deleteAllStreetPushTags(s, e);
                                    updateStrassenNr(s, e);
                                }
                                SavedItem.HnrOnr = comboHnrFilter.SelectedItem.Value.ToString();
                                SavedItem.HnrBezeichnung = comboHnrFilter.SelectedItem.Text;
                                SqlDatabase.gemeindeStrassenItemSet(SavedItem);
                                first = false;
                            };
                            // Keeps the current selection if there is one; otherwise selects the
                            // first entry.
                            comboHnrFilter.SelectedIndex = comboHnrFilter.SelectedItem != null ?
                                comboHnrFilter.ComboBoxSource.IndexOf(comboHnrFilter.SelectedItem) : comboHnrFilter.ComboBoxSource.IndexOf(filterEntries[0]);

                            // The initial row build uses a null sender, so no tags are added. The
                            // rows only show what the local store already holds.
                            updateStrassenNr(null, null);
                        }
                        // The region or municipality header is added at most once per load. The
                        // flag is shared with the second UI batch.
                        if (!allgemeinHeaderAdded)
                        {
                            AddHeader(App.IsShell(connection.Gnr) ? AppResourceTexts.lblRegion : AppResourceTexts.lblGemeinde);
                            allgemeinHeaderAdded = true;
                        }
                        // The order of addContainer calls sets the page order, so the street
                        // expander follows any header added just before it.
                        Expander strassenExpander = GetExpander(AppResourceTexts.lblPushStrasseHeader, FontAwesome.FARoad, strassePush, streetAdded);
                        var gridStrassenExpander = new Grid();
                        gridStrassenExpander.Children.Add(strassenExpander);
                        addContainer(ContainerType.FormInput, gridStrassenExpander);

                        // Setting the index to -1 and back gives the combo a fresh selection once
                        // the view is in place. The handler returns early for -1. For the restored
                        // index, if first is already false, the handler runs the delete-and-re-add
                        // path for the street tags.
                        if (this.comboHnrFilter != null)
                        {
                            var tmpSelectedIndex = comboHnrFilter.SelectedIndex;
                            comboHnrFilter.SelectedIndex = -1;
                            comboHnrFilter.SelectedIndex = tmpSelectedIndex;
                        }
                    }
                }
            });

            // Second UI batch: the general, interest, reminder, club and bonus sections, then the
            // test button and the optional scroll.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The sections are built when any list has entries, or when the full page or the
                // code-138 page has stored tags with Onr above 0 or with reminder-style details.
                if (allgemeinePush.Any() || interessenPush.Any() || interessenPushVereine.Any() || pushBonusList.Any() || ((data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung || (int)data.Funktion == 138) && pushTags.Where(x => x.Onr > 0 || (x.FunktionTypId > 0 && (x.TypoOnr != null || (x.HnrId != null && x.StrassenName != null && x.Hausnummer != null)))).Any()))
                {
                    Grid gridAllgemeinPushItems = new Grid();
                    gridAllgemeinPushItems.HorizontalOptions = LayoutOptions.FillAndExpand;
                    gridAllgemeinPushItems.VerticalOptions = LayoutOptions.FillAndExpand;
                    gridAllgemeinPushItems.ColumnDefinitions.Add(new ColumnDefinition());
                    gridAllgemeinPushItems.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

                    foreach (var p in allgemeinePush)
                    {
                        // A general row reuses a stored tag with Onr 0, no TypoOnr, no HnrId and
                        // the same KachelGid. Otherwise a fresh tag carries the topic's kachelGid,
                        // funktiontypid and bez. standardTypoOnr is passed on so the general row's
                        // switch can reach the standard interest on the server.
                        pushTags tag = pushTags.Where(x => x.Onr == 0 && string.IsNullOrEmpty(x.TypoOnr) && x.KachelGid == p.kachelGid && string.IsNullOrEmpty(x.HnrId)).FirstOrDefault();
                        if (tag == null)
                        {
                            tag = new pushTags() { Gnr = connection.Gnr, KachelGid = p.kachelGid, Onr = 0, FunktionTypId = p.funktiontypid, Bez = p.bez };
                        }
                        addNotificationRow(gridAllgemeinPushItems, p.Title, p.gruppenName, tag, false, p.standardTypoOnr);
                    }

                    Expander allgemeinExpander;
                    if (allgemeinePush != null && allgemeinePush.Any())
                    {
                        if (!allgemeinHeaderAdded)
                        {
                            AddHeader(App.IsShell(connection.Gnr) ? AppResourceTexts.lblRegion : AppResourceTexts.lblGemeinde);
                            allgemeinHeaderAdded = true;
                        }
                        // The general expander is added only when it has entries, with the shared
                        // header placed in front of it if that header is still missing.
                        allgemeinExpander = GetExpander(AppResourceTexts.lblReminderAllgemein, FontAwesome.FABell, gridAllgemeinPushItems);
                        var gridAllgemeinExpander = new Grid();
                        gridAllgemeinExpander.Children.Add(allgemeinExpander);
                        addContainer(ContainerType.FormInput, gridAllgemeinExpander);
                    }

                    /// Interessen
                    Grid gridInteressenPushItems = new Grid();
                    gridInteressenPushItems.HorizontalOptions = LayoutOptions.FillAndExpand;
                    gridInteressenPushItems.VerticalOptions = LayoutOptions.FillAndExpand;
                    gridInteressenPushItems.ColumnDefinitions.Add(new ColumnDefinition());
                    gridInteressenPushItems.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                    foreach (var p in interessenPush)
                    {
                        // An interest row reuses a stored tag with Onr 0, the interest's onr as
                        // TypoOnr and no HnrId. Street tags that share the same TypoOnr are
                        // therefore never picked up here.
                        pushTags tag = pushTags.Where(x => (x.Onr == 0 && x.TypoOnr == (p.IsStandard ? null : p.onr) && string.IsNullOrEmpty(x.HnrId))).FirstOrDefault();
                        if (tag == null)
                        {
                            tag = new pushTags() { Gnr = connection.Gnr, TypoOnr = p.IsStandard ? null : p.onr, Onr = 0, Bez = p.Bezeichnung };
                        }
                        addNotificationRow(gridInteressenPushItems, p.Title, null, tag);
                    }
                    if (interessenPush != null && interessenPush.Any())
                    {
                        if (!allgemeinHeaderAdded)
                        {
                            AddHeader(App.IsShell(connection.Gnr) ? AppResourceTexts.lblRegion : AppResourceTexts.lblGemeinde);
                            allgemeinHeaderAdded = true;
                        }
                        Expander interesseExpander = GetExpander(AppResourceTexts.nachrichtendienstInteressen, FontAwesome.FALightbulbExclamation, gridInteressenPushItems);
                        var gridInteresseInteressenExpander = new Grid();
                        gridInteresseInteressenExpander.Children.Add(interesseExpander);
                        addContainer(ContainerType.FormInput, gridInteresseInteressenExpander);
                    }

                    /// Aufstellung - muss-Faq-Devices
                    if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung || (int)data.Funktion == 138)
                    {
                        // Reminder section. It uses the same filter as the relabelling, except
                        // that Onr-only tags of types 7100, 7101 and 7222 are left out here; the
                        // bonus section builds its tags with those types.
                        if (pushTags.Where(x => x.Onr > 0 && string.IsNullOrEmpty(x.TypoOnr) && !new List<int>() { 7100, 7101, 7222 }.Any(a => a == x.FunktionTypId) || (x.FunktionTypId > 0 && (x.TypoOnr != null || (x.HnrId != null && x.StrassenName != null && x.Hausnummer != null)))).Any())
                        {
                            Grid gridMarkingPushItems = new Grid();
                            gridMarkingPushItems.HorizontalOptions = LayoutOptions.FillAndExpand;
                            gridMarkingPushItems.VerticalOptions = LayoutOptions.FillAndExpand;
                            gridMarkingPushItems.ColumnDefinitions.Add(new ColumnDefinition());
                            gridMarkingPushItems.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                            foreach (var p in pushTags.Where(x => x.Onr > 0 && string.IsNullOrEmpty(x.TypoOnr) && !new List<int>() { 7100, 7101, 7222 }.Any(a => a == x.FunktionTypId) || (x.FunktionTypId > 0 && (x.TypoOnr != null || (x.HnrId != null && x.StrassenName != null && x.Hausnummer != null)))))
                            {
                                string date = null;
                                DateTime pushDate = p.ObjektAktionsDatum;
                                // Subtitle rules: type 7167 gets no subtitle. A dated tag (year
                                // after 2000) older than yesterday is deleted locally in the
                                // background and skipped. A dated tag from yesterday onwards shows
                                // its local date as dd.MM.yyyy. An undated tag shows lblAllDate
                                // when it is DateTime.MinValue, otherwise its raw date. For
                                // example, a tag dated two days ago disappears, while one dated
                                // yesterday is still listed.
                                if (p.FunktionTypId != 7167)
                                {
                                    if (pushDate.Year > 2000)
                                    {
                                        if (pushDate.Date < DateTime.Now.AddDays(-1).Date)
                                        {
                                            Task.Factory.StartNew(async () =>
                                            {
                                                //Liste ist veraltet, altes Device löschen
                                                SqlDatabase.gemeindePushTagDel(p);
                                            });
                                            continue; //ausgelassen
                                        }
                                        pushDate = p.ObjektAktionsDatum.ToLocalTime();
                                        date = pushDate.ToString("dd.MM.yyyy");
                                    }
                                    else
                                    {
                                        date = pushDate.ToString("dd.MM.yyyy");
                                    }
                                    if (p.ObjektAktionsDatum == DateTime.MinValue)
                                        date = AppResourceTexts.lblAllDate;
                                }
                                // isDetail is true here, so the time from GetRemindTime joins the
                                // date in the subtitle.
                                this.addNotificationRow(gridMarkingPushItems, p.Bez, date, p, true);
                            }
                            if (!allgemeinHeaderAdded)
                            {
                                AddHeader(App.IsShell(connection.Gnr) ? AppResourceTexts.lblRegion : AppResourceTexts.lblGemeinde);
                                allgemeinHeaderAdded = true;
                            }
                            var markingExpander = GetExpander(AppResourceTexts.lblReminderDetail, FontAwesome.FAPlus, gridMarkingPushItems);
                            var gridMarkingExpander = new Grid();
                            gridMarkingExpander.Children.Add(markingExpander);
                            // The block is added only if at least one row passed the date check;
                            // if every tag was outdated, no reminder block is shown.
                            if (gridMarkingPushItems.Children.Count > 0)
                            {
                                addContainer(ContainerType.FormInput, gridMarkingExpander);
                            }
                        }
                    }

                    /// Vereine
                    if (interessenPushVereine != null && interessenPushVereine.Any())
                    {
                        // Clubs are grouped by GsOnr, onrGnrAsInt and GSBezeichnung. Each group's
                        // interests are then filtered again by GsOnr and onrGnrAsInt and sorted by
                        // Bezeichnung.
                        var groupedVereine = interessenPushVereine.GroupBy(g => new { g.GsOnr, g.onrGnrAsInt, g.GSBezeichnung });
                        bool vereinAdded = false;
                        foreach (var groupedVerein in groupedVereine)
                        {
                            var filteredGsInteressen = interessenPushVereine.Where(w => w.GsOnr == groupedVerein.Key.GsOnr && w.onrGnrAsInt == groupedVerein.Key.onrGnrAsInt).OrderBy(o => o.Bezeichnung).ToList();
                            // A club block appears when some stored tag without HnrId has an Onr
                            // equal to one of the group's GsOnr values and a TypoOnr equal to one
                            // of its onr values. These are checked as two separate Any conditions.
                            // A block also appears when the page was opened for this club through
                            // DetailOnr.
                            if (pushTags.Any(x => string.IsNullOrEmpty(x.HnrId) && filteredGsInteressen.Any(a => a.GsOnr == x.Onr) && filteredGsInteressen.Any(a => a.onr == x.TypoOnr)) || data != null && data.DetailOnr > 0 && data.DetailOnr == groupedVerein.Key.GsOnr)
                            {
                                if (!vereinAdded)
                                {
                                    AddHeader(AppResourceTexts.lblVereinePushHeader);
                                    vereinAdded = true;
                                }
                                Grid gridVereinePushItems = new Grid();
                                gridVereinePushItems.HorizontalOptions = LayoutOptions.FillAndExpand;
                                gridVereinePushItems.VerticalOptions = LayoutOptions.FillAndExpand;
                                gridVereinePushItems.ColumnDefinitions.Add(new ColumnDefinition());
                                gridVereinePushItems.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                                // After the group's last row, a full-width button is added that
                                // opens gelbeseite with the group's GsOnr and onrGnrAsInt.
                                var lastFilteredGs = filteredGsInteressen.LastOrDefault();
                                foreach (var p in filteredGsInteressen)
                                {
                                    pushTags tag = pushTags.Where(x => (x.Onr == p.GsOnr && x.TypoOnr == p.onr && string.IsNullOrEmpty(x.HnrId))).FirstOrDefault();
                                    if (tag == null)
                                    {
                                        tag = new pushTags() { Gnr = connection.Gnr, TypoOnr = p.onr, Onr = p.GsOnr };
                                    }
                                    addNotificationRow(gridVereinePushItems, p.Title, null, tag);
                                    if (p == lastFilteredGs) //last
                                    {
                                        var gs = new gelbeseiteItem();
                                        gs.onr = groupedVerein.Key.GsOnr.ToString();
                                        gs.onrgnr = groupedVerein.Key.onrGnrAsInt.ToString();
                                        Button vereinButton = LayoutSettings.getLayoutButton();
                                        vereinButton.Text = AppResourceTexts.lblZumVerein;
                                        vereinButton.VerticalOptions = LayoutOptions.Center;
                                        vereinButton.Clicked += (s, e) =>
                                        {
                                            this.OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite, SourceItemData = gs });
                                        };

                                        gridVereinePushItems.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                                        gridVereinePushItems.Children.Add(vereinButton, 0, gridVereinePushItems.RowDefinitions.Count - 1);
                                        Grid.SetColumnSpan(vereinButton, 2);
                                    }
                                }
                                // A club opened through DetailOnr starts expanded, and its last
                                // child, the club button, becomes the scroll target.
                                bool touchedVerein = data != null && data.DetailOnr > 0 && data.DetailOnr == groupedVerein.Key.GsOnr;
                                Expander vereinExpander = GetExpander(groupedVerein.Key.GSBezeichnung, FontAwesome.FAStar, gridVereinePushItems, touchedVerein);
                                var gridVereinExpander = new Grid();
                                gridVereinExpander.Children.Add(vereinExpander);
                                addContainer(ContainerType.FormInput, gridVereinExpander);
                                if (touchedVerein)
                                    scrollToView = gridVereinePushItems.Children.LastOrDefault();
                            }
                        }
                    }

                    /// BonusWelt
                    if (pushBonusList != null && pushBonusList.Any())
                    {
                        bool bonusAdded = false;
                        foreach (var g in pushBonusList)
                        {
                            // Each business gets three candidate tags, of types 7222, 7101 and
                            // 7100, with the coupon, news and event labels. All three are keyed by
                            // the business's onrAsInt and onrGnrAsInt.
                            List<pushTags> pushTagsToAdd = new List<pushTags>();
                            pushTagsToAdd.Add(new pushTags() { Onr = g.onrAsInt, Gnr = connection.Gnr, FunktionTypId = 7222, OnrGnr = g.onrGnrAsInt, Bez = AppResourceTexts.lblPushCoupons });
                            pushTagsToAdd.Add(new pushTags() { Onr = g.onrAsInt, Gnr = connection.Gnr, FunktionTypId = 7101, OnrGnr = g.onrGnrAsInt, Bez = AppResourceTexts.lblPushNews });
                            pushTagsToAdd.Add(new pushTags() { Onr = g.onrAsInt, Gnr = connection.Gnr, FunktionTypId = 7100, OnrGnr = g.onrGnrAsInt, Bez = AppResourceTexts.lblPushVeranstaltungen });
                            // A business block appears only when a stored tag has this business's
                            // Onr and OnrGnr and one of the three types, or when DetailOnr points
                            // to the business. Businesses without such a tag stay hidden even
                            // though they are in the list.
                            if (pushTags.Any(x => pushTagsToAdd.Any(a => a.Onr == x.Onr && a.OnrGnr == x.OnrGnr) && pushTagsToAdd.Any(a => a.FunktionTypId == x.FunktionTypId)) || data != null && data.DetailOnr > 0 && data.DetailOnr == g.onrAsInt)
                            {
                                if (!bonusAdded)
                                {
                                    AddHeader(AppResourceTexts.lblBonusweltPushHeader);
                                    bonusAdded = true;
                                }
                                Grid gridBonusPushItems = new Grid();
                                gridBonusPushItems.HorizontalOptions = LayoutOptions.FillAndExpand;
                                gridBonusPushItems.VerticalOptions = LayoutOptions.FillAndExpand;
                                gridBonusPushItems.ColumnDefinitions.Add(new ColumnDefinition());
                                gridBonusPushItems.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                                foreach (var p in pushTagsToAdd)
                                {
                                    // A matching stored tag replaces the candidate, so the stored
                                    // tag's DataRecordId drives the switch and its stored Bez
                                    // becomes the row text.
                                    pushTags tag = pushTags.Where(x => x.Onr == p.Onr && x.OnrGnr == p.OnrGnr && x.FunktionTypId == p.FunktionTypId).FirstOrDefault();
                                    if (tag == null)
                                    {
                                        tag = p;
                                    }
                                    addNotificationRow(gridBonusPushItems, tag.Bez, null, tag);
                                }
                                // The business button sits in its own row after the three switches
                                // and spans both columns.
                                var coupon = new gelbeseiteItem();
                                coupon.onr = g.onr;
                                coupon.onrgnr = g.onrgnr;
                                Button couponButton = LayoutSettings.getLayoutButton();
                                couponButton.Text = AppResourceTexts.lblPushZumUnternehmen;
                                couponButton.VerticalOptions = LayoutOptions.Center;
                                couponButton.Clicked += (s, e) =>
                                {
                                    this.OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltUnternehmenDetail, SourceItemData = coupon });
                                };
                                gridBonusPushItems.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                                gridBonusPushItems.Children.Add(couponButton, 0, gridBonusPushItems.RowDefinitions.Count - 1);
                                Grid.SetColumnSpan(couponButton, 2);

                                // A bonus block opened through DetailOnr starts expanded, and its
                                // button becomes the scroll target, replacing any club target set
                                // earlier.
                                bool touchedBonus = data != null && data.DetailOnr > 0 && data.DetailOnr == g.onrAsInt;
                                Expander bonusExpander = GetExpander(g.bez, FontAwesome.FAGift, gridBonusPushItems, touchedBonus);
                                var gridBonusExpander = new Grid();
                                gridBonusExpander.Children.Add(bonusExpander);
                                addContainer(ContainerType.FormInput, gridBonusExpander);
                                if (touchedBonus)
                                    scrollToView = gridBonusPushItems.Children.LastOrDefault();

                            }
                        }
                    }
                }

                /// NachrichtenDienst testen
                if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung)
                {
                    /// Button anfügen unten
                    Grid buttonBuerger = new Grid() { RowSpacing = 0, ColumnSpacing = 0, RowDefinitions = new RowDefinitionCollection() { new RowDefinition() { Height = GridLength.Star } }, ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition() { Width = GridLength.Star }, new ColumnDefinition() { Width = GridLength.Auto } } };
                    // The side padding scales with LayoutSettings.reduzeFaktor; for example, a
                    // factor of 0.8 gives 16 on each side.
                    buttonBuerger.Padding = new Thickness(20 * LayoutSettings.reduzeFaktor, 0, 20 * LayoutSettings.reduzeFaktor, 0);
                    buttonBuerger.VerticalOptions = LayoutOptions.CenterAndExpand;
                    TextLabel vereinzeigenText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                    vereinzeigenText.LineBreakMode = LineBreakMode.TailTruncation;
                    vereinzeigenText.VerticalTextAlignment = TextAlignment.Center;
                    // Text and icon colours come from theme bindings: ColorHighlightFilterInaktiv
                    // in the bonus world and ColorActionBarText otherwise.
                    if (Tools.IsBonusWorld)
                        vereinzeigenText.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
                    else
                        vereinzeigenText.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                    vereinzeigenText.Text = AppResourceTexts.lblPushTesten;
                    buttonBuerger.Children.Add(vereinzeigenText, 0, 0);

                    FontAwesomeIconTextLabel imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                    imgFont.Text = FontAwesome.FABell;
                    imgFont.VerticalTextAlignment = TextAlignment.Center;
                    imgFont.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
                    if (Tools.IsBonusWorld)
                        imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
                    else
                        imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                    // Screen readers see one element. The label and icon are hidden, and the grid
                    // carries their combined name followed by lblSchaltfläche.
                    AutomationProperties.SetIsInAccessibleTree(vereinzeigenText, false);
                    AutomationProperties.SetIsInAccessibleTree(imgFont, false);
                    AutomationProperties.SetIsInAccessibleTree(buttonBuerger, true);
                    AutomationProperties.SetName(buttonBuerger, vereinzeigenText.Text + " " + AppResourceTexts.lblSchaltfläche);
                    buttonBuerger.Children.Add(imgFont, 1, 0);

                    TapGestureRecognizer tgrBuerger = new TapGestureRecognizer();
                    // Test push handler. slActionBar.IsEnabled doubles as a busy flag that blocks
                    // repeated taps. It is cleared before the request and set again in
                    // ContinueWith, which runs whether the request succeeded, failed or threw.
                    tgrBuerger.Tapped += (s, e) =>
                    {
                        try
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                if (slActionBar.IsEnabled)
                                {
                                    slActionBar.IsEnabled = false;
                                    // IsPushEnabled is read on the main thread before the
                                    // background work starts. When it is false, testPush is not
                                    // called and the error dialog appears.
                                    bool isPushEnabled = App.IsPushEnabled();
                                    Task.Factory.StartNew(() =>
                                    {
                                        List<jsonStatusResponse> result = isPushEnabled ? connection.testPush().Result : null;
                                        // Failure means no result, an empty result, or a first
                                        // entry whose success is false.
                                        if (result == null || result.Count == 0 || (result != null && result.Count > 0 && !result[0].success))
                                        {
                                            Device.BeginInvokeOnMainThread(() => App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgPushTestError, App.MessageBoxButtons.Ok, null));
                                            return;
                                        }
                                        else
                                        {
                                            // On success, non-iOS platforms get a dialog. On
                                            // Android SDK 23 or later, when KioskGnr is 0,
                                            // pressing OK leads to an offer to open the battery
                                            // optimization settings. iOS gets its own success text
                                            // instead.
                                            if (Device.RuntimePlatform != Device.iOS)
                                            {
                                                Device.BeginInvokeOnMainThread(() => App.GetMessageBoxDialog(AppResourceTexts.dlgTitelHinweis, AppResourceTexts.dlgPushTestSuccess, App.MessageBoxButtons.Ok, (MBbSender, MBe) =>
                                                {
                                                    if (MBe.ButtonClicked == DeviceExtensions.OnPlatform(App.MessageBoxButtons.Ok, App.MessageBoxButtons.Ok, App.MessageBoxButtons.Ok) && App.KioskGnr == 0 && Device.RuntimePlatform == Device.Android && App.SDKVersion() >= 23)
                                                    {
                                                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitelHinweis, string.Format(AppResourceTexts.lblBatteryOptimization, AppResourceTexts.appTitle), App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, (obj, mbr) =>
                                                        {
                                                            if (mbr.ButtonClicked == App.MessageBoxButtons.Yes)
                                                            {
                                                                App.RedirectToBatteryOptimization();
                                                            }
                                                        });
                                                    }
                                                }));
                                                return;
                                            }
                                            else
                                            {
                                                Device.BeginInvokeOnMainThread(() => App.GetMessageBoxDialog(AppResourceTexts.dlgTitelHinweis, AppResourceTexts.dlgPushTestSuccessIos, App.MessageBoxButtons.Ok, null));
                                                return;
                                            }
                                        }
                                    }).ContinueWith((t) => Device.BeginInvokeOnMainThread(() => slActionBar.IsEnabled = true));
                                }
                            });
                        }
                        catch (Exception ex)
                        {
                            // This catch covers only the posting of the work. An exception inside
                            // the background task faults that task instead, and ContinueWith still
                            // re-enables the bar.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgPushTestError, App.MessageBoxButtons.Ok, null);
                                slActionBar.IsEnabled = true;
                            });
                            Log.Invoke(ex.ToString());
                        }
                    };
                    // The recognizer sits on slActionBar itself, so tapping anywhere on the bar
                    // triggers the test.
                    slActionBar.GestureRecognizers.Add(tgrBuerger);
                    slActionBar.Children.Add(buttonBuerger);

                    // Bottom padding equal to the bar height keeps the last section from ending
                    // under the footer. The footer is then shown and moved to its resting
                    // position.
                    stackView.Padding = new Thickness(0, 0, 0, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar));
                    slFooterAction.TranslationX = 0;
                    slFooterAction.IsVisible = true;


                }

                // The scroll target may not be laid out yet. A background loop therefore polls
                // every 50 ms until its Height is positive, then scrolls it to the centre without
                // animation on the main thread.
                if (scrollToView != null)
                    Task.Factory.StartNew(async () =>
                    {
                        while (scrollToView != null && scrollToView.Height <= 0)
                        {
                            await Task.Delay(50);
                        }
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (scrollToView != null)
                                scrollView.ScrollToAsync(scrollToView, ScrollToPosition.Center, animated: false);
                        });
                    });
            });
        }
        /// <summary>
        /// Wraps a section grid in an Expander with a three-column header: title, section icon and
        /// chevron. isExpanded sets the starting state and its styling, and in the Gem2GoSOLNOREN
        /// run mode every section starts open. Chevron, colours and accessible name are set for the
        /// starting state and switched again on every tap.
        /// </summary>
        private Expander GetExpander(string Header, string FAIcon, Grid gridExpander, bool isExpanded = false)
        {
            if (App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN)
                isExpanded = true;

            Expander expander = new Expander();
            Grid gridHeader = new Grid() { ColumnSpacing = 0, Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 10, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 10), HorizontalOptions = LayoutOptions.FillAndExpand, ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition() { Width = GridLength.Star }, new ColumnDefinition() { Width = GridLength.Auto }, new ColumnDefinition() { Width = GridLength.Auto } } };
            TextLabel lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
            lblHeader.Text = Header;
            lblHeader.HorizontalTextAlignment = TextAlignment.Start;
            lblHeader.VerticalTextAlignment = TextAlignment.Center;
            gridHeader.Children.Add(lblHeader, 0, 0);
            AutomationProperties.SetIsInAccessibleTree(lblHeader, false);

            FontAwesomeIconTextLabel imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
            imgFont.Text = FAIcon;
            imgFont.VerticalTextAlignment = TextAlignment.Center;
            imgFont.CustomFontSize = lblHeader.CustomFontSize;
            // The section icon's right padding is ContentSpacingRight divided by 1.75 for the
            // lightbulb icon and by 2 for every other icon. For example, a spacing of 20 gives
            // about 11.4 instead of 10.
            imgFont.Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / (FAIcon == FontAwesome.FALightbulbExclamation ? 1.75 : 2), 0);
            gridHeader.Children.Add(imgFont, 1, 0);
            AutomationProperties.SetIsInAccessibleTree(lblHeader, false);


            FontAwesomeIconTextLabel imgFontExpander = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
            imgFontExpander.Text = FontAwesome.FAChevronDown;
            imgFontExpander.VerticalTextAlignment = TextAlignment.Center;
            imgFontExpander.CustomFontSize = lblHeader.CustomFontSize;
            // The content grid gets half of the usual content spacing on each side.
            gridExpander.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop) / 2, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot) / 2);

            gridHeader.Children.Add(imgFontExpander, 2, 0);
            AutomationProperties.SetIsInAccessibleTree(lblHeader, false);

            // The accessible name joins the title with the open or close hint that matches the
            // current state, and it is updated with every state change.
            AutomationProperties.SetName(gridHeader, lblHeader.Text + " " + AppResourceTexts.spropenpusheinstellungen);
            AutomationProperties.SetIsInAccessibleTree(gridHeader, true);

            // Open state: chevron up, action-bar text colour, and a header background in either
            // the bonus-world colour or the action-bar colour.
            if (isExpanded)
            {
                expander.IsExpanded = true;
                imgFontExpander.Text = FontAwesome.FAChevronUp;
                lblHeader.SetBinding(Xamarin.Forms.Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                imgFont.SetBinding(Xamarin.Forms.Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                imgFontExpander.SetBinding(Xamarin.Forms.Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                if (Tools.IsBonusWorld)
                    gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainColor"));
                else
                    gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));

                AutomationProperties.SetName(gridHeader, lblHeader.Text + " " + AppResourceTexts.sprclosepusheinstellungen);
            }
            else
            {
                imgFontExpander.Text = FontAwesome.FAChevronDown;
                lblHeader.SetBinding(Xamarin.Forms.Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                imgFont.SetBinding(Xamarin.Forms.Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                imgFontExpander.SetBinding(Xamarin.Forms.Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));

                AutomationProperties.SetName(gridHeader, lblHeader.Text + " " + AppResourceTexts.spropenpusheinstellungen);
            }
            expander.Header = gridHeader;
            expander.Content = gridExpander;
            // The tap handler restyles according to the IsExpanded value it reads when it runs.
            // When the section is open, it forces a layout of the content so the rows are
            // measured.
            expander.Tapped += (s, e) =>
            {
                if (expander.IsExpanded)
                {
                    imgFontExpander.Text = FontAwesome.FAChevronUp;
                    lblHeader.SetBinding(Xamarin.Forms.Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                    imgFont.SetBinding(Xamarin.Forms.Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                    imgFontExpander.SetBinding(Xamarin.Forms.Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                    if (Tools.IsBonusWorld)
                        gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainColor"));
                    else
                        gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));
                    gridExpander.ForceLayout();

                    AutomationProperties.SetName(gridHeader, lblHeader.Text + " " + AppResourceTexts.sprclosepusheinstellungen);
                }
                else
                {
                    imgFontExpander.Text = FontAwesome.FAChevronDown;
                    lblHeader.SetBinding(Xamarin.Forms.Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                    imgFont.SetBinding(Xamarin.Forms.Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                    imgFontExpander.SetBinding(Xamarin.Forms.Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                    gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));

                    AutomationProperties.SetName(gridHeader, lblHeader.Text + " " + AppResourceTexts.spropenpusheinstellungen);
                }
            };
            return expander;
        }
        /// <summary>
        /// Rebuilds the street topic rows for the current combo selection. The list is an "all"
        /// entry with onr "" followed by StrassenList[0].interessen. A non-null sender marks a user
        /// change, so every topic is first added as a tag through addAllStreetPushTags. The rows
        /// are then built from a fresh read of the local store. This needs StrassenList, a
        /// selection in comboHnrFilter, and gridStrassenInteressenItems.
        /// </summary>
        void updateStrassenNr(object sender, EventArgs e)
        {
            // Both the children and the row definitions are cleared, so addNotificationRow starts
            // again at row 0.
            gridStrassenInteressenItems.Children.Clear();
            gridStrassenInteressenItems.RowDefinitions.Clear();

            List<jsonInteressenItem> interessenPushTags = new List<jsonInteressenItem>();
            interessenPushTags.Add(new jsonInteressenItem() { bez = AppResourceTexts.lblPushStrasseAllgemein, onr = "" });
            interessenPushTags.AddRange(StrassenList[0].interessen);


            if (sender != null)
            {
                addAllStreetPushTags(interessenPushTags);
            }

            var currentPushTags = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);
            foreach (var entry in interessenPushTags)
            {
                // A street row reuses a stored tag with the same TypoOnr and a non-empty HnrId.
                // Otherwise a fresh tag is tied to the saved street name and to the selected combo
                // entry, with Text as Hausnummer and Value as HnrId.
                pushTags tag = currentPushTags.FirstOrDefault(x => x.TypoOnr == entry.onr.ToString() && !string.IsNullOrEmpty(x.HnrId));
                if (tag == null)
                {
                    tag = new pushTags() { TypoOnr = entry.onr, Gnr = conn.Gnr, Bez = entry.bez, StrassenName = SavedItem != null ? SavedItem.StrBezeichnung : "", Hausnummer = comboHnrFilter.SelectedItem.Text, HnrId = comboHnrFilter.SelectedItem.Value.ToString() };
                }
                addNotificationRow(gridStrassenInteressenItems, entry.bez, null, tag);
            }

        }

        /// <summary>
        /// Sends PushTagDel through OnSwitchContent for every stored street tag (FunktionTypId
        /// below 1 and a non-empty HnrId), whichever combo entry it belongs to. It then reports a
        /// single removal with count 0. The tags come from the store, not from the rows, so tags
        /// from earlier selections are included too.
        /// </summary>
        void deleteAllStreetPushTags(object sender, EventArgs e)
        {
            var pushTags = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);
            foreach (var tag in pushTags.Where(x => x.FunktionTypId < 1 && !string.IsNullOrEmpty(x.HnrId)))
            {
                this.OnSwitchContent(this, new ActionLoadEventArgs() { ActionValue = tag, TypeOfAction = ActionType.PushTagDel });
            }
            OnPushesChanged(curFunktion, false, 0);
        }

        /// <summary>
        /// Sends one PushTagAdd per street topic, including the "all" entry. Each tag is built from
        /// SavedItem's street name and the current combo selection. The method then reports a
        /// single addition with count 1. No server interest call is made here; that only happens
        /// when a row's switch is toggled.
        /// </summary>
        void addAllStreetPushTags(List<jsonInteressenItem> interessenPushTags)
        {
            foreach (var entry in interessenPushTags)
            {
                this.OnSwitchContent(this, new ActionLoadEventArgs() { ActionValue = new pushTags() { Bez = entry.bez, StrassenName = SavedItem != null ? SavedItem.StrBezeichnung : "", Hausnummer = comboHnrFilter.SelectedItem.Text, HnrId = comboHnrFilter.SelectedItem.Value.ToString(), Gnr = conn.Gnr, TypoOnr = entry.onr }, TypeOfAction = ActionType.PushTagAdd });
            }
            OnPushesChanged(curFunktion, true, 1);
        }

        /// <summary>
        /// Adds a centred, uppercase group title as a separate container. Its AltText is the
        /// uppercase text followed by lblUeberschrift.
        /// </summary>
        void AddHeader(string Header)
        {
            TextLabel lblVerein = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
            lblVerein.LineBreakMode = LineBreakMode.TailTruncation;
            lblVerein.VerticalTextAlignment = TextAlignment.Center;
            lblVerein.HorizontalTextAlignment = TextAlignment.Center;
            lblVerein.Text = Header.ToUpper();
            lblVerein.AltText = lblVerein.Text + " " + AppResourceTexts.lblUeberschrift;

            Grid gridHeader = new Grid();
            gridHeader.Children.Add(lblVerein);

            addContainer(ContainerType.FormInput, gridHeader, true, false, false);
        }
    }
}
