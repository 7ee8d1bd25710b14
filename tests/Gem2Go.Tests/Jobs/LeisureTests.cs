using System.Linq;
using Gem2Go.Tests.Start;
using Xunit;

namespace Gem2Go.Tests.Jobs
{
    /// <summary>Leisure and tourism (J37–J43) from the program's start: Musterdorf's menu, group "Freizeit".</summary>
    public class LeisureTests
    {
        // intro closed, location question declined, Musterdorf added and opened, the menu shown
        static readonly string[] ToMenu =
        {
            "tap sprscloseintro", "tap btnCancel", "tap gemeindeHinzufuegen", "type gemeindeSuche Muster",
            "tap Musterdorf am See", "tap Musterdorf am See", "wait 1000", "tap sprshowmenu"
        };

        static AppRun Run(params string[] commands) => AppRun.Run(ToMenu.Concat(commands).ToArray());

        static string Received(AppRun run) => string.Join("\n", run.Received);

        [Fact]
        public void PointsOfInterestListedAroundThePositionWithDetailAndContact()
        {
            var run = Run("tap Ausflugsziele", "screen", "answer Allow", "gps 47.82 13.07", "tap Kultur", "screen",
                "tap Heimatmuseum", "tap Contactblock", "tap actionTelefon", "screen");

            Assert.Contains("get poikatlist", Received(run));
            Assert.Contains("- Baden", run.Output);
            // the location allowed, the category's points are listed with the radius filter
            Assert.Contains("- Heimatmuseum", run.Output);
            Assert.Contains("lblFilter", run.Output);
            Assert.Contains("detailonr=7004", Received(run));
            Assert.Contains("Sa–So 10–17 Uhr", run.LastScreen);
            Assert.Contains("tel:+4362121234", run.LastScreen);
        }

        [Fact]
        public void RouteDetailShowsFactsElevationChartAndItsPoints()
        {
            var run = Run("tap Wanderwege", "tap Wandern", "screen", "tap Seerundweg", "screen");

            Assert.Contains("- Gipfeltour Hochkogel", run.Output);
            Assert.Contains("6,4 km", run.LastScreen);
            Assert.DoesNotContain("kmkm", run.LastScreen);
            Assert.Contains("3 points, 812 – 1020", run.LastScreen);
            Assert.Contains("Aussichtsturm Seeblick", run.LastScreen);
        }

        [Fact]
        public void RatingIsWrittenShownAndDeleted()
        {
            var run = Run("tap Ausflugsziele", "tap Kultur", "tap Heimatmuseum", "tap lblBewerten", "tap ☆4",
                "type \"\" Sehr interessant", "tap frmSend", "tap lblJa", "screen", "tap btnOk", "tap sprcleartextfield", "tap lblJa", "screen");

            var sets = run.Received.Where(r => r.Contains("setpoireview")).ToList();
            Assert.Equal(2, sets.Count);
            Assert.Contains("rating=4", sets[0]);
            Assert.Contains("del=True", sets[1]);
            Assert.Contains("FRMSUBMITBEWERTENCONFIRMED", run.Output);
            Assert.Contains("Sehr interessant", run.Output);
            Assert.Contains("FRMDELETEBEWERTENCONFIRMED", run.LastScreen);
            Assert.DoesNotContain("Sehr interessant", run.LastScreen);
        }

        [Fact]
        public void SightShowsItsCalendarDatesAndEvents()
        {
            var run = Run("tap Sehenswürdigkeiten", "screen", "tap Pfarrkirche St. Veit", "screen");

            Assert.Contains("- Burgruine Seeck", run.Output);
            Assert.Contains("täglich 8–19 Uhr", run.LastScreen);
            Assert.Contains("Tag der offenen Tür", run.LastScreen);
            Assert.Contains("Flohmarkt am Kirchplatz", run.LastScreen);
        }

        [Fact]
        public void ThemeListsItsOwnPointsAndRoutes()
        {
            var run = Run("tap Themenwelten", "screen", "tap Wasser erleben", "screen");

            Assert.Contains("- Geschichte entdecken", run.Output);
            Assert.Contains("- Seerundweg", run.LastScreen);
            Assert.Contains("- Kneippanlage am Bach", run.LastScreen);
            Assert.DoesNotContain("Heimatmuseum", run.LastScreen);
            Assert.DoesNotContain("Gipfeltour", run.LastScreen);
        }

        [Fact]
        public void LocationRefusedListsEveryPointWithoutRadiusFilter()
        {
            var run = Run("tap Ausflugsziele", "screen", "answer Deny", "tap Kultur", "screen");

            Assert.Contains("- Heimatmuseum", run.LastScreen);
            Assert.DoesNotContain("lblFilter", run.LastScreen);
        }

        [Fact]
        public void HuntStationReachedByGpsAwardsItsPointsAndItsQuizIsAnswered()
        {
            var run = Run("tap Schnitzeljagd", "tap Schatzsuche am See", "tap lblProfil", "type Nickname Seeadler", "type Email kein-mail",
                "tap frmLogin", "screen", "type Email adler@example.org", "tap frmLogin", "tap lblSnStart", "screen", "answer Allow", "back",
                "tap lblSnStart", "gps 47.82450 13.07500", "wait 6000", "tap lblSnPush", "wait 3000", "screen",
                "tap sprclosewindow", "tap lblZumQuiz", "tap lblWeiter", "screen", "tap btnOk", "tap sprpush", "tap lblWeiter", "screen");

            // a malformed e-mail keeps the login form
            Assert.Contains("<max@mustermann.at> kein-mail", run.Output);
            var award = run.Received.Single(r => r.Contains("schnitzeljagdgeraete"));
            Assert.Contains("detailonr=7001", award);
            Assert.Contains("nickname=Seeadler", award);
            Assert.Contains("lblGratulation", run.Output);
            Assert.Contains("10 lblPunkte", run.Output);
            Assert.Contains("Wie viele Stufen hat der Turm?", run.Output);
            // no answer chosen is a wrong answer; the right one leads back to the station
            Assert.Contains("LBLQUIZERROR", run.Output);
            Assert.Contains("Aussichtsturm Seeblick", run.LastScreen);
        }

        [Fact]
        public void RankingListsTheFindersAndABeaconInReachIsReported()
        {
            var run = Run("tap Rangliste", "screen", "back", "tap sprshowmenu", "tap Stationen", "tap lblSnStart", "screen", "answer Allow",
                "tap lblSnStart", "screen", "answer Allow", "tap lblSnStop", "tap lblSnStart", "beacon a1b2c3d4e5f6 -60", "wait 6000", "screen");

            Assert.Contains("- 1 | Seefuchs | 2 Stationen", run.Output);
            Assert.Contains("get snRankingList", Received(run));
            Assert.Contains(run.Received, r => r.Contains("setbeacondiscovered") && r.Contains("instanceid=a1b2c3d4e5f6"));
        }

        [Fact]
        public void MapsAugmentedRealityButtonAsksForCameraAndOpensTheView()
        {
            var run = Run("tap Ausflugsziele", "tap Kultur", "tap sprshowmap", "tap sprclosewindow", "screen", "tap sprshowwikitude", "screen",
                "answer Allow", "screen");

            Assert.Contains("(icon sprshowwikitude)", run.Output);
            Assert.Contains("Permission CAMERA", run.Output);
            Assert.DoesNotContain("sprshowwikitude", run.LastScreen);
        }
    }
}
