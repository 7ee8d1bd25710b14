/*
 * Builds the bonus start screen's highlight carousel from server data. LoadHighlights fetches
 * coupon, stamp-pass and prize-draw lists for each menu item whose function starts with
 * "bonusweltcouponlist", marks favourites from the local database, and maps every entry to a
 * jsonHighlight. The merged list is ordered, stripped of duplicates, turned into highlightItem
 * objects and handed to the carousel on the main thread. Last, it sets the image converter's
 * preferred width and height, which getHighLightTemplateTop reads whenever it makes a tile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Gem2Go.Contracts.Models;
using Gem2Go.Contracts.Views;
using Newtonsoft.Json;
using Syncfusion.XForms.Shimmer;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class BonusweltStartView : ViewContainer, IGemeindeStartView
    {
        public async Task LoadHighlights()
        {
            var firsttime = true;

            var highlights = new List<jsonHighlight>();

            // The favourites list is read from the database at most once per call, on the first
            // non-empty server list, and all three lists share it.
            var favObj = (List<favoritObjektItem>) null;
            
            foreach (var item in instanceMenuItems)
            {
                var getPostData = new[]
                {
                    new KeyValuePair<string, string>("kachelgid", item.KachelGid.ToString()),
                    new KeyValuePair<string, string>("typ", item.TypoOnr.ToString())
                };

                if (item.KachelFunktion.ToString().StartsWith("bonusweltcouponlist"))
                {
                    // All three requests send only isslideshow=true, so the kachelgid and typ
                    // pairs built above are replaced and not sent for these items.
                    getPostData = new[]
                    {
                        new KeyValuePair<string, string>("isslideshow", "true")
                    };

                    var bonusCouponList = await connection.getDataList<jsonBonusCouponlist>("bonusweltcouponlist", getPostData);
                    if (bonusCouponList != null && bonusCouponList.Any())
                    {
                        if (favObj == null)
                            favObj = SqlDatabase.favoritObjektGetList(connection.Gnr);

                        // Entries whose converted start date equals DateTime.MinValue are dropped.
                        // Because icon is always set to null, only a non-empty foto lets an entry
                        // through; an entry with foto "" is discarded.
                        highlights.AddRange(
                            bonusCouponList.Select(s=>new jsonHighlight()
                            {
                                onr = s.onr,
                                onrgnr = s.onrgnr,
                                bez = s.bez,
                                datum = s.gueltigAb.ToLocalTime(),
                                externallink = null,
                                foto = s.foto,
                                icon = null,
                                isrss = 0,
                                objektlink = s.objektlink,
                                objekttyp = s.objekttyp,
                                KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltcoupons,
                                isFavorit = favObj != null && favObj.Any(f=>f.onrAsInt==s.onrAsInt && f.onrGnrAsInt==s.onrGnrAsInt)
                            }).Where(w=>w.datum!=DateTime.MinValue ). Where(w => ! string.IsNullOrEmpty(w.foto) || !string.IsNullOrEmpty(w.icon)));
                    }

                    getPostData = new[]
                    {
                        new KeyValuePair<string, string>("isslideshow", "true")
                    };

                    var bonusStempelpasslist = await connection.getDataList<jsonBonusStempelpasslist>(Gem2GoHttpConnection.Gem2GoFunktion.bonusweltstempelpasslist.ToString(), getPostData);
                    if (bonusStempelpasslist != null && bonusStempelpasslist.Any())
                    {
                        if (favObj == null)
                            favObj = SqlDatabase.favoritObjektGetList(connection.Gnr);

                        highlights.AddRange(
                            bonusStempelpasslist.Select(s=>new jsonHighlight()
                            {
                                onr = s.onr,
                                onrgnr = s.onrgnr,
                                bez = s.bez,
                                datum = s.gueltigAb.ToLocalTime(),
                                externallink = null,
                                foto = s.foto,
                                icon = null,
                                isrss = 0,
                                objektlink = s.objektlink,
                                objekttyp = s.objekttyp,
                                KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltstempelpasslist,
                                isFavorit = favObj != null && favObj.Any(f=>f.onrAsInt==s.onrAsInt && f.onrGnrAsInt==s.onrGnrAsInt)
                            })
                            .Where(w => w.datum != DateTime.MinValue)
                                .Where(w => ! string.IsNullOrEmpty(w.foto) || !string.IsNullOrEmpty(w.icon)));
                    }


                    getPostData = new[]
                    {
                        new KeyValuePair<string, string>("isslideshow", "true")
                    };

                    var bonusGewinnspiellist = await connection.getDataList<jsonBonusGewinnspiellist>(Gem2GoHttpConnection.Gem2GoFunktion.bonusweltgewinnspiellist.ToString(), getPostData);
                    if (bonusGewinnspiellist != null && bonusGewinnspiellist.Any())
                    {
                        if (favObj == null)
                            favObj = SqlDatabase.favoritObjektGetList(connection.Gnr);

                        // Unlike the other two lists, prize-draw entries also carry the end date,
                        // sign-up state, collected and next-ticket counts and points, with points
                        // cast to int.
                        highlights.AddRange(
                            bonusGewinnspiellist.Select(s=>new jsonHighlight()
                            {
                                onr = s.onr,
                                onrgnr = s.onrgnr,
                                bez = s.bez,
                                datum = s.gueltigAb.ToLocalTime(),
                                datumbis = s.gueltigBis,
                                externallink = null,
                                foto = s.foto,
                                icon = null,
                                isrss = 0,
                                objektlink = s.objektlink,
                                objekttyp = s.objekttyp,
                                KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltgewinnspiellist,
                                gewinnspielangemeldet = s.angemeldet,
                                gewinnspielanzahllosegesammelt =  s.anzahllosegesammelt,
                                gewinnspielanzahlnaechstelos = s.anzahlnaechstelosint,
                                gewinnspielpunkte = (int)s.punkte,
                                isFavorit = favObj != null && favObj.Any(f=>f.onrAsInt==s.onrAsInt && f.onrGnrAsInt==s.onrGnrAsInt)
                            })
                            .Where(w=>w.datum != DateTime.MinValue)
                            .Where(w => ! string.IsNullOrEmpty(w.foto) || !string.IsNullOrEmpty(w.icon)));
                    }
                }
            }

            highlightItems = new List<highlightItem>();

            var index = 0;

            var start = DateTime.Now.Date;

            if (highlights != null && highlights.Any())
            {
                // Shuffle is applied before sorting, and the order it leaves survives within
                // entries that tie on both sort keys.
                highlights.Shuffle();
            }
                
            // LINQ ordering is stable, so the second OrderByDescending makes favourites the
            // primary key while keeping prize draws first within each group. For example, a
            // favourite coupon, a plain prize draw and a plain coupon come out in exactly that
            // order.
            highlights = highlights.OrderByDescending(o => o.KachelFunktion== Gem2GoHttpConnection.Gem2GoFunktion.bonusweltgewinnspiellist)
                .OrderByDescending(o => o.isFavorit).ToList();

            foreach (var highlight in highlights)
            {
                var offlineItem = new highlightItem();

                offlineItem.loadFromJson(connection.Gnr, true, highlight);

                // Duplicates are matched by onr and onrgnr, and only the first one in sorted order
                // is kept, so the ordering above decides which copy survives.
                if (!highlightItems.Any(a =>
                    a.onr.Equals(highlight.onr) &&
                    a.onrgnr.Equals(highlight.onrgnr)))
                {
                    if (!firsttime)
                    {
                        // Index rises only when firsttime is false and the item's date lies before
                        // today; it becomes the carousel start position.
                        if (offlineItem.Datum.Date < start.Date)
                            index++;
                    }
                    
                    if (offlineItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.rssfeeds)
                        offlineItem.SubTitleFormat = AppResourceTexts.lblNewsPublished;
                    else if (offlineItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.bonusweltgewinnspiel)
                    {
                        offlineItem.GewinnspielGueltigBisFormat = AppResourceTexts.lblBonusEndetAm;
                        offlineItem.GewinnspielAnzahlnaechstelosFormat = AppResourceTexts.lblBonusBisZumNaechstenLos;
                       // Exactly one collected ticket picks the singular text; any other count, 0
                       // included, picks the plural.
                       offlineItem.GewinnspielAnzahllosegesammeltString =  offlineItem.GewinnspielAnzahllosegesammelt == 1 ? AppResourceTexts.lblBonusLos : AppResourceTexts.lblBonusLose;
                    }

                    highlightItems.Add(offlineItem);
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                carousel.ItemsSource = highlightItems;

                // The carousel is moved only when index is between 1 and Count - 1. The move waits
                // 250 ms after ItemsSource is set, and animation is turned off around it so the
                // jump happens at once, then turned back on.
                if (highlightItems.Count > index && index != 0)
                    Task.Factory.StartNew(async () =>
                    {
                        await Task.Delay(250);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            carousel.IsScrollAnimated = false;

                            carousel.Position = index;
                            
                            carousel.IsScrollAnimated = true;
                        });
                    });

                // With no items, the carousel row collapses to 0, the header-and-carousel block is
                // removed, and the top row grows to 66% of innerHeight; for example, 600 gives
                // 396.
                if (highlightItems.Count <= 0)
                {
                    alStartImage.RowDefinitions[1].Height = 0;

                    if (slHeaderAndCarousel != null)
                        alStartImage.Children.Remove(slHeaderAndCarousel);

                    alStartImage.RowDefinitions[0].Height = (int)(innerHeight * 0.66);
                }
            });

            // These sizes are set right after the main-thread work is posted, so they may change
            // before that work runs.
            isvc.PreferedWidth = (int)LayoutSettings.appContainerWidthCurrentWithFaktor;
            
            showSlider = gmdConfig.HasApp && highlightItems.Count > 0;

            // The image height is 36% of innerHeight when the slider shows and 66% otherwise; an
            // innerHeight of 600 gives 216 or 396.
            var h = (int) (innerHeight * (showSlider ? 0.36 : 0.66));

            isvc.PreferedHeight = h;
        }
    }
}
