using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

namespace Gem2Go
{
    /// <summary>
    /// The list of municipalities (kept in the local store, loaded from the server when there is
    /// none, when asked for anew or when the server reports a change) and the favourites. With an
    /// independent municipality (a shell app) the server answers that municipality's list.
    /// </summary>
    public class GemeindeData
    {
        private readonly int independentGnr;

        public GemeindeData(int independentGnr = 0)
        {
            this.independentGnr = independentGnr;
        }

        /// <summary>
        /// The stored list; it is loaded from the server first when forceNewList, or when none is
        /// stored and loadIfEmpty.
        /// </summary>
        public List<gemeindeListItem> GetGemeindeList(bool forceNewList = false, bool loadIfEmpty = true)
        {
            if (forceNewList || (loadIfEmpty && !SqlDatabase.hasGemeindeList()))
            {
                var loaded = Task.Run(UpdateGemeindeList).Result;
                if (loaded != null && loaded.Any())
                {
                    return loaded;
                }
            }
            return SqlDatabase.gemeindeListItemGetList();
        }

        /// <summary>
        /// Whether the server's list changed since the newest entry stored (true when none is
        /// stored).
        /// </summary>
        public async Task<bool> IsGemeindeListModified()
        {
            var stored = SqlDatabase.gemeindeListItemGetList();
            if (stored == null || !stored.Any())
            {
                return true;
            }

            var lastModified = stored.Max(m => m.LastModifyDate);
            try
            {
                return await Connection().isGemeindeListModified(new DateTimeOffset(DateTime.SpecifyKind(lastModified, DateTimeKind.Utc)).ToUnixTimeSeconds());
            }
            catch (Exception ex)
            {
                Logger.Log("GemeindeData.IsGemeindeListModified: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the list from the server and stores it in place of the old one; null when the
        /// server answered nothing.
        /// </summary>
        public async Task<List<gemeindeListItem>> UpdateGemeindeList()
        {
            List<jsonGemeindeListItem> jsonList;
            try
            {
                jsonList = await Connection().getGemeindeList();
            }
            catch (Exception ex)
            {
                Logger.Log("GemeindeData.UpdateGemeindeList: " + ex.Message);
                return null;
            }

            if (jsonList == null || !jsonList.Any())
            {
                return null;
            }

            var list = jsonList.Select(j => new gemeindeListItem
            {
                Gnr = j.gnr,
                Blnr = j.blnr,
                Depend = j.depend,
                Name = j.ortname,
                Plz = j.plz,
                Latitude = j.Latitude,
                Longitude = j.Longitude,
                FavImage = j.imgFavorite,
                HasApp = j.hasGem2Go,
                HasAmtswege = j.hasAmtswege,
                HasMapfinder = j.hasMapfinder,
                LastModifyDate = j.lastModifyDate,
                Suchbegriffe = j.suchbegriffe,
                sNachbarn = j.nachbarn
            }).ToList();
            SqlDatabase.gemeindeListItemBulkUpdate(list);
            return list;
        }

        /// <summary>
        /// Adds the home municipality to the favourites unless it is one already.
        /// </summary>
        public void AddHomeFavorite(gemeindeFavorite favorite)
        {
            if (favorite != null && !SqlDatabase.gemeindeFavoriteGetList().Any(a => a.Gnr == favorite.Gnr))
            {
                SqlDatabase.gemeindeFavoriteAddFavorite(favorite);
            }
        }

        public void RemoveFavorite(gemeindeFavorite favorite)
        {
            if (favorite != null)
            {
                SqlDatabase.gemeindeFavoriteDelFavorite(favorite);
            }
        }

        private Gem2GoHttpConnection Connection()
        {
            return new Gem2GoHttpConnection(independentGnr, (int)App.CurrentLanguage, null, false);
        }
    }
}
