/*
 * Builds the list of bonus rewards (coupons, stamp passes and prize draws) and lets the user
 * filter it. loadListData fetches the three lists, tags each entry with the detail function it
 * opens, and enriches it once with the nearest shop, favourite flags, user points and a status
 * colour. It then builds the filter controls on the main thread. Every filter handler stores its
 * choice in a field and calls ReloadItems, which reruns FilteredList over the cached list without
 * a new request and refills Items. The map data and the tapped-item navigation both read from
 * Items.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Gem2Go.views
{
    public class bonusweltPraemienListView : MasterListView
    {
        /// <summary>
        /// Current position, set only when the app is not in kiosk mode, location permission is
        /// granted and a position is available; null disables distance calculation and radius
        /// filtering.
        /// </summary>
        private App.GpsLocation gpsLocation;
        /// <summary>
        /// Radius chosen on the slider; -1 means the slider has not been moved yet.
        /// </summary>
        private int umkreis = -1;
        private FilterUmkreisSlider filterUmkreisSlider;
        private FilterCheckbox filterEinloesbar;
        private FilterCombo comboGmdFilter;
        /// <summary>
        /// Gemeinde numbers chosen in the Gemeinde combo; null means no restriction by Gemeinde.
        /// </summary>
        private List<int> selGnrs;
        private List<ListBoxHelper.ListBoxEntry> gmdFilter;
        private List<favoritObjektItem> favObj;
        private bool onlyFavoriten;
        private FilterCombo comboGSFilter;
        private FilterCombo comboObjFilter;
        /// <summary>
        /// Shop Onr chosen in the company filter; 0 is the "Alle" entry and means no restriction.
        /// </summary>
        private int selGsOnr = 0;
        /// <summary>
        /// Function chosen in the type filter; 0 is the "Alle" entry and means no restriction.
        /// </summary>
        private Gem2GoHttpConnection.Gem2GoFunktion selObjId = 0;
        private int userPunkte;
        private bool onlyEinloesbar;
        /// <summary>
        /// Enriched result of loadListData; FilteredList always starts from this cached list, so
        /// filtering never repeats the download.
        /// </summary>
        private List<jsonBonusPraemienlist> bonusPraemienList;

        public bonusweltPraemienListView() : base(true, false)
        {
        }

        protected override bool ListHasSubtitle()
        {
            return false;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.bonusweltPraemienDetail;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Open the new content
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            // Only list taps are handled; the tapped item's own Funktion picks which detail view
            // opens, so coupons, stamp passes and prize draws each go to their own view.
            if (e is Xamarin.Forms.ItemTappedEventArgs)
            {
                OnSwitchContent(sender, new LoadContentEventArgs()
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = ((bonusPraemienItem)(((Xamarin.Forms.ItemTappedEventArgs)e).Item)).Funktion,
                    KachelPosition = _loaderData.KachelPosition,
                    KachelId = _loaderData.KachelId,
                    KachelGid = _loaderData.KachelGuid,
                    SourceItemData = (itemBase)((Xamarin.Forms.ItemTappedEventArgs)e).Item,
                    ShowAdditionalFilter = _loaderData.ShowAdditionalFilter
                });
            }
        }

        /// <summary>
        /// Runs the downloads and per-item enrichment, then schedules the UI work onto the main
        /// thread, because the filter views and action bar must be built there.
        /// </summary>
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Reset before each load so a reload does not append to the previous result.
            bonusPraemienList = new List<jsonBonusPraemienlist> { };

            // The three lists are fetched one after another and the calls block on .Result; each
            // list carries the same JSON shape and is told apart only by the Funktion set on it.
            var prgCoupons = connection.getDataList<jsonBonusPraemienlist>("bonusweltcouponlist", null).Result;
            if (prgCoupons != null && prgCoupons.Count > 0)
            {
                prgCoupons.ForEach(f => f.Funktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltPraemienDetail);
                bonusPraemienList.AddRange(prgCoupons);
            }

            var prgStempelpass = connection.getDataList<jsonBonusPraemienlist>("bonusweltstempelpasslist", null).Result;
            if (prgStempelpass != null && prgStempelpass.Count > 0)
            {
                prgStempelpass.ForEach(f => f.Funktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltStempelpassDetail);
                bonusPraemienList.AddRange(prgStempelpass);
            }

            var prgGewinnspiel = connection.getDataList<jsonBonusPraemienlist>("bonusweltgewinnspiellist", null).Result;
            if (prgGewinnspiel != null && prgGewinnspiel.Count > 0)
            {
                prgGewinnspiel.ForEach(f => f.Funktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltGewinnspielDetail);
                bonusPraemienList.AddRange(prgGewinnspiel);
            }

            // Location, the radius slider and the per-item loop are prepared only when at least
            // one entry exists.
            if (bonusPraemienList != null)
            {
                addActionBarItem(ActionType.ListAndMap, null, null, null);

                // The user's points are copied onto every entry below; without a stored record
                // userPunkte keeps its previous value.
                var uinf = SqlDatabase.userBonusGet(connection.Gnr, connection.UserOnr);
                if (uinf != null)
                {
                    userPunkte = (int)uinf.Punkte;
                }
                favObj = SqlDatabase.favoritObjektGetList(connection.Gnr);

                if (bonusPraemienList.Count > 0)
                {
                    // App.KioskGnr == 0 keeps location use out of kiosk mode; the slider exists
                    // only when a position could actually be read.
                    if (App.KioskGnr == 0 && App.CheckPermission(new App.AppPermission[] { App.AppPermission.Location }, false, null))
                    {
                        gpsLocation = App.GetGpsLocation(false);
                        if (gpsLocation != null)
                        {
                            filterUmkreisSlider = new FilterUmkreisSlider(AppResourceTexts.lblUmkreissuche);
                        }
                    }


                    // Each entry is enriched once here, so FilteredList and ReloadItems can work
                    // on plain flags and values.
                    foreach (var bonusCoupon in bonusPraemienList)
                    {
                        //Distance für GS berechnen und GelbeseiteOnr laden
                        if (bonusCoupon.gslist != null && bonusCoupon.gslist.Any())
                        {
                            // int.MinValue and null mark "no nearest shop found", so the fallbacks
                            // below can tell which values still need to be filled.
                            var nearestGelbeseiteName = (string)null;
                            var nearestGelbeseiteOnr = int.MinValue;
                            var nearestGelbeseiteOnrGnr = int.MinValue;
                            
                            if (gpsLocation != null)
                            {
                                // double.MinValue marks "no distance yet". The first valid
                                // distance replaces it, and each later one replaces it only if it
                                // is smaller. Distances equal to double.MaxValue are skipped as
                                // unusable.
                                var minDistance = double.MinValue;
                                foreach (var gs in bonusCoupon.gslist)
                                {
                                    var gsDistance = gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gs.latitude, gs.longitude);
                                    if (gsDistance != double.MaxValue)
                                    {
                                        if (minDistance == double.MinValue || minDistance > gsDistance)
                                        {
                                            minDistance = gsDistance;
                                            nearestGelbeseiteName = gs.bez;
                                            nearestGelbeseiteOnr = gs.onrAsInt;
                                            nearestGelbeseiteOnrGnr = gs.onrGnrAsInt;
                                        }
                                    }
                                }
                                // The distance text is set only when at least one shop gave a
                                // usable distance. 3.456 km, for example, is shown as "~3.5km"
                                // after the label.
                                if (minDistance != double.MinValue)
                                {
                                    bonusCoupon.GelbeseiteName = nearestGelbeseiteName;
                                    bonusCoupon.GelbeseiteOnr = nearestGelbeseiteOnr;
                                    bonusCoupon.GelbeseiteOnrGnr = nearestGelbeseiteOnrGnr;
                                    bonusCoupon.Distance = $"{AppResourceTexts.lblDistance} ~{minDistance:F1}km";
                                }
                            }

                            // With no position, or no usable distance, the first shop in the list
                            // stands in for the nearest one.
                            if (nearestGelbeseiteName == null)
                            {
                                bonusCoupon.GelbeseiteName = bonusCoupon.gslist.FirstOrDefault().bez;
                            }
                            if (nearestGelbeseiteOnr == int.MinValue)
                            {
                                bonusCoupon.GelbeseiteOnr = bonusCoupon.gslist.FirstOrDefault().onrAsInt;
                            }

                            if (nearestGelbeseiteOnrGnr == int.MinValue)
                            {
                                bonusCoupon.GelbeseiteOnrGnr = bonusCoupon.gslist.FirstOrDefault().onrGnrAsInt;
                            }

                            // Nur die GS cached, die sich im Umkreis befindet
                            bonusCoupon.gslist = bonusCoupon.gslist.Where(w => w.onrAsInt == bonusCoupon.GelbeseiteOnr).ToList();
                        }

                        //isFavorit laden
                        bonusCoupon.IsFavorit = favObj != null && favObj.Any(f => f.onrAsInt == bonusCoupon.onrAsInt &&
                            f.onrGnrAsInt == bonusCoupon.onrGnrAsInt);

                        //USER
                        bonusCoupon.UserPunkte = userPunkte;
                        // The shop favourite is matched on the shop Onr plus its Gemeinde. If the
                        // shop has no positive Gemeinde number, the entry's own Gemeinde is used
                        // instead.
                        bonusCoupon.IsGelbeseiteFavorit = favObj != null && favObj.Any(a => a.onrAsInt.Equals(bonusCoupon.GelbeseiteOnr) &&
                              a.onrGnrAsInt.Equals(bonusCoupon.GelbeseiteOnrGnr > 0 ? bonusCoupon.GelbeseiteOnrGnr : bonusCoupon.onrGnrAsInt));

                        //isAktiv laden
                        var activeTicket = SqlDatabase.ticketEingeloestGet(connection.Gnr);
                        // An entry counts as active only if the stored redeemed ticket has the
                        // same Onr and Gemeinde as the entry.
                        bonusCoupon.IsCouponAktiv = activeTicket != null
                            && activeTicket.onrAsInt == bonusCoupon.onrAsInt
                            && activeTicket.onrGnrAsInt == bonusCoupon.onrGnrAsInt;
                        //Color bonusCoupon (Aktiv, Einlösbar)
                        if (bonusCoupon.IsCouponAktiv)
                        {
                            // The colour follows a fixed order: active wins, then used up or
                            // expired, then redeemable, else inactive. For example, 3 redemptions
                            // out of 3 allowed per user gives the redeemed colour even if Progress
                            // is 1.
                            bonusCoupon.BonusAreaColor = ThemeColor.Instance.ColorBonusWeltCouponAktiv;
                        }
                        else if (bonusCoupon.anzahleingeloest >= bonusCoupon.anzahlprobenutzer || (bonusCoupon.gueltigBis != DateTime.MinValue && bonusCoupon.gueltigBis.ToLocalTime() < DateTime.Now))
                        {
                            bonusCoupon.BonusAreaColor = ThemeColor.Instance.ColorBonusWeltCouponEingeloest;
                        }
                        else if (bonusCoupon.Progress == 1)
                        {
                            bonusCoupon.BonusAreaColor = ThemeColor.Instance.ColorBonusWeltCouponEinloesbar;
                        }
                        else
                        {
                            bonusCoupon.BonusAreaColor = ThemeColor.Instance.ColorBonusWeltCouponInaktiv;
                        }
                    }
                }

                //katFilter
                var tempKatFilter = (List<ListBoxHelper.ListBoxEntry>)null;
                if (bonusPraemienList.Count > 0)
                {
                    // Company filter entries: entries with a positive shop Onr are grouped by
                    // (Onr, name) and sorted by name, so each shop appears once.
                    var filterList = bonusPraemienList.Where(w => w.GelbeseiteOnr > 0).GroupBy(x => new { id = x.GelbeseiteOnr, bez = x.GelbeseiteName }).OrderBy(o => o.Key.bez).ToList();
                    if (filterList != null && filterList.Count() > 0)
                    {
                        tempKatFilter = new List<ListBoxHelper.ListBoxEntry>();
                        foreach (var fl in filterList)
                        {
                            tempKatFilter.Add(new ListBoxHelper.ListBoxEntry
                            {
                                Value = fl.Key.id,
                                Text = fl.Key.bez
                            });
                        }
                        if (tempKatFilter.Count > 0)
                        {
                            // "Alle" is put first with value 0, which matches the selGsOnr value
                            // that FilteredList treats as no restriction.
                            tempKatFilter.Insert(0, new ListBoxHelper.ListBoxEntry
                            {
                                Value = 0,
                                Text = AppResourceTexts.lblAlle
                            });
                        }
                    }
                }
                var katFilter = tempKatFilter;

                //objFilter
                var tempObjFilter = (List<ListBoxHelper.ListBoxEntry>)null;
                if (bonusPraemienList.Count > 0)
                {
                    // Type filter entries come from the Funktion values present, grouped and
                    // sorted by their enum names, with captions from GetFunktionBez.
                    var filterList = bonusPraemienList.GroupBy(x => new { id = x.Funktion }).OrderBy(o => o.Key.id.ToString()).ToList();
                    if (filterList != null && filterList.Count() > 0)
                    {
                        tempObjFilter = new List<ListBoxHelper.ListBoxEntry>();
                        foreach (var fl in filterList)
                        {
                            tempObjFilter.Add(new ListBoxHelper.ListBoxEntry
                            {
                                Value = fl.Key.id,
                                Text = GetFunktionBez(fl.Key.id)
                            });
                        }
                        if (tempObjFilter.Count > 0)
                        {
                            // The "Alle" entry uses function 0, which is the selObjId value that
                            // FilteredList treats as no restriction.
                            tempObjFilter.Insert(0, new ListBoxHelper.ListBoxEntry
                            {
                                Value = (Gem2GoHttpConnection.Gem2GoFunktion)0,
                                Text = AppResourceTexts.lblAlle
                            });
                        }
                    }
                }
                var objFilter = tempObjFilter;

                // LastUsed
                var lastUsedGnr = 0;

                // Gemeinde-Filter
                if (bonusPraemienList.Count > 0)
                {
                    // The Gemeinde filter is offered only when the entries span more than one
                    // Gemeinde and at least one of them appears in FavoritenView.gemeinden.
                    var filterList = bonusPraemienList.GroupBy(x => new { x.onrGnrAsInt });
                    if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1)
                    {
                        var gemeindenInList = FavoritenView.gemeinden.Where(w => filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();
                        if (gemeindenInList != null && gemeindenInList.Any())
                        {
                            // The last used Gemeinde is read from its setting. If that is unset,
                            // the older map district setting is used, and if that is unset too,
                            // -1.
                            lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.LastUsedGnr, SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.mapperBezirkGnr /*DeprecatedSetting!*/, -1));
                            gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                            foreach (var gemeinde in gemeindenInList)
                            {
                                if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
                                {
                                    // Add all Gemeinden
                                    gmdFilter.Add(new ListBoxHelper.ListBoxEntry { Value = gemeinde.Gnr, Text = gemeinde.Name });
                                }
                            }
                        }
                    }
                }

                // Everything from here touches views, so it is queued to the main thread. The
                // filter values computed above are captured by the lambda.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    //Filter
                    var filterList = new List<Xamarin.Forms.View>();

                    //Favorite filter
                    var filterFavoriten = new List<TerminFilter.FilterButton>();
                    // Value 0 stands for "favourites only" and -1 for "all"; the FilterChanged
                    // handler below depends on these values. On iOS the button height is scaled,
                    // and elsewhere int.MinValue is passed.
                    filterFavoriten.Add(new TerminFilter.FilterButton(AppResourceTexts.lblBonusFilterFavoriten, 0, true, Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? (int)(30d * LayoutSettings.reduzeFaktor) : int.MinValue, false));
                    filterFavoriten.Add(new TerminFilter.FilterButton(AppResourceTexts.lblAlleFilter, -1, true, Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? (int)(30d * LayoutSettings.reduzeFaktor) : int.MinValue, false));
                    var favFilter = new TerminFilter();
                    favFilter.FilterChanged += delegate (object s, Xamarin.Forms.SelectedItemChangedEventArgs e)
                    {
                        onlyFavoriten = (int)((TerminFilter.FilterButton)e.SelectedItem).Value == 0;
                        ReloadItems(connection.Gnr);
                    };
                    // The initial selection follows the current onlyFavoriten flag: the first
                    // button when it is set, otherwise the last one.
                    favFilter.GetTerminFilterNew(filterFavoriten, out var filterFavView, onlyFavoriten ? filterFavoriten.FirstOrDefault().Value : filterFavoriten.LastOrDefault().Value, false, true);
                    filterList.Add(filterFavView);

                    //Einloesbare Coupons
                    filterEinloesbar = new FilterCheckbox("Einlösbar");
                    filterList.Add(filterEinloesbar);

                    //Gemeindefilter
                    if (gmdFilter != null)
                    {
                        comboGmdFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl, null, true, false);
                        comboGmdFilter.ComboBoxSource = gmdFilter;

                        filterList.Add(comboGmdFilter);
                    }

                    //Objektfilter
                    if (objFilter != null)
                    {
                        comboObjFilter = new FilterCombo("Art", false, false, null, null, true, false);
                        comboObjFilter.ComboBoxSource = objFilter;

                        filterList.Add(comboObjFilter);
                    }

                    //Kategoriefilter
                    if (katFilter != null)
                    {
                        comboGSFilter = new FilterCombo(AppResourceTexts.lblBonusweltUnternehmen, false, false, null, null, true, false);
                        comboGSFilter.ComboBoxSource = katFilter;

                        filterList.Add(comboGSFilter);
                    }

                    //Umkreis Filter
                    if (filterUmkreisSlider != null)
                    {
                        filterList.Add(filterUmkreisSlider);
                    }

                    // When there are filter views, the filter, scan and info buttons are added;
                    // otherwise only the scan button. In both cases addActionsGrid follows the
                    // item additions.
                    if (filterList.Any())
                    {
                        addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filterList);
                        addActionBarItem(ActionType.GutscheinScannen, null, null, null);
                        addActionBarItem(ActionType.BonusWeltInfo, null, null, null);
                        addActionsGrid(false);

                        if (filterUmkreisSlider != null)
                        {
                            // Moving the slider replaces the -1 start value, so from then on
                            // entries without shops drop out whenever a position is known.
                            filterUmkreisSlider.SelectionChanged += delegate (object s, TorreviaDragThumbEventArgs e)
                            {
                                umkreis = e.Value;

                                ReloadItems(connection.Gnr);
                            };
                        }

                        if (filterEinloesbar != null)
                        {
                            filterEinloesbar.OnSwitchStatusChanged += delegate (object s, PushSwitchSwitchedEventArgs e)
                            {
                                // The reload runs only when the switch state really changes.
                                if (e.NewState != onlyEinloesbar)
                                {
                                    onlyEinloesbar = e.NewState;
                                    ReloadItems(connection.Gnr);
                                }
                            };
                        }

                        if (comboGSFilter != null)
                        {
                            // The first entry ("Alle") is selected before the handler is attached,
                            // so this preset does not trigger a reload.
                            comboGSFilter.SelectedIndex = 0;
                            comboGSFilter.SelectionChanged += delegate (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
                            {
                                selGsOnr = (int)comboGSFilter.SelectedItem.Value;
                                ReloadItems(connection.Gnr);
                            };
                        }

                        if (comboObjFilter != null)
                        {
                            comboObjFilter.SelectedIndex = 0;
                            comboObjFilter.SelectionChanged += delegate (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
                            {
                                selObjId = (Gem2GoHttpConnection.Gem2GoFunktion)comboObjFilter.SelectedItem.Value;
                                ReloadItems(connection.Gnr);
                            };
                        }

                        if (comboGmdFilter != null)
                        {
                            comboGmdFilter.SelectionChanged += delegate (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
                            {
                                // The first chosen Gemeinde is saved as the last used one, or 0
                                // when nothing is selected, so the next load can restore it.
                                selGnrs = comboGmdFilter.SelectedItems;
                                SqlDatabase.setSetting<int>(connection.Gnr, userSetting.SettingType.LastUsedGnr, (selGnrs != null ? selGnrs.FirstOrDefault() : 0));
                                ReloadItems(connection.Gnr);
                            };

                            //selektiere die zuletzt verwendete Geimeinde 
                            ListBoxHelper.ListBoxEntry list = null;
                            // The saved Gemeinde is restored only if it is still among the offered
                            // entries.
                            if (lastUsedGnr > 0 && gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
                            {
                                list = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
                            }

                            if (list != null)
                            {
                                comboGmdFilter.SelectedIndices = new List<int> { comboGmdFilter.ComboBoxSource.IndexOf(list) };
                            }
                            else
                            {
                                // With nothing to restore, the combo's selection handling is
                                // invoked directly instead.
                                comboGmdFilter.OnSelectionChange(this, null);
                            }
                        }
                    }
                    else
                    {
                        addActionBarItem(ActionType.GutscheinScannen, null, null, null);
                        addActionsGrid(false);
                    }

                    //Die GET_Anfrage NICHT erneut absetzen
                    if (gmdFilter == null)
                        ReloadItems(connection.Gnr);
                });
            }
        }

        /// <summary>
        /// Writes the distance from the current position to the item's first shop, provided a
        /// position exists and that shop's coordinates are not NaN.
        /// </summary>
        private void AddDistanceForGelbeseite(bonusPraemienItem sni)
        {
            if (sni.GelbeSeiteList != null && sni.GelbeSeiteList.Any())
            {
                var gelbeseite = sni.GelbeSeiteList.FirstOrDefault();
                if (gpsLocation != null && !double.IsNaN(gelbeseite.Latitude) && !double.IsNaN(gelbeseite.Longitude))
                {
                    sni.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gelbeseite.Latitude, gelbeseite.Longitude));
                }
            }
        }

        /// <summary>
        /// An entry passes only if it meets every active filter in turn: Gemeinde, favourites,
        /// redeemable colour, company, type, then radius.
        /// </summary>
        private IEnumerable<jsonBonusPraemienlist> FilteredList(List<jsonBonusPraemienlist> bonusList)
        {
            var res = bonusList.Where(w =>
            {
                if (selGnrs == null || selGnrs.Any(a => a == w.onrGnrAsInt))
                {
                    if (!onlyFavoriten || (onlyFavoriten && w.IsFavorit))
                    {
                        // "Redeemable" is checked by comparing the entry's status colour with the
                        // redeemable theme colour, so it rests on the colour chosen in
                        // loadListData.
                        if (!onlyEinloesbar ||
                            (onlyEinloesbar && w.BonusAreaColor == Xamarin.Essentials.ColorConverters.FromHex(ThemeColor.Instance.ColorBonusWeltCouponEinloesbar.ToHex())))
                        {
                            if (selGsOnr == 0 ||
                                (w.GelbeseiteOnr == selGsOnr))
                            {
                                if (selObjId == 0 ||
                                    (w.Funktion == selObjId))
                                {
                                    // Without a position every entry passes this step. With a
                                    // position, entries without shops pass only while umkreis is
                                    // -1, and entries with shops pass when their first (nearest)
                                    // shop is within umkreis of the position.
                                    return gpsLocation == null ||
                                        (
                                            gpsLocation != null && ((umkreis == -1 && (w.gslist == null || !w.gslist.Any())) ||
                                            (w.gslist != null && w.gslist.Any() && gpsTools.InRange(gpsLocation.lat, gpsLocation.lng, w.gslist.FirstOrDefault().latitude, w.gslist.FirstOrDefault().longitude, umkreis)))
                                        );
                                }
                            }
                        }
                    }
                }
                return false;
            }
            )
            .OrderByDescending(o => o.IsCouponAktiv).ThenByDescending(o => o.IsFavorit) // Aktiv und Favoriten ganz oben
            .ThenByDescending(t => t.Progress == 1)     // Einlösbare ganz oben vor den nicht einlösbaren
            .ThenByDescending(t => t.IsGelbeseiteFavorit)
            .ThenByDescending(t => t.gueltigAb)
            .ThenBy(t => t.bez);

            return res;
        }

        /// <summary>
        /// Rebuilds the visible items from the cached list, so changing a filter never needs a
        /// network request.
        /// </summary>
        private void ReloadItems(int gnr)
        {
            Items.Clear();

            // The map is offered only if at least one shown item has a first shop with real
            // (non-NaN) coordinates; the map button is added or removed to match.
            var showMap = false;
            foreach (var bonus in FilteredList(bonusPraemienList))
            {
                var item = new bonusPraemienItem();
                item.loadFromJson(gnr, true, bonus);
                Items.Add(item);

                // Liste hat Karteninformationen
                if (!showMap && item.GelbeSeiteList != null && item.GelbeSeiteList.Any() && !double.IsNaN(item.GelbeSeiteList.FirstOrDefault().Latitude)
                    && !double.IsNaN(item.GelbeSeiteList.FirstOrDefault().Longitude))
                {
                    showMap = true;
                }
            }
            OnShowMap(showMap);
            if (showMap)
            {
                OnBarButtons(MainPage.BarButtons.ButtonMap, true);
            }
            else
            {
                OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
            }
        }

        /// <summary>
        /// Builds one pin per shown item whose first shop has real coordinates. A pin tap carries
        /// the same kind of navigation data as a list tap, so it opens the item's detail view.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            var mapData = new mapViewData() { Pins = new List<mapViewDataPin>() };

            foreach (bonusPraemienItem item in Items)
            {
                if (item != null && item.GelbeSeiteList != null && item.GelbeSeiteList.Any() && !double.IsNaN(item.GelbeSeiteList.FirstOrDefault().Latitude)
                    && !double.IsNaN(item.GelbeSeiteList.FirstOrDefault().Longitude))
                {
                    mapData.Pins.Add(new mapViewDataPin()
                    {
                        Latitude = item.GelbeSeiteList.FirstOrDefault().Latitude,
                        Longitude = item.GelbeSeiteList.FirstOrDefault().Longitude,
                        PinTitle = item.Title,
                        PinFoto = item.Foto,
                        PinIcon = item.MapIcon,
                        PinIconDesc = item.MapIconDesc,
                        ClickInfo = item.Text,
                        ClickActionData = new LoadContentEventArgs()
                        {
                            TargetFunktion = item.Funktion,
                            SourceItemData = item,
                            Target = LoadContentEventArgs.SwitchTarget.GenericView
                        }
                    });
                }
            }

            return mapData;
        }

        /// <summary>
        /// Caption for the type filter for each of the three detail functions; any other function
        /// gets an empty caption.
        /// </summary>
        private string GetFunktionBez(Gem2GoHttpConnection.Gem2GoFunktion funktion)
        {
            switch (funktion)
            {
                case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltPraemienDetail:
                    return "Coupons";
                case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltStempelpassDetail:
                    return "Stempelpässe";
                case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltGewinnspielDetail:
                    return "Gewinnspiele";
            }
            return "";
        }
    }
}
