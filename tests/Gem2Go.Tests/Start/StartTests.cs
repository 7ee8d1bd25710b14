using Xunit;

namespace Gem2Go.Tests.Start
{
    /// <summary>The program's start on the device stand-in: the municipality list, a municipality's start page, a deep link, a push message.</summary>
    public class StartTests
    {
        // the intro closed and the location question declined, the user adds a municipality
        static readonly string[] ToList = { "tap sprscloseintro", "tap btnCancel", "tap gemeindeHinzufuegen" };

        [Fact]
        public void StartListsTheServersMunicipalities()
        {
            var run = AppRun.Run(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(ToList, new[] { "type gemeindeSuche Berg", "screen" })));

            Assert.Contains("get gemeindelist", string.Join("\n", run.Received));
            Assert.Contains("Bergheim im Tal", run.LastScreen);
            Assert.DoesNotContain("Musterdorf am See", run.LastScreen);
        }
    }
}
