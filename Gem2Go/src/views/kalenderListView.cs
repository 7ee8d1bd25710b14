/*
 * Loads the calendar entries for the current municipality connection and turns them into either a
 * flat Items list or GroupItems grouped under header entries, depending on whether the server
 * returned nested kalenderitems. loadListData takes one of two paths. The general path optionally
 * adds a municipality filter combo. The address path chains a street combo into a house-number
 * combo, whose selection makes rebindKalender fetch the entries for that address. Network calls
 * block on Result, and every view change is then posted to the main thread. Selections are
 * remembered through SqlDatabase settings. The back button can offer to store the chosen address
 * for push reminders.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;

#endregion

namespace Gem2Go.views
{
  /// <summary>
  /// Passes true and false to the MasterListView base. The list rows, action bar and reminder panel
  /// above the list are all built later, in loadListData, once the data has arrived.
  /// </summary>
  public class kalenderListView : MasterListView
  {
    #region Fields

    /// <summary>
    /// Returned by ListHasSubtitle. Grouped loads reset it to false, and it becomes true again as
    /// soon as one nested entry has a non-empty time, so a single timed entry switches the whole
    /// list to the subtitle layout.
    /// </summary>
    private bool hasSubtitle = true;
    /// <summary>
    /// The street and house-number combos are created only on the address path, so they stay null
    /// otherwise; OnBackButtonPressed checks for that before reading their selections.
    /// </summary>
    private FilterCombo comboBoxStrassen;
    private FilterCombo comboBoxHnr;
    /// <summary>
    /// Created only when more than one known municipality appears in the loaded entries; its
    /// selection limits the list to those municipalities.
    /// </summary>
    private FilterCombo comboKalFilter;
    /// <summary>
    /// Kept from loadListData so that the back-button handler can build the saved address with the
    /// same Gnr.
    /// </summary>
    private Gem2GoHttpConnection connection;
    /// <summary>
    /// The reminder panel currently shown above the list. It is kept so each reload can remove it
    /// before adding its replacement, which leaves exactly one panel on screen.
    /// </summary>
    private AbsoluteLayout alReminder;
    private busyIndicatorView busyView;
    /// <summary>
    /// Streets with their nested house numbers, loaded once on the address path. The street handler
    /// fills the house-number combo from it, and rebindKalender looks up the calendar type ids in
    /// it.
    /// </summary>
    private List<jsonMuellkalenderStrassen> strassenListe;
    private StackLayout slDescription;
    private TextLabel lblDescription;
    /// <summary>
    /// Makes sure the provider action item is added at most once, even though rebindKalender runs
    /// on every address change.
    /// </summary>
    private bool umweltProfisAdded;

    #endregion

    #region Constructors

    /// <summary>
    /// The busy indicator is switched on and off around every address-based reload.
    /// </summary>
    public kalenderListView(busyIndicatorView busyView = null) : base(true, false)
    {
      this.busyView = busyView;
    }
    #endregion

    #region Override methodes

    /// <summary>
    /// Tapping any entry, flat or grouped, opens the kalenderDetail function.
    /// </summary>
    protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
    {
      return Gem2GoHttpConnection.Gem2GoFunktion.kalenderDetail;
    }

    protected override bool ListHasSubtitle()
    {
      return hasSubtitle;
    }

    #endregion

    /// <summary>
    /// If the push picker is open, this only defers to the base. On the address path with the
    /// filter visible, both combos selected and InitShowFilter set, it asks whether to store the
    /// current street and house number. It returns the base result at once; the dialog is posted to
    /// the main thread and answered later.
    /// </summary>
    public override bool OnBackButtonPressed()
    {
      if (pushPicker != null && pushPicker.picker.IsOpen)
        return base.OnBackButtonPressed();
      else if (connection != null && InitShowFilter && slFilter != null && slFilter.IsVisible && comboBoxStrassen?.SelectedItem != null && comboBoxHnr?.SelectedItem != null)
      {
        // Cleared before the dialog is shown, so a second back press goes straight to the base
        // instead of asking again.
        InitShowFilter = false;
        // The combo values are the int onrAsInt ids the combos were filled with; the saved item
        // keeps them as strings.
        var selStrOnr = (int)comboBoxStrassen.SelectedItem.Value;
        var selHnrOnr = (int)comboBoxHnr.SelectedItem.Value;
        var SavedItem = new pushStrassenSaveItem { Gnr = connection.Gnr };
        SavedItem.onr = selStrOnr.ToString();
        SavedItem.StrBezeichnung = comboBoxStrassen.SelectedItem.Text;
        SavedItem.HnrOnr = selHnrOnr.ToString();
        SavedItem.HnrBezeichnung = comboBoxHnr.SelectedItem.Text;
        Device.BeginInvokeOnMainThread(() =>
        {
          App.GetMessageBoxDialog.Invoke(AppResourceTexts.dlgTitleNote,
                  string.Format(AppResourceTexts.lblStreetPushMuell, SavedItem.StrBezeichnung, SavedItem.HnrBezeichnung),
                   DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Ok | App.MessageBoxButtons.Cancel),
                   (o, e) =>
                   {
                     // The confirm button is chosen with the same OnPlatform argument order as the
                     // button set, so Yes on the first two choices and Ok on the third both count
                     // as acceptance.
                     if (e.ButtonClicked == DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
                     {
                       // The address is stored before PushTagAdd is raised, so a later lookup
                       // through gemeindeStrassenItemGet finds it.
                       SqlDatabase.gemeindeStrassenItemSet(SavedItem);
                       OnSwitchContent(this, new MasterDetailView.ActionLoadEventArgs() { ActionValue = new pushTags() { Bez = AppResourceTexts.lblPushStrasseAllgemein, StrassenName = SavedItem != null ? SavedItem.StrBezeichnung : "", Hausnummer = SavedItem.HnrBezeichnung, HnrId = SavedItem.HnrOnr.ToString(), Gnr = connection.Gnr }, TypeOfAction = MasterDetailView.ActionType.PushTagAdd });
                     }
                   });
        });
        return base.OnBackButtonPressed();
      }
      else
        return base.OnBackButtonPressed();
    }
    /// <summary>
    /// Entry point of the base list loading. Any function other than kalenderAdresse loads a
    /// general calendar list; kalenderAdresse loads the street list and then waits for an address
    /// selection.
    /// </summary>
    protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
    {
      this.connection = connection;
      // A snapshot of this municipality's stored push registrations. An entry's switch is on when
      // a registration matches both its onrAsInt and onrGnrAsInt and has ObjektAktionsDatum equal
      // to DateTime.MinValue.
      var pushTagsCurrent = SqlDatabase.gemeindePushList(connection.Gnr);
      var pt = (pushTags)null;
      if (data.Funktion != Gem2GoHttpConnection.Gem2GoFunktion.kalenderAdresse)
      {
        // The typ parameter uses TypoId when it is positive and KatId otherwise; for example,
        // TypoId 0 with KatId "5" sends typ=5.
        var kalenderlist = connection.getDataList<jsonKalenderListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("kachelid", data.KachelId.ToString()), new KeyValuePair<string, string>("typ", data.TypoId > 0 ? data.TypoId.ToString() : data.KatId)).Result;
        if (kalenderlist != null)
        {
          List<ListBoxHelper.ListBoxEntry> gmdFilter = null;
          var lastUsedGnr = 0;
          // A municipality filter is only considered when App.IsShell returns true for this
          // connection's Gnr.
          if (App.IsShell(connection.Gnr))
          {
            if (kalenderlist != null && kalenderlist.Count > 0)
            {
              List<int> gnrs = null;
              // When any entry carries nested kalenderitems, the municipality ids are taken from
              // the nested items; otherwise they come from the top-level entries.
              if (kalenderlist.Any(a => a.kalenderitems != null && a.kalenderitems.Any()))
              {
                gnrs = kalenderlist.Where(x => x.kalenderitems != null).SelectMany(x => x.kalenderitems.Select(s => s.onrGnrAsInt)).Distinct().ToList();
              }
              else
              {

                gnrs = kalenderlist.Select(s => s.onrGnrAsInt).Distinct().ToList();
              }
              // The filter needs at least two distinct ids: gnrs [101, 102] builds it, while [101]
              // leaves gmdFilter null.
              if (FavoritenView.gemeinden != null && gnrs != null && gnrs.Count() > 1)
              {
                // Only ids that FavoritenView.gemeinden knows are offered, ordered by name;
                // entries from unknown municipalities cannot be selected through the filter.
                var ga = FavoritenView.gemeinden.Where(w => gnrs != null && gnrs.Any(a => a.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();
                if (ga != null && ga.Any())
                {
                  // The remembered UsedGnrId setting is read, with the KalenderTypeId setting as
                  // its default.
                  lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.KalenderGmdFilter, SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.KalenderTypeId));
                  gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                  foreach (var gemeinde in ga)
                    if (gnrs.Any(a => a.Equals(gemeinde.Gnr)))
                      gmdFilter.Add(new ListBoxHelper.ListBoxEntry { Value = gemeinde.Gnr, Text = gemeinde.Name });
                }
              }
            }
          }
          // Everything below touches views, so it runs on the main thread.
          Device.BeginInvokeOnMainThread(() =>
          {
            // Holds the first non-empty typtext found, which is shown as an Info action item.
            string kalenderTypText = null;
            if (gmdFilter != null)
            {
              var kalenderTypFilterAdded = false;
              this.comboKalFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl);
              this.comboKalFilter.ComboBoxSource = gmdFilter;
              // Reminder controls are only added when App.KioskGnr is 0.
              if (App.KioskGnr == 0)
              {
                // The picker is seeded with three entries; the middle one is the current hour at
                // load time.
                var gemeindePicker = new PushPicker(new System.Collections.ObjectModel.ObservableCollection<object> { new ListBoxHelper.ListBoxEntry { Value = -1 }, new ListBoxHelper.ListBoxEntry { Value = DateTime.Now.Hour }, new ListBoxHelper.ListBoxEntry { Value = 0 } });
                this.addActionBarItem(ActionType.Filter, filterViewElemts: new List<View> { gemeindePicker, this.comboKalFilter });
                this.addActionsGrid(false);
                // This panel is replaced by the selection handler every time the municipality
                // selection changes.
                this.alReminder = this.getReminderPushSettings(true, 7106, data.TypoId > 0 ? data.TypoId.ToString() : data.KatId, pt: pt);
                addViewBeforeList(alReminder);
              }
              else
              {
                this.addActionBarItem(ActionType.Filter, filterViewElemts: new List<View> { this.comboKalFilter });
                this.addActionsGrid(false);
              }
              // Rebuilds the list for the selected municipalities, where a null selection means
              // all of them. The first selected id, or 0, is stored as UsedGnrId.
              // kalenderTypFilterAdded lives outside the handler, so the Info item is added only
              // once across selections.
              this.comboKalFilter.SelectionChanged += (s, e) =>
              {
                var selGnrs = this.comboKalFilter.SelectedItems;
                SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.KalenderGmdFilter, selGnrs?.FirstOrDefault() ?? 0);
                if (kalenderlist.Any(a => a.kalenderitems != null && a.kalenderitems.Any()))
                {
                  // A header is kept when at least one of its nested entries matches the
                  // selection. Its entries are filtered again below, so a header that mixes
                  // municipalities shows only the matching ones, and groups left empty are
                  // dropped.
                  GroupItems.Clear();
                  this.hasSubtitle = false;
                  foreach (var p in kalenderlist.Where(w => w.kalenderitems != null && w.kalenderitems.Any(a => selGnrs == null || selGnrs.Any(x => x == a.onrGnrAsInt))))
                  {
                    if (kalenderTypText == null && !string.IsNullOrEmpty(p.typtext))
                      kalenderTypText = p.typtext;
                    else if (kalenderTypText == null && p.kalenderitems != null && p.kalenderitems.Count > 0 && !string.IsNullOrEmpty(p.kalenderitems[0].typtext))
                      kalenderTypText = p.kalenderitems[0].typtext;
                    if (!string.IsNullOrEmpty(kalenderTypText) && !kalenderTypFilterAdded)
                    {
                      kalenderTypFilterAdded = true;
                      this.addActionBarItem(MasterListView.ActionType.Info, kalenderTypText);
                      this.addActionsGrid(true);
                    }
                    var personen = new kalenderItem();
                    personen.loadFromJson(connection.Gnr, true, p);
                    if (personen.kalenderitems != null)
                    {
                      var group = new groupItem(personen.bez);

                      foreach (var kal in personen.kalenderitems)
                      {
                        // Once true, the flag stays true for the rest of the loop.
                        if (!this.hasSubtitle) this.hasSubtitle = !string.IsNullOrEmpty(kal.time);
                        if (selGnrs == null || selGnrs.Any(a => a == kal.onrGnrAsInt))
                        {
                          if (gmdFilter != null)
                            this.SetGemeindename(gmdFilter, kal, null);
                          // A registration counts only when both ids match and the action date is
                          // unset.
                          kal.PushSwitchStatus = pushTagsCurrent.Where(x => x.Onr == kal.onrAsInt && x.OnrGnr == kal.onrGnrAsInt && x.ObjektAktionsDatum == DateTime.MinValue).Any() ? itemBase.SwitchStatus.on : itemBase.SwitchStatus.off;
                          if (kal.PushSwitchStatus == itemBase.SwitchStatus.on && pt == null)
                          {
                            pt = pushTagsCurrent.Where(x => x.Onr == kal.onrAsInt && x.OnrGnr == kal.onrGnrAsInt && x.ObjektAktionsDatum == DateTime.MinValue).FirstOrDefault();
                          }
                          group.Add(kal);
                        }
                      }
                      if (group.Count > 0)
                        this.GroupItems.Add(group);
                    }
                  }
                  // The grouped source is rebound only after all GroupItems are built.
                  this.RebindListSource(true);
                }
                else
                {
                  // In the flat case each top-level entry is filtered by its own onrGnrAsInt.
                  Items.Clear();
                  foreach (var p in kalenderlist.Where(w => selGnrs == null || selGnrs.Any(a => a == w.onrGnrAsInt)))
                  {
                    if (kalenderTypText == null && !string.IsNullOrEmpty(p.typtext))
                      kalenderTypText = p.typtext;
                    if (!string.IsNullOrEmpty(kalenderTypText) && !kalenderTypFilterAdded)
                    {
                      kalenderTypFilterAdded = true;
                      this.addActionBarItem(MasterListView.ActionType.Info, kalenderTypText);
                      this.addActionsGrid(true);
                    }
                    var sni = new kalenderItem();
                    sni.loadFromJson(connection.Gnr, true, p);
                    if (gmdFilter != null)
                      this.SetGemeindename(gmdFilter, sni, null);
                    sni.PushSwitchStatus = pushTagsCurrent.Where(x => x.Onr == sni.onrAsInt && x.OnrGnr == sni.onrGnrAsInt && x.ObjektAktionsDatum == DateTime.MinValue).Any() ? itemBase.SwitchStatus.on : itemBase.SwitchStatus.off;
                    if (sni.PushSwitchStatus == itemBase.SwitchStatus.on && pt == null)
                    {
                      pt = pushTagsCurrent.Where(x => x.Onr == sni.onrAsInt && x.OnrGnr == sni.onrGnrAsInt && x.ObjektAktionsDatum == DateTime.MinValue).FirstOrDefault();
                    }
                    Items.Add(sni);
                  }
                }
                // The old panel is removed before the new one is added, so repeated selections
                // never stack panels.
                if (App.KioskGnr == 0)
                {
                  if (this.alReminder != null)
                    this.RemoveViewBeforeList(this.alReminder);
                  this.alReminder = this.getReminderPushSettings(true, 7106, data.TypoId > 0 ? data.TypoId.ToString() : data.KatId, pt: pt);
                  addViewBeforeList(alReminder);
                }
              };
              // A remembered municipality is reselected by its index in ComboBoxSource; for
              // example, lastUsedGnr 102 found in gmdFilter selects that entry.
              ListBoxHelper.ListBoxEntry selItem = null;
              if (lastUsedGnr > 0)
              {
                if (gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
                  selItem = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
              }
              // With no remembered municipality, OnSelectionChange is called directly instead of
              // setting a selection.
              if (selItem != null)
                this.comboKalFilter.SelectedIndices = new List<int>() { this.comboKalFilter.ComboBoxSource.IndexOf(selItem) };
              else
                comboKalFilter.OnSelectionChange(this, null);
            }
            else if (kalenderlist.Any(a => a.kalenderitems != null && a.kalenderitems.Any()))
            {
              // Grouped entries without a municipality filter: every header becomes a group, even
              // if it has no entries.
              this.hasSubtitle = false;
              foreach (var p in kalenderlist)
              {
                if (kalenderTypText == null && !string.IsNullOrEmpty(p.typtext))
                  kalenderTypText = p.typtext;
                // Without an else here, a nested typtext is only taken when the header itself had
                // none.
                if (kalenderTypText == null && p.kalenderitems != null && p.kalenderitems.Count > 0 && !string.IsNullOrEmpty(p.kalenderitems[0].typtext))
                  kalenderTypText = p.kalenderitems[0].typtext;
                var personen = new kalenderItem();
                personen.loadFromJson(connection.Gnr, true, p);
                if (personen.kalenderitems != null)
                {
                  var group = new groupItem(personen.bez);

                  foreach (var kal in personen.kalenderitems)
                  {
                    if (!this.hasSubtitle) this.hasSubtitle = !string.IsNullOrEmpty(kal.time);
                    kal.PushSwitchStatus = pushTagsCurrent.Where(x => x.Onr == kal.onrAsInt && x.OnrGnr == kal.onrGnrAsInt && x.ObjektAktionsDatum == DateTime.MinValue).Any() ? itemBase.SwitchStatus.on : itemBase.SwitchStatus.off;
                    if (kal.PushSwitchStatus == itemBase.SwitchStatus.on && pt == null)
                    {
                      pt = pushTagsCurrent.Where(x => x.Onr == kal.onrAsInt && x.OnrGnr == kal.onrGnrAsInt && x.ObjektAktionsDatum == DateTime.MinValue).FirstOrDefault();
                    }
                    group.Add(kal);
                  }
                  this.GroupItems.Add(group);
                }
              }
              // The rebind is delayed by 500 ms on iOS and 0 elsewhere, then posted back to the
              // main thread, because Task.Delay resumes off the UI thread.
              Task.Factory.StartNew(async () =>
              {
                await Task.Delay(Device.RuntimePlatform == "iOS" ? 500 : 0);
                Device.BeginInvokeOnMainThread(() => this.RebindListSource(true));
              });
            }
            else
            {
              // Flat entries without a filter go straight into Items; no explicit rebind is
              // requested here.
              foreach (var p in kalenderlist)
              {
                if (kalenderTypText == null && !string.IsNullOrEmpty(p.typtext))
                  kalenderTypText = p.typtext;
                var sni = new kalenderItem();
                sni.loadFromJson(connection.Gnr, true, p);
                sni.PushSwitchStatus = pushTagsCurrent.Where(x => x.Onr == sni.onrAsInt && x.OnrGnr == sni.onrGnrAsInt && x.ObjektAktionsDatum == DateTime.MinValue).Any() ? itemBase.SwitchStatus.on : itemBase.SwitchStatus.off;
                if (sni.PushSwitchStatus == itemBase.SwitchStatus.on && pt == null)
                {
                  pt = pushTagsCurrent.Where(x => x.Onr == sni.onrAsInt && x.OnrGnr == sni.onrGnrAsInt && x.ObjektAktionsDatum == DateTime.MinValue).FirstOrDefault();
                }
                Items.Add(sni);
              }
            }

            // Without a municipality filter, the action bar gets a Reminder item with the picker
            // plus an Info item when a type text exists. When KioskGnr is set, only the Info item
            // is added, and the grid only if there is text to show.
            if (gmdFilter == null)
            {
              if (App.KioskGnr == 0)
              {
                var gemeindePicker = new PushPicker(new System.Collections.ObjectModel.ObservableCollection<object> { new ListBoxHelper.ListBoxEntry { Value = -1 }, new ListBoxHelper.ListBoxEntry { Value = DateTime.Now.Hour }, new ListBoxHelper.ListBoxEntry { Value = 0 } });
                this.addActionBarItem(ActionType.Reminder, filterViewElemts: new List<View> { gemeindePicker });
                if (!string.IsNullOrEmpty(kalenderTypText))
                  this.addActionBarItem(MasterListView.ActionType.Info, kalenderTypText);
                this.addActionsGrid(false);
                this.alReminder = this.getReminderPushSettings(true, 7106, data.TypoId > 0 ? data.TypoId.ToString() : data.KatId, pt: pt);
                addViewBeforeList(alReminder);
              }
              else
              {
                if (!string.IsNullOrEmpty(kalenderTypText))
                {
                  this.addActionBarItem(MasterListView.ActionType.Info, kalenderTypText);
                  this.addActionsGrid(false);
                }
              }
            }
          });
        }
      }
      else
      {
        // Captured by the closures below: the street handler writes the remembered house number,
        // and rebindKalender reads it to decide whether to open the filter.
        var lastUsedHnrOnr = 0;
        if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.kalenderAdresse)
        {
          // The street list is fetched once. The function is then switched to kalenderAdresseGet,
          // so the later fetches in rebindKalender request calendar entries with the same data
          // object.
          strassenListe = connection.getDataList<jsonMuellkalenderStrassen>(Gem2GoHttpConnection.Gem2GoFunktion.kalenderAdresse.ToString(), null).Result;
          data.Funktion = Gem2GoHttpConnection.Gem2GoFunktion.kalenderAdresseGet;
        }
        // Computed once per load. While no address is stored for this municipality, every reload
        // stores the currently selected street and house number.
        var SetPushStreet = SqlDatabase.gemeindeStrassenItemGet(connection.Gnr) == null;
        Device.BeginInvokeOnMainThread(() =>
        {
          // Street entries show bezWithFraktion and carry onrAsInt as their value, which the
          // handlers cast back to int.
          var strList = (strassenListe ?? new List<jsonMuellkalenderStrassen>()).Select(sl => new ListBoxHelper.ListBoxEntry { Text = sl.bezWithFraktion, Value = sl.onrAsInt }).ToList();
          this.comboBoxStrassen = new FilterCombo(AppResourceTexts.lblStrasse);
          this.comboBoxStrassen.ComboBoxSource = strList;
          this.comboBoxHnr = new FilterCombo(AppResourceTexts.lblHausnummer);
          var gemeindePicker = new PushPicker(new System.Collections.ObjectModel.ObservableCollection<object> { new ListBoxHelper.ListBoxEntry { Value = -1 }, new ListBoxHelper.ListBoxEntry { Value = DateTime.Now.Hour }, new ListBoxHelper.ListBoxEntry { Value = 0 } });
          var filterViews = new List<View>();
          if (App.KioskGnr == 0)
          {
            filterViews.Add(gemeindePicker);
          }
          filterViews.Add(this.comboBoxStrassen);
          filterViews.Add(this.comboBoxHnr);
          // The action is ReminderFilter when App.KioskGnr is 0 and a plain Filter otherwise,
          // matching whether the picker was added.
          this.addActionBarItem(App.KioskGnr == 0 ? MasterListView.ActionType.Reminder : MasterListView.ActionType.Filter, filterViewElemts: filterViews);
          this.addActionsGrid(false);
          if (App.KioskGnr == 0)
          {
            this.alReminder = this.getReminderPushSettings(true, 7165, pt: pt);
            addViewBeforeList(alReminder);
          }

          // Returns false and does nothing unless both combos have a selection. Otherwise it turns
          // on the busy indicator, starts the fetch on a background task and returns true right
          // away, before the data arrives.
          bool rebindKalender()
          {
            if (this.comboBoxStrassen.SelectedItem == null || this.comboBoxHnr.SelectedItem == null)
              return false;
            busyView.setLoading(true);
            // Both ids are read before the task starts, so the fetch uses the selection made at
            // call time.
            var strasseOnr = (int)this.comboBoxStrassen.SelectedItem.Value;
            var hnrOnr = (int)this.comboBoxHnr.SelectedItem.Value;
            var strasseText = this.comboBoxStrassen.SelectedItem.Text;
            var hnrText = this.comboBoxHnr.SelectedItem.Text;
            Task t = Task.Factory.StartNew(() =>
              {
                if (SetPushStreet)
                {
                  var savedItem = new pushStrassenSaveItem { Gnr = connection.Gnr };
                  savedItem.onr = strasseOnr.ToString();
                  savedItem.StrBezeichnung = strasseText;
                  savedItem.HnrOnr = hnrOnr.ToString();
                  savedItem.HnrBezeichnung = hnrText;
                  SqlDatabase.gemeindeStrassenItemSet(savedItem);
                }

                List<int> murmKalenderTypIds = new List<int>();
                var datasLoaded = false;
                List<jsonKalenderListItem> kalenderlist = null;
                try
                {

                  // Finds the street by id, then the house number within it, and takes its
                  // muellkalendertypoonrs. First throws when either is missing; the catch then
                  // marks the load as failed, which shows the error dialog.
                  murmKalenderTypIds = strassenListe.Where(x => x.onrAsInt == strasseOnr).
                    First().hnrs.Where(x => x.onrAsInt == hnrOnr).First().muellkalendertypoonrs;

                  // The type ids are joined with commas, for example [3, 7] becomes "3,7"; a null
                  // list sends an empty string.
                  kalenderlist = connection.getDataList<jsonKalenderListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("typeids", murmKalenderTypIds != null ? string.Join<int>(",", murmKalenderTypIds) : "")).Result;
                  datasLoaded = kalenderlist != null;
                }
                catch (Exception e)
                {
                  zentero.data.Logger.Log(e.ToString());
                  datasLoaded = false;
                }
                // Both Items and GroupItems are cleared, so switching between a flat and a grouped
                // result leaves no stale rows behind.
                Device.BeginInvokeOnMainThread(() =>
                {
                  kalenderItem umweltProfiKalender = null;
                  this.Items.Clear();
                  this.GroupItems.Clear();
                  pt = null;
                  if (datasLoaded)
                  {
                    if (kalenderlist != null && kalenderlist.Any(s => s.kalenderitems != null && s.kalenderitems.Any()))
                    {
                      // The push list is read again here, so the switches reflect registrations
                      // stored after the page first loaded.
                      pushTagsCurrent = SqlDatabase.gemeindePushList(connection.Gnr);
                      this.hasSubtitle = false;
                      foreach (var p in kalenderlist)
                      {
                        var personen = new kalenderItem();
                        personen.loadFromJson(connection.Gnr, true, p);
                        if (personen.kalenderitems != null)
                        {
                          var group = new groupItem(personen.bez);

                          foreach (var kal in personen.kalenderitems)
                          {
                            if (!this.hasSubtitle) this.hasSubtitle = !string.IsNullOrEmpty(kal.time);
                            kal.PushSwitchStatus = pushTagsCurrent.Where(x => x.Onr == kal.onrAsInt && x.OnrGnr == kal.onrGnrAsInt && x.ObjektAktionsDatum == DateTime.MinValue).Any() ? itemBase.SwitchStatus.on : itemBase.SwitchStatus.off;
                            if (kal.PushSwitchStatus == itemBase.SwitchStatus.on && pt == null)
                            {
                              pt = pushTagsCurrent.Where(x => x.Onr == kal.onrAsInt && x.OnrGnr == kal.onrGnrAsInt && x.ObjektAktionsDatum == DateTime.MinValue).FirstOrDefault();
                            }
                            // The first entry that carries an umweltprofislogo supplies the logo
                            // and the providerurl for the provider item.
                            if (umweltProfiKalender == null && !string.IsNullOrEmpty(kal.umweltprofislogo))
                              umweltProfiKalender = kal;
                            group.Add(kal);
                          }
                          this.GroupItems.Add(group);
                        }
                      }
                      Task.Factory.StartNew(async () =>
                      {
                        await Task.Delay(Device.RuntimePlatform == "iOS" ? 500 : 0);
                        Device.BeginInvokeOnMainThread(() => this.RebindListSource(true));
                      });
                    }
                    else
                    {
                      pushTagsCurrent = SqlDatabase.gemeindePushList(connection.Gnr);
                      if (kalenderlist != null)
                        foreach (var p in kalenderlist)
                        {
                          var sni = new kalenderItem();
                          sni.loadFromJson(connection.Gnr, true, p);
                          sni.PushSwitchStatus = pushTagsCurrent.Where(x => x.Onr == sni.onrAsInt && x.OnrGnr == sni.onrGnrAsInt && x.ObjektAktionsDatum == DateTime.MinValue).Any() ? itemBase.SwitchStatus.on : itemBase.SwitchStatus.off;
                          if (sni.PushSwitchStatus == itemBase.SwitchStatus.on && pt == null)
                          {
                            pt = pushTagsCurrent.Where(x => x.Onr == sni.onrAsInt && x.OnrGnr == sni.onrGnrAsInt && x.ObjektAktionsDatum == DateTime.MinValue).FirstOrDefault();
                          }
                          if (umweltProfiKalender == null && !string.IsNullOrEmpty(sni.umweltprofislogo))
                            umweltProfiKalender = sni;
                          Items.Add(sni);
                        }
                    }
                  }
                  // The reminder panel is rebuilt for the current address, passing the
                  // house-number id and the street and house-number labels.
                  if (App.KioskGnr == 0)
                  {
                    if (this.alReminder != null)
                      this.RemoveViewBeforeList(this.alReminder);
                    this.alReminder = this.getReminderPushSettings(true, 7165, null, hnrOnr.ToString(), strasseText, hnrText, pt);
                    addViewBeforeList(alReminder);
                  }
                  // The busy indicator is cleared before any error dialog appears, on both success
                  // and failure.
                  busyView.setLoading(false);

                  if (!datasLoaded)
                    App.GetMessageBoxDialog.Invoke(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, App.MessageBoxButtons.Ok, null);

                  // The provider item appears only after a successful load that found a logo, and
                  // only once per view.
                  if (!umweltProfisAdded && datasLoaded && umweltProfiKalender != null)
                  {
                    if (!umweltProfisAdded)
                      umweltProfisAdded = true;
                    this.addActionBarItem(ActionType.Provider,
                        new List<string>
                               {
                                AppResourceTexts.lblServiceVon,
                                umweltProfiKalender.umweltprofislogo,
                                umweltProfiKalender.providerurl
                               });
                    this.addActionsGrid(true);
                  }
                  // When no remembered house number was found and the filter was not shown
                  // initially, the filter panel is opened so the user can choose an address.
                  if (lastUsedHnrOnr <= 0)
                    if (!this.InitShowFilter)
                      this.ShowFilter(true);
                });
              });
            return true;
          }

          // The previous StreetId is read before it is overwritten, so the remembered house number
          // is reused only when the same street is chosen again.
          this.comboBoxStrassen.SelectionChanged += (s, e) =>
          {
              try
              {
                var selectedStrasseOnr = (int)comboBoxStrassen.SelectedItem.Value;
                var lastUsedStrasseOnr = SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.MuellkalenderStrasse, -1);
                SqlDatabase.setSetting<int>(connection.Gnr, userSetting.SettingType.MuellkalenderStrasse, selectedStrasseOnr);
                var hnrs = new List<jsonMuellkalenderStrassenHnr>();
                // The index is reset to -1 before the source changes; the house-number handler
                // ignores negative indices, so no reload starts for an entry from the old street.
                this.comboBoxHnr.SelectedIndex = -1;
                if (this.strassenListe.Any(x => x.onrAsInt == selectedStrasseOnr && x.hnrs != null))
                {
                  hnrs = this.strassenListe.Where(x => x.onrAsInt == selectedStrasseOnr).First().hnrs;
                  this.comboBoxHnr.ComboBoxSource = hnrs.Select(sl => new ListBoxHelper.ListBoxEntry { Text = sl.bez, Value = sl.onrAsInt }).ToList();
                }
                else
                  this.comboBoxHnr.ComboBoxSource = new List<ListBoxHelper.ListBoxEntry>();
                ListBoxHelper.ListBoxEntry selectedHnr = null;
                // For example, with StreetId 12 stored, picking street 12 restores HnrId, while
                // picking street 15 falls back to that street's first house number.
                if (selectedStrasseOnr == lastUsedStrasseOnr)
                {
                  lastUsedHnrOnr = SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.MuellkalenderHnr, -1);
                  // A negative HnrId falls back to the HnrOnr of the stored push address; if that
                  // does not parse, the value stays negative.
                  if (lastUsedHnrOnr < 0)
                  {
                    var savedItem = SqlDatabase.gemeindeStrassenItemGet(connection.Gnr);
                    if (savedItem != null)
                    {
                      int selId = int.MinValue;
                      if (int.TryParse(savedItem.HnrOnr, out selId))
                      {
                        lastUsedHnrOnr = selId;
                      }
                    }
                  }
                  if (lastUsedHnrOnr > 0)
                  {
                    selectedHnr = this.comboBoxHnr.ComboBoxSource.FirstOrDefault(x => (int)x.Value == lastUsedHnrOnr);
                  }
                }
                // With an empty house-number list the entry is null, IndexOf returns -1, and
                // nothing is selected, so no load starts.
                if (selectedHnr == null) selectedHnr = this.comboBoxHnr.ComboBoxSource.FirstOrDefault();
                this.comboBoxHnr.SelectedIndex = this.comboBoxHnr.ComboBoxSource.IndexOf(selectedHnr);
              }
              catch (Exception ex)
              {
                zentero.data.Logger.Log("Cannot change Street: " + ex.Message);
              }
            };
            // Every real house-number choice is stored as HnrId and triggers a new fetch through
            // rebindKalender.
            this.comboBoxHnr.SelectionChanged += (s, e) =>
            {
              if (this.comboBoxHnr.SelectedIndex >= 0)
              {
                SqlDatabase.setSetting<int>(connection.Gnr, userSetting.SettingType.MuellkalenderHnr, (int)this.comboBoxHnr.SelectedItem.Value);
                rebindKalender();
              }
            };
            ListBoxHelper.ListBoxEntry selectedStreet = null;
            try
            {
              // A negative StreetId falls back to the stored push address, matched by its string
              // onr; its int id is then written back so the setting matches directly next time.
              var lastUsedStrasseOnr = SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.MuellkalenderStrasse, -1);
              if (lastUsedStrasseOnr < 0)
              {
                var savedItem = SqlDatabase.gemeindeStrassenItemGet(connection.Gnr);
                if (savedItem != null && this.strassenListe != null && this.strassenListe.Any(w => w.onr == savedItem.onr))
                {
                  lastUsedStrasseOnr = this.strassenListe.FirstOrDefault(w => w.onr == savedItem.onr).onrAsInt;
                  SqlDatabase.setSetting<int>(connection.Gnr, userSetting.SettingType.MuellkalenderStrasse, lastUsedStrasseOnr);
                }
              }
              if (lastUsedStrasseOnr > 0)
              {
                selectedStreet = this.comboBoxStrassen.ComboBoxSource.FirstOrDefault(x => (int)x.Value == lastUsedStrasseOnr);
              }
            }
            catch (Exception ex)
            {
              Logger.Log("Cannot get last used Street: " + ex.Message);
            }
            // This initial selection feeds the street handler registered above, which picks a
            // house number whose handler calls rebindKalender.
            if (selectedStreet == null) selectedStreet = this.comboBoxStrassen.ComboBoxSource.FirstOrDefault();
            this.comboBoxStrassen.SelectedIndex = this.comboBoxStrassen.ComboBoxSource.IndexOf(selectedStreet);
          });
      }
    }
  }
}
