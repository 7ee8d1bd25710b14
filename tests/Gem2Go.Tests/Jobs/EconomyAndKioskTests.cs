using System.Collections.Generic;
using System.Linq;
using Gem2Go.Server;
using Gem2Go.Tests.Start;
using Xunit;

namespace Gem2Go.Tests.Jobs
{
    /// <summary>Local economy, participation and kiosk jobs (J44–J49, J63) from the program's start.</summary>
    public class EconomyAndKioskTests
    {
        // on Musterdorf's start page, the menu open
        static AppRun InMusterdorf(params string[] commands) => AppRun.InMusterdorf(new[] { "tap sprshowmenu" }.Concat(commands).ToArray());

        static string Sent(AppRun run, string cmd) => run.Received.FirstOrDefault(r => r.StartsWith("get " + cmd + " ") || r.StartsWith("set " + cmd + " ")) ?? "";

        [Fact]
        public void ClubOpensWithItsNewsAndEventsAndIsFollowed()
        {
            var run = InMusterdorf("tap Betriebe und Vereine", "answer Deny", "screen", "tap Musikverein Musterdorf", "screen", "tap lblJa", "screen");

            Assert.Contains("Tischlerei Holzner | Handwerk", run.Output);
            Assert.Contains("detailonr=4002", Sent(run, "HOT_Branchen"));
            Assert.Contains("Musikverein sucht Nachwuchs", run.Output);
            Assert.Contains("Seefest mit Blasmusik", run.Output);
            Assert.Contains("DLGHINWEISVEREINPUSH MUSIKVEREIN MUSTERDORF", run.Output);
            // following the club opens the push management with the club's interests
            Assert.Contains("LBLVEREINEPUSHHEADER", run.LastScreen);
            Assert.Contains("lblZumVerein", run.LastScreen);
        }

        [Fact]
        public void JobAndApprenticeshipOpenTheirDetails()
        {
            var run = InMusterdorf("tap Jobs", "tap Bäcker/in (Vollzeit)", "screen", "back", "back", "tap sprshowmenu", "tap Lehrberufe",
                "tap lblFilter", "tap lblAlle", "tap Tischlerei Holzner", "tap lblAnwenden", "screen", "tap Lehre Tischler/in", "screen");

            Assert.Contains("Frühschicht, gutes Betriebsklima.", run.Output);
            // the company filter leaves the apprenticeships of that company
            Assert.DoesNotContain("- Lehre Bäcker/in", run.Output);
            Assert.Contains("detailonr=8202", Sent(run, "getJobprofile"));
            Assert.Contains("Tischlerei Holzner", run.LastScreen);
        }

        [Fact]
        public void RealEstateOpensWithAddressAndRent()
        {
            var run = InMusterdorf("tap Immobilien", "tap lblFilter", "tap Miete", "tap Kauf", "tap lblAnwenden", "screen", "tap lblFilter", "tap Kauf", "tap Miete", "tap lblAnwenden", "tap Sonnige 3-Zimmer-Wohnung", "screen");

            Assert.Contains("- Baugrund am Ortsrand", run.Output);

            Assert.Contains("Seestraße 12 5300 Musterdorf", run.LastScreen);
            Assert.Contains("890€", run.LastScreen);
        }

        [Fact]
        public void ClassifiedAdOpensWithContact()
        {
            var run = InMusterdorf("tap Kleinanzeigen", "tap Kinderfahrrad 20 Zoll", "screen");

            Assert.Contains("get inserat ", string.Join("\n", run.Received));
            Assert.Contains("berger@example.org", run.LastScreen);
        }

        [Fact]
        public void LostAndFoundListsTheFirstCategoryAndOpensAnItem()
        {
            var run = InMusterdorf("tap Fundamt", "screen", "tap Schlüsselbund mit rotem Anhänger", "screen");

            Assert.DoesNotContain("Braune Geldbörse", run.Output);
            Assert.Contains("fundamt@musterdorf.example", run.LastScreen);
        }

        [Fact]
        public void TelevotingChecksTheVoterThenCountsTheVote()
        {
            var run = InMusterdorf("tap Abstimmungen", "tap Bürgerbefragung Radweg", "tap frmSend", "screen", "tap btnOk",
                "type frmVorname Anna", "type frmNachname Huber", "tap frmChooseStreet", "tap Seestraße", "tap frmChooseHnrs", "tap 4",
                "tap frmChoosePlz", "tap 5300", "tap frmChooseOrt", "tap Musterdorf", "tap lblGeburtsdatum", "type 2008 1.2.1980", "tap OK",
                "type frmSecurityCode 1234", "tap frmSend", "screen", "tap btnOk", "type frmSecurityCode 4711", "tap frmSend", "tap Ja", "tap lblTvVote", "screen");

            Assert.Contains("FRMERRORREQUIREDFIELD FRMVORNAME", run.Output);
            Assert.Contains("FRMNOTALLOWEDTOVOTE", run.Output);
            var access = run.Received.Where(r => r.StartsWith("set settelevotingaccess-json ")).ToList();
            Assert.Equal(2, access.Count);
            Assert.Contains("gebdatum=01.02.1980", access[1]);
            Assert.Contains("values=8621", Sent(run, "settelevoting-json"));
            Assert.Contains("Ihre Stimme wurde gezählt.", run.LastScreen);
        }

        static Params Vote(string onr, string values, string device, string code = null)
        {
            var p = new Params { new KeyValuePair<string, string>("detailonr", onr), new KeyValuePair<string, string>("deviceId", device), new KeyValuePair<string, string>("values", values) };
            if (code != null)
                p.Add(new KeyValuePair<string, string>("sicherheitscode", code));
            return p;
        }

        [Fact]
        public void TelevotingCountsOneVoteADeviceAndAsksForTheCode()
        {
            ServerApp.Create(new[] { "--urls", "http://127.0.0.1:0" }, null, out Store store);
            int Status(string cmd, Params p) => (int)store.SetData(cmd, p)[0]["status"];

            Assert.Equal(0, Status("settelevoting-json", Vote("8601", "", "a")));
            Assert.Equal(0, Status("settelevoting-json", Vote("8601", "8612", "a")));
            Assert.Equal(-2, Status("settelevoting-json", Vote("8601", "8612", "a")));
            Assert.Equal(0, Status("settelevoting-json", Vote("8601", "8612", "b")));
            var werte = store.Table("televotings").OfType<System.Text.Json.Nodes.JsonObject>().First(t => (string)t["onr"] == "8601")["werte"].AsArray();
            Assert.Equal(new[] { 41, 30, 35 }, werte.Select(w => (int)w["anzahl"]).ToArray());

            Assert.Equal(-1, Status("settelevotingaccess-json", Vote("8602", null, "a", "1234")));
            Assert.Equal(0, Status("settelevotingaccess-json", Vote("8602", null, "a", "4711")));
            Assert.Equal(-1, Status("settelevoting-json", Vote("8602", "8621", "a", "1234")));
            Assert.Equal(0, Status("settelevoting-json", Vote("8602", "8621", "a", "4711")));
            Assert.Equal(-2, Status("settelevotingaccess-json", Vote("8602", null, "a", "4711")));
        }
    }
}

namespace Gem2Go.Tests.Jobs
{
    /// <summary>The kiosk terminal (J63): the device set up for Bergheim as MainActivity reads it.</summary>
    // the kiosk setting is written through the data layer's store, kept in statics
    [Collection("data layer statics")]
    public class KioskTests
    {
        [Fact]
        public void KioskOffersLinksPlaysItsPlaylistAndLeadsToTheTile()
        {
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gem2go-test-" + System.Guid.NewGuid().ToString("N"));
            string db = System.IO.Path.Combine(dir, "Documents", "sqlite.db");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(db));
            zentero.data.SqlDatabase.openDatabase(db, true);
            zentero.data.SqlDatabase.setSetting(0, zentero.data.sql.userSetting.SettingType.ANDROID_KIOSK_GNR, 2);
            zentero.data.SqlDatabase.setSetting(0, zentero.data.sql.userSetting.SettingType.KioskDetailOnr, 2);

            var run = AppRun.Run(dir, "screen", "tap sprshowmenu", "tap Stadtinfo", "tap bergheim/", "screen",
                "type name@mail.example anna", "tap frmSend", "type name@mail.example anna@example.org", "tap frmSend", "screen",
                "wait 23000", "screen", "tap Nachmittag", "screen");

            string start = run.Output.Substring(0, run.Output.IndexOf("lblUmkreissuche"));
            Assert.True(start.IndexOf("Amtstafel") < start.IndexOf("Aktuelles"), start);
            Assert.Contains("lblOpenKisokLinkIntro", run.Output);
            var sent = run.Received.Where(r => r.StartsWith("set sendlink-json ")).ToList();
            Assert.Single(sent);
            Assert.Contains("email=anna@example.org", sent[0]);
            Assert.Contains("LBLKIOSKLINKEMAILSENT", run.Output);
            Assert.Contains("get kiosk ", string.Join("\n", run.Received));
            Assert.Contains("Powered by UBIMET GmbH", run.Output);
            Assert.Contains("Sanierung der Hauptstraße", run.LastScreen);
        }
    }
}
