/*
 * Fetches a municipality configuration reply from a TinyServer as jsonGmdKonfig. It then loads it
 * into the gemeindeKonfig and menuItem SQL items through loadFromJson, and checks how the fields
 * are carried over. The check covers the colour, header icon, start page images, tile function,
 * tile kind, position and text.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

namespace Gem2Go.Tests.Data
{
    // the data layer keeps its store, its cache switches and its file hook in statics, as the app does
    [Collection("data layer statics")]
    public class JsonToSqlTests : DataLayerTest
    {
        [Fact]
        public async Task ConfigurationReplyLoadsIntoItsSqlItems()
        {
            using var server = new TinyServer();
            // FUNKTION is replaced by the newslist enum value, so funktiontypid arrives as a bare
            // JSON number.
            server.Reply = @"[{""onr"":""5"",""onrgnr"":""100"",""headertitle"":""Musterdorf"",""domain"":""https://musterdorf.example/"",
                ""bgcolor"":""#1A2B3C"",""hasLogin"":true,""reduzeSizeFaktor"":150,""headericon"":""logo.png"",
                ""startseitenBilder"":[{""foto"":""a.jpg""},{""foto"":""b.jpg""}],
                ""kachelgruppen"":[{""reihung"":1,""bez"":""Service"",""kacheln"":[
                    {""position"":3,""kachelgid"":""0b9a3c1e-1111-4c7a-9d7e-0a0b0c0d0e0f"",""funktiontypid"":FUNKTION,""icontext"":""Aktuelles"",""bgcolor"":""FF0000""}]}]}]"
                .Replace("FUNKTION", ((int)Gem2GoHttpConnection.Gem2GoFunktion.newslist).ToString());
            var con = new Gem2GoHttpConnection(100, 1, null) { BaseUrl = server.Url };

            var konfig = (await con.getDataList<jsonGmdKonfig>("gmdconfig")).Single();
            var gk = new gemeindeKonfig();
            Assert.True(gk.loadFromJson(100, false, konfig));
            var tile = new menuItem();
            Assert.True(tile.loadFromJson(100, true, konfig.kachelgruppen[0].kacheln[0]));

            Assert.Equal("Musterdorf", gk.HeaderTitle);
            // The colour "#1A2B3C" is stored without its leading '#'.
            Assert.Equal("1A2B3C", gk.BackgroundColor);
            Assert.True(gk.HasLogin);
            Assert.Equal(int.MinValue, gk.ReduceSize);
            Assert.Equal("https://musterdorf.example/logo.png", gk.HeaderIcon);
            // The two start-page photos a.jpg and b.jpg are joined into one string with '#'
            // between them.
            Assert.Equal("a.jpg#b.jpg", gk.StartseitenBilder);
            Assert.Equal(Gem2GoHttpConnection.Gem2GoFunktion.newslist, tile.KachelFunktion);
            Assert.Equal(SqlDatabase.tileAktuel, tile.Kachel_Art);
            Assert.Equal(3, tile.Position);
            Assert.Equal("Aktuelles", tile.Text);
        }
    }
}
