/*
 * Drives the app from Musterdorf's start with scripted commands (taps, typing, waits, permission
 * answers, scans) and checks the screens it prints and the requests the server receives. Most
 * tests use InMusterdorf, which opens the menu first, and read the output either through Screens
 * or by splitting on the "== " marker that starts each printed screen. One televoting test skips
 * the app and calls the server's store directly, so the vote rules can be checked status by
 * status. The kiosk test sets up its own database before the app starts, because the app reads the
 * kiosk settings from it at launch.
 */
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

        /// <summary>
        /// Keeps only the get or set requests for this one command; the space after the name stops
        /// a longer command that starts with the same text from matching. The matches are joined
        /// with newlines, so an assertion passes if any one of them holds the text.
        /// </summary>
        static string Sent(AppRun run, string cmd) => string.Join("\n", run.Received.Where(r => r.StartsWith("get " + cmd + " ") || r.StartsWith("set " + cmd + " ")));

        /// <summary>
        /// The printed screens, in order: the list, the club, the push management after following,
        /// and the highlighted news.
        /// </summary>
        [Fact]
        public void ClubOpensWithItsNewsAndEventsAndIsFollowed()
        {
            // The dialog the list raises about the position is refused, so the list loads without
            // distances.
            var run = InMusterdorf("tap Betriebe und Vereine", "answer Deny", "screen", "tap Musikverein Musterdorf", "screen", "tap lblJa", "screen",
                "back", "tap Musikverein sucht Nachwuchs", "wait 1000", "screen");

            Assert.Contains("Tischlerei Holzner | Handwerk", run.Output);
            // The number reaches the server in a HOT_Branchen request when the club is opened.
            Assert.Contains("detailonr=4002", Sent(run, "HOT_Branchen"));
            Assert.Contains("Musikverein sucht Nachwuchs", run.Output);
            Assert.Contains("Seefest mit Blasmusik", run.Output);
            Assert.Contains("lblKalenderTermine", run.Output);
            Assert.Contains("- Tag der offenen Tür | ", run.Output);
            // The follow prompt appears with the club's name upper-cased in it.
            Assert.Contains("DLGHINWEISVEREINPUSH MUSIKVEREIN MUSTERDORF", run.Output);
            // following the club opens the push management with the club's interests
            Assert.Contains("LBLVEREINEPUSHHEADER", Screens(run)[2]);
            // Screens(run)[2] is the third screen, the one printed after lblJa.
            Assert.Contains("lblZumVerein", Screens(run)[2]);
            // the club's highlighted news opens
            Assert.Contains("(web Der Musikverein lädt alle Interessierten zur Schnupperprobe ein.)", run.LastScreen);
        }

        /// <summary>
        /// Drops the text before the first "== " marker, so index 0 is the first screen command's
        /// output; for "x== A== B" it gives ["A", "B"]. Output.Split("== ")[n] without Skip is the
        /// n-th screen, counting from 1.
        /// </summary>
        static string[] Screens(AppRun run) => run.Output.Split("== ").Skip(1).ToArray();

        /// <summary>
        /// The position is set before the list first loads, so the permission given on the first
        /// open only takes effect when the list is opened again.
        /// </summary>
        [Fact]
        public void BusinessesShowTheirDistanceAndNarrowByRadiusAndBranch()
        {
            // the list reads the position when it loads: the permission given, the list is opened again
            var run = InMusterdorf("gps 47.8180 13.0660", "tap Betriebe und Vereine", "answer Allow", "wait 1500", "back",
                "tap sprshowmenu", "tap Betriebe und Vereine", "wait 1500", "screen",
                "tap lblFilter", "type lblUmkreissuche 1", "tap lblAnwenden", "screen",
                "tap lblFilter", "tap lblKeineAuswahl", "tap Kultur", "tap lblAnwenden", "screen");

            // Index 0 is the screen after the second opening, not the first.
            var screens = Screens(run);
            Assert.Contains("Tischlerei Holzner | Handwerk | lblDistance", screens[0]);
            // Distances are printed with a decimal comma and a tilde.
            Assert.Contains("~2,3km", screens[0]);
            // 1 km around the position leaves the three businesses at the market place
            Assert.Contains("Gasthof zur Post | Gastronomie | lblDistance", screens[1]);
            // With a 1 km radius around the position, the carpenter about 2.3 km away drops out.
            Assert.DoesNotContain("Tischlerei Holzner", screens[1]);
            // the branch filter keeps the radius
            Assert.Contains("- Musikverein Musterdorf | Kultur", screens[2]);
            // The Kultur filter is applied on top of the 1 km radius, so the bakery inside the
            // radius but in another branch is gone.
            Assert.DoesNotContain("Bäckerei Sonnseite", screens[2]);
        }

        [Fact]
        public void BranchListOpensABusinessToCallShareAndRate()
        {
            // The branch-list path ends on the share screen. The second path reaches the same
            // business through a theme world, so the rating goes through its point of interest.
            var run = InMusterdorf("tap Branchen", "screen", "tap Bäckerei Sonnseite", "tap Saisonstart", "back", "back", "tap Gasthof zur Post", "tap +43 6212 5004", "tap lblTeilen", "screen",
                "back", "back", "tap sprshowmenu", "tap Themenwelten", "tap Genuss am See", "tap Gasthof zur Post", "tap lblBewerten", "tap ☆4",
                "type \"\" Gute Küche", "tap frmSend", "tap lblJa", "screen");

            // The screens are the branch list, the share screen and the screen after the rating
            // was confirmed.
            var screens = Screens(run);
            Assert.Contains("- Tischlerei Holzner", screens[0]);
            // The dial intent's number has the spaces of the tapped "+43 6212 5004" removed:
            // tel:+4362125004.
            Assert.Contains("intent: Intent { act=android.intent.action.DIAL dat=tel:+4362125004 }", screens[1]);
            Assert.Contains("android.intent.extra.TEXT=Gasthof zur Post", screens[1]);
            // The shared link holds the business's number with the trailing "/1/0" segments.
            Assert.Contains("/4003/1/0", screens[1]);
            // a point of interest that stands for the business opens the business page with its rating
            Assert.Contains("detailonr=4003", Sent(run, "gelbeseiteDetail"));
            // a business's calendar entry opens
            Assert.Contains("detailonr=7452", Sent(run, "kalenderDetail"));
            // The review request carries both the four stars tapped and the typed text.
            var review = Sent(run, "setpoireview");
            Assert.Contains("rating=4", review);
            Assert.Contains("Gute Küche", review);
        }

        [Fact]
        public void JobAndApprenticeshipOpenTheirDetails()
        {
            // The company filter is set before the list is printed, and the field filter is set
            // later without clearing it.
            var run = InMusterdorf("tap Jobs", "tap Bäcker/in (Vollzeit)", "screen", "back", "back", "tap sprshowmenu", "tap Lehrberufe",
                "tap lblFilter", "tap lblAlle", "tap Tischlerei Holzner", "tap lblAnwenden", "screen", "tap Lehre Tischler/in", "tap actionWeb", "screen", "tap lblFirma", "back",
                "back", "tap lblFilter", "tap lblAlle #1", "tap Lebensmittel", "tap lblAnwenden", "screen");

            // The screens are the job detail, the filtered apprenticeships, the apprenticeship
            // opened through actionWeb, and the list after the field filter.
            var screens = Screens(run);
            Assert.Contains("Frühschicht, gutes Betriebsklima.", screens[0]);
            // the company filter leaves the apprenticeships of that company
            Assert.Contains("- Lehre Tischler/in", screens[1]);
            Assert.DoesNotContain("- Lehre Bäcker/in", screens[1]);
            // Opening the apprenticeship sends its number with getJobprofile.
            Assert.Contains("detailonr=8202", Sent(run, "getJobprofile"));
            Assert.Contains("Tischlerei Holzner", screens[2]);
            Assert.Contains("intent: Intent { act=android.intent.action.VIEW dat=https://www.lehre.example/tischler }", screens[2]);
            // the apprenticeship's company opens
            Assert.Contains("detailonr=4004", Sent(run, "gelbeseiteDetail"));
            // the field filter keeps the company filter: no apprenticeship of the carpenter in food
            Assert.DoesNotContain("- Lehre", screens[3]);
        }

        [Fact]
        public void RealEstateOpensWithAddressAndRent()
        {
            // The filter taps run in three rounds, each followed by a screen: after the first,
            // after switching the type to plot, and after switching to apartment and opening the
            // map.
            var run = InMusterdorf("tap Immobilien", "tap lblFilter", "tap Miete", "tap Kauf", "tap lblAnwenden", "screen", "tap lblFilter", "tap Kauf", "tap Miete",
                "tap lblAlle", "tap Grundstück", "tap lblAnwenden", "screen", "tap lblFilter", "tap Grundstück", "tap Wohnung", "tap lblAnwenden", "tap sprshowmap", "screen",
                "tap lblShowList", "tap Sonnige 3-Zimmer-Wohnung", "tap lblTeilen", "screen");

            var screens = Screens(run);
            // The first filter round still lists the plot.
            Assert.Contains("- Baugrund am Ortsrand", screens[0]);
            // for rent, of the type plot: nothing
            Assert.DoesNotContain("- Sonnige 3-Zimmer-Wohnung", screens[1]);
            Assert.DoesNotContain("- Baugrund am Ortsrand", screens[1]);
            // The map shows pins only for the entries the last filter kept.
            Assert.Contains("(pin Sonnige 3-Zimmer-Wohnung)", screens[2]);
            Assert.DoesNotContain("(pin Baugrund am Ortsrand)", screens[2]);

            // The detail shows street, postcode and place on one line, the rent with a euro sign,
            // and the share link built from the entry's number.
            Assert.Contains("Seestraße 12 5300 Musterdorf", run.LastScreen);
            Assert.Contains("890€", run.LastScreen);
            Assert.Contains("https://www.musterdorf.example/app/GetImmobilieDetailList/8311/1/0", run.LastScreen);
        }

        [Fact]
        public void ClassifiedAdOpensWithContact()
        {
            // After changing the filter the list is left and reopened from the menu, to check that
            // the chosen section is kept. Then a document is downloaded and the download
            // confirmed.
            var run = InMusterdorf("tap Kleinanzeigen", "tap Kinderfahrrad 20 Zoll", "tap berger@example.org", "screen", "back",
                "tap lblFilter", "tap lblAlle #2", "tap Suche", "tap lblAnwenden", "back", "tap sprshowmenu", "tap Kleinanzeigen", "screen",
                "tap Suche Garage im Zentrum", "tap dlgTitleDownload", "tap btnDownload", "tap lblJa", "wait 1500", "screen");

            var screens = Screens(run);
            // The ad detail is requested with a get inserat request.
            Assert.Contains("get inserat ", string.Join("\n", run.Received));
            Assert.Contains("berger@example.org", screens[0]);
            Assert.Contains("intent: Intent { act=android.intent.action.SENDTO dat=mailto:berger@example.org }", screens[0]);
            // the section chosen is kept: the list opened again shows the wanted ads only
            Assert.Contains("- Suche Garage im Zentrum", screens[1]);
            Assert.DoesNotContain("Kinderfahrrad", screens[1]);
            // The download is confirmed on screen, and the server is asked for the file by its
            // name.
            Assert.Contains("MGSBDOWNLOADGEWAEHLT", run.LastScreen);
            Assert.Contains("file dokument.pdf ", string.Join("\n", run.Received));
        }

        [Fact]
        public void LostAndFoundListsTheFirstCategoryAndOpensAnItem()
        {
            // The first screen is the list as it opens. The filter round switches from
            // municipality to district and from the key category to valuables before the wallet
            // item is opened.
            var run = InMusterdorf("tap Fundamt", "screen", "tap Schlüsselbund mit rotem Anhänger", "screen", "back",
                "tap lblFilter", "tap Gemeinde", "tap Bezirk", "tap Schlüssel und Taschen", "tap Wertsachen", "tap lblAnwenden", "screen", "tap Braune Geldbörse", "tap +43 6212 1234-40", "tap fundamt@musterdorf.example", "screen");

            // The screens are the first list, the key-ring detail, and the list after the filter.
            var screens = Screens(run);
            // The first list holds only the first category, so no wallet is listed yet.
            Assert.DoesNotContain("Braune Geldbörse", screens[0]);
            // the municipality's own items, then those of its district (Bergheim's too)
            Assert.DoesNotContain("Autoschlüssel", screens[0]);
            // The district's items include a wallet that was not in the municipality's list.
            Assert.Contains("- Schwarze Geldbörse | Geldbörsen", screens[2]);
            Assert.Contains("fundamt@musterdorf.example", screens[1]);
            Assert.Contains("- Braune Geldbörse | Geldbörsen", screens[2]);
            Assert.DoesNotContain("Schlüsselbund", screens[2]);
            // The phone number in the dial intent has its spaces and hyphen removed.
            Assert.Contains("intent: Intent { act=android.intent.action.DIAL dat=tel:+436212123440 }", run.LastScreen);
            Assert.Contains("intent: Intent { act=android.intent.action.SENDTO dat=mailto:fundamt@musterdorf.example }", run.LastScreen);
            // the office's note stays on an item listed after the radius changed
            Assert.Contains("Verloren? Melden Sie sich beim Fundamt.", run.LastScreen);
        }

        [Fact]
        public void TelevotingChecksTheVoterThenCountsTheVote()
        {
            // The first send has no name, so it must fail as a required field. The second send
            // uses code 1234, which is refused, and the third uses 4711. The birth date typed as
            // 1.2.1980 is sent zero-padded.
            var run = InMusterdorf("tap Abstimmungen", "tap Bürgerbefragung Radweg", "tap frmSend", "screen", "tap btnOk",
                "type frmVorname Anna", "type frmNachname Huber", "tap frmChooseStreet", "tap Seestraße", "tap frmChooseHnrs", "tap 4",
                "tap frmChoosePlz", "tap 5300", "tap frmChooseOrt", "tap Musterdorf", "tap lblGeburtsdatum", "type 2008 1.2.1980", "tap OK",
                "type frmSecurityCode 1234", "tap frmSend", "screen", "tap btnOk", "type frmSecurityCode 4711", "tap frmSend", "tap Ja", "tap lblTvVote", "screen");

            // a vote for the town's citizens is not shared
            Assert.DoesNotContain("lblTeilen", run.Output.Substring(0, run.Output.IndexOf("FRMERRORREQUIREDFIELD")));
            // The error names the field that is missing.
            Assert.Contains("FRMERRORREQUIREDFIELD FRMVORNAME", run.Output);
            Assert.Contains("FRMNOTALLOWEDTOVOTE", run.Output);
            // Access is asked twice, once per send with a name filled in; the second request
            // carries the date typed as 1.2.1980, sent as 01.02.1980.
            var access = run.Received.Where(r => r.StartsWith("set settelevotingaccess-json ")).ToList();
            Assert.Equal(2, access.Count);
            Assert.Contains("gebdatum=01.02.1980", access[1]);
            // The cast vote carries the chosen answer's number in values.
            Assert.Contains("values=8621", Sent(run, "settelevoting-json"));
            Assert.Contains("Ihre Stimme wurde gezählt.", run.LastScreen);
        }

        [Fact]
        public void OpenVoteIsSharedAndShowsItsResultAfterTheVote()
        {
            // The same answer is voted twice from the same device, and each time a screen is
            // printed.
            var run = InMusterdorf("tap Abstimmungen", "screen", "tap Name für den neuen Spielplatz", "tap lblTeilen", "screen", "tap Zwergenland", "tap lblTvVote", "screen",
                "back", "tap Name für den neuen Spielplatz", "tap Zwergenland", "tap lblTvVote", "screen");

            Assert.Contains("- Bürgerbefragung Radweg", run.Output);
            Assert.Contains("https://www.musterdorf.example/app/televoting/8601/1/0", run.Output);
            Assert.Contains("values=8612", Sent(run, "settelevoting-json"));
            // Split index 3 is the third screen, printed after the first vote.
            string voted = run.Output.Split("== ")[3];
            Assert.Contains("Danke für Ihre Stimme!", voted);
            Assert.Contains("lblTvErgebnis", voted);
            // voting again from this device: the vote was already cast
            Assert.Contains("Sie haben bereits abgestimmt.", run.LastScreen);
        }

        /// <summary>
        /// Builds a request's parameters; the security code is added only when one is given, so a
        /// null code leaves the key out entirely. An empty values string is still sent as a key.
        /// </summary>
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
            // Port 0 lets the server bind any free port. The test uses the store handed out
            // through the out parameter and sends nothing over HTTP.
            ServerApp.Create(new[] { "--urls", "http://127.0.0.1:0" }, null, out Store store);
            // Reads the status field of the first row the store returns for a set command.
            int Status(string cmd, Params p) => (int)store.SetData(cmd, p)[0]["status"];

            Assert.Equal(0, Status("settelevoting-json", Vote("8601", "", "a")));
            Assert.Equal(0, Status("settelevoting-json", Vote("8601", "8612", "a")));
            // A second vote from device "a" on the same poll is refused with -2, while device "b"
            // is accepted.
            Assert.Equal(-2, Status("settelevoting-json", Vote("8601", "8612", "a")));
            Assert.Equal(0, Status("settelevoting-json", Vote("8601", "8612", "b")));
            // Reads the poll's stored answers in order and compares each answer's count after the
            // votes above.
            var werte = store.Table("televotings").OfType<System.Text.Json.Nodes.JsonObject>().First(t => (string)t["onr"] == "8601")["werte"].AsArray();
            Assert.Equal(new[] { 41, 30, 35 }, werte.Select(w => (int)w["anzahl"]).ToArray());

            // For the coded poll, a wrong code gives -1 on both access and voting, the right code
            // gives 0, and asking for access after voting gives -2.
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
        /// <summary>
        /// The screens show the start, the link form, the state after the first and second idle
        /// waits, and then the playlist stepping every five seconds, until the background is
        /// tapped.
        /// </summary>
        [Fact]
        public void KioskOffersLinksPlaysItsPlaylistAndLeadsToTheTile()
        {
            // The unique temporary folder keeps this run's database apart from other runs. The app
            // is started in this folder, so it finds the same Documents/sqlite.db that is written
            // here.
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gem2go-test-" + System.Guid.NewGuid().ToString("N"));
            string db = System.IO.Path.Combine(dir, "Documents", "sqlite.db");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(db));
            // The database is opened before any setting is written, because setSetting writes
            // through this opened store.
            zentero.data.SqlDatabase.openDatabase(db, true);
            // Both kiosk settings must be in place before AppRun.Run starts the app.
            zentero.data.SqlDatabase.setSetting(0, zentero.data.sql.userSetting.SettingType.ANDROID_KIOSK_GNR, 2);
            zentero.data.SqlDatabase.setSetting(0, zentero.data.sql.userSetting.SettingType.KioskDetailOnr, 2);

            var run = AppRun.Run(dir, "screen", "tap sprshowmenu", "tap Stadtinfo", "tap bergheim/", "screen",
                "type name@mail.example anna", "tap frmSend", "type name@mail.example anna@example.org", "tap frmSend", "screen",
                "wait 23000", "screen", "tap Nachmittag", "screen", "wait 45000", "screen", "wait 5000", "screen", "wait 5000", "screen", "wait 5000", "screen",
                "wait 5000", "screen", "wait 5000", "screen", "wait 5000", "screen", "wait 5000", "screen", "wait 5000", "screen",
                "tap fileid=131", "screen");

            // Takes the start page as the output up to the first lblUmkreissuche and checks its
            // tile order; the text itself is the failure message.
            string start = run.Output.Substring(0, run.Output.IndexOf("lblUmkreissuche"));
            Assert.True(start.IndexOf("Amtstafel") < start.IndexOf("Aktuelles"), start);
            Assert.Contains("lblOpenKisokLinkIntro", run.Output);
            // Exactly one link request is sent, carrying the second, corrected address typed into
            // the form.
            var sent = run.Received.Where(r => r.StartsWith("set sendlink-json ")).ToList();
            Assert.Single(sent);
            Assert.Contains("email=anna@example.org", sent[0]);
            Assert.Contains("LBLKIOSKLINKEMAILSENT", run.Output);
            Assert.Contains("get kiosk ", string.Join("\n", run.Received));
            Assert.Contains("Powered by UBIMET GmbH", run.Output);
            // Split index 5 is the fifth screen, the one printed after the tile was tapped.
            Assert.Contains("Sanierung der Hauptstraße", run.Output.Split("== ")[5]);
            // idle again: the playlist's video line plays the town's video
            Assert.Matches(@"\(video http://127\.0\.0\.1:\d+/files/video\.mp4 Playing\)", run.Output.Substring(run.Output.IndexOf("Sanierung der Hauptstraße")));
            // a tap on the screensaver's background leaves it for the exit tile
            Assert.Contains("Sanierung der Hauptstraße | lblNewsPublished", run.LastScreen);
        }
    }
}
