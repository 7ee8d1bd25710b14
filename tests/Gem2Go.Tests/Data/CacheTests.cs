/*
 * Checks the data layer's HTTP reply cache against a local TinyServer. A list fetched once with
 * caching on is served from the cache folder later, even in offline mode with the server closed. A
 * cached copy answers online requests while it is fresh, and is fetched again once its file is
 * aged. Each test uses the server's DataRequests count to tell cache hits from requests that
 * reached the server.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using zentero.data;
using zentero.data.json;

namespace Gem2Go.Tests.Data
{
    // the data layer keeps its store, its cache switches and its file hook in statics, as the app does
    [Collection("data layer statics")]
    public class CacheTests : DataLayerTest
    {
        readonly TinyServer server = new TinyServer();

        Gem2GoHttpConnection Connect()
        {
            var con = new Gem2GoHttpConnection(100, 1, null);
            con.BaseUrl = server.Url;
            return con;
        }

        [Fact]
        public async Task CachedReplyIsServedInOfflineMode()
        {
            HttpRequest.EnableCaching = true;
            server.Reply = "[{\"onr\":\"1\",\"bez\":\"Rettung\",\"tel\":\"144\"}]";
            var online = await Connect().getDataList<jsonNotrufListItem>("notruflist");
            Assert.Equal("144", online.Single().tel);

            server.Dispose();
            HttpRequest.EnableOfflineMode = true;
            var offline = await Connect().getDataList<jsonNotrufListItem>("notruflist");

            Assert.Equal("Rettung", offline.Single().bez);
            // Only the first fetch reached getData.axd; the offline fetch was answered from the
            // cache file.
            Assert.Equal(1, server.DataRequests);
        }

        [Fact]
        public async Task StaleCacheIsRefusedOnline()
        {
            HttpRequest.EnableCaching = true;
            server.Reply = "[{\"onr\":\"1\",\"bez\":\"alt\"}]";
            await Connect().getDataList<jsonNotrufListItem>("notruflist");

            // a fresh copy answers without asking the server
            server.Reply = "[{\"onr\":\"1\",\"bez\":\"neu\"}]";
            Assert.Equal("alt", (await Connect().getDataList<jsonNotrufListItem>("notruflist")).Single().bez);
            Assert.Equal(1, server.DataRequests);

            // Moving every cache file's write time ten minutes back makes the copy stale. The
            // NativeFile hook reports that time in WriteTime mode, so the next fetch goes to the
            // server again and the count becomes 2.
            foreach (var f in Directory.GetFiles(CacheDir))
                File.SetLastWriteTime(f, DateTime.Now.AddMinutes(-10));
            Assert.Equal("neu", (await Connect().getDataList<jsonNotrufListItem>("notruflist")).Single().bez);
            Assert.Equal(2, server.DataRequests);
        }

        public override void Dispose()
        {
            server.Dispose();
            base.Dispose();
        }
    }
}
