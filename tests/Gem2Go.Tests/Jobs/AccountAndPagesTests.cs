using System.Linq;
using Gem2Go.Tests.Start;
using Xunit;

namespace Gem2Go.Tests.Jobs
{
    /// <summary>Language, account, offline mode, intro/help/legal pages and web/text/PDF/file pages, run from the program's start.</summary>
    public class AccountAndPagesTests
    {
        static AppRun Run(params string[] commands) => AppRun.InMusterdorf(commands);

        // each screen command printed the text given for it, in order
        static void AssertScreens(AppRun run, params string[] texts)
        {
            var screens = run.Output.Split("== ").Skip(1).ToArray();
            Assert.Equal(texts.Length, screens.Length);
            for (int i = 0; i < texts.Length; i++)
                Assert.Contains(texts[i], screens[i]);
        }

        // a user of its own: the password it changes is not the one other tests log in with
        [Fact]
        public void LoginRefusesAWrongPasswordThenLogsInChangesThePasswordAndContactDataAndLogsOut()
        {
            var run = Run("tap sprshowmenu", "tap Anmelden", "type frmUserName anna", "type frmPassword falsch", "tap frmLogin", "screen",
                "type frmPassword anna1234", "tap frmSaveLoginData", "tap frmLogin", "wait 3000", "tap sprshowmenu", "tap Anmelden", "screen",
                "tap lblChangePassword", "type frmPassword neu5678", "type btnConfirmPassword neu5678", "tap lblSpeichern", "wait 3000",
                "tap sprshowmenu", "tap Anmelden", "tap lblBenutzerdatenAendern", "type frmVorname Anna", "type frmNachname Berger",
                "type frmMobil +43 664 1234567", "tap lblSpeichern", "wait 2000", "screen", "answer msgcOk",
                "tap lblBenutzerdatenAendern", "tap lblBenutzerdatenAendern", "screen", "tap frmLogout", "tap lblJa", "screen", "tap sprshowmenu", "tap Anmelden", "screen");

            // the server's login text stands once beside the registration link
            Assert.Contains("(web lblRegister Melden Sie sich an, um Bonuspunkte zu sammeln und Anfragen zu verfolgen.)", run.Output);
            // asked to save the login data, the form holds the changed password after the logout
            // the contact data open with the user's own (anna's place was not typed) and open again with the saved ones
            AssertScreens(run, "FRMLOGGEDINERROR", "frmLoggedIn anna", "dialog: ok lblUserDatenSaved Anna Berger",
                "<frmOrt> Musterdorf\n<frmStrasse>\n<frmHnr>\n<frmMobil> +43 664 1234567", "LBLLOGOUTCONFIRM", "<frmPassword> neu5678");
            Assert.Contains(run.Received, r => r.StartsWith("set updateuser-json") && r.Contains("vname=Anna&nname=Berger") && r.Contains("mobil=+43 664")
                && r.Contains("plz=5300&ort=Musterdorf"));
            Assert.Equal(2, run.Received.Count(r => r.StartsWith("set login ") && r.Contains("username=anna&")));
            Assert.Contains(run.Received, r => r.StartsWith("set updateuserpwd-json") && r.Contains("password=neu5678"));
            Assert.Contains(run.Received, r => r.StartsWith("set logout"));
        }

        [Fact]
        public void RegistrationChecksTheContactDataAndPasswordForgottenTheControlNumber()
        {
            // the first time through the person icon in the menu's head
            var run = Run("tap sprshowmenu", "tap frmLogin", "tap lblNewUser", "type frmUserName neu", "type frmPassword neu12345",
                "type btnConfirmPassword neu12345", "tap frmSend", "screen",
                "type frmEMail neu@example.org", "type frmVorname Nina", "type frmNachname Neu", "tap frmSend", "wait 3000",
                "tap sprshowmenu", "tap Anmelden", "tap lblPwdForgotten", "type frmUserName demo", "type lblKontrollnummer 1", "tap frmSend", "screen");

            AssertScreens(run, "FRMERROREMAIL FRMEMAIL FRMERRORREQUIREDFIELD FRMVORNAME", "FRMCONTROLNUMBERWRONG");
            Assert.Contains(run.Received, r => r.StartsWith("set registeruser-json") && r.Contains("username=neu&") && r.Contains("vname=Nina"));
            Assert.DoesNotContain(run.Received, r => r.StartsWith("set userpwdforgotten-json"));
        }

        // in the bonus world a user outside the programme joins (not without consent), is shown the referral code with its QR and leaves again
        [Fact]
        public void BonusProgrammeIsJoinedShowsTheReferralCodeAndIsLeft()
        {
            var run = Run("tap sprNavigationsLeisteOpen", "tap lblBottomSheetMenuBonuswelt", "wait 1000", "tap sprclosewindow", "tap lblBonusHierAnmelden", "wait 500",
                "type frmUserName lisa", "type frmPassword lisa1234", "tap frmLogin", "wait 3000", "tap lblBonusHierMitmachen", "wait 1500",
                "tap lblBonusJetztMitmachen", "screen", "tap lblBonusZustimmungTeilnahme", "tap lblBonusJetztMitmachen", "screen", "wait 3000",
                "tap sprshowmenu", "tap Anmelden", "wait 1000", "screen", "tap lblBonusFreundeWerben", "wait 3000", "screen", "tap lblBonusVerlassen", "tap lblJa", "wait 3000", "screen");

            // joined, the start page shows the success message (it hides itself after a few seconds)
            AssertScreens(run, "MSGERRBONUSZUSTIMMUNG", "LBLBONUSMITMACHENSUCCESS", "lblBonusVerlassen", "LISA7\n(icon lblBonusCopy)", "lblBonusHierMitmachen");
            // joined, the login page offers leaving instead of the join form
            Assert.DoesNotContain("LBLBONUSZUSTIMMUNGBONUSPROGRAMHEADER", run.Output.Split("== ")[3]);
            // the terms stand beside the consent switch
            Assert.Contains("(web Teilnahmebedingungen der Bonuswelt", run.Output.Split("== ")[1]);
            Assert.Contains("lblBonusEinladungsLinkQrCode\n(image (stream))", run.Output);
            Assert.Contains(run.Received, r => r.StartsWith("set joinbonusprogram") && r.Contains("abmelden=False"));
            Assert.Contains(run.Received, r => r.StartsWith("set joinbonusprogram") && r.Contains("abmelden=True"));
        }

        [Fact]
        public void IntroAndHelpPagesShowFaqAnswerPrivacyPerTownCreditsAndAccessibility()
        {
            // the intro swiped through to its last page (the sixth), which closes it as its close button does
            var run = AppRun.Run(new[] { "swipe left", "swipe left", "swipe left", "swipe left", "swipe left", "screen" }.Concat(AppRun.ToMusterdorf.Skip(1)).Concat(new[] {
                "tap sprshowmenu", "tap Häufige Fragen", "tap Wann wird der Biomüll abgeholt?", "screen",
                "tap sprshowmenu", "tap Datenschutz", "screen", "tap Musterdorf am See", "screen",
                "tap sprshowmenu", "tap Bildnachweis", "screen",
                "tap sprshowmenu", "tap Barrierefreiheit", "screen" }).ToArray());

            AssertScreens(run, "DLGTITLEGPS", "Jeden zweiten Dienstag", "- Musterdorf am See", "Hauptplatz 1, 5300 Musterdorf", "© Foto Huber",
                "Die App ist weitgehend barrierefrei");
            Assert.DoesNotContain("sprscloseintro", run.Output.Split("== ")[1]);
            // the statement has its own title, not the one of the page before
            Assert.Contains("lblBarrierefreiheitserklärung", run.LastScreen);
        }

        [Fact]
        public void WebTextPdfAndFilePagesOpen()
        {
            var run = Run("tap sprshowmenu", "tap Bürgerservice online", "tap https://www.musterdorf.example/formulare", "screen",
                "tap sprshowmenu", "tap Winterdienst", "screen",
                "tap sprshowmenu", "tap Über Musterdorf", "tap Geschichte von Musterdorf", "screen",
                "tap sprshowmenu", "tap Downloads", "tap Ortsplan", "screen",
                "tap sprshowmenu", "tap Links", "tap Tourismusverband", "screen");

            // the same-host link stays in the app, the link of the list goes to the browser
            AssertScreens(run, "(web https://www.musterdorf.example/formulare)", "Der Winterdienst räumt Hauptstraßen",
                "Erstmals 1122 urkundlich erwähnt", "2 pages", "dat=https://www.musterdorf-tourismus.example");
            Assert.DoesNotContain("intent:", run.Output.Split("== ")[1]);
        }

        [Fact]
        public void OfflineDownloadLetsAListOpenWithoutTheServer()
        {
            var download = Run("tap sprshowmenu", "tap Offline", "tap lblDownloadStart", "wait 90000", "screen", "tap spraktivieren #1");
            // the next start on the same device, with the server out of reach: offline mode is on, the list comes from the download
            var run = AppRun.RunWithoutServer(download.DeviceDir, "tap Musterdorf am See", "tap lblNein", "tap sprshowmenu", "tap Betriebe und Vereine", "screen",
                "tap sprshowmenu", "tap Amtstafel", "screen", "tap sprshowmenu", "tap Wanderwege", "tap Wandern", "tap Seerundweg", "screen", "tap sprshowmenu", "tap Aktuelles", "screen",
                "tap Frühjahrsputz am Seeufer", "screen", "back", "tap Landesnachrichten: Förderung für Photovoltaik",
                "tap https://www.land.example/aktuelles/photovoltaik-foerderung", "screen");

            Assert.Contains(download.Received, r => r.StartsWith("get gelbeseitelist"));
            // the club's info list is asked for once; the download's later visits take it from its cache
            Assert.Single(download.Received, r => r.StartsWith("get gelbeseiteinfolist"));
            // the download ran to its end: the panel tells when it last finished, and the lists it fetches last open too
            Assert.Contains("lblLast:", download.LastScreen);
            Assert.Contains("- Bäckerei Sonnseite", run.Output);
            Assert.Contains("- Kundmachung Flächenwidmungsplan", run.Output);
            Assert.Contains("Parkplatz Strandbad", run.Output);
            Assert.Contains("- Frühjahrsputz am Seeufer", run.Output);
            // a news item of the list opens with its text, as online, and so does an RSS item, with the link to its full article
            Assert.Contains("(web Treffpunkt ist um 9 Uhr beim Strandbad.", run.Output);
            Assert.Contains("(web Anträge können ab sofort beim Land gestellt werden. lblfullarticle)", run.LastScreen);
            Assert.Contains("act=android.intent.action.VIEW dat=https://www.land.example/aktuelles/photovoltaik-foerderung", run.LastScreen);
        }

        [Fact]
        public void LanguageScreenOffersNoOtherLanguageInThisVariant()
        {
            var run = Run("tap sprshowmenu", "tap Sprache", "screen");

            // only the South Tyrol and tourism variants list languages; this app's texts are German only
            Assert.Contains("lblSprachenVerw", run.LastScreen);
            Assert.DoesNotContain("Italiano", run.LastScreen);
            Assert.DoesNotContain("English", run.LastScreen);
        }
    }
}
