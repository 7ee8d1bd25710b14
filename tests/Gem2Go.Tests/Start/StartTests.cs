using System.Linq;
using Xunit;

namespace Gem2Go.Tests.Start
{
    /// <summary>
    /// The program's start on the device stand-in: choosing municipalities, a municipality's start
    /// page and menu, a deep link, the QR scanner, a push message, the device's own apps.
    /// </summary>
    public class StartTests
    {
        // the intro closed and the location question declined, the user adds a municipality
        static readonly string[] ToList = { "tap sprscloseintro", "tap btnCancel", "tap gemeindeHinzufuegen" };
        // Musterdorf chosen and opened, its push question declined
        static readonly string[] ToStartPage = ToList.Concat(new[] { "tap Musterdorf am See", "wait 1000", "tap Musterdorf am See", "wait 2000", "tap lblNein" }).ToArray();
        /// <summary>
        /// A verbatim string, so each \n is a backslash and an n rather than a line break. The
        /// whole vCard therefore stays one stdin line, and AppRun sends it as a single scan command
        /// instead of splitting it into several commands.
        /// </summary>
        const string VCard = @"BEGIN:VCARD\nVERSION:3.0\nN:Berger;Anna;;;\nFN:Anna Berger\nTEL;TYPE=CELL:+43 1 234\nEND:VCARD";
        /// <summary>
        /// The same one-line vCard with umlauts in both the N and FN fields, used to check that
        /// those characters survive the scan and the save.
        /// </summary>
        const string VCardUmlauts = @"BEGIN:VCARD\nVERSION:3.0\nN:Müller;Jürgen;;;\nFN:Jürgen Müller\nEND:VCARD";

        /// <summary>
        /// Joins a start sequence with the test's own commands. No device folder is passed, so each
        /// call gets a new temporary device.
        /// </summary>
        static AppRun Run(string[] start, params string[] then) => AppRun.Run(start.Concat(then).ToArray());

        [Fact]
        public void StartListsTheServersMunicipalities()
        {
            // Typing "Berg" into gemeindeSuche filters the list; the screen is printed after the
            // filter has been applied.
            var run = Run(ToList, "type gemeindeSuche Berg", "screen");

            // Every received request is logged as "get " followed by the command name, so a prefix
            // match is enough.
            Assert.Contains(run.Received, r => r.StartsWith("get gemeindelist"));
            Assert.Contains("Bergheim im Tal", run.LastScreen);
            // The filter must drop the list entries whose names do not contain the typed text.
            Assert.DoesNotContain("Musterdorf am See", run.LastScreen);
        }

        [Fact]
        public void FavouritesAreAddedAndASwipedOneIsRemoved()
        {
            // Musterdorf is added first and Auendorf second, and the first screen is printed. A
            // left swipe on Auendorf is confirmed with btnOk before the second screen is printed.
            var run = Run(ToList, "tap Musterdorf am See", "tap gemeindeHinzufuegen", "tap Auendorf", "screen",
                "swipe Auendorf left", "tap btnOk", "screen");

            // Takes the text from the first screen header onward. Everything before
            // "gemeindeHinzufuegen" is the favourites list above the add row, so Auendorf must
            // appear there. If either marker is missing, Substring throws and the test fails.
            string added = run.Output.Substring(run.Output.IndexOf("== "));
            Assert.Contains("Auendorf", added.Substring(0, added.IndexOf("gemeindeHinzufuegen")));
            Assert.Contains("Musterdorf am See", run.LastScreen);
            Assert.DoesNotContain("Auendorf", run.LastScreen);
        }

        [Fact]
        public void WithTheLocationAllowedTheNearestMunicipalityIsAdded()
        {
            // Unlike ToList, this accepts the location question with btnOk and grants the system
            // permission with "answer Allow". The gps command first places the device at 47.812,
            // 13.058.
            var first = AppRun.Run(new[] { "gps 47.812 13.058", "tap sprscloseintro", "tap btnOk", "answer Allow", "wait 1000", "screen" });
            // the nearest municipality is listed as a favourite at once, above the add row; the next start opens it
            var run = AppRun.Run(first.DeviceDir, "screen");

            // The favourite row must be followed directly by the add row, so Musterdorf is the
            // only favourite.
            Assert.Contains("| Musterdorf am See\n- gemeindeHinzufuegen", first.LastScreen);
            Assert.Contains("Marktgemeinde Musterdorf am See", run.LastScreen);
        }

        [Fact]
        public void ChoosingAMunicipalityShowsItsStartPage()
        {
            // ToStartPage contains waits, so the push question has appeared and been declined
            // before the screen is printed.
            var run = Run(ToStartPage, "screen");

            Assert.Contains(run.Received, r => r.StartsWith("get gmdconfig"));
            // The weather and the slider entry must both come from the server's replies to the
            // start page's requests.
            Assert.Contains("4°C / 14°C", run.LastScreen);
            Assert.Contains("Seefest mit Blasmusik", run.LastScreen);
            Assert.Contains("Veranstaltungen", run.LastScreen);
            // the registered renderers attach to what is shown and the app fails nowhere
            Assert.DoesNotContain("\n! ", "\n" + run.Output);
        }

        [Fact]
        public void AnEventOfTheStartPagesSliderOpens()
        {
            // The wait gives the event's detail request time to return before the screen is
            // printed.
            var run = Run(ToStartPage, "tap Seefest mit Blasmusik", "wait 1500", "screen");

            // The request must carry the tapped event's number as its detailonr parameter.
            Assert.Contains(run.Received, r => r.StartsWith("get veranstaltung ") && r.Contains("detailonr=2001"));
            Assert.Contains("(web Das traditionelle Seefest mit Blasmusik, Grillstation und Feuerwerk.)", run.LastScreen);
        }

        [Fact]
        public void AMenuEntryOpensItsScreen()
        {
            // sprshowmenu opens the menu; tapping Fotogalerien must request the gallery list and
            // show it.
            var run = Run(ToStartPage, "tap sprshowmenu", "tap Fotogalerien", "screen");

            Assert.Contains(run.Received, r => r.StartsWith("get fotogalerielist"));
            Assert.Contains("Seefest 2024", run.LastScreen);
            // The last screen must not contain Gemeindezeitung, so the menu must have closed once
            // the entry was tapped.
            Assert.DoesNotContain("Gemeindezeitung", run.LastScreen);
        }

        [Fact]
        public void ADeepLinkOpensItsContent()
        {
            // No municipality is chosen first: the link is opened on a fresh device, and the long
            // wait covers the loading that follows.
            var run = AppRun.Run(new[] { "wait 3000", "open gem2go://detailview?gnr=1&category=news&onr=1002", "wait 10000", "screen" });

            Assert.Contains("Frühjahrsputz am Seeufer", run.LastScreen);
        }

        [Fact]
        public void ADeepLinkCarriesTheLifeSituationItOpens()
        {
            // The lk value from the link must reach the server as a query parameter of the detail
            // list request.
            var run = AppRun.Run(new[] { "wait 3000", "open gem2go://detailview?gnr=1&category=lebenslagePageDetail&lk=umzug", "wait 10000", "screen" });

            Assert.Contains(run.Received, r => r.StartsWith("get LebenslagenDetailList") && r.Contains("lk=umzug"));
            Assert.Contains("Anmelden, Müllgefäße bestellen, Hund anmelden.", run.LastScreen);
        }

        [Fact]
        public void ALinkToAMunicipalityThatDoesNotExistLeavesTheOpenOneUsable()
        {
            // gnr=99 names a municipality the server does not know. The app must drop the attempt
            // without leaving a busy indicator and keep the open municipality shown.
            var run = Run(ToStartPage, "open gem2go://home?gnr=99", "wait 7000", "screen");

            Assert.DoesNotContain("(busy)", run.LastScreen);
            Assert.Contains("Marktgemeinde Musterdorf am See", run.LastScreen);
        }

        [Fact]
        public void TheSettingsQrScannerFollowsACodeToAnotherMunicipality()
        {
            // The scanner is reached through the settings page this time. The scanned link's gnr=2
            // switches to another municipality, and the header check below proves the switch
            // happened.
            var run = Run(ToStartPage, "tap spropensettings", "tap lblQrScanner", "answer Allow", "wait 500",
                "scan gem2go://detailview?gnr=2&category=news&onr=1011", "wait 8000", "screen");

            // Prepending "\n" lets the first output line count as well, so no line anywhere may
            // start with "! ".
            Assert.DoesNotContain("\n! ", "\n" + run.Output);
            Assert.Contains("Sanierung der Hauptstraße", run.LastScreen);
            Assert.Contains("Stadtgemeinde Bergheim im Tal", run.LastScreen);
        }

        [Fact]
        public void TheQrScannerAsksForTheCameraAndFollowsCodes()
        {
            // The first scan is an https address, which is handed to the system. The second scan
            // is an app link, which opens its news item inside the app.
            var run = Run(ToStartPage, "tap sprshowmenu", "tap QR-Scanner", "screen", "answer Allow",
                "scan https://www.example.org/abfall", "screen",
                "tap sprshowmenu", "tap QR-Scanner", "scan gem2go://detailview?gnr=1&category=news&onr=1001", "wait 3000", "screen");

            Assert.Contains("dialog: Permission CAMERA", run.Output);
            Assert.Contains("intent: Intent { act=android.intent.action.VIEW dat=https://www.example.org/abfall }", run.Output);
            // Split("== ")[2] is the text of the second screen up to the third header, which is
            // the screen printed right after the web link was handed off.
            Assert.DoesNotContain("(busy)", run.Output.Split("== ")[2]);
            Assert.Contains("Neue Öffnungszeiten im Bürgerservice", run.LastScreen);
        }

        [Fact]
        public void AScannedContactIsSavedOnceContactsAreAllowed()
        {
            // The first scan is confirmed and the contacts permission is then granted. The code is
            // scanned again and confirmed twice before it is stored. A second contact with umlauts
            // follows.
            var run = Run(ToStartPage, "tap sprshowmenu", "tap QR-Scanner", "answer Allow",
                "scan " + VCard, "tap lblJa", "answer Allow", "scan " + VCard, "tap lblJa", "tap lblJa", "screen",
                "tap sprshowmenu", "tap QR-Scanner", "scan " + VCardUmlauts, "tap lblJa", "tap lblJa", "screen");

            // The names come from the vCard's N field in its order, family name then given name,
            // so "N:Berger;Anna" becomes "Berger, Anna".
            Assert.Contains("stored: content://com.android.contacts/data: vnd.android.cursor.item/name, Berger, Anna", run.Output);
            // a name's plain umlauts are kept
            Assert.Contains("stored: content://com.android.contacts/data: vnd.android.cursor.item/name, Müller, Jürgen", run.LastScreen);
        }

        [Fact]
        public void APushMessagesTapOpensTheInbox()
        {
            // The push command carries the title and the deep link. The tap names only the title's
            // first word, and the wait covers the inbox request.
            var run = Run(ToStartPage,
                "push Wasserabschaltung Seestraße gem2go://detailview?gnr=1&category=nachrichtencenterDetail&startType=Push&msgId=6f1c2b7e-3a55-4c1e-9d0a-2c9f3e1b8a01",
                "screen", "tap Wasserabschaltung", "wait 6000", "screen");

            Assert.Contains("notification: appTitle: Wasserabschaltung Seestraße", run.Output);
            Assert.Contains(run.Received, r => r.StartsWith("get nachrichtenzentrale"));
            Assert.Contains("lblPushVerwalten", run.LastScreen);
        }

        [Fact]
        public void APushOfSeveralMessagesOpensTheInbox()
        {
            // The link is a home link listing several message numbers in onrs, and tapping it must
            // still open the inbox.
            var run = Run(ToStartPage, "push Zwei Nachrichten gem2go://home?gnr=1&onrs=1001,1002&startType=Push", "tap Zwei", "wait 6000", "screen");

            Assert.Contains(run.Received, r => r.StartsWith("get nachrichtenzentrale"));
            Assert.Contains("lblPushVerwalten", run.LastScreen);
        }
    }
}
