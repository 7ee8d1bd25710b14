using System.Linq;
using Gem2Go.Tests.Start;
using Xunit;

namespace Gem2Go.Tests.Jobs
{
    /// <summary>Language, account, offline mode, intro/help/legal pages and web/text/PDF/file pages, run from the program's start.</summary>
    public class AccountAndPagesTests
    {
        // the intro closed, the location question declined, Musterdorf added and opened, its push question declined
        static readonly string[] ToMusterdorf =
        {
            "tap sprscloseintro", "tap btnCancel", "tap gemeindeHinzufuegen", "type gemeindeSuche Muster",
            "tap Musterdorf am See", "tap Musterdorf am See", "tap lblNein"
        };

        static AppRun Run(params string[] commands) => AppRun.Run(ToMusterdorf.Concat(commands).ToArray());

        [Fact]
        public void LoginRefusesAWrongPasswordThenLogsInAndShowsTheAccount()
        {
            var run = Run("tap sprshowmenu", "tap Anmelden", "type frmUserName demo", "type frmPassword falsch", "tap frmLogin", "screen",
                "type frmPassword demo1234", "tap frmLogin", "wait 3000", "tap sprshowmenu", "tap Anmelden", "screen");

            string wrong = run.Output.Substring(0, run.Output.LastIndexOf("== ", System.StringComparison.Ordinal));
            Assert.Contains("FRMLOGGEDINERROR", wrong);
            Assert.Equal(2, run.Received.Count(r => r.StartsWith("set login")));
            Assert.Contains("frmLoggedIn demo", run.LastScreen);
            Assert.Contains("frmLogout", run.LastScreen);
        }

        [Fact]
        public void FaqListsTheTownsQuestions()
        {
            var run = Run("tap sprshowmenu", "tap Häufige Fragen", "screen");

            Assert.Contains("Wann wird der Biomüll abgeholt?", run.LastScreen);
            Assert.Contains(run.Received, r => r.Contains("faqlist"));
        }
    }
}
