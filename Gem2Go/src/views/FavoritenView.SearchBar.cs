/*
 * Loads the user's favourite municipalities on a background task and, for some app variants, first
 * seeds or repairs the favourites table. It then moves to the main thread to rebuild the list and
 * decide which municipality to open first, through OnContentLoaded or OnSwitchContent. A failed
 * load is retried after one second until three failures have been counted, and then an error
 * dialog is shown. After a successful load that is not push-triggered, CheckGemeindeList refreshes
 * the municipality list in the background and reloads favourites if it changed. The gemeinden and
 * favoriteList fields filled here also feed the map pins, while the search bar's entry and
 * updateSearchResultList maintain the search result collection.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

using Xamarin.Forms;
using FFImageLoading.Svg;

using Sharpnado.Shades;
using Xamarin.Essentials;
using Gem2Go.Contracts;
using zentero.data;
using zentero.data.sql;
using XF.Material;

namespace Gem2Go.views
{
    /// <summary>
    /// Gemeinde Favoriten auf der Favoritenseite mit Suchfeld. Separate Seite, die Standort setzen kann.
    /// </summary>
    public partial class FavoritenView : ViewContainer
    {
        /// <summary>
        /// Loads favourites off the UI thread, then reports the outcome on the main thread;
        /// fireOnContentLoaded and isPush are passed unchanged to every retry.
        /// </summary>
        public void LoadListData(bool fireOnContentLoaded = true, bool isPush = false)
        {
            // The list view is detached from its old items before the background task starts
            // rewriting favourites.
            lvFavoriten.ItemsSource = null;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // The flag is read and then immediately stored as false, so it can be true for
                    // at most one load after it was set.
                    addHomeGemeinde = SqlDatabase.getSetting<bool>(0, zentero.data.sql.userSetting.SettingType.InsertHomeFav, true);
                    gemeinden = gemeindeData.GetGemeindeList(false, true);
                    SqlDatabase.setSetting<bool>(0, zentero.data.sql.userSetting.SettingType.InsertHomeFav, false);
                    // Only the Shell, SOLNOREN Shell and Valvolio variants seed or repair favourites
                    // here; other variants use whatever the database already holds.
                    if (App.ApplicationRunAs == App.AppRunAs.Shell || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell || App.ApplicationRunAs == App.AppRunAs.Valvolio)
                    {
                        // sollte der Fall sein, dass noch nichts in der DB ist => Alle Gemeinden im index los uns als Aktiv setzen
                        var favs = SqlDatabase.gemeindeFavoriteGetList();

                        // An empty favourites table is treated as a first run: all pushes are
                        // reset and the table is filled from scratch.
                        if (favs == null || !favs.Any())
                        {
                            // Damit  aus der Cloud die ganzen Pushes geholt werden, hier

                            OnResetAllPushes(this, null);

                            // Menge an Fav
                            foreach (var gemeinde in gemeinden.Where(w => w.Gnr == App.IndependentGnr))
                            {
                                // Entries matching IndependentGnr get the current time as
                                // LastUsed, which makes them the newest favourites.
                                SqlDatabase.gemeindeFavoriteAddFavorite(Tools.GetFavoriteFromGemeindeItem(gemeinde, DateTime.Now));
                            }
                            if (App.ApplicationRunAs != App.AppRunAs.Valvolio)
                            {
                                // Each remaining municipality is stamped one second earlier than
                                // the one before, so sorting by LastUsed keeps the order of
                                // gemeinden; for example, 12:00:00 for the independent entry, then
                                // 11:59:59, 11:59:58 and so on.
                                var d = DateTime.Now;
                                foreach (var gemeinde in gemeinden.Where(w => w.Gnr != App.IndependentGnr && w.Blnr != 11))
                                {
                                    d = d.AddSeconds(-1);
                                    SqlDatabase.gemeindeFavoriteAddFavorite(Tools.GetFavoriteFromGemeindeItem(gemeinde, d));
                                }
                            }
                            else
                            {
                                // Valvolio adds only its stored default location, with -1 when no
                                // setting exists; appendFavorit receives that value as it is.
                                var fav = SqlDatabase.getSetting<int>(App.IndependentGnr, zentero.data.sql.userSetting.SettingType.ValvolioStandortDefault, -1);
                                appendFavorit(fav);
                            }
                        }
                        else
                        {
                            if (App.ApplicationRunAs != App.AppRunAs.Valvolio)
                            {
                                // Repair stamps start below the oldest existing LastUsed, so added
                                // entries sort behind all current favourites; with an oldest value
                                // of 10:00:00 they become 09:59:59, 09:59:58 and so on.
                                var d = favs.Min(o => o.LastUsed);
                                // Prüfen,ob alle Gemeinden in das Favoritenview aufgenommen sind.
                                // Dazu auch prüfen, ob die Verwaltungsgemeinde in der DB ist. Wenn nicht, ist in der Vergangenheit 
                                // entweder die DB verschlimmbessert oder disonosiert gewesen. Repariere Favoriten

                                // alle Gemeinden mit Blnr != 11 (Verwaltungsgemeinde darf NICHT in Favoriten landen!)
                                foreach (var gemeinde in gemeinden.Where(w => w.Blnr != 11))
                                {
                                    // A municipality is added only when no favourite with its Gnr
                                    // exists, so existing entries keep their timestamps and no
                                    // duplicates are created.
                                    if (favs.Where(w => w.Gnr == gemeinde.Gnr).FirstOrDefault() == null)
                                    {
                                        d = d.AddSeconds(-1);
                                        SqlDatabase.gemeindeFavoriteAddFavorite(Tools.GetFavoriteFromGemeindeItem(gemeinde, d));
                                    }
                                }

                            }
                        }
                    };

                    // ReloadFavorites must run before favoriteList is read below, and both touch
                    // the UI, so they run on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ReloadFavorites(this, null);

                        Logger.Log($"fireOnContentLoaded: {fireOnContentLoaded}");
                        // In Favoriten mode with a positive-Gnr favourite, the first such Gnr is
                        // prepared, and SwitchTo is true only when exactly one exists; two
                        // favourites prepare the first without switching. With none, non-shell
                        // variants switch to Intro and the SOLNOREN variants report -1. Any other
                        // mode always reports -1, whatever fireOnContentLoaded is.
                        if (favoritenMode == FavoriteViewMode.ViewFavoriten)
                        {
                            if (fireOnContentLoaded)
                            {
                                // Wenn es weniger als 1 Gemeinden sind, werden Service angeboten und 
                                // über das Hautpmenü geregelt.
                                if (favoriteList.Where(x => x.Gnr > 0).Any())
                                {
                                    //  Wenn der Mandant nur eine Gemeinden hat, dann laden diese als MD
                                    OnContentLoaded(new FavoriteViewContentLoadedEventArgs() { GnrToPrepare = favoriteList.Where(x => x.Gnr > 0).First().Gnr, SwitchTo = favoriteList.Where(x => x.Gnr > 0).Count() == 1 });
                                }
                                else
                                {
                                    //  Wenn nicht  in  die  Übersicht 		
                                    if (App.ApplicationRunAs != App.AppRunAs.Shell
                                        && App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNOREN
                                        && App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNORENShell
                                        && App.ApplicationRunAs != App.AppRunAs.Valvolio
                                        ) { OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.Intro }); }
                                    else
                                    {
                                        // Shell and Valvolio with no favourites raise no event at
                                        // all.
                                        if (App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell)
                                            OnContentLoaded(new FavoriteViewContentLoadedEventArgs() { GnrToPrepare = -1 });
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Outside Favoriten mode, -1 is reported even when fireOnContentLoaded
                            // is false.
                            OnContentLoaded(new FavoriteViewContentLoadedEventArgs() { GnrToPrepare = -1 });
                        }

                        // Push-triggered loads skip the remote list check; a successful pass
                        // clears the failure counter.
                        if (!isPush) CheckGemeindeList();
                        errors = 0;
                    });
                }
                catch (System.Exception)
                {
                    // Failures while the app is sleeping are not counted, so the one-second
                    // retries continue without limit until the app wakes.
                    if (!App.appIsSleeping) errors++;
                    if (errors < 3)
                    {
                        // The retry calls LoadListData again from a continuation, which starts a
                        // whole new pass including the seeding and repair step.
                        Task.Delay(1000).
                        ContinueWith((t) =>
                        {
                            Device.BeginInvokeOnMainThread(() => LoadListData(fireOnContentLoaded, isPush));
                        });
                    }
                    else
                    {
                        // After the third counted failure the user sees an error, and only after
                        // confirming it is OnContentLoaded raised, with GnrToPrepare 0.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, App.MessageBoxButtons.Ok, (sender, res) =>
                            {
                                OnContentLoaded(new FavoriteViewContentLoadedEventArgs() { GnrToPrepare = 0 });
                            });
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Does nothing when gemeindeData is null; otherwise it checks for a modified municipality
        /// list without blocking the caller.
        /// </summary>
        void CheckGemeindeList()
        {
            if (gemeindeData != null)
            {
                Task.Factory.StartNew(async () =>
                {
                    // The update request is made only when the list reports a modification.
                    if (await gemeindeData.IsGemeindeListModified())
                    {
                        var l = await gemeindeData.UpdateGemeindeList();
                        // A null or empty update keeps the previous gemeinden, but favourites are
                        // reloaded in either case.
                        if (l != null && l.Count > 0)
                        {
                            gemeinden = l;
                        }
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ReloadFavorites(this, null);
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Returns null until both the municipality list and the favourites are loaded.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            if (gemeinden == null || favoriteList == null) return null;

            // The inner join drops favourites without a matching municipality, the filter drops
            // entries with no name or a NaN coordinate, and at most the first 25 in favoriteList
            // order become pins. Trim removes the leading space from ClickInfo when Plz is empty.
            return new mapViewData()
            {
                Pins = (from fav in favoriteList
                        join gmd in gemeinden on fav.Gnr equals gmd.Gnr
                        select new { fav, gmd })
                       .Where(a => !string.IsNullOrEmpty(a.gmd.Name) && !double.IsNaN(a.gmd.Latitude) && !double.IsNaN(a.gmd.Longitude))
                       .Select(a => new mapViewDataPin
                       {
                           PinTitle = a.gmd.Name,
                           Latitude = a.gmd.Latitude,
                           Longitude = a.gmd.Longitude,
                           ClickInfo = $"{a.gmd.Plz} {a.gmd.Name}".Trim(),
                           ClickActionData = new FavoriteViewContentLoadedEventArgs() { GnrToPrepare = a.gmd.Gnr }
                       }).Take(25).ToList()
            };
        }


        /// <summary>
        /// Builds the search bar: a padded grid holding a shadow around a bordered pancake frame,
        /// which contains a horizontal stack with the entry and a clear icon, all wrapped in a
        /// themed background stack.
        /// </summary>
        protected View getSearchBar()
        {
            var topGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star },}
                ,
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5,
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5)
            };

            // The shadow's corner radius is 1 on iOS and 10 on other platforms.
            var shadow = new Shadows
            {
                Shades = new List<Shade>
                    {
                        new Shade{
                            Color = Color.Black,
                            Opacity = 0.2,
                            Offset = new Point(0,0)}
                    },

                CornerRadius = (Device.RuntimePlatform == Device.iOS ? 1 : 10)
            };

            var childshadow = new TorreviaBorder
            {
                Thickness = 1,
            };
            // The border colour follows the theme binding, so it updates when ThemeColor changes.
            childshadow.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));

            var frame = new TorreviaPancake
            {
                Padding = new Thickness(5, 5, 5, 5),
                CornerRadius = 0.0,
                Border = childshadow
            };
            frame.SetBinding(Frame.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));

            var searchGrid = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };


            // The nesting runs shadow, then frame, then searchGrid; the children are added to
            // searchGrid below.
            shadow.Content = frame;
            frame.Content = searchGrid;


            // Assigns the searchEntry field, so each call replaces the entry the rest of the class
            // refers to.
            searchEntry = new EntryRender()
            {
                ShowBorder = false
            };
            searchEntry.SetBinding(Entry.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBlack)));
            // Every text change, typed or set in code, goes through EntrySearch_TextChanged.
            searchEntry.TextChanged += EntrySearch_TextChanged;
            searchEntry.Placeholder = AppResourceTexts.searchInList;
            searchEntry.VerticalOptions = LayoutOptions.CenterAndExpand;
            searchEntry.HorizontalOptions = LayoutOptions.FillAndExpand;

            searchGrid.Children.Add(searchEntry);

            var clearImageIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIconLarge, null);
            clearImageIcon.Text = FontAwesome.FATimes;
            clearImageIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));
            clearImageIcon.WidthRequest = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons);
            clearImageIcon.VerticalTextAlignment = TextAlignment.Center;
            clearImageIcon.HorizontalTextAlignment = TextAlignment.Center;
            // The accessibility text is the search placeholder with its periods removed, followed
            // by the clear-field text.
            clearImageIcon.AltText = AppResourceTexts.searchInList.Replace(".", "") + " " + AppResourceTexts.sprcleartextfield;

            searchGrid.Children.Add(clearImageIcon);

            var tgr = new TapGestureRecognizer();
            tgr.Tapped += (s, e) =>
             {
                 // Setting an empty text raises TextChanged when the entry was not already empty,
                 // so the list reset uses the same path as typing.
                 searchEntry.Text = "";
                 // Focus is posted to the main thread so it runs after the tap handler has
                 // finished.
                 Device.BeginInvokeOnMainThread(() => searchEntry.Focus());
             };
            clearImageIcon.GestureRecognizers.Add(tgr);

            topGrid.Children.Add(shadow, 0, 0);
            var thisContent = new StackLayout() { Spacing = 0 };
            thisContent.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));
            thisContent.Children.Add(topGrid);
            // The minimum height is set on the inner grid after it has been added to the wrapper.
            topGrid.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.SearchStack);
            return thisContent;
        }

        /// <summary>
        /// Rebuilds searchList in the order of list and logs the names of the first three items.
        /// </summary>
        private void updateSearchResultList(IEnumerable<SearchListItem> list)
        {

            var insertIdx = 0;
            List<SearchListItem> newList = list.ToList();

            // Clearing first means each index in the loop below takes the insert branch.
            searchList.Clear();

            insertIdx = 0;
            while (insertIdx < newList.Count)
            {
                if (insertIdx < 3)
                    Logger.Log(newList[insertIdx].Name);
                // When an index is past the current end or holds a different Gnr, any item with
                // the wanted Gnr is removed elsewhere and the new item is inserted at that index.
                if (insertIdx >= searchList.Count || searchList[insertIdx].Gnr != newList[insertIdx].Gnr)
                {
                    var oldItemToDelete = searchList.Where(x => x.Gnr == newList[insertIdx].Gnr).FirstOrDefault();
                    if (oldItemToDelete != null)
                        searchList.Remove(oldItemToDelete);
                    searchList.Insert(insertIdx, newList[insertIdx]);

                }
                insertIdx++;
            }
            // Trailing items beyond the new length are removed from the end, one index at a time.
            while (searchList.Count > newList.Count)
            {
                searchList.RemoveAt(newList.Count);
            }
        }


    }
}
