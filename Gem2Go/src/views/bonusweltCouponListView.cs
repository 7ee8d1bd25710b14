/*
 * Loads the coupon list for the current municipality and enriches each coupon locally before
 * anything is shown. Each coupon gets the user's points, favourite flags, an active flag, a state
 * colour and, when a GPS fix exists, the nearest shop that redeems it. From that data,
 * loadListData builds filter controls on the main thread, and every filter handler stores its
 * value in a field and calls ReloadItems. ReloadItems rebuilds Items from FilteredList, which
 * reads all those fields together, and toggles the map button. getOnMapClickData then turns the
 * current Items into map pins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using ListBoxHelper;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using XF.Material.Forms.UI.Dialogs;

namespace Gem2Go.views
{
    public class bonusweltCouponListView : MasterListView
    {

        /// <summary>
        /// Stays null without location permission, without a fix, or in kiosk mode; FilteredList
        /// and the distance text only use the radius and distances when it is set.
        /// </summary>
        App.GpsLocation gpsLocation = null;
        /// <summary>
        /// A value of -1 means no radius has been chosen yet; the slider handler replaces it with
        /// the dragged value.
        /// </summary>
        int umkreis = -1;
        FilterUmkreisSlider filterUmkreisSlider;
        FilterCheckbox filterEinloesbar;
        FilterCombo comboGmdFilter = null;
        /// <summary>
        /// Null means no municipality restriction; otherwise it holds the Gnr values currently
        /// selected in comboGmdFilter.
        /// </summary>
        List<int> selGnrs = null;
        /// <summary>
        /// Built only when coupons come from more than one municipality; whether it is null decides
        /// if the first reload happens immediately or through the municipality combo.
        /// </summary>
        List<ListBoxEntry> gmdFilter = null;

        List<favoritObjektItem> favObj = null;
        bool onlyFavoriten = false;
        FilterCombo comboGSFilter = null;
        /// <summary>
        /// A value of 0 means all businesses, matching the "all" entry inserted at index 0 of the
        /// business filter.
        /// </summary>
        int selGsOnr = 0;
        int userPunkte = 0;
        List<jsonBonusCouponlist> bonusCouponList = null;

        bool onlyEinloesbar = false;

        public bonusweltCouponListView() : base(true, false)
        {
        }

        protected override bool ListHasSubtitle()
        {
            return false;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.bonusCoupon;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // The favourites entry point fetches the ordinary coupon list and sets onlyFavoriten,
            // so the favourites restriction is applied locally in FilteredList.
            if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.bonusCouponFavorites)
            {
                onlyFavoriten = true;
                data.Funktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusCouponList;
            }

            // Waits synchronously for the download; a null result leaves the view without actions,
            // filters or items.
            bonusCouponList = connection.getDataList<jsonBonusCouponlist>(data.Funktion.ToString()).Result;

            if (bonusCouponList != null)
            {
                addActionBarItem(ActionType.ListAndMap);

                var userBonus = SqlDatabase.userBonusGet(connection.Gnr, connection.UserOnr);
                if (userBonus != null)
                    userPunkte = (int) userBonus.Punkte;

                favObj = SqlDatabase.favoritObjektGetList(connection.Gnr);

                if (bonusCouponList.Count > 0)
                {
                    // A location is only requested when App.KioskGnr is 0 and the location
                    // permission check passes; the radius slider exists only if a fix was actually
                    // obtained.
                    if (App.KioskGnr == 0 && App.CheckPermission(new[] {App.AppPermission.Location}, false, null))
                    {
                        gpsLocation = App.GetGpsLocation(false);

                        if (gpsLocation != null)
                        {
                            filterUmkreisSlider = new FilterUmkreisSlider(AppResourceTexts.lblUmkreissuche);
                        }
                    }
                    foreach (var bonusCoupon in bonusCouponList)
                    {
                        if (bonusCoupon.gslist != null && bonusCoupon.gslist.Any())
                        {
                            string bestName = null;
                            int bestOnr = Int32.MinValue;
                            int bestOnrGnr = Int32.MinValue;

                            if (gpsLocation != null)
                            {
                                // Double.MinValue marks "no distance found yet", so the first
                                // usable distance is always taken.
                                double dist = Double.MinValue;

                                foreach (var gs in bonusCoupon.gslist)
                                {
                                    // Keeps the shop with the smallest distance. For example,
                                    // shops at 3.2 km and 1.5 km give dist 3.2 and then 1.5, so
                                    // the second shop is chosen and Distance reads "~1.5km".
                                    // Results equal to Double.MaxValue are skipped.
                                    var d = gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gs.latitude, gs.longitude);
                                    if (d != Double.MaxValue)
                                    {
                                        if (dist == Double.MinValue || dist > d)
                                        {
                                            dist = d;
                                            bestName = gs.bez;
                                            bestOnr = gs.onrAsInt;
                                            bestOnrGnr = gs.onrGnrAsInt;
                                        }
                                    }
                                }
                                if (dist != Double.MinValue)
                                {
                                    bonusCoupon.GelbeseiteName = bestName;
                                    bonusCoupon.GelbeseiteOnr = bestOnr;
                                    bonusCoupon.GelbeseiteOnrGnr = bestOnrGnr;
                                    bonusCoupon.Distance = String.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", dist);
                                }
                            }
                            // Without a fix, or when every distance was skipped, the chosen shop
                            // falls back to the first entry of gslist.
                            if (bestName == null)
                            {
                                bonusCoupon.GelbeseiteName = bonusCoupon.gslist.FirstOrDefault().bez;
                            }
                            if (bestOnr == Int32.MinValue)
                            {
                                bonusCoupon.GelbeseiteOnr = bonusCoupon.gslist.FirstOrDefault().onrAsInt;
                            }
                            if (bestOnrGnr == Int32.MinValue)
                            {
                                bonusCoupon.GelbeseiteOnrGnr = bonusCoupon.gslist.FirstOrDefault().onrGnrAsInt;
                            }
                            // Trims gslist to entries with the chosen shop's number, so later code
                            // that reads the first entry (the radius filter and the item built
                            // from the JSON) works on the chosen shop.
                            bonusCoupon.gslist = bonusCoupon.gslist.Where(w => w.onrAsInt == bonusCoupon.GelbeseiteOnr).ToList();
                        }

                        
                        // A coupon is a favourite when a stored favourite matches both its object
                        // number and its municipality number.
                        bonusCoupon.IsFavorit = favObj != null && favObj.Any(f => f.onrAsInt == bonusCoupon.onrAsInt && f.onrGnrAsInt == bonusCoupon.onrGnrAsInt);

                        bonusCoupon.UserPunkte = userPunkte;
                        // The shop favourite uses the chosen shop's municipality number when it is
                        // positive and otherwise falls back to the coupon's own municipality
                        // number.
                        bonusCoupon.IsGelbeseiteFavorit = favObj != null && favObj.Any(a => a.onrAsInt.Equals(bonusCoupon.GelbeseiteOnr) &&
                                                                                            a.onrGnrAsInt.Equals(bonusCoupon.GelbeseiteOnrGnr > 0 ? bonusCoupon.GelbeseiteOnrGnr : bonusCoupon.onrGnrAsInt));

                        // The stored redeemed ticket for this municipality marks exactly one
                        // coupon as active, namely the one whose object and municipality numbers
                        // match it.
                        var tElement = SqlDatabase.ticketEingeloestGet(connection.Gnr);
                        bonusCoupon.IsCouponAktiv = tElement != null && tElement.onrAsInt == bonusCoupon.onrAsInt && tElement.onrGnrAsInt == bonusCoupon.onrGnrAsInt;
                        // Colour priority: an active coupon first. Next come coupons that are used
                        // up (redemptions have reached the per-user count) or expired (a set
                        // gueltigBis before local now). Then come coupons with Progress exactly
                        // 1.0, and everything else is inactive.
                        if (bonusCoupon.IsCouponAktiv)
                        {
                            bonusCoupon.BonusAreaColor = ThemeColor.Instance.ColorBonusWeltCouponAktiv;
                        }
                        else if ((bonusCoupon.anzahleingeloest >= bonusCoupon.anzahlprobenutzer) || (bonusCoupon.gueltigBis != DateTime.MinValue && bonusCoupon.gueltigBis.ToLocalTime() < DateTime.Now))
                        {
                            bonusCoupon.BonusAreaColor = ThemeColor.Instance.ColorBonusWeltCouponEingeloest;
                        }
                        else if (bonusCoupon.Progress == 1.0)
                        {
                            bonusCoupon.BonusAreaColor = ThemeColor.Instance.ColorBonusWeltCouponEinloesbar;
                        }
                        else
                        {
                            bonusCoupon.BonusAreaColor = ThemeColor.Instance.ColorBonusWeltCouponInaktiv;
                        }
                    }
                }

                List<ListBoxEntry> katFilter = null;
                if (bonusCouponList.Count > 0)
                {
                    // Groups coupons that have a chosen shop by that shop's number and name, then
                    // sorts the groups by name, giving one business filter entry per group.
                    var gsFilterList = bonusCouponList.Where(w => w.GelbeseiteOnr > 0).GroupBy(x => new RefTupel<int, String>(x.GelbeseiteOnr, x.GelbeseiteName)).OrderBy(o => o.Key.bez).ToList();

                    if (gsFilterList != null && gsFilterList.Count() > 0)
                    {
                        katFilter = new List<ListBoxEntry>();
                        foreach (var ab in gsFilterList)
                        {
                            katFilter.Add(new ListBoxEntry {Value = ab.Key.id, Text = ab.Key.bez});
                        }
                        if (katFilter.Count > 0)
                        {
                            // The "all" entry gets value 0, which FilteredList treats as no
                            // business restriction.
                            katFilter.Insert(0, new ListBoxEntry {Value = 0, Text = AppResourceTexts.lblAlle});
                        }
                    }
                }

                var lastUsedGnr = 0;
                if (bonusCouponList.Count > 0)
                {
                    // Groups coupons by municipality number so that the municipality filter is
                    // offered only when more than one municipality is present.
                    IEnumerable<IGrouping<RefTupel<int>, jsonBonusCouponlist>> filterList = bonusCouponList.GroupBy(x => new RefTupel<int>(x.onrGnrAsInt));

                    if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1)
                    {
                        var gmdList = FavoritenView.gemeinden.Where(w => filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();
                        if (gmdList != null && gmdList.Any())
                        {

                            // The coupon-specific stored municipality takes precedence. It falls
                            // back to the general selected municipality setting, then to -1, which
                            // is never positive and so preselects nothing.
                            lastUsedGnr = SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.BonusCouponGmdFilter, SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.SelectedGemeindeGnr, -1));
                            gmdFilter = new List<ListBoxEntry>();
                            foreach (var gemeinde in gmdList)
                            {
                                if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
                                {
                                    gmdFilter.Add(new ListBoxEntry { Value = gemeinde.Gnr, Text = gemeinde.Name });
                                }
                            }
                        }
                    }
                }
                // The filter controls and action bar items are created and wired on the main
                // thread, because they are UI elements.
                Device.BeginInvokeOnMainThread(() =>
                {
                    List<View> t = new List<View>();
                    List<TerminFilter.FilterButton> filterFunktionen = new List<TerminFilter.FilterButton>();
                    // Button value 0 means favourites only and -1 means all; the handler below
                    // compares against 0. On iOS each button is given a height scaled by
                    // reduzeFaktor.
                    filterFunktionen.Add(new TerminFilter.FilterButton(AppResourceTexts.lblBonusFilterFavoriten, 0, true, (Device.RuntimePlatform == Device.iOS) ? (int) (30.0 * LayoutSettings.reduzeFaktor) : Int32.MinValue));
                    filterFunktionen.Add(new TerminFilter.FilterButton(AppResourceTexts.lblAlleFilter, -1, true, (Device.RuntimePlatform == Device.iOS) ? (int) (30.0 * LayoutSettings.reduzeFaktor) : Int32.MinValue));

                    TerminFilter tf = new TerminFilter();
                    tf.FilterChanged += (object s, SelectedItemChangedEventArgs e) =>
                    {
                        onlyFavoriten = (int) ((TerminFilter.FilterButton) e.SelectedItem).Value == 0;
                        ReloadItems(connection.Gnr);
                    };
                    // The initially selected button mirrors onlyFavoriten, so opening through the
                    // favourites function starts with the favourites button selected.
                    tf.GetTerminFilterNew(filterFunktionen, out var fltrHeader, onlyFavoriten ? filterFunktionen.FirstOrDefault().Value : filterFunktionen.LastOrDefault().Value);
                    t.Add(fltrHeader);

                    // The checkbox is always added, so t is never empty here.
                    filterEinloesbar = new FilterCheckbox("Einlösbar");
                    t.Add(filterEinloesbar);

                    if (gmdFilter != null)
                    {
                        comboGmdFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl);
                        comboGmdFilter.ComboBoxSource = gmdFilter;
                        t.Add(comboGmdFilter);
                    }

                    if (katFilter != null)
                    {
                        comboGSFilter = new FilterCombo(AppResourceTexts.lblBonusweltUnternehmen);
                        comboGSFilter.ComboBoxSource = katFilter;
                        t.Add(comboGSFilter);
                    }

                    if (filterUmkreisSlider != null)
                    {
                        t.Add(filterUmkreisSlider);
                    }
                    if (t.Any())
                    {
                        addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, t);
                        addActionBarItem(ActionType.GutscheinScannen);
                        addActionBarItem(ActionType.BonusWeltInfo);
                        addActionsGrid(false);
                        if (filterUmkreisSlider != null)
                        {
                            // Handlers are attached after the controls are in the action bar; each
                            // one stores its value in a field and rebuilds the list with all
                            // filters applied together.
                            filterUmkreisSlider.SelectionChanged += (object s, TorreviaDragThumbEventArgs e) =>
                            {
                                umkreis = e.Value;
                                ReloadItems(connection.Gnr);
                            };
                        }
                        if (filterEinloesbar != null)
                        {
                            filterEinloesbar.OnSwitchStatusChanged += (object s, PushSwitchSwitchedEventArgs e) =>
                            {
                                // Only a real change of state triggers a reload.
                                if (e.NewState != onlyEinloesbar)
                                {
                                    onlyEinloesbar = e.NewState;
                                    ReloadItems(connection.Gnr);
                                }
                            };
                        }
                        if (comboGSFilter != null)
                        {
                            // Index 0 is selected before the handler is attached, so this initial
                            // "all" selection does not cause an extra reload.
                            comboGSFilter.SelectedIndex = 0;
                            comboGSFilter.SelectionChanged += (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) =>
                            {
                                selGsOnr = (int) comboGSFilter.SelectedItem.Value;
                                ReloadItems(connection.Gnr);
                            };
                        }

                        if (comboGmdFilter != null)
                        {
                            comboGmdFilter.SelectionChanged += (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) =>
                            {
                                selGnrs = comboGmdFilter.SelectedItems;
                                // Persists only the first selected municipality, or 0 when nothing
                                // is selected, as the coupon-specific default for the next visit.
                                SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.BonusCouponGmdFilter, selGnrs?.FirstOrDefault() ?? 0);
                                ReloadItems(connection.Gnr);
                            };

                            ListBoxEntry selGmd = null;

                            // Only a stored municipality that is still present in gmdFilter is
                            // restored.
                            if (lastUsedGnr > 0)
                            {
                                if (gmdFilter.Any(a => ((int) a.Value) == lastUsedGnr))
                                {
                                    selGmd = gmdFilter.FirstOrDefault(a => ((int) a.Value) == lastUsedGnr);
                                }
                            }

                            // Either restores the stored municipality through SelectedIndices or
                            // calls the combo's OnSelectionChange. When gmdFilter exists, the
                            // first ReloadItems is left to this selection handling.
                            if (selGmd != null)
                                comboGmdFilter.SelectedIndices = new List<int>() {comboGmdFilter.ComboBoxSource.IndexOf(selGmd)};
                            else
                                comboGmdFilter.OnSelectionChange(this, null);
                        }
                    }
                    else
                    {
                        addActionBarItem(ActionType.GutscheinScannen);
                        addActionsGrid(false);
                    }

                    // Without a municipality filter, nothing above triggers a load, so the list is
                    // filled here.
                    if (gmdFilter == null)
                    {
                        ReloadItems(connection.Gnr);
                    }
                });
            }
        }

        /// <summary>
        /// Computes the distance from the current fix to the first shop of an item, skipping items
        /// whose coordinates are NaN.
        /// </summary>
        private void AddDistanceForGelbeseite(bonusCouponItem sni)
        {
            if (sni.GelbeSeiteList != null && sni.GelbeSeiteList.Any())
            {
                var gs = sni.GelbeSeiteList.FirstOrDefault();
                if (gpsLocation != null && !double.IsNaN(gs.Latitude) && !double.IsNaN(gs.Longitude))
                {
                    sni.Distance = String.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gs.Latitude, gs.Longitude));
                }
            }
        }

        private IEnumerable<jsonBonusCouponlist> FilteredList(List<jsonBonusCouponlist> bonusList)
        {
            // Every condition passes when its filter is unset: selGnrs null, onlyFavoriten false,
            // onlyEinloesbar false, selGsOnr 0. "Redeemable" is tested by comparing the state
            // colour with the redeemable theme colour converted through its hex form. With a fix,
            // a coupon with shops passes when its first shop is InRange of umkreis. A coupon
            // without shops passes only while umkreis is still -1.
            return bonusList.Where(w => (selGnrs == null || selGnrs.Any(a => a == (int) w.onrGnrAsInt))
                                        && ((!onlyFavoriten) || (onlyFavoriten && w.IsFavorit))
                                        && ((!onlyEinloesbar) || (onlyEinloesbar && w.BonusAreaColor == ColorConverters.FromHex(ThemeColor.Instance.ColorBonusWeltCouponEinloesbar.ToHex())))
                                        && (selGsOnr == 0 || w.GelbeseiteOnr == selGsOnr)
                                        && ((gpsLocation == null) || (gpsLocation != null && ((umkreis == -1 && (w.gslist == null || !w.gslist.Any())) || (w.gslist != null && w.gslist.Any()
                                                                                                                                                                       && gpsTools.InRange(gpsLocation.lat, gpsLocation.lng, w.gslist.FirstOrDefault().latitude, w.gslist.FirstOrDefault().longitude, umkreis))))))
                .OrderByDescending(o => o.IsCouponAktiv)
                .ThenByDescending(o => o.IsFavorit)
                .ThenByDescending(t => t.Progress == 1.0d)
                .ThenByDescending(t => t.IsGelbeseiteFavorit)
                .ThenByDescending(t => t.gueltigAb)
                .ThenBy(t => t.bez)
                ;
        }

        void ReloadItems(int gnr)
        {
            // Items is rebuilt from scratch on every filter change, from the enriched
            // bonusCouponList held since loading.
            Items.Clear();

            // Becomes true once any shown item has a first shop with non-NaN coordinates, which
            // decides whether the map is offered.
            var withMapIcon = false;

            foreach (var x in FilteredList(bonusCouponList))
            {
                var newItem = new bonusCouponItem();
                // Each JSON coupon is converted into a bonusCouponItem for the municipality passed
                // in by the caller.
                newItem.loadFromJson(gnr, true, x);
                Items.Add(newItem);
                if (!withMapIcon && newItem.GelbeSeiteList != null && newItem.GelbeSeiteList.Any() && !double.IsNaN(newItem.GelbeSeiteList.FirstOrDefault().Latitude) && !double.IsNaN(newItem.GelbeSeiteList.FirstOrDefault().Longitude))
                {
                    withMapIcon = true;
                }
            }

            // The map button is added when at least one item can be placed on the map and removed
            // otherwise, so it follows the current filter result.
            OnShowMap(withMapIcon);

            if (withMapIcon)
            {
                OnBarButtons(MainPage.BarButtons.ButtonMap, true);
            }
            else
            {
                OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
            }
        }

        /// <summary>
        /// Creates one pin per shown item, placed at its first shop's coordinates; items without
        /// usable coordinates are left off the map.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            mapViewData ret = new mapViewData {Pins = new List<mapViewDataPin>()};

            foreach (bonusCouponItem x in Items)
            {
                if (x != null && x.GelbeSeiteList != null && x.GelbeSeiteList.Any() && !double.IsNaN(x.GelbeSeiteList.FirstOrDefault().Latitude) && !double.IsNaN(x.GelbeSeiteList.FirstOrDefault().Longitude))
                {
                    // Tapping a pin's info opens that coupon in the generic view through the same
                    // bonusCoupon function used for list taps.
                    ret.Pins.Add(new mapViewDataPin
                    {
                        Latitude = x.GelbeSeiteList.FirstOrDefault().Latitude,
                        Longitude = x.GelbeSeiteList.FirstOrDefault().Longitude,
                        PinTitle = x.Title,
                        PinFoto = x.Foto,
                        PinIcon = x.MapIcon,
                        PinIconDesc = x.MapIconDesc,
                        ClickInfo = x.Text,
                        ClickActionData = new LoadContentEventArgs
                        {
                            TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusCoupon,
                            SourceItemData = x,
                            Target = LoadContentEventArgs.SwitchTarget.GenericView
                        }
                    });
                }
            }

            return ret;
        }
    }
}
