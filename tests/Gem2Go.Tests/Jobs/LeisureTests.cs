/*
 * Drives the app from Musterdorf's start page, with the menu already opened, through scripted
 * commands: taps, permission answers, GPS fixes, beacon sightings, waits and screen dumps. The
 * tests cover points of interest, routes, sights, themes, ratings, the scavenger hunt, its ranking
 * and the augmented-reality hand-off. Each test builds one command list through Run and then
 * asserts on three views of the finished run: the requests in Received, the accumulated Output,
 * and LastScreen. Output is split on "== " to reach single screen dumps, so the number and order
 * of "screen" commands fix which index each assertion reads. Permission answers and GPS or beacon
 * commands are placed after the tap that asks for them, and waits give timed work time to finish
 * before the next tap.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Gem2Go.Tests.Start;
using Xunit;

namespace Gem2Go.Tests.Jobs
{
    /// <summary>Leisure and tourism (J37–J43) from the program's start: Musterdorf's menu, group "Freizeit".</summary>
    public class LeisureTests
    {
        // on Musterdorf's start page, the menu shown
        static AppRun Run(params string[] commands) => AppRun.InMusterdorf(new[] { "tap sprshowmenu" }.Concat(commands).ToArray());

        /// <summary>
        /// Joins every received request into one newline-separated string, so a substring check
        /// such as "get poikatlist" passes if any one request contains it.
        /// </summary>
        static string Received(AppRun run) => string.Join("\n", run.Received);

        /// <summary>
        /// Asserts each text in turn against the same screen, so the first missing text fails the
        /// test; with no texts given, nothing is checked.
        /// </summary>
        static void Shows(string screen, params string[] texts)
        {
            foreach (string text in texts)
                Assert.Contains(text, screen);
        }

        [Fact]
        public void PointsOfInterestListedAroundThePositionWithDetailAndContact()
        {
            // Location is allowed before the GPS fix is given, so the category opened afterwards
            // can list its points around that position.
            var run = Run("tap Ausflugsziele", "screen", "answer Allow", "gps 47.82 13.07", "tap Kultur", "screen",
                "tap Heimatmuseum", "tap Contactblock", "tap actionTelefon", "screen");

            Assert.Contains("get poikatlist", Received(run));
            Assert.Contains("- Baden", run.Output);
            // the location allowed, the category's points are listed with the radius filter
            Shows(run.Output, "- Heimatmuseum", "lblFilter");
            // The detail request carries the tapped point's number, which ties the detail screen
            // to the listed museum.
            Assert.Contains("detailonr=7004", Received(run));
            Shows(run.LastScreen, "\nÖffnungszeiten\n", "Sa–So 10–17 Uhr", "tel:+4362121234");
        }

        [Fact]
        public void PointsStayListedFarFromTownWhileTheRadiusIsOff()
        {
            // Same category as above, but the fix is far from the town's points; the museum must
            // still be listed and the radius filter still offered.
            var run = Run("tap Ausflugsziele", "answer Allow", "gps 48.208 16.372", "tap Kultur", "screen");

            Shows(run.LastScreen, "- Heimatmuseum", "lblFilter");
        }

        [Fact]
        public void PointsFilteredByTopicAndMunicipalityBesideTheRadius()
        {
            var run = Run("tap Ausflugsziele", "answer Allow", "gps 47.82 13.07", "tap Ausflugsziele #1", "tap lblFilter", "screen", "tap lblAlle", "tap Wasser",
                "tap lblAnwenden", "screen", "back", "tap Baden", "tap lblFilter", "tap lblKeineAuswahl", "tap Bergheim im Tal", "tap lblAnwenden", "screen");
            // Splitting on the screen marker gives one part per dump, so negative indices count
            // back from the last "screen" command.
            var screens = run.Output.Split("== ");

            // Third from last is the filter dialog dumped right after tapping lblFilter, before
            // any topic is chosen.
            Shows(screens[^3], "lblThema", "lblUmkreissuche");
            // Second from last is the list after applying the "Wasser" topic: the matching point
            // is kept and a point outside that topic is dropped.
            Assert.Contains("- Kneippanlage am Bach", screens[^2]);
            Assert.DoesNotContain("Aussichtsturm Seeblick", screens[^2]);
            // the points of two municipalities: the chosen one's are listed
            Assert.Contains("- Freibad Bergheim | Bergheim im Tal", run.LastScreen);
            Assert.DoesNotContain("Strandbad Musterdorf", run.LastScreen);
        }

        [Fact]
        public void RouteDetailShowsFactsElevationChartAndItsPoints()
        {
            // The route is opened, location is allowed and a fix is given, and then the detail is
            // left and reopened, so the second opening knows the position for the distances of its
            // points.
            var run = Run("tap Wanderwege", "tap Wandern", "screen", "tap Seerundweg", "answer Allow", "gps 47.8125 13.059", "back",
                "tap Seerundweg", "tap lblTeilen", "screen");

            Assert.Contains("- Gipfeltour Hochkogel", run.Output);
            Assert.Contains("6,4 km", run.LastScreen);
            // Guards against the length unit being appended twice to the route's distance.
            Assert.DoesNotContain("kmkm", run.LastScreen);
            // the route line on the map, the elevation chart, its points with their distance from the position, and the link shared
            Shows(run.LastScreen, "route of 3 points)", "3 points, 812 – 1020", "Aussichtsturm Seeblick", "~1,8km", "android.intent.action.SEND",
                "/app/routesDetail/7601/1/0");
        }

        [Fact]
        public void RoutesFilteredByTopic()
        {
            var run = Run("tap Wanderwege", "tap Wandern", "tap lblFilter", "tap lblAlle", "tap Gipfel", "tap lblAnwenden", "screen");

            Assert.Contains("- Gipfeltour Hochkogel", run.LastScreen);
            Assert.DoesNotContain("Seerundweg", run.LastScreen);
        }

        [Fact]
        public void RatingIsWrittenShownAndDeleted()
        {
            var run = Run("tap Ausflugsziele", "tap Kultur", "tap Heimatmuseum", "tap lblBewerten", "tap ☆4",
                "type \"\" Sehr interessant", "tap frmSend", "tap lblJa", "screen", "tap btnOk", "back", "tap lblBewerten", "screen",
                "tap sprcleartextfield", "tap lblJa", "screen");

            // the museum's own reviews: other tests rate other places on the same server meanwhile
            var sets = run.Received.Where(r => r.Contains("setpoireview") && r.Contains("objOnr=7004")).ToList();
            // Exactly two review requests for this place are expected: the first writes four stars
            // and the second deletes it, in the order they were sent.
            Assert.Equal(2, sets.Count);
            Assert.Contains("rating=4", sets[0]);
            Assert.Contains("del=True", sets[1]);
            Shows(run.Output, "FRMSUBMITBEWERTENCONFIRMED", "Sehr interessant");
            Assert.Contains("FRMDELETEBEWERTENCONFIRMED", run.LastScreen);
            Assert.DoesNotContain("Sehr interessant", run.LastScreen);
            // opened again, the page offers no second rating until this one is deleted
            Assert.DoesNotContain("[frmSend]", run.Output.Split("== ")[2]);
            Assert.Contains("[frmSend]", run.LastScreen);
        }

        [Fact]
        public void RouteRatingIsWrittenAndShown()
        {
            var run = Run("tap Wanderwege", "tap Wandern", "tap Seerundweg", "tap lblBewerten", "tap ☆5", "type \"\" Schöner Weg", "tap frmSend",
                "tap lblJa", "screen");

            // Only one received request has to carry both the route review command and five stars;
            // the others are not checked.
            Assert.Contains(run.Received, r => r.Contains("setroutereview") && r.Contains("rating=5"));
            // The last screen must show the confirmation, the text just written and a review text
            // the route already had.
            Shows(run.LastScreen, "FRMSUBMITBEWERTENCONFIRMED", "Schöner Weg", "Schöner, leichter Weg.");
        }

        [Fact]
        public void SightShowsItsCalendarDatesAndEvents()
        {
            var run = Run("tap Sehenswürdigkeiten", "screen", "tap Pfarrkirche St. Veit", "tap Contactblock", "tap actionTelefon", "screen");

            Assert.Contains("- Burgruine Seeck", run.Output);
            // A single screen must show the sight's opening times, its calendar entries, its map
            // pin and the dialled number.
            Shows(run.LastScreen, "täglich 8–19 Uhr", "Tag der offenen Tür", "Flohmarkt am Kirchplatz", "(pin Pfarrkirche St. Veit)", "tel:+4362124444");
            // the contact's address and the contact person's own address
            Shows(run.LastScreen, "Kirchplatz 3", "Lindenweg 12");
        }

        [Fact]
        public void ThemeListsItsOwnPointsAndRoutes()
        {
            // Four dumps in order: the theme list, one theme's mixed list, that list filtered to
            // routes, and the list after the map is opened and closed.
            var run = Run("tap Themenwelten", "screen", "tap Wasser erleben", "screen", "tap lblFilter", "tap lblAlle", "tap lblRoute", "tap lblAnwenden",
                "screen", "tap sprshowmap", "tap sprclosewindow", "screen");
            var screens = run.Output.Split("== ");

            Assert.Contains("- Geschichte entdecken", run.Output);
            // Third from last is the theme's unfiltered list: its own point and route are shown,
            // while points and routes outside the theme are not.
            Shows(screens[^3], "- Seerundweg", "- Kneippanlage am Bach");
            Assert.DoesNotContain("Heimatmuseum", screens[^3]);
            Assert.DoesNotContain("Gipfeltour", screens[^3]);
            // filtered to its routes, the list and the map keep the routes alone
            Assert.Contains("- Seerundweg", screens[^2]);
            Assert.DoesNotContain("Kneippanlage", screens[^2]);
            Assert.Contains("(pin Seerundweg)", run.LastScreen);
            Assert.DoesNotContain("(pin Kneippanlage am Bach)", run.LastScreen);
            // a route with the same number as one of the theme's points is listed once
            Assert.Single(Regex.Matches(screens[^2], "^- Mühlbachweg$", RegexOptions.Multiline));
        }

        [Fact]
        public void LocationRefusedListsEveryPointWithoutRadiusFilter()
        {
            // Location is refused, so the category lists its points with no position and no radius
            // filter.
            var run = Run("tap Ausflugsziele", "screen", "answer Deny", "tap Kultur", "screen");

            Assert.Contains("- Heimatmuseum", run.LastScreen);
            Assert.DoesNotContain("lblFilter", run.LastScreen);
        }

        [Fact]
        public void HuntStationReachedByGpsAwardsItsPointsAndItsQuizIsAnsweredAndTheAwardsCountThem()
        {
            // The first login uses a malformed e-mail and the second a valid one. After each tap
            // and fix, the waits let the station be reached and the push be handled before the
            // next dump.
            var run = Run("tap Schnitzeljagd", "tap Schatzsuche am See", "tap lblProfil", "type Nickname Seeadler", "type max@mustermann.at kein-mail",
                "tap frmLogin", "screen", "type max@mustermann.at adler@example.org", "tap frmLogin", "tap lblSnStart", "screen", "answer Allow", "back",
                "gps 47.82450 13.07500", "tap lblSnStart", "wait 4000", "tap lblSnPush", "wait 4000", "screen",
                "tap sprclosewindow", "tap lblZumQuiz", "tap lblWeiter", "screen", "tap btnOk", "tap sprpush", "tap lblWeiter", "screen",
                "tap sprshowmenu", "tap Auszeichnungen", "screen");

            // a malformed e-mail keeps the login form
            Assert.Contains("<max@mustermann.at> kein-mail", run.Output);
            // Single throws unless exactly one award request was sent, so a station awarded twice
            // fails the test.
            var award = run.Received.Single(r => r.Contains("schnitzeljagdgeraete"));
            Assert.Contains("detailonr=7001", award);
            Assert.Contains("nickname=Seeadler", award);
            // These texts come from different dumps: the congratulation with the station's points,
            // and the quiz question.
            Shows(run.Output, "lblGratulation", "10 lblPunkte", "Wie viele Stufen hat der Turm?");
            // no answer chosen is a wrong answer; the right one leads back to the station
            Assert.Contains("LBLQUIZERROR", run.Output);
            // Second from last is the dump after the right answer; it shows the station again.
            Assert.Contains("Aussichtsturm Seeblick", run.Output.Split("== ")[^2]);
            // the awards count the points of the player logged in to the hunt
            Shows(run.LastScreen, "Seeforscher", "lblPunkteGesammelt", "10 lblPunkte");
        }

        [Fact]
        public void LinkToTheNextHuntStationOpensItsQuizOnceThePositionIsKnown()
        {
            // Start is tapped twice, with Allow answered after each tap. The deep link to the next
            // station is opened only after the fix and the waits, so the position is known when
            // the quiz loads.
            var run = Run("tap Schnitzeljagd", "tap lblSnStart", "answer Allow", "tap lblSnStart", "answer Allow", "gps 47.82450 13.07500", "wait 7000",
                "tap btnOk", "tap lblSnPush", "wait 10000", "tap sprclosewindow",
                "open gem2go://detailview?gnr=1&onr=7003&category=poiDetail&schnitzeljagd=true", "wait 10000", "screen");

            // StartsWith limits this to get requests for the station details, and the station
            // number must appear in the same request.
            Assert.Contains(run.Received, r => r.StartsWith("get schnitzeljagd_standpunkte_details") && r.Contains("detailonr=7804"));
            Assert.Contains("Quiz Kneippanlage", run.LastScreen);
        }

        [Fact]
        public void HuntStationReachedByItsBeaconAwardsItsPoints()
        {
            // No GPS command is given in this run; the only proximity signal is the beacon
            // sighting with signal strength -60.
            var run = Run("tap Schnitzeljagd", "tap Schatzsuche am See", "tap lblProfil", "type Nickname Seehund", "type max@mustermann.at hund@example.org",
                "tap frmLogin", "tap lblSnStart", "answer Allow", "back", "tap lblSnStart", "answer Allow", "back", "tap lblSnStart",
                "beacon a1b2c3d4e5f6 -60", "wait 6000", "tap lblSnPush", "wait 4000", "screen");

            // no position given: the station's beacon in reach awards it
            Assert.Contains(run.Received, r => r.Contains("schnitzeljagdgeraete") && r.Contains("nickname=Seehund") && r.Contains("detailonr=7001"));
            // The beacon report must name the sighted instance and mark it as seen, all in the
            // same request.
            Assert.Contains(run.Received, r => r.Contains("setbeacondiscovered") && r.Contains("instanceid=a1b2c3d4e5f6") && r.Contains("gesehen=True"));
            Shows(run.LastScreen, "lblGratulation", "10 lblPunkte");
        }

        [Fact]
        public void FinishedHuntRestartsWithItsFirstStationListedOnce()
        {
            // Two stations are reached at two fixes, and the quiz in between is passed. The hunt
            // is then reopened from the menu and restarted, with a wait before the final dump.
            var run = Run("tap Schnitzeljagd", "tap Schatzsuche am See", "tap lblProfil", "type Nickname Seeotter", "type max@mustermann.at otter@example.org",
                "tap frmLogin", "tap lblSnStart", "answer Allow", "back", "gps 47.82450 13.07500", "tap lblSnStart", "wait 4000", "tap lblSnPush", "wait 4000",
                "tap sprclosewindow", "tap lblZumQuiz", "tap sprpush", "tap lblWeiter", "gps 47.82750 13.07900", "wait 4000", "tap lblSnPush", "wait 4000",
                "tap sprclosewindow", "tap sprshowmenu", "tap Schnitzeljagd", "tap Schatzsuche am See", "screen", "tap lblneustarten", "tap lblJa #3", "wait 2000", "screen");

            // After both stations, the reopened hunt lists the second station with its full
            // points.
            Assert.Contains("Kneippanlage am Bach | lblPunkte: 10/10", run.Output);
            Assert.Contains(run.Received, r => r.Contains("resetschnitzeljagd") && r.Contains("detailonr=7603"));
            // The pipe is escaped so it matches literally; after the restart, the first station
            // appears exactly once and the second is gone.
            Assert.Single(Regex.Matches(run.LastScreen, "Aussichtsturm Seeblick \\|"));
            Assert.DoesNotContain("Kneippanlage am Bach", run.LastScreen);
        }

        [Fact]
        public void RankingListsTheFindersAndABeaconInReachIsReported()
        {
            var run = Run("tap Rangliste", "screen", "back", "tap sprshowmenu", "tap Stationen", "tap lblSnStart", "screen", "answer Allow",
                "tap lblSnStart", "screen", "answer Allow", "beacon a1b2c3d4e5f6 -60", "wait 6000", "screen",
                "tap Station Aussichtsturm", "wait 1500", "screen", "back", "beacon b2c3d4e5f6a1 -60", "wait 6000", "tap Station Kneippanlage", "wait 1500", "screen");

            // The ranking shows position, nickname and station count on one line.
            Assert.Contains("- 1 | Seefuchs | 2 Stationen", run.Output);
            Assert.Contains("get snRankingList", Received(run));
            Assert.Contains(run.Received, r => r.Contains("setbeacondiscovered") && r.Contains("instanceid=a1b2c3d4e5f6"));
            // once Bluetooth is allowed, the found beacon is listed and opens its message
            Assert.Contains("- Station Aussichtsturm", run.Output);
            // Second from last is the dump after tapping the first beacon's station; it opens that
            // station's web page.
            Assert.Contains("(web https://www.musterdorf-tourismus.example/aussichtsturm)", run.Output.Split("== ")[^2]);
            // one with no link of its own opens its page too
            Assert.Contains("Station Kneippanlage", run.LastScreen);
            // The second beacon's station is opened through a beacon lookup request for that
            // instance.
            Assert.Contains(run.Received, r => r.StartsWith("get beacon ") && r.Contains("instanceid=b2c3d4e5f6a1"));
        }

        [Fact]
        public void MapsAugmentedRealityButtonHandsThePointsAndThePositionToTheArViewWhoseMarkerOpensItsPoint()
        {
            var run = Run("tap Ausflugsziele", "answer Allow", "gps 47.82 13.07", "tap sprshowmap", "tap sprclosewindow", "screen", "tap sprshowwikitude", "screen",
                "answer Allow", "screen", "tap Heimatmuseum", "wait 1500", "screen");

            // the categories' map shows the points of each category
            Shows(run.Output, "(pin Kneippanlage am Bach)", "(pin Heimatmuseum)", "(icon sprshowwikitude)", "Permission CAMERA");
            // Part 3 is the third dump, taken after the camera permission is allowed. It holds the
            // AR hand-off with its page, the point count, the point names and the current
            // position.
            Assert.Contains("(ar wikitude/index.html, 5 points: Aussichtsturm Seeblick, Kneippanlage am Bach, Strandbad Musterdorf, Freibad Bergheim, Heimatmuseum, at 47.82, 13.07)", run.Output.Split("== ")[3]);
            // Tapping a marker opens that point's detail, with its opening times and its pin.
            Shows(run.LastScreen, "Sa–So 10–17 Uhr", "(pin Heimatmuseum)");
        }
    }
}
