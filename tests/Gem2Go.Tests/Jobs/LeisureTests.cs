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
    }
}
