/*
 * Drives the town-search panel of the favourites screen, and the clean-up when a favourite is
 * dropped. Typing is debounced in EntrySearch_TextChanged, normalised, matched against gemeinden,
 * left-joined with favoriteList to flag favourites, and handed to updateSearchResultList; in one
 * run mode, neighbours of the top hit are then placed right behind it. toggleSearch opens or
 * closes the panel and, on opening, either asks for or reuses the stored location choice. GetGPS
 * then fetches a position on a worker task and reruns the search so that results gain distances.
 * SetFavoritenAnzahl and ClearDataBaseForGemeinde send their server calls from background tasks
 * and only log failures.
 */
using zentero.data;
using zentero.data.sql;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using FFImageLoading.Svg.Forms;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control;
using System.Resources;
using App = Gem2Go.App;
using static Gem2Go.App;

namespace Gem2Go.views
{
	public partial class FavoritenView : ViewContainer
    {
        /// <summary>
        /// Debounced search: the first call after a pause counts _delay down in 50 ms steps, while
        /// every change during that wait only resets _delay to _delayTimes and returns. The search
        /// therefore runs once, _delayTimes × 50 ms after the last change. Calls with null
        /// arguments come from GetGPS and skip the unchanged-text check.
        /// </summary>
        private async void EntrySearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Returning while gemeinden is null keeps the queries below from running on a missing
            // town list. Resetting _delay here is what prolongs the wait of a call that is already
            // counting down.
            if (_isSearchPreparing || (e != null && e.OldTextValue == e.NewTextValue) || gemeinden == null)
            {
                _delay = _delayTimes;
                return;
            }
            _isSearchPreparing = true;

            // An empty box skips the wait. An empty search text matches every town, so up to
            // maxItems entries are listed at once.
            if (!string.IsNullOrEmpty((searchEntry.Text ?? "").ToLower()))
            {
                while (_delay > 0)
                {
                    _delay--;
                    await Task.Delay(50);
                }
            }
            _delay = _delayTimes;
            _isSearchPreparing = false;

            var searchDummy = false;
            var searchTorreviaDorf = false;
            var searchText = (searchEntry.Text ?? "").ToLower();
            
            // The order of the rewrites matters: "sankt " is replaced before "sankt", and both
            // before the shorter "sank" and "st ". Example: "Sankt Anna" becomes "sankt anna",
            // then "st. anna"; a typed "st anna" also ends as "st. anna".
            searchText = searchText.Replace("sankt ", "st. ");
            searchText = searchText.Replace("sankt", "st. ");
            // In the two Gem2GoSOLNOREN run modes the "sank" rewrite is skipped, so a partial
            // "sank" stays as typed.
            if (ApplicationRunAs != AppRunAs.Gem2GoSOLNOREN
                && ApplicationRunAs != AppRunAs.Gem2GoSOLNORENShell)
            {
                searchText = searchText.Replace("sank", "st. ");
            }
            searchText = searchText.Replace("st ", "st. ");
            // Umlauts and ß are spelled out, so a typed "größ" is searched as "groess".
            searchText = searchText.Replace("ß", "ss");
            searchText = searchText.Replace("ä", "ae");
            searchText = searchText.Replace("ü", "ue");
            searchText = searchText.Replace("ö", "oe");

            // A "#dummy" marker anywhere in the text is removed. It switches the filter from
            // excluding Blnr 11 to accepting any Blnr above zero.
            if (searchText.Contains("#dummy"))
            {
                searchDummy = true;
                searchText = searchText.Replace("#dummy", "");
            }

            // torreviaDorf is looked up once and then cached. If no town has Gnr 3070 it stays
            // null and is looked up again on every search.
            if(torreviaDorf == null)
                torreviaDorf = gemeinden.FirstOrDefault(x => x.Gnr == 3070);
            
            // Text that starts with this town's search name limits the result to Gnr 3070 alone,
            // overriding the #dummy and Blnr filters. The check runs before trimming, so a leading
            // space stops it from matching.
            if (torreviaDorf != null 
                && torreviaDorf.searchModifiedOrtname != null
                && searchText.StartsWith(torreviaDorf.searchModifiedOrtname))
            {
                searchTorreviaDorf = true;
            }
            // Trimming comes after the rewrites, so a typed "st " first becomes "st. " and then
            // ends as "st.".
            searchText = searchText.TrimStart(new char[] { ' ' });
            searchText = searchText.TrimEnd(new char[] { ' ' });

            // maxItems caps the length of the query result: 50 in the Valvolio run mode, 25
            // otherwise.
            int maxItems = 25;
            if (ApplicationRunAs == AppRunAs.Valvolio)
            {
                maxItems = 50;
            }

            var swp = new Stopwatch();
            swp.Start();

            // Without a position, matches are ordered prefix-first and cut to maxItems before the
            // join, so the cut keeps names that start with the text. The list itself is then
            // sorted alphabetically by Name. Example: for "berg", "Bergheim" survives the cut
            // ahead of "Altenberg", but if both are kept, "Altenberg" is listed first.
            if (gpsLocation == null)
            {
                // GroupJoin with SelectMany and DefaultIfEmpty forms a left join: every town
                // stays, and fav is null when favoriteList has no entry with its Gnr. A Gnr listed
                // twice in favoriteList yields the town twice. IsPro, HasAmtswege and HasMapfinder
                // are mutually exclusive in that order of precedence, with Gnr 2949 handled apart.
                // SubTitle is the resource text keyed "txtBl" plus Blnr, for example "txtBl3", and
                // is empty in the Gem2GoSOLNOREN modes.
                updateSearchResultList((
                    from lst in gemeinden
                    where lst.searchModifiedOrtname.Contains(searchText)
                    && ( searchTorreviaDorf ? lst.Gnr == 3070 : searchDummy ? lst.Blnr > 0 : lst.Blnr != 11)
                    orderby lst.searchModifiedOrtname.StartsWith(searchText) ? 0 : 1
                    select lst
                        ).Take(maxItems)
                        .GroupJoin(
                        favoriteList,
                        lst => lst.Gnr,
                        fav => fav.Gnr,
                        (lst, favCheck) => new { lst, favCheck })
                    .SelectMany(a => a.favCheck.DefaultIfEmpty(), (a, fav) => new { lst = a.lst, favCheck = a.favCheck, fav = fav })
                    .OrderBy(a => a.lst.Name)
                    .Select(a =>
                        new SearchListItem
                        {
                            Gnr = a.lst.Gnr,
                            Name = a.lst.Name,
                            IsFavorite = a.fav != null,
                            FavImage = a.lst.FavImage,
                            IsPro = a.lst.HasApp && a.lst.Gnr != 2949,
                            HasAmtswege = (a.lst.HasAmtswege && !a.lst.HasApp || ( a.lst.Gnr == 2949 && a.lst.HasApp )),
                            HasMapfinder = (a.lst.HasMapfinder && !a.lst.HasAmtswege && !a.lst.HasApp),
                            SubTitle = App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN 
                                        || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell
                                            ? ""
                                            : AppResourceTexts.ResourceManager.GetString($"txtBl{a.lst.Blnr}", AppResourceTexts.Culture)
                        })
                    );
            } else
            {
                // With a position, the whole match set is joined and sorted before Take. OrderBy
                // sorts stably, so the second OrderBy puts prefix matches first while each group
                // keeps the distance order of the first sort. Example: prefix matches at 8 km and
                // 2 km come out as 2 km, then 8 km, followed by the remaining matches by distance.
                // The distance is computed again for the subtitle with one decimal, so 12.34 is
                // shown as "12.3km".
                updateSearchResultList((
                from lst in gemeinden
                where lst.searchModifiedOrtname.ToLower().Contains(searchText)
                && (searchTorreviaDorf ? lst.Gnr == 3070 : searchDummy ? lst.Blnr > 0 : lst.Blnr != 11)
                    select lst)
                        .GroupJoin(
                        favoriteList,
                        lst => lst.Gnr,
                        fav => fav.Gnr,
                        (lst, favCheck) => new { lst, favCheck })
                    .SelectMany(a => a.favCheck.DefaultIfEmpty(), (a, fav) => new { lst = a.lst, favCheck = a.favCheck, fav = fav })
                    .OrderBy(a => gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, a.lst.Latitude, a.lst.Longitude))
                    .OrderBy(a => a.lst.searchModifiedOrtname.StartsWith(searchText) ? 0 : 1)
                    .Select(a =>
                        new SearchListItem
                        {
                            Gnr = a.lst.Gnr,
                            Name = a.lst.Name,
                            IsFavorite = a.fav != null,
                            FavImage = a.lst.FavImage,
                            IsPro = a.lst.HasApp && a.lst.Gnr != 2949,
                            HasAmtswege = (a.lst.HasAmtswege && !a.lst.HasApp || (a.lst.Gnr == 2949 && a.lst.HasApp)),
                            HasMapfinder = (a.lst.HasMapfinder && !a.lst.HasAmtswege && !a.lst.HasApp),
                            SubTitle = App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN
                                        || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell
                                            ? $"{gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, a.lst.Latitude, a.lst.Longitude):F1}km"
                                            : $"{AppResourceTexts.ResourceManager.GetString($"txtBl{a.lst.Blnr}", AppResourceTexts.Culture)}, {gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, a.lst.Latitude, a.lst.Longitude):F1}km"
                        })
                    .Take(maxItems)
                    );
            }
            Logger.Log($"Resultlist take {swp.ElapsedMilliseconds}ms");
            swp.Stop();

            // check if nachbar has to be injected
            if (searchList.Count > 0)
            {
                // Neighbour injection runs only in the Gem2GoPro mode and collects every town
                // whose nachbarn contain the Gnr of the current first result. The query is lazy
                // and is enumerated by both Any and foreach. The inserts below touch only index 1
                // and later, so the first result it compares against stays the same.
                var nachbar = ApplicationRunAs == AppRunAs.Gem2GoPro ? gemeinden.Where(x =>
                x.nachbarn != null && x.nachbarn.Contains(searchList.FirstOrDefault().Gnr)
                ) : null;

                if (nachbar != null && nachbar.Any())
                {
                    foreach (var item in nachbar)
                    {
                        // Towns with Blnr 11 are never injected, which matches the default filter
                        // of the queries above.
                        if (item.Blnr != 11)
                        {
                            // Flags and subtitle follow the same rules as the query rows. The
                            // favourite check is a direct lookup in favoriteList, guarded against
                            // null.
                            var toInsert = new SearchListItem
                            {
                                Gnr = item.Gnr,
                                Name = item.Name,
                                IsFavorite = favoriteList != null && favoriteList.FirstOrDefault(f => f.Gnr.Equals(item.Gnr)) != null,
                                FavImage = item.FavImage,
                                IsPro = item.HasApp && item.Gnr != 2949,
                                HasAmtswege = (item.HasAmtswege && !item.HasApp || (item.Gnr == 2949 && item.HasApp)),
                                HasMapfinder = (item.HasMapfinder && !item.HasAmtswege && !item.HasApp),
                                SubTitle = gpsLocation == null ?
                                            App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN
                                            || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell
                                                ? ""
                                                : AppResourceTexts.ResourceManager.GetString($"txtBl{item.Blnr}", AppResourceTexts.Culture)
                                        :
                                                App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN
                                                || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell
                                                    ? $"{gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, item.Latitude, item.Longitude):F1}km"
                                                    : $"{AppResourceTexts.ResourceManager.GetString($"txtBl{item.Blnr}", AppResourceTexts.Culture)}, {gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, item.Latitude, item.Longitude):F1}km"
                            };

                            // fIndex is the neighbour's current position, or -1 when it is absent.
                            // An absent neighbour is inserted at 1, one further down is moved to
                            // 1, and one already at 0 or 1 stays put. Because each neighbour goes
                            // to index 1, they end up in reverse order: neighbours A then B give
                            // first result, B, A. Inserts can push the list past maxItems.
                            var fIndex = searchList.FirstOrDefault(f => f.Gnr.Equals(item.Gnr)) != null ? searchList.IndexOf(searchList.FirstOrDefault(f => f.Gnr.Equals(item.Gnr))) : -1;
	                        
                            if (fIndex == -1)
                            {
                                searchList.Insert(1, toInsert);
                            }
                            else if (fIndex > 1)
                            {
                                searchList.RemoveAt(fIndex);
                                searchList.Insert(1, toInsert);
                            }
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Flips the search panel and its container together and returns the new visibility.
        /// Returns false when the panel does not exist yet.
        /// </summary>
        public bool toggleSearch()
        {
            if (slSearchView != null)
            {
                // Focus changes are posted to the main thread: closing drops the focus before the
                // flip, and opening requests it afterwards.
                if (slSearchView.IsVisible)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        searchEntry.Unfocus();
                    });
                }
                slSearchView.IsVisible = alSlSearch.IsVisible = !slSearchView.IsVisible;
                // Runs after the flip, so the now-visible layer goes to 0 and the hidden one is
                // shifted left.
                EnableDisableAccessibility(false);
                if (slSearchView.IsVisible)
                {
                    // UseGPSGemeindesuche holds the name of the button clicked in the location dialog.
                    // None, the default when nothing is stored, means the user has not been asked
                    // yet.
                    var mbb = (MessageBoxButtons)Enum.Parse(typeof(MessageBoxButtons), SqlDatabase.getSetting<string>(0, userSetting.SettingType.UseGPSGemeindesuche, MessageBoxButtons.None.ToString()));
                    if( mbb == MessageBoxButtons.None)
                    {
                        var resetme = SqlDatabase.getSetting<string>(0, userSetting.SettingType.UseGPSGemeindesuche, "");
                        // The choice is saved before GetGPS runs, so the dialog appears only once.
                        // A failed fix is reported right after asking (showError true), while a
                        // stored choice fetches silently.
                        GetMessageBoxDialog(AppResourceTexts.dlgTitleGps, AppResourceTexts.dlgTextGpsDistance, MessageBoxButtons.Cancel | MessageBoxButtons.Ok, (object s, MessageBoxResult mbr) =>
                        {
                            SqlDatabase.setSetting<string>(0, userSetting.SettingType.UseGPSGemeindesuche, mbr.ButtonClicked.ToString());
                            GetGPS(mbr.ButtonClicked == MessageBoxButtons.Ok, true);
                        });
                    } else
                        GetGPS(mbb == MessageBoxButtons.Ok, false);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        searchEntry.Focus();
                    });
                }

                // The bar buttons get All combined with Left while searching, and with Right
                // otherwise.
                OnBarButtons(MainPage.BarButtons.All | (slSearchView.IsVisible ? MainPage.BarButtons.Left : MainPage.BarButtons.Right), false);

                return slSearchView.IsVisible;
            }
            return false;
        }
        /// <summary>
        /// Callback handed to CheckPermission. When the permission is granted, GetGPS runs again
        /// with errors shown; a refusal does nothing.
        /// </summary>
        private void hasPermission(bool allowed)
        {
            if(allowed)
            {
                GetGPS(allowed, true);
            }
        }
        /// <summary>
        /// Resets the search box and, only when useGPS is true, fetches a position off the UI
        /// thread. With useGPS false, gpsLocation keeps whatever value it had.
        /// </summary>
        private void GetGPS(bool useGPS, bool showError = false)
        {
            setPlaceholderText();

            searchEntry.Text = "";

        
            if(useGPS)
            {
                // The loader is switched on before the task starts and switched off in the task's
                // finally block, so it clears whether or not a position was found.
                busyLoader.setLoading(true);
                try
                {
                    new System.Threading.Tasks.Task(() =>
                    {
                        try
                        {
                            // A position is requested only when the permission check passes;
                            // otherwise gpsLocation is left unchanged and the rerun below uses it
                            // as it is.
                            if (CheckPermission(new AppPermission[] { AppPermission.Location }, true, hasPermission))
                            {
                                var location = GetGpsLocation(false);
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    gpsLocation = location;
                                });
                                if (location == null)
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        if (showError)
                                            GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgGpsError, MessageBoxButtons.Ok, null);
                                    });
                                }
                            }

                            // Null arguments make the search rerun on the main thread even though
                            // the text did not change, so the results pick up the distance
                            // ordering.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                EntrySearch_TextChanged(null, null);
                            });
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex.ToString());
                        }
                        finally
                        {
                            busyLoader.setLoading(false);
                        }
                    }
                    ).Start();
                }
                catch (Exception ex)
                {
                    // This catch covers only creating and starting the task; errors inside the
                    // task are caught and logged there.
                    Logger.Log(ex.ToString());
                    busyLoader.setLoading(false);
                }
            }

        }
        private void setPlaceholderText()
        {
            searchEntry.Placeholder = AppResourceTexts.gemeindeSuche;
        }
        /// <summary>
        /// An open search panel is closed and the press is reported as handled. Otherwise false is
        /// returned and the press is left to the caller.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (slSearchView != null
                && slSearchView.IsVisible)
            {
                toggleSearch();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reports the current favourite count to the server for gnr, and is skipped when KioskGnr
        /// is set. The request runs on a background task that blocks there on Result. The caller
        /// never waits, and failures are only logged.
        /// </summary>
        public void SetFavoritenAnzahl(int gnr)
        {
            if (App.KioskGnr == 0)
            {
                Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        await Task.Delay(0);
                        Gem2GoHttpConnection Gem2GoWebService = new Gem2GoHttpConnection(gnr, (int)CurrentLanguage);
                        // A second connection is built from the first one's Gnr and SprachId, so
                        // both target the same town and language.
                        var ret = new Gem2GoHttpConnection(Gem2GoWebService.Gnr, Gem2GoWebService.SprachId).setFavoritenAnzahl(GetFavoritenCount()).Result;
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex.ToString());
                    }
                });
            }
        }
        /// <summary>
        /// Positions the two layers by TranslationX: the visible one at 0, the other shifted left
        /// by appContainerOutOfBounds. With reset true, both are first set to -1.
        /// </summary>
        public void EnableDisableAccessibility(bool reset = true)
        {
            if (reset)
            {
                if (allvFavoritenList != null)
                    allvFavoritenList.TranslationX = -1;
                alSlSearch.TranslationX = -1;
            }

            if (alSlSearch.IsVisible)
            {
                if (allvFavoritenList != null)
                    allvFavoritenList.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                alSlSearch.TranslationX = 0;
            }
            else
            {
                if (allvFavoritenList != null)
                    allvFavoritenList.TranslationX = 0;
                alSlSearch.TranslationX = -LayoutSettings.appContainerOutOfBounds;
            }
        }

        /// <summary>
        /// Removes a former favourite and everything stored under its Gnr: push tags, the favourite
        /// record, three tile lists, two configs and the street item. selGnr is captured first
        /// because item itself is deleted partway through.
        /// </summary>
        private void ClearDataBaseForGemeinde(gemeindeFavorite item)
        {
            var selGnr = item.Gnr;
            var pushList = SqlDatabase.gemeindePushList(selGnr);
            // The server-side reset is sent only when a push list exists, as an empty tag list on
            // a background task that is not awaited. Local deletion continues whatever the server
            // answers, and errors are only logged.
            if (pushList != null)
            {
                foreach (var pTag in pushList)
                {
                    SqlDatabase.gemeindePushTagDel(pTag);
                }
                // clear server side
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        var ret = new Gem2GoHttpConnection(selGnr, (int)CurrentLanguage).setPush(new List<pushTags>(), false, false).Result;
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(ex.ToString());
                    }
                });
            }

            // Every lookup below is null-checked, so a town with nothing stored of a given kind
            // simply skips that deletion.
            SqlDatabase.gemeindeFavoriteDelFavorite(item);

            var itemList = SqlDatabase.gemeindeKachelGetList(selGnr);
            if (itemList != null)
            {
                foreach (var mItem in itemList)
                {
                    SqlDatabase.gemeindeKachelDel(mItem);
                }
            }

            var itemBonusList = SqlDatabase.gemeindeKachelBonusGetList(selGnr);
            if (itemBonusList != null)
            {
                foreach (var mItem in itemBonusList)
                {
                    SqlDatabase.gemeindeKachelBonusDel(mItem);
                }
            }

            var itemListNew = SqlDatabase.gemeindeKachelGetListNew(selGnr);
            if (itemListNew != null)
            {
                foreach (var mItem in itemListNew)
                {
                    SqlDatabase.gemeindeKachelDelNew(mItem);
                }
            }

            var gemeindeKonfig = SqlDatabase.gemeindeKonfigGet(selGnr);
            if (gemeindeKonfig != null)
            {
                SqlDatabase.gemeindeKonfigDel(gemeindeKonfig);
            }

            var gemeindeKonfigBonus = SqlDatabase.gemeindeKonfigBonusGet(selGnr);
            if (gemeindeKonfigBonus != null)
            {
                SqlDatabase.gemeindeKonfigBonusDel(gemeindeKonfigBonus);
            }

            var pushStrasse = SqlDatabase.gemeindeStrassenItemGet(selGnr);
            if (pushStrasse != null)
            {
                SqlDatabase.gemeindeStrassenItemDelete(pushStrasse);
            }

        }

    }
}
