using System.Linq;
using Gem2Go.Tests.Start;
using Xunit;

namespace Gem2Go.Tests.Jobs
{
    /// <summary>
    /// App-level jobs from the program's start on the device stand-in: full-text search, map, push
    /// inbox, push subscriptions, settings and app settings.
    /// </summary>
    public class AppLevelTests
    {
        static AppRun RunFromMusterdorf(params string[] commands) => AppRun.InMusterdorf(commands);

        static string Between(string output, string from, string to)
        {
            int start = output.IndexOf(from, System.StringComparison.Ordinal);
            int end = output.IndexOf(to, start + from.Length, System.StringComparison.Ordinal);
            return output.Substring(start, (end < 0 ? output.Length : end) - start);
        }

        [Fact]
        public void SearchListsHitsOfSeveralTilesAndOpensOne()
        {
            var run = RunFromMusterdorf("tap sprshowmenu", "tap Suche", "type searchInList Se", "wait 1200", "screen",
                "type searchInList See", "wait 1200", "screen", "tap Burgruine Seeck", "screen",
                "back", "type searchInList Kundmachung", "wait 1200", "tap Kundmachung Flächenwidmungsplan", "screen");

            // two characters: no request, no hits
            Assert.DoesNotContain(run.Received, r => r.StartsWith("get suche ") && r.Contains("search=Se&"));
            Assert.Contains(run.Received, r => r.StartsWith("get suche ") && r.Contains("search=See&"));
            string hits = Between(run.Output, "<searchInList> See", "== ");
            Assert.Contains("Seefest mit Blasmusik | Veranstaltungen", hits);
            Assert.Contains("Frühjahrsputz am Seeufer | Aktuelles", hits);
            Assert.Contains("Burgruine Seeck | Sehenswürdigkeiten", hits);
            Assert.Contains("Ruine aus dem 13. Jahrhundert", run.Output.Split("== ")[3]);
            // a notice opens with its posting period
            Assert.Contains("blockHdrAushaengezeitraum\nlblAmtstafelAushangVom", run.LastScreen);
        }

        [Fact]
        public void AreaSearchMapShowsPinsOpensOneAndChangesType()
        {
            var run = RunFromMusterdorf("gps 47.812 13.058", "tap lblUmkreissuche", "tap btnOk", "answer Allow",
                "tap lblMyPosition", "wait 5500", "tap sprclosewindow", "tap sprshowmaptypes", "tap sprmapsatellit", "screen",
                "tap Pfarrkirche St. Veit", "screen", "back", "tap lblKarte", "screen",
                "tap Apotheken-Notdienst Suchfilter", "wait 3000", "tap lblZurueckZurKarte", "wait 1500", "screen");

            Assert.Contains(run.Received, r => r.StartsWith("get suchekarte "));
            string map = Between(run.Output, "(map Satellite", "== ");
            Assert.Contains("(pin Pfarrkirche St. Veit)", map);
            Assert.Contains("(pin Strandbad Musterdorf)", map);
            Assert.Contains("(pin lblMyPosition)", map);
            Assert.Contains("Spätgotische Kirche", Between(run.Output, "(map Satellite", "(icon Apotheken-Notdienst Suchfilter"));
            // the title is the map's search button: its layer filter shows only the chosen layer's pins
            Assert.Contains("(icon lblAlleAuswaehlen Suchfilter spraktivieren)", run.Output);
            Assert.Contains(run.Received, r => r.StartsWith("get suchekarte ") && r.Contains("kachelids=159"));
            Assert.Contains("(pin Apotheke zum See)", run.LastScreen);
            Assert.DoesNotContain("(pin Pfarrkirche St. Veit)", run.LastScreen);
        }

        [Fact]
        public void PushMessageListOpenedByLinkOpensAMessage()
        {
            var run = RunFromMusterdorf("open gem2go://listview?gnr=1&category=notificationlist", "wait 3000", "tap Seefest", "wait 2000", "screen");

            Assert.Contains("(web Das Programm für das Seefest ist jetzt online.)", run.LastScreen);
        }

        [Fact]
        public void InboxListsMessagesOpensOneAndDeletesOne()
        {
            var run = RunFromMusterdorf("tap sprshownachrichtencenter", "screen", "tap Neue App-Version", "tap sprrempve", "screen",
                "tap sprshowstartseite", "tap sprshownachrichtencenter", "screen", "tap Seefest: Programm online", "screen");

            string inbox = Between(run.Output, "== ", "\n== ");
            Assert.Contains("Wasserabschaltung Seestraße", inbox);
            Assert.Contains("(1 lblungelesen)", inbox);
            Assert.Contains(run.Received, r => r.StartsWith("set setpushgelesen ") && r.Contains("6f1c2b7e-3a55-4c1e-9d0a-2c9f3e1b8a03"));
            Assert.Contains(run.Received, r => r.StartsWith("set setpushgeloescht ") && r.Contains("6f1c2b7e-3a55-4c1e-9d0a-2c9f3e1b8a01"));
            string after = Between(run.Output, "(icon spropensettings)\n== ", "\n== ");
            Assert.DoesNotContain("Wasserabschaltung", after);
            Assert.DoesNotContain("lblungelesen", after);
            // opened again, the inbox is asked for anew and the deleted message stays away
            string again = run.Output.Split("== ")[3];
            Assert.Contains("Seefest: Programm online", again);
            Assert.DoesNotContain("Wasserabschaltung", again);
            // a message of a tile opens that tile's list
            Assert.Contains("Flohmarkt am Kirchplatz", run.LastScreen);
        }

        [Fact]
        public void PushSubscriptionsToggleTopicsChooseStreetAndSendTestPush()
        {
            var run = RunFromMusterdorf("tap sprshownachrichtencenter", "tap lblPushVerwalten", "tap nachrichtendienstInteressen",
                "tap sprpush Straßensperren spraktivieren", "tap lblPushTesten", "screen", "answer btnOk", "tap btnOk",
                "tap lblPushStrasseHeader", "tap lblStrasseWaehlen", "type searchInList Bahn", "screen", "tap Bahnhofstraße", "tap 2", "tap 8",
                "tap sprshowmenu", "tap Straßen-Push", "tap lblPushStrasseHeader", "screen");

            Assert.Contains("(icon sprpush Straßensperren sprdeaktivieren)", run.Output);
            Assert.Contains("DLGPUSHTESTSUCCESS", run.Output);
            Assert.Contains(run.Received, r => r.StartsWith("set testpush "));
            string streets = Between(run.Output, "<searchInList> Bahn", "== ");
            Assert.Contains("Bahnhofstraße (Zone 2)", streets);
            Assert.DoesNotContain("Seestraße", streets);
            // the chosen street and house number come back when the page opens again
            Assert.Contains("Bahnhofstraße (Zone 2)\n[8]", run.LastScreen);
            // the street's topics are registered with the chosen house number
            Assert.Contains(run.Received, r => r.StartsWith("set registertag ") && r.Contains("7522"));
            // a registration tells the server of the device's new push token
            Assert.Contains(run.Received, r => r.StartsWith("set registertag ") && r.Contains("tokenchanged=True"));

            // a street without house numbers: the page opens with the header and the button only
            run = RunFromMusterdorf("tap sprshowmenu", "tap Straßen-Push", "tap lblPushStrasseHeader", "tap lblStrasseWaehlen",
                "type searchInList Mühl", "tap Mühlweg", "tap lblPushStrasseHeader", "screen");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Contains("lblStrassenPushHeader\n[lblStrasseWaehlen]", run.LastScreen);
        }

        [Fact]
        public void LoggedInUserInterestsAreReadAndAChosenInterestIsSent()
        {
            var run = RunFromMusterdorf("tap sprshowmenu", "tap Anmelden", "type frmUserName demo", "type frmPassword demo1234", "tap frmLogin",
                "wait 3000", "tap sprshownachrichtencenter", "wait 1000", "tap lblPushVerwalten", "wait 1000", "tap nachrichtendienstInteressen", "wait 1000",
                "tap sprpush Veranstaltungen spraktivieren", "wait 1000", "screen");

            // with a session the page takes the user's interests from the server and sends each choice
            Assert.Contains(run.Received, r => r.StartsWith("get userinteressen "));
            Assert.Contains(run.Received, r => r.StartsWith("set setinteresse ") && r.Contains("enabled=True"));
            Assert.Contains("(icon sprpush Veranstaltungen sprdeaktivieren)", run.LastScreen);
        }

        [Fact]
        public void TheRatingRequestClosedWithoutAChoiceAsksAgainTheNextDay()
        {
            var run = RunFromMusterdorf();
            for (int launch = 0; launch < 3; launch++)
                AppRun.Run(run.DeviceDir, "wait 500");
            run = AppRun.Run(run.DeviceDir, "tap sprshowmenu", "tap Fotogalerien", "back", "tap sprshowmenu", "tap Fotogalerien", "back", "screen",
                "tap sprclosewindow", "tap sprshowmenu", "tap Fotogalerien", "back", "screen");

            Assert.Contains("[lblRatingLater]", run.Output.Split("== ")[^2]);
            Assert.DoesNotContain("lblRatingHeader", run.LastScreen);
        }

        [Fact]
        public void SettingsOpenTheirEntriesAndKeepFontSizeAndTheme()
        {
            var run = RunFromMusterdorf("tap spropensettings", "screen", "tap lblAbout", "screen", "back",
                "tap lblAppEinstellung", "tap lblDesignModeAutomatic", "tap lblDesignModeDunkel", "back", "screen",
                "tap lblAppEinstellung", "tap lblFontNormal", "tap lblFontBig", "screen", "back", "screen", "tap spropensettings", "tap lblBewerten", "screen",
                "tap lblBildnachweis", "screen");

            string settings = Between(run.Output, "== ", "\n== ");
            Assert.Contains("- lblAppEinstellung", settings);
            Assert.Contains("- lblAbout", settings);
            Assert.Contains("- lblDatenschutz", settings);
            Assert.Contains("(web txtImpressum)", Between(run.Output, "lblImprint", "== "));
            // back from an entry comes back to the settings; a new font size builds the settings
            // page again and leaves its wait; the choices stay
            Assert.Contains("- lblQrScanner", Between(run.Output, "lblImprint", "lblFontSize"));
            string appSettings = Between(run.Output, "[lblFontBig]", "== ");
            Assert.Contains("[lblDesignModeDunkel]", appSettings);
            Assert.DoesNotContain("(busy)", run.Output);
            Assert.Contains("lblUmkreissuche", run.Output.Split("== ")[5]);
            // the settings button opens the settings page again, built anew with the town's entries
            string rated = run.Output.Split("== ")[^2];
            Assert.Contains("- lblBildnachweis", rated);
            // the rating entry leads to the app's page in the store
            Assert.Contains("dat=market://details?id=", rated);
            // the image credits entry lists the credits
            Assert.Contains("- © Foto Huber | Foto Huber", run.LastScreen);
        }
    }
}
