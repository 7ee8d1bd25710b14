/*
 * Each test starts the back-end server app in this process and points the data layer's client at
 * it through GEM2GO_SERVER. It also resets the client's static token expiry so every test begins
 * with a fresh token request. The tests call the client's list, detail and login functions and
 * check both the parsed objects and store.Received, the requests the server logged in order.
 * Dispose clears the variable and stops the server before the base class cleans up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Gem2Go.Server;
using Microsoft.AspNetCore.Builder;
using Xunit;
using zentero.data;
using zentero.data.json;

namespace Gem2Go.Tests.Server
{
    /// <summary>
    /// The back end stand-in, started in this process on a free port, asked through the data
    /// layer's own client (GEM2GO_SERVER points it there).
    /// </summary>
    // the data layer keeps its store, its cache switches and its file hook in statics, as the app does
    [Collection("data layer statics")]
    public class ServerTests : Data.DataLayerTest
    {
        /// <summary>
        /// The server runs for one test, and the store it serves from is kept here so tests can
        /// read its log and set RefuseTokens.
        /// </summary>
        readonly WebApplication app;
        readonly Store store;

        public ServerTests()
        {
            // Port 0 lets the system pick a free port, and app.Urls.First() reports the address
            // actually bound once the app has started.
            app = ServerApp.Create(new[] { "--urls", "http://127.0.0.1:0" }, null, out store);
            app.StartAsync().Wait();
            // The trailing slash is added to the bound address before the data layer's client uses
            // it as its server base.
            Environment.SetEnvironmentVariable("GEM2GO_SERVER", app.Urls.First() + "/");
            ExpireToken();
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("GEM2GO_SERVER", null);
            // The variable is cleared before stopping, so the next test's constructor sets its own
            // port.
            app.StopAsync().Wait();
            base.Dispose();
        }

        /// <summary>The token is kept for ten minutes across connections; each test starts after it ran out.</summary>
        static void ExpireToken() =>
            typeof(Gem2GoHttpConnection).GetProperty(nameof(Gem2GoHttpConnection.TokenValidUntil)).SetValue(null, DateTime.MinValue);

        static Gem2GoHttpConnection Connect(int gnr) => new Gem2GoHttpConnection(gnr, 1, null);

        /// <summary>
        /// The log is searched by prefix, so "token" counts every token request.
        /// </summary>
        List<string> Received(string what) => store.Received.Where(r => r.StartsWith(what)).ToList();

        [Fact]
        public async Task TokenHandshake()
        {
            var news = await Connect(1).getDataList<jsonNewsListItem>("newslist");

            Assert.NotEmpty(news);
            // A single token request serves the news call, and the code and expiry it set stay in
            // statics.
            Assert.Single(Received("token"));
            Assert.False(string.IsNullOrEmpty(Gem2GoHttpConnection.IfCode));
            Assert.True(Gem2GoHttpConnection.TokenValidUntil > DateTime.Now);
        }

        [Fact]
        public async Task MunicipalityList()
        {
            var list = await Connect(0).getGemeindeList();

            Assert.Contains(list, g => g.gnr == 1 && g.ortname == "Musterdorf am See");
            Assert.True(list.Count >= 2);
            // The municipality list needs no token, so its request is the last one logged.
            Assert.Contains("get gemeindelist", store.Received.Last());
        }

        [Fact]
        public async Task ContentListAndDetail()
        {
            var connection = Connect(1);
            var list = await connection.getDataList<jsonNewsListItem>("newslist", new KeyValuePair<string, string>("kachelgid", Store.TileGid(1, 101)));
            // list[1] requires at least two items. The detail must return the same title and a
            // non-empty text.
            var detail = await connection.getData<jsonNewsListItem>(list[1].onrAsInt, Gem2GoHttpConnection.Gem2GoFunktion.news, new KeyValuePair<string, string>("onrgnr", "1"));

            Assert.True(list.Count >= 2);
            Assert.All(list, n => Assert.Equal(1, n.onrGnrAsInt));
            Assert.Equal(list[1].bez, detail.bez);
            Assert.False(string.IsNullOrEmpty(detail.text));
        }

        [Fact]
        public async Task LoginThenSessionBoundGet()
        {
            var connection = Connect(1);
            // Before login, the user call returns an empty list.
            Assert.Empty(await connection.getDataList<jsonBenutzer>("getbenutzer"));

            var wrong = await connection.setLogin("demo", "falsch", null);
            var login = await connection.setLogin("demo", "demo1234", null);
            // The session id and user onr from the login answer must be set on the connection for
            // the user call to return the account.
            connection.SessionId = login[0].response;
            connection.UserOnr = login[0].onrAsInt;
            var user = await connection.getDataList<jsonBenutzer>("getbenutzer");

            Assert.NotEqual(0, wrong[0].status);
            Assert.Equal(0, login[0].status);
            Assert.Equal("demo", user.Single().login);
            Assert.Equal("Muster", user.Single().nname);
        }

        [Fact]
        public async Task EmptyListWithExpiredTokenIsAskedAgain()
        {
            // With one token refused, the final list is still empty, but the log holds two token
            // requests and two list requests, so an empty answer after a refused token leads to a
            // fresh token and one retry.
            store.RefuseTokens = 1;

            var list = await Connect(1).getDataList<jsonNewsListItem>("newslist", new KeyValuePair<string, string>("typid", "99"));

            Assert.Empty(list);
            Assert.Equal(2, Received("token").Count);
            Assert.Equal(2, Received("get newslist").Count);
            Assert.True(Gem2GoHttpConnection.TokenValidUntil > DateTime.Now);
        }
    }
}
