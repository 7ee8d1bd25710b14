using System.Linq;
using System.Text.RegularExpressions;
using Gem2Go.Tests.Start;
using Xunit;

namespace Gem2Go.Tests.Jobs
{
    /// <summary>The card worlds of Musterdorf (leisure card, citizen card, GemCard, P-Card), mobile payment and e-delivery, run from the program's start.</summary>
    public class CardWorldsTests
    {
        static AppRun Run(params string[] commands) => AppRun.InMusterdorf(commands);

        static string Received(AppRun run) => string.Join("\n", run.Received);

        // the code of the customer Max Muster's P-Card, as the driver scans it before each ride
        const string ScanCustomer = "scan gem2go://detailview?category=pcard&gnr=1&onr=9101";

        [Fact]
        public void LeisureCardLogsInByNfcAndSearchesTheBookings()
        {
            var run = Run("tap sprshowmenu", "tap Freizeitkarte", "wait 2500", "answer Allow", "nfc 4711", "wait 1000",
                "tap Registrieren", "screen", "tap btnOk", "type Kundennummer 1234", "tap Registrieren", "wait 1000",
                "tap Buchungen", "type Buchungsnummer TX-1002", "tap Suchen", "screen");

            Assert.Contains("BITTE GEBEN SIE EINE GÜLTIGE KUNDENNUMMER EIN!", run.Output);
            Assert.Contains("talberex auth ", Received(run));
            Assert.Contains("talberex transactions ", Received(run));
            Assert.Contains("Sauna 3 Stunden", run.LastScreen);
            Assert.DoesNotContain("TX-1001", run.LastScreen);
        }

        [Fact]
        public void LeisureCardLoggedInByScanShowsTheDashboardFindsBookingsAndProductsAndLogsOut()
        {
            string until = System.DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd");
            // the login page's and the dashboard's loops keep the device busy: each command there runs its longest (20 s), so no waits are needed and the card's countdown (25 s) ends meanwhile
            var run = Run("tap sprshowmenu", "tap Freizeitkarte", "answer Allow", "tap QR Code scannen", "scan 4711",
                "type Kundennummer 1234", "tap Registrieren", "screen",
                "tap Buchungen", "type date " + until, "tap Suchen", "screen", "back",
                "tap Tarife", "type Produktsuche Sauna\\n", "screen", "back",
                "tap Profil", "screen", "tap frmLogout", "tap lblJa", "screen");

            // the dashboard with the card (asked of the access API) and the capacities
            Assert.Contains("Tagnummer:", run.Output.Split("== ")[1]);
            Assert.Contains("Recyclinghof Auslastung Area", run.Output.Split("== ")[1]);
            Assert.Contains("talberex card", Received(run));
            // the bookings up to three days ago, the products found by name, the profile
            Assert.Matches("talberex transactions .*until=" + until, Received(run));
            string bookings = run.Output.Split("== ")[2];
            Assert.Contains("TX-1002", bookings);
            Assert.DoesNotContain("TX-1001", bookings);
            string products = run.Output.Split("== ")[3];
            Assert.Contains("Sauna 3 Stunden", products);
            Assert.DoesNotContain("Eislaufen Kind", products);
            Assert.Contains("lblBonusGueltigBis", run.Output.Split("== ")[4]);
            Assert.Matches("set setuserloggedinfortalberex .*talberexlogout=True", Received(run));
            Assert.Contains("[QR Code scannen]", run.LastScreen);

            // the code of the mobile app logs in as a mobile user, with no customer number
            var mobile = Run("tap sprshowmenu", "tap Freizeitkarte", "answer Allow", "tap QR Code scannen", "scan 4711-mobile", "tap Registrieren");
            Assert.Matches("talberex auth client_id=&rfid_card_id=4711&.*is_mobile_user=true", Received(mobile));
        }

        [Fact]
        public void GemCardTileOpensItsWorldWithTheTransactionsTile()
        {
            var run = Run("tap sprshowmenu", "tap GemCard", "wait 2000", "screen", "tap Umsätze", "wait 1500", "screen");

            string world = run.Output.Split("== ")[1];
            Assert.Contains("Umsätze", world);
            Assert.Contains("lblGemCard", world);
            // the transactions the server holds
            Assert.Contains("get gemcardtransactionen ", Received(run));
            Assert.Contains("- Einkauf Bäckerei Sonnseite | 12", run.LastScreen);
            Assert.Contains("- Eintritt Strandbad | 4", run.LastScreen);
        }

        [Fact]
        public void PCardDriverStartsARideThatIsKeptAndCancelsIt()
        {
            var run = Run("tap sprshowmenu", "tap P-Card", "wait 2000", "type frmUserName lisa", "type frmPassword lisa1234", "tap frmLogin", "wait 1500",
                "tap lblScanQrCode", "answer Allow", "wait 1000", ScanCustomer, "wait 2000",
                "tap lblTransStart", "screen", "tap btnOk", "tap Fahrt nach Zeit", "tap lblTransStart", "wait 500",
                "back", "tap sprshowmenu", "tap P-Card", "wait 1500", "screen", "tap lblTransCancel", "wait 500",
                "tap spropensettings", "tap lblQrScanner", "wait 1000", ScanCustomer, "wait 2000",
                "tap Fahrt nach Zeit", "tap lblTransStart", "wait 500", "tap lblTransStop", "wait 1000", "screen",
                "tap lblScanQrCode", "wait 1000", ScanCustomer, "wait 2000", "tap Fahrt nach Zeit", "tap lblTransStart", "wait 500", "tap lblTransStop", "wait 1000", "screen",
                ScanCustomer, "wait 2000", "tap Fahrt nach Zeit", "tap lblTransStart", "wait 500", "tap lblTransCancel", "wait 1000", "screen",
                ScanCustomer, "wait 2000", "back", "screen");

            Assert.Contains("ERRSELECTKATEGORIE", run.Output);
            // a customer's code scanned by the driver opens the P-Card with that customer as passenger, and the ride is booked for that customer
            Assert.Matches("get pcard .*fahrgastOnr=9101", Received(run));
            Assert.Contains("lblBenutzer\nMax Muster", run.Output.Split("== ")[1]);
            Assert.Matches("set setstarttransaktion .*fahrgastonr=9101", Received(run));
            string kept = run.Output.Split("== ")[2];
            Assert.Contains("lblStartzeit", kept);
            Assert.Contains("Fahrt nach Zeit", kept);
            // cancelled, then the next ride stopped: the driver scans the next customer's code
            Assert.Matches("set setstoptransaktion .*stopped=True", Received(run));
            Assert.Matches("set setstoptransaktion .*stopped=False", Received(run));
            Assert.Contains("lblScanQrCode", run.Output.Split("== ")[3]);
            // stopped or cancelled on the customer's page that the P-Card's own scanner opened: the scanner is shown for the next customer, and no page shows the ride as running
            foreach (string ended in new[] { run.Output.Split("== ")[4], run.Output.Split("== ")[5] })
            {
                Assert.Contains("lblQrScanner", ended);
                Assert.DoesNotContain("lblBenutzer", ended);
            }
            Assert.Contains("lblScanQrCode", run.LastScreen);
            Assert.DoesNotContain("lblTransStop", run.LastScreen);

            // a driver whose card has no categories: Start asks for a category
            var noCategories = Run("tap sprshowmenu", "tap P-Card", "wait 2000", "type frmUserName paul", "type frmPassword paul1234", "tap frmLogin", "wait 1500",
                "tap lblScanQrCode", "answer Allow", "wait 1000", ScanCustomer, "wait 2000", "tap lblTransStart", "wait 500", "screen");
            Assert.Contains("ERRSELECTKATEGORIE", noCategories.LastScreen);
            Assert.DoesNotContain("Exception", noCategories.Output);
            Assert.DoesNotContain("setstarttransaktion", Received(noCategories));
        }

        [Fact]
        public void PCardShowsTheCustomersCode()
        {
            var run = Run("tap sprshowmenu", "tap P-Card", "wait 2000", "type frmUserName demo", "type frmPassword demo1234", "tap frmLogin", "wait 1500", "screen");

            Assert.Matches(@"Max Muster\n.*\nlblGebJahr: 1980\n\(image \(stream\)\)", run.LastScreen);
            Assert.DoesNotContain("lblTransStart", run.LastScreen);
        }

        [Fact]
        public void CitizenCardActivatedByNfcOpensADoorAndListsItsHistory()
        {
            var run = Run("tap sprshowmenu", "tap Gemeindekarte", "wait 2500", "tap Scannen", "nfc https://karte.example/nfc/1001/verify?c=C1001", "wait 2500", "screen",
                "tap Verlauf", "wait 1000", "type frmUserName demo", "type frmPassword demo1234", "tap frmLogin", "wait 1500",
                "tap Öffnen", "nfc https://karte.example/relay?d=R9", "screen", "tap Öffnen", "nfc https://karte.example/relay?d=R1",
                "tap Verlauf", "wait 1000", "screen", "back", "tap Berechtigungen", "wait 1000", "screen", "back",
                "tap sprshowmenu", "tap Verlauf löschen", "tap lblJa", "wait 1500", "tap Verlauf", "wait 1000", "screen", "back",
                "tap Profil", "wait 1000", "tap frmLogout", "tap lblJa", "wait 1000");

            Assert.Contains("gemeindekarte activate-citizen ", Received(run));
            Assert.Contains("IHR BENUTZER HAT KEIN RECHT!", run.Output);
            string[] screens = run.Output.Split("== ");
            // the card: its picture with the holder's name and the card number on it
            Assert.Contains("fileid=330)\nMax\nMuster\n04.05.1980\n1001-2002-3003", screens[1]);
            Assert.Contains("- Recyclinghof | Tür geöffnet", screens[3]);
            Assert.Contains("Keine Berechtigung", screens[3]);
            Assert.Contains("- Turnsaal | Zutritt für Vereinsmitglieder", screens[4]);
            // the history deleted on the server is empty when shown again
            Assert.Contains("set gemeindekartedeletehistory ", Received(run));
            Assert.DoesNotContain("Tür geöffnet", screens[5]);
            Assert.Matches("set setuserloggedinforgemeindekarte .*gemeindekartelogout=True", Received(run));
        }

        [Fact]
        public void EDeliveryFormNamesAnEmptyFieldAWrongNumberAndAMissingConsentAndIsSent()
        {
            var run = AppRun.InMusterdorf(new[] { "tap sprshowmenu", "tap E-Zustellung", "wait 1500", "type frmVorname Max", "tap frmSend", "screen",
                "type frmNachname Muster", "tap lblGeburtsdatum", "screen", "type date 1980-05-01", "type lblKundennummer K-4711",
                "type frmEMail max@example.at", "type frmPlz 5300", "type frmOrt Musterdorf", "type frmStrasse Seestraße", "type frmHnr 4",
                "tap spraktivieren #1", "tap spraktivieren #1", "type lblKontrollnummer 1", "tap frmSend", "screen", "tap sprdeaktivieren #2" },
                // the control number shown is read off and typed back: sent only once the second consent is given too
                shown => new[] { "type lblKontrollnummer " + Regex.Match(shown, @"frmControlNumberInput\n(\d+)").Groups[1].Value, "tap frmSend", "wait 1000", "screen",
                    "tap spraktivieren #1", "tap frmSend", "wait 1500", "screen" });

            Assert.Contains("get hpcform ", Received(run));
            string first = run.Output.Substring(0, run.Output.IndexOf("<frmNachname>", run.Output.IndexOf("FRMERRORREQUIREDFIELD")));
            Assert.Contains("Ich stimme der elektronischen Zustellung zu.", first);
            Assert.Contains("FRMERRORREQUIREDFIELD", first);
            Assert.DoesNotContain("DLGERRCOULDNOTLOADDATA", run.Output);
            // the birth date field opens the date dialog, whose date fills it
            Assert.Contains("<date> ", run.Output);
            Assert.Contains("<lblGeburtsdatum> 01.05.1980", run.Output);
            // a control number other than the one shown is refused
            Assert.Contains("FRMCONTROLNUMBERWRONG", run.Output.ToUpperInvariant());
            // the right number without the second consent sends nothing; with it the form is sent and emptied
            string missing = run.Output.Split("== ")[^2];
            Assert.Contains("Angaben.</p> spraktivieren)", missing);
            Assert.DoesNotContain("DLGTITELHINWEIS", missing);
            Assert.Single(run.Received, r => r.StartsWith("set registerhpc-json ") && r.Contains("email=max@example.at"));
            Assert.Contains("DLGTITELHINWEIS", run.LastScreen);
            // the confirmation tells the registration was received
            Assert.Contains("VIELEN DANK, MAX MUSTER. IHRE ANMELDUNG ZUR ELEKTRONISCHEN ZUSTELLUNG IST EINGEGANGEN", run.LastScreen);
            Assert.Contains("<frmVorname>\n", run.LastScreen);
        }

        [Fact]
        public void MobilePaymentIntroLeadsToThePinScreenOfTheNewPaymentApp()
        {
            var run = Run("tap sprNavigationsLeisteOpen", "tap MOBILES BEZAHLEN", "wait 1000", "screen", "tap Jetzt einrichten", "wait 1000", "screen");

            Assert.Contains("(image Teltevia_Intro_1.svg) | Mit GEM2GO und Teltevia", run.Output);
            Assert.Contains("lblTeltevia", run.LastScreen);
            Assert.DoesNotContain("Jetzt einrichten", run.LastScreen);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
