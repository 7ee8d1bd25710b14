using System.Linq;
using System.Text.RegularExpressions;
using Gem2Go.Tests.Start;
using Xunit;

namespace Gem2Go.Tests.Jobs
{
    /// <summary>The bonus world of Musterdorf (start, businesses, coupons, stamp passes, prize draws, wallet, receipt scan), run from the program's start.</summary>
    public class BonusWorldTests
    {
        // on Musterdorf's start page, the bonus world entered from the worlds sheet of the bar's icon
        static readonly string[] ToBonusWorld = { "tap sprNavigationsLeisteOpen", "tap lblBottomSheetMenuBonuswelt", "wait 1000" };

        // the bonus intro closed, logged in from the status bar as the sample bonus user
        static readonly string[] LoggedIn = { "tap sprclosewindow", "tap lblBonusHierAnmelden", "wait 500", "type frmUserName demo", "type frmPassword demo1234", "tap frmLogin", "wait 3000" };

        // a cash register receipt's QR code, as the receipt scanner reads it
        const string ScanReceipt = "scan _R1-AT1_KASSE-01_4711_2026-12-17T10:15:00_12,50_0,00_0,00_0,00_0,00_U2FsdGVk_5A3B9C_c2lnMQ==_c2lnMg==";

        static AppRun Run(params string[] commands) => AppRun.InMusterdorf(ToBonusWorld.Concat(commands).ToArray());

        static AppRun RunLoggedIn(params string[] commands) => Run(LoggedIn.Concat(commands).ToArray());

        static string Received(AppRun run) => string.Join("\n", run.Received);

        [Fact]
        public void BonusWorldLeadsToTheLoginAndShowsThePointsOfTheLoggedInUser()
        {
            var run = Run("screen", "swipe left", "swipe left", "screen", "swipe left", "swipe left", "swipe left", "swipe left", "swipe left", "screen", "tap lblBonusHierAnmelden", "wait 500", "screen",
                "type frmUserName demo", "type frmPassword demo1234", "tap frmLogin", "wait 3000", "wait 1500", "screen");

            Assert.Contains("sprclosewindow", run.Output);
            // the intro's eight pages swiped through: each shows its text, its dots follow the page, and the last page closes it
            Assert.Contains("(image intro_bonuswelt_1.png) | Willkommen in der GEM2GO Bonuswelt. Hier kannst du Hero Coins sammeln und diese Coupons eintauschen.\n(dots 1 of 7)", run.Output.Split("== ")[1]);
            Assert.Contains("(image intro_bonuswelt_3.png) | Coupons aussuchen. Tausche gesammelte Hero Coins gegen coole Prämien deines Lieblingsgeschäfts ein.\n(dots 3 of 7)", run.Output.Split("== ")[2]);
            Assert.DoesNotContain("sprclosewindow", run.Output.Split("== ")[3]);
            // the top slider's heading and news row, then the current rewards
            Assert.Matches(@"LBLHIGHLIGHTHEADER\n- \(image [^\n]*\| [^\n]+\nLBLBONUSAKTUELLEPRAEMIEN", run.Output);
            Assert.Matches("get news .*isslideshow=true", Received(run));
            Assert.Contains("lblRegisterBonuswelt", run.Output);
            Assert.Contains("Gewinne ein Wellness-Wochenende", run.LastScreen);
            Assert.Contains("Stempelpässe", run.LastScreen);
            // the points the server holds for the user (other tests of the bonus world change them)
            Assert.Matches(@"[1-9][0-9]* lblBonusCoinsGesammelt", run.LastScreen);
            Assert.Contains("get bonusweltuserpunkte", Received(run));
        }

        [Fact]
        public void SettingsQrScannerOfTheBonusWorldOpensTheReceiptScanner()
        {
            var run = Run("tap sprclosewindow", "tap spropensettings", "tap lblQrScanner", "answer Allow", "wait 1000", "screen",
                "tap EFSTA#", "wait 500", "scan 4711", "tap QR-Code", "wait 500", "scan 4711");

            Assert.Contains("EFSTA#", run.LastScreen);
            // the receipt number tab lets the QR camera go, and the QR tab takes it back
            Assert.Single(Regex.Matches(run.Output, "no camera is scanning"));
        }

        [Fact]
        public void MenuHoldsTheBonusWorldsTiles()
        {
            var run = Run("tap sprclosewindow", "tap sprshowmenu", "screen");

            Assert.Contains("So geht’s", run.LastScreen);
            Assert.DoesNotContain("Veranstaltungen", run.LastScreen);
        }

        [Fact]
        public void BusinessesListWithoutTheRefusedLocationAndTheirDetailMakesThemFavourites()
        {
            var run = RunLoggedIn("tap Betriebe", "wait 500", "answer Deny", "screen", "tap Gasthof zur Post", "wait 800", "screen", "tap spraddfavorit", "screen");

            Assert.Contains("Tischlerei Holzner", run.Output);
            // a club outside the bonus programme is not one of its businesses
            Assert.DoesNotContain("Musikverein", run.Output.Split("== ")[1]);
            Assert.Contains("Marktplatz 4", run.LastScreen);
            Assert.Contains("LBLBONUSFAVORITCOUPONUNTERNEHMEN GASTHOF ZUR POST", run.LastScreen);
            Assert.Matches("set setbonusfavorit .*detailonr=4003.*geloescht=False", Received(run));
        }

        [Fact]
        public void BusinessDetailOpensItsCouponStampPassNewsAndPushSettings()
        {
            var run = RunLoggedIn("tap Betriebe", "wait 500", "answer Deny", "tap Bäckerei Sonnseite", "wait 800", "tap Gratis Kaffee zum Frühstück", "wait 1500", "screen",
                "back", "swipe left", "tap Brotpass", "wait 1500", "screen", "back", "tap Aktionswoche", "wait 1500", "screen",
                "back", "tap nachrichtendienstBenachrichtigungen", "screen");

            string[] screens = run.Output.Split("== ");
            Assert.Contains("(web Ein Kaffee gratis zu jedem Frühstück.)", screens[1]);
            // its stamp pass opens from the same carousel
            Assert.Contains("lblBonusGueltigBis", screens[2]);
            Assert.Contains("(web Jedes 10. Brot gratis.)", screens[2]);
            Assert.Contains("(web Diese Woche gibt es doppelte Punkte auf Vollkornbrot.)", screens[3]);
            // the pushes of the bonus businesses under each business's name, with a way back to the business
            Assert.Contains("LBLBONUSWELTPUSHHEADER\nBäckerei Sonnseite\nlblPushCoupons", run.LastScreen);
            Assert.Contains("[lblPushZumUnternehmen]", run.LastScreen);
        }

        // the user's favourites (those the list was loaded with), then all of one branch
        [Fact]
        public void BusinessesListFiltersByFavouritesAndByBranch()
        {
            var run = RunLoggedIn("tap Betriebe", "wait 500", "answer Deny", "tap lblFilter", "tap lblBonusFilterFavoriten", "tap lblAnwenden", "wait 500", "screen",
                "tap lblFilter", "tap lblAlleFilter", "tap lblKeineAuswahl", "tap Handwerk", "tap lblAnwenden", "wait 500", "screen");
            string[] screens = run.Output.Split("== ");

            Assert.Contains("- Bäckerei Sonnseite", screens[1]);
            Assert.DoesNotContain("Tischlerei Holzner", screens[1]);
            Assert.Contains("- Tischlerei Holzner", run.LastScreen);
            Assert.DoesNotContain("Bäckerei Sonnseite", run.LastScreen);
        }

        [Fact]
        public void CouponIsRedeemedOnlyAfterTheConfirmation()
        {
            var run = RunLoggedIn("tap Prämien", "wait 800", "answer Deny", "screen", "tap sprshowstartseite", "wait 500",
                "tap Gutscheine", "wait 500", "answer Deny", "screen", "tap Gratis Kaffee", "wait 800",
                "tap lblBonusCouponEinloesen", "tap lblNein", "tap lblBonusCouponEinloesen", "tap lblJa", "wait 1000", "screen",
                "back", "tap 10 % auf das Mittagsmenü", "wait 800", "screen");

            // the rewards list holds coupons, stamp passes and prize draws; the coupons list only the coupons with their points
            string rewards = run.Output.Split("== ")[1], coupons = run.Output.Split("== ")[2];
            Assert.Contains("- Brotpass | Bäckerei Sonnseite", rewards);
            Assert.Contains("- Gewinne ein Wellness-Wochenende", rewards);
            Assert.Contains("- 50 | (icon lblPunkte) | 10 % auf das Mittagsmenü | Gasthof zur Post", coupons);
            Assert.DoesNotContain("Brotpass", coupons);
            Assert.Contains("lblBonusPunkte: 20", run.Output.Split("== ")[3]);
            Assert.Contains("LBLBONUSCOUPONGUELTIGFUER", run.Output.Split("== ")[3]);
            Assert.Single(run.Received, r => r.StartsWith("set sendcoupon-json ") && r.Contains("detailonr=8801"));
            // a coupon redeemed as often as a user may can't be redeemed again
            Assert.Contains("lblBonusNichtEinloesbar", run.LastScreen);
        }

        [Fact]
        public void PrizeDrawIsLeftAndAnotherOffersTakingPart()
        {
            var run = RunLoggedIn("tap Gewinnspiele", "wait 500", "tap Jahreskarte", "wait 500", "screen", "tap lblBonusGewinnspielSammelnBeenden", "tap lblJa", "screen",
                "tap sprshowstartseite", "wait 500", "tap Gewinnspiele", "wait 500", "tap Jahreskarte", "wait 800", "screen",
                "tap sprshowstartseite", "wait 500", "tap Gewinnspiele", "wait 500", "tap Gewinne ein Wellness-Wochenende", "wait 800", "screen",
                "tap lblBonusGewinnspielJetztTeilnehmen", "screen", "tap lblWeitereInformationen", "wait 800", "screen");

            Assert.Contains("lblBonusGewinnspielLoseSammeln: 1", run.Output);
            Assert.Contains("LBLBONUSGEWINNSPIELABGEMELDET", run.Output);
            Assert.Matches("set setbonusgewinnspielanmeldung .*detailonr=8952.*abmelden=True", Received(run));
            // opened again, the draw left is asked for anew and offers taking part, as does the other
            Assert.Contains("lblBonusGewinnspielJetztTeilnehmen", run.Output.Split("== ")[3]);
            Assert.Contains("lblBonusGewinnspielJetztTeilnehmen", run.Output.Split("== ")[4]);
            // taking part is sent and confirmed
            Assert.Matches("set setbonusgewinnspielanmeldung .*detailonr=8951.*abmelden=False", Received(run));
            Assert.Contains("LBLBONUSGEWINNSPIELANGEMELDET", run.Output.Split("== ")[5]);
            // the draw's information page
            Assert.Contains("So funktionieren Gewinnspiele", run.LastScreen);
        }

        [Fact]
        public void ScannedReceiptAndPromotionCodesEarnPointsAndOtherTextIsShown()
        {
            var run = RunLoggedIn("tap lblBonusScanCode", "wait 500", "answer Allow", "wait 1500",
                ScanReceipt, "wait 1500", "screen",
                "scan gem2go://detailview?category=PromotionCardDetail&gnr=1&bonusqrpromotionid=7", "wait 1500", "screen", "scan Hallo Welt", "wait 1000", "screen");

            Assert.Contains("LBLBONUSCODESCANSUCCESS 5 PUNKTE GUTGESCHRIEBEN.", run.Output);
            Assert.Contains("set sendrechnung-json ", Received(run));
            Assert.Contains(run.Received, r => r.StartsWith("set setbonusqr ") && r.Contains("qrcodeonr=7"));
            Assert.Contains("Hallo Welt", run.LastScreen);
        }

        [Fact]
        public void WalletShowsTheUsersReceipts()
        {
            var run = RunLoggedIn("tap Meine Punkte", "wait 500", "screen", "tap Beleg Bäckerei Sonnseite", "wait 800", "screen",
                "tap lblBonusCoinsGesammelt", "wait 1500", "screen", "tap lblBonusScanCode", "wait 500", "answer Allow", "wait 500",
                ScanReceipt, "wait 1500",
                "tap lblBonusCoinsGesammelt", "wait 1500", "tap Meine Punkte", "wait 800", "screen");

            Assert.Contains("lblBonusDetailCoupons", run.Output);
            // the receipt opens with the points it brought; the points in the status bar lead back to the bonus start
            Assert.Contains("(web 8 Punkte gutgeschrieben.)", run.Output);
            Assert.Contains("Stempelpässe", run.Output.Split("== ")[3]);
            // opened again after a receipt is scanned, the wallet is asked for anew and lists one receipt more
            int Receipts(string screen) => screen.Split("lblBonusWalletCoinsGesammelt").Length;
            Assert.True(Receipts(run.LastScreen) > Receipts(run.Output.Split("== ")[1]));
        }

        [Fact]
        public void RewardCardAndSliderNewsOfTheStartPageOpenTheirPrizeDrawAndArticle()
        {
            var run = RunLoggedIn("tap Gewinne ein Wellness-Wochenende", "wait 1500", "screen", "back", "tap Neue Öffnungszeiten im Bürgerservice", "wait 1500", "screen");

            Assert.Contains("(web Unter allen Teilnehmenden wird ein Wochenende verlost.)", run.Output.Split("== ")[1]);
            Assert.Contains("(web Ab Montag ist das Bürgerservice zusätzlich am Donnerstag von 16 bis 19 Uhr für Sie da.)", run.LastScreen);
        }

        [Fact]
        public void StampIsCollectedByScanningTheBusinesssCode()
        {
            var run = RunLoggedIn("tap Stempelpässe", "wait 500", "screen", "tap Brotpass", "wait 1500",
                // the pass's map asks twice for the position before the camera is asked for
                "answer Allow", "answer Allow", "tap lblBonusStempelpassSammeln", "wait 500",
                "answer Allow", "wait 300", "scan https://bonus.example/bonuswelt/stempelpass/qr/8901", "wait 1500", "screen");

            Assert.Contains("Mittagstisch-Pass", run.Output);
            Assert.Contains("Bäckerei Sonnseite", run.LastScreen);
            Assert.Contains("LBLBONUSSTEMPELCOLLECTED", run.LastScreen);
            Assert.Matches("set sendcollectstempelpass-json .*detailonr=8901", Received(run));

            // a pass of no business opens with its validity and text
            run = Run("tap sprclosewindow", "tap Stempelpässe", "wait 500", "tap Marktpass", "wait 1500", "screen");

            Assert.Contains("lblBonusGueltigBis", run.LastScreen);
            Assert.Contains("(web Nach 4 Markteinkäufen ein Korb Obst gratis.)", run.LastScreen);
            Assert.DoesNotContain("DLGERRCOULDNOTLOADDATA", run.LastScreen);
        }

        [Fact]
        public void FullStampPassIsRedeemed()
        {
            var run = RunLoggedIn("gps 47.80 13.04", "tap Stempelpässe", "wait 500", "answer Allow", "tap Mittagstisch-Pass", "wait 800", "tap lblBonusStempelpassEinloesen", "wait 1000", "screen");

            Assert.Contains("LBLBONUSSTEMPELEINGELOEST 5", run.LastScreen);
            // the business where it is redeemed, at its distance from the user
            Assert.Contains("GASTHOF ZUR POST\nlblDistance ~3,3km", run.LastScreen);
            Assert.Contains("lblBonusStempelpassGueltigFuer", run.LastScreen);
            Assert.Matches("set sendcashstempelpass-json .*detailonr=8902", Received(run));
        }
    }
}
