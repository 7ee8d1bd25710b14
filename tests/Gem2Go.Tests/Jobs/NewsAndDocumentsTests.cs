/*
 * Runs the app in Musterdorf through scripted commands and checks news, regional news filters,
 * club news, events, galleries, the newspaper and press, the notice board, resolutions, minutes
 * and the archive, regulations, elections, videos and tenders. Run passes the commands unchanged,
 * and FromMenu first opens the menu and one tile. Sent collects the requests of one command.
 * Assertions read Received, LastScreen, or Output split on "== " into single screen dumps, so the
 * order of "screen" commands fixes each index. Some tests build dates and years from today's date
 * at run time, so their taps and expected texts follow the calendar.
 */
using System.Linq;
using Gem2Go.Tests.Start;
using Xunit;

namespace Gem2Go.Tests.Jobs
{
    /// <summary>News and documents (J15–J24) from the program's start: lists, entries, their files and actions.</summary>
    public class NewsAndDocumentsTests
    {
        /// <summary>
        /// Unlike the leisure tests, no menu tap is added; each test starts on the start page.
        /// </summary>
        static AppRun Run(params string[] commands) => AppRun.InMusterdorf(commands);

        // a tile of the menu, then the given commands
        static AppRun FromMenu(string tile, params string[] commands) => Run(new[] { "tap sprshowmenu", "tap " + tile }.Concat(commands).ToArray());

        /// <summary>
        /// The trailing space in each prefix stops a command from also matching longer commands
        /// that begin with it. When nothing matches, the result is an empty string, so a Contains
        /// check on it fails.
        /// </summary>
        static string Sent(AppRun run, string cmd) => string.Join("\n", run.Received.Where(r => r.StartsWith("get " + cmd + " ") || r.StartsWith("set " + cmd + " ")));

        [Fact]
        public void NewsArticleShowsPictureAndTextSharesAndOffersItsFile()
        {
            // The first entry tapped is a link-only news item, and the second is a full article.
            // Share and download are then tapped on that article.
            var run = Run("tap Aktuelles", "tap Strandbad: Saisonkarten online", "tap Frühjahrsputz am Seeufer", "tap lblTeilen", "tap dlgTitleDownload", "screen");

            // a news item that is only a link opens the browser
            Assert.Contains("act=android.intent.action.VIEW dat=https://www.musterdorf.example/strandbad/saisonkarten", run.LastScreen);
            // The article's detail request carries its number, read from the newsDetail requests
            // alone.
            Assert.Contains("detailonr=1002", Sent(run, "newsDetail"));
            Assert.Contains("fileid=12", run.LastScreen);
            Assert.Contains("Treffpunkt ist um 9 Uhr beim Strandbad.", run.LastScreen);
            Assert.Contains("android.intent.action.SEND typ=text/plain android.intent.extra.TEXT=Frühjahrsputz am Seeufer", run.LastScreen);
            Assert.Contains("DLGDOWNLOADOPEN \"PLAN FRÜHJAHRSPUTZ\" 12 KB", run.LastScreen);
        }

        [Fact]
        public void RegionsNewsFilterByMunicipality()
        {
            // Starts without a municipality: the intro is closed, the region is found by search
            // and chosen, and its news is opened before filtering to one municipality.
            var run = AppRun.Run(new[] { "tap sprscloseintro", "tap btnCancel", "tap gemeindeHinzufuegen", "type gemeindeSuche Seen", "tap Region Seenland",
                "tap Region Seenland", "wait 2000", "tap lblNein", "tap Aktuelles", "screen",
                "tap lblFilter", "tap lblKeineAuswahl", "tap Bergheim im Tal", "tap lblAnwenden", "screen" });

            // the region's news of all its municipalities, each with its municipality
            var all = run.Output.Split("== ")[1];
            Assert.Contains("Frühjahrsputz am Seeufer | lblNewsPublished", all);
            Assert.Contains("| Musterdorf am See", all);
            Assert.Contains("| Bergheim im Tal", all);
            Assert.Contains("- Sanierung der Hauptstraße | lblNewsPublished", run.LastScreen);
            // After filtering, the other municipality's name appears nowhere on the last screen.
            Assert.DoesNotContain("Musterdorf am See", run.LastScreen);
        }

        [Fact]
        public void ClubNewsListShowsTheChosenInterestsNewsAndOpensOne()
        {
            // Location is refused, the club is opened and a prompt is declined before its news
            // list is opened and later filtered by interest.
            var run = FromMenu("Betriebe und Vereine", "answer Deny", "tap Musikverein Musterdorf", "tap lblNein", "tap lblMehr", "screen",
                "tap lblFilter", "tap lblInteresse", "tap Musikverein Musterdorf", "tap lblAnwenden", "tap Frühjahrskonzert des Musikvereins", "screen");

            // nothing chosen yet: no interest narrows the list, so it shows the club's news
            Assert.Contains("Frühjahrskonzert", run.Output.Split("== ")[1]);
            Assert.DoesNotContain("lblNoEntries", run.Output.Split("== ")[1]);
            // The opened entry's number is read from the club-news requests alone.
            Assert.Contains("detailonr=4002", Sent(run, "GelbeSeiteNews"));
            Assert.Contains("Frühjahrskonzert des Musikvereins.", run.LastScreen);
        }

        [Fact]
        public void EventDatesGoIntoThePhonesCalendarAndGetAReminder()
        {
            // sprsavetermin is tapped three times, each followed by a permission answer or a
            // confirmation; the last tap stores the date with its reminder.
            var run = Run("tap Veranstaltungen", "answer Deny", "tap Seefest mit Blasmusik", "tap actionCalender", "tap sprpush",
                "tap sprsavetermin", "answer Allow", "tap sprsavetermin", "tap btnOk", "answer Allow", "tap sprsavetermin", "tap btnOk", "screen");

            Assert.Contains("lblReminder: lblPushDateOneDay", run.LastScreen);
            Assert.Contains("toast: statusEventSaveOk", run.LastScreen);
        }

        [Fact]
        public void EventWithSeveralDatesShowsThemInItsCalendarAndGetsAReminderForOneDate()
        {
            // The expected date is a week from today with two-digit day and month, while the tap
            // below uses the bare day number; for example, a ninth day is tapped as "9" and
            // expected as "09." followed by month and year.
            string first = System.DateTime.Today.AddDays(7).ToString("dd.MM.yyyy");
            var run = Run("tap Veranstaltungen", "answer Deny", "tap Vortrag: Energie sparen im Haushalt", "tap actionTermine",
                "tap " + System.DateTime.Today.AddDays(7).Day, "tap sprpush spraktivierenlblFuer #2", "screen");

            Assert.Contains("lblTerminserie", run.LastScreen);
            // the reminder is set for the chosen date only, not for the series
            Assert.Contains("lblReminder: lblPushDateOneDay", run.LastScreen);
            // \w+ stands for the weekday word before the date; the closing parenthesis is escaped
            // to match literally.
            Assert.Matches("sprdeaktivierenlblFuer \\w+ " + first + " 19:30 - 21:00\\)", run.LastScreen);
            Assert.Contains("(icon sprpush spraktivierenlblFuer lbl", run.LastScreen);
        }

        [Fact]
        public void EventContactIsCalledMailedAndSavedTheEventSharedAndARegistrationOpens()
        {
            var run = Run("tap Veranstaltungen", "answer Deny", "tap Seefest mit Blasmusik", "tap Contactblock", "tap actionTelefon",
                "tap Contactblock", "tap txtEmailSenden", "tap Contactblock", "tap actionSaveContact", "answer Allow",
                "tap Contactblock", "tap actionSaveContact", "tap lblJa", "tap lblTeilen", "screen",
                "back", "tap Vortrag: Energie sparen im Haushalt", "tap lblAnmelden", "screen");

            // Calling dials the contact's number, taken from the Output of the whole run.
            Assert.Contains("act=android.intent.action.DIAL dat=tel:+436601234567", run.Output);
            Assert.Contains("act=android.intent.action.SENDTO dat=mailto:eva.huber@musterdorf.example", run.Output);
            // Saving the contact writes its name row and, below, its phone row.
            Assert.Contains("stored: content://com.android.contacts/data: vnd.android.cursor.item/name, Huber, Eva", run.Output);
            Assert.Contains("vnd.android.cursor.item/phone_v2, +43 660 1234567", run.Output);
            // The share text is the event title followed by its public link on the next line.
            Assert.Contains("android.intent.extra.TEXT=Seefest mit Blasmusik\nhttps://www.musterdorf.example/app/veranstaltungseinzeln/2001/1/0", run.Output);
            Assert.Contains("act=android.intent.action.VIEW dat=https://www.musterdorf.example/anmeldung/energievortrag", run.LastScreen);
        }

        [Fact]
        public void ClubMemberRegistersForTheClubsEvent()
        {
            // Logs in with the demo account first; the wait lets the login finish before the menu
            // is used.
            var run = Run("tap sprshowmenu", "tap Anmelden", "type frmUserName demo", "type frmPassword demo1234", "tap frmLogin", "wait 3000",
                "tap sprshowmenu", "tap Betriebe und Vereine", "answer Deny", "tap Musikverein Musterdorf", "tap lblNein", "tap Musikverein Musterdorf #2", "screen",
                "tap Flohmarkt am Kirchplatz", "tap textVMVotingAgree", "type textVMAnmerkungHeader Wir bringen Kuchen", "tap lblBonusActionSheetBestaetigen", "screen");

            // the member's interest opens the club's page for its members with their events
            Assert.Contains("lblMitglieder: 38", run.Output.Split("== ")[1]);
            Assert.DoesNotContain("Seefest mit Blasmusik", run.Output.Split("== ")[1]);
            Assert.Contains("TEXTVMVOTINGSUCCESS", run.LastScreen);
            Assert.Contains("textVMZusagen 1", run.LastScreen);
            // The club registration requests must carry the event number, the status type and the
            // note typed earlier.
            string sent = Sent(run, "setvaanmeldungverein");
            Assert.Contains("vaonr=2003", sent);
            Assert.Contains("statustypid=6400", sent);
            Assert.Contains("Kuchen", sent);
        }

        [Fact]
        public void EventFilterOffersTheDistanceOnceLocatedSaysWhenNothingMatchesAndListsFromAChosenDate()
        {
            // Uses single-digit day and month, unlike the format above, because it is typed into
            // the date dialog.
            string from = System.DateTime.Today.AddDays(5).ToString("d.M.yyyy");
            // The fix comes before the events are opened. Location is allowed, the list is left
            // and reopened, and only then is the filter opened, so the filter already knows the
            // position.
            var run = Run("gps 47.8095 13.055", "tap Veranstaltungen", "answer Allow", "back", "tap Veranstaltungen", "tap lblFilter", "screen",
                "tap lbl2Tage", "tap lblAnwenden", "screen",
                "tap lblFilter", "tap lblAb lblDatum", "type lblDatumWaehlen " + from, "tap OK", "tap lblAnwenden", "screen");

            // Part 1 is the filter dialog; the distance option shows 100 on the line below its
            // label.
            Assert.Contains("lblUmkreissuche\n100", run.Output.Split("== ")[1]);
            // Part 2 is the list filtered to the next two days, with no matching event.
            Assert.Contains("lblNoEntries", run.Output.Split("== ")[2]);
            Assert.DoesNotContain("Seefest mit Blasmusik", run.Output.Split("== ")[2]);
            // from a date chosen in the date dialog: the events from then on, not the one before it
            Assert.Contains("Flohmarkt am Kirchplatz", run.LastScreen);
            Assert.DoesNotContain("Seefest mit Blasmusik", run.LastScreen);
        }

        [Fact]
        public void GalleryPhotoGoesFullScreenToTheNextWithItsCredits()
        {
            // Opens photo 310 and goes forward twice to 312, then back once to 311.
            var run = Run("tap Fotogalerien", "tap Seefest 2024", "tap fileid=310", "tap lblWeiter", "tap lblWeiter", "screen", "tap lblZurueck", "screen");

            // the last photo offers no next one
            Assert.Contains("fileid=312", run.Output.Split("== ")[1]);
            // Part 1 is the dump at the third photo: it has no next button.
            Assert.DoesNotContain("lblWeiter", run.Output.Split("== ")[1]);
            Assert.Contains("fileid=311", run.LastScreen);
            Assert.Contains("Seefest 2024 – Bild 2", run.LastScreen);
            Assert.Contains("© Foto Huber", run.LastScreen);
            Assert.Contains("get fotoinfo ", string.Join("\n", run.Received));
        }

        [Fact]
        public void NewspaperOpensItsPdfAndPressReleaseOpens()
        {
            var run = FromMenu("Gemeindezeitung", "tap Gemeindezeitung Frühling", "tap btnOeffnen", "screen",
                "back", "tap sprshowmenu", "tap Presse", "screen", "tap Gemeinde erhält Umweltpreis", "screen",
                "back", "tap Neuer Kindergarten eröffnet", "screen");

            // The newspaper's PDF opens in the viewer from a local address, with the file path
            // checked separately.
            Assert.Contains("act=android.intent.action.VIEW dat=http://127.0.0.1", run.Output);
            Assert.Contains("/files/dokument.pdf", run.Output);
            // Dumps are, in order: the newspaper, the press list, one release and the file-less
            // release.
            Assert.Contains("- Neuer Kindergarten eröffnet", run.Output.Split("== ")[2]);
            var release = run.Output.Split("== ")[3];
            Assert.Contains("Musterdorf wurde für sein Radwegenetz ausgezeichnet.", release);
            Assert.Contains("dlgTitleDownload", release);
            // a release without a file offers none
            Assert.Contains("Neuer Kindergarten eröffnet", run.LastScreen);
            Assert.DoesNotContain("dlgTitleDownload", run.LastScreen);
        }

        [Fact]
        public void NoticeBoardFiltersByCategoryAndBuildingOfficeDocumentOpens()
        {
            // Dumps in order: the board filtered by category, the more-information view, and the
            // building office's document.
            var run = FromMenu("Amtstafel", "tap lblFilter", "tap lblAlle", "tap Gemeinderat", "tap lblAnwenden", "screen", "tap lblWeitereInformationen", "screen", "back",
                "back", "tap sprshowmenu", "tap Amtstafel Bauamt", "tap Bauamt", "tap Bebauungsplan Seewiese", "tap Plan", "screen");

            var board = run.Output.Split("== ")[1];
            Assert.Contains("Einladung zur Gemeinderatssitzung", board);
            Assert.DoesNotContain("Kundmachung Flächenwidmungsplan", board);
            // the more-information button shows the notice's text
            Assert.Contains("(web Auflage zur Einsicht)", run.Output.Split("== ")[2]);
            Assert.Contains("lblKommision\nBauamt", run.LastScreen);
            Assert.Contains("lblAnlagen\nPlan", run.LastScreen);
            Assert.Contains("DLGDOWNLOAD \"DOKUMENT.PDF\"", run.LastScreen);
        }

        [Fact]
        public void ResolutionsFilterByTypeAndYearAndOneOpensWithItsCommitteeAndAttachment()
        {
            // Both year labels are built at run time, so the filter taps name the current year and
            // the year before it.
            string year = System.DateTime.Today.Year.ToString(), lastYear = (System.DateTime.Today.Year - 1).ToString();
            var run = FromMenu("Beschlüsse", "screen", "tap lblFilter", "tap Top 25", "tap Bauausschuss", "tap lblAnwenden", "screen",
                "tap lblFilter", "tap " + year, "tap " + lastYear, "tap lblAnwenden", "screen",
                "tap lblFilter", "tap Bauausschuss", "tap Alle", "tap lblAnwenden", "tap Beschluss Budget", "tap Plan", "screen");

            Assert.Contains("get billboardList ", string.Join("\n", run.Received));
            // this year's resolutions at first, then the type's, then none of that type last year
            var screens = run.Output.Split("== ");
            // Screens 1 to 3 follow the first three dumps: the initial list, the list filtered by
            // type, and the list after the year taps.
            Assert.Contains("- Beschluss Radweg", screens[1]);
            Assert.DoesNotContain("Beschluss Budget", screens[1]);
            Assert.Contains("- Beschluss Gehsteig Seestraße", screens[2]);
            Assert.DoesNotContain("Beschluss Radweg", screens[2]);
            Assert.Contains("lblNoEntries", screens[3]);
            Assert.Contains("lblKommision\nGemeinderat", run.LastScreen);
            Assert.Contains("lblAnlagen\nPlan", run.LastScreen);
            Assert.Contains("DLGDOWNLOAD \"DOKUMENT.PDF\"", run.LastScreen);
        }

        [Fact]
        public void MinutesAndArchiveOfferTheirFiles()
        {
            var run = FromMenu("Sitzungsprotokolle", "tap Protokoll Gemeinderat März", "tap dlgTitleDownload", "screen",
                "tap btnNo", "back", "back", "tap sprshowmenu", "tap Archiv", "tap Chronik 1950–2000", "tap dlgTitleDownload", "screen");

            // The minutes' download dialog shows the file title in upper case, checked across the
            // whole Output.
            Assert.Contains("DLGDOWNLOADOPEN \"PROTOKOLL MÄRZ\"", run.Output);
            Assert.Contains("Die Ortschronik als Download.", run.LastScreen);
            Assert.Contains("DLGDOWNLOADOPEN \"CHRONIK\"", run.LastScreen);
        }

        [Fact]
        public void RegulationsFilterByCategoryAndOfferTheFile()
        {
            var run = FromMenu("Verordnungen", "tap lblFilter", "tap lblAlle", "tap Friedhof", "tap lblAnwenden", "screen",
                "tap Friedhofsordnung", "tap dlgTitleDownload", "screen");

            // Part 1 is the list filtered to the cemetery category, without the dog regulation.
            Assert.DoesNotContain("Hundehaltungsverordnung", run.Output.Split("== ")[1]);
            Assert.Contains("DLGDOWNLOADOPEN \"FRIEDHOFSORDNUNG\"", run.LastScreen);
        }

        [Fact]
        public void ElectionShowsTurnoutPartiesAndADistrict()
        {
            var run = FromMenu("Wahlen", "tap Gemeinderatswahl", "screen", "tap Sprengel 1", "screen");

            var result = run.Output.Split("== ")[1];
            // Turnout is shown with three decimals and party results with two; both use a decimal
            // comma.
            Assert.Contains("1830 (79,565%)", result);
            Assert.Contains("812 (45,10%)", result);
            // The election detail request carries its number, read from the election requests
            // alone.
            Assert.Contains("detailonr=4111", Sent(run, "Wahlen"));
            Assert.Contains("950 (79,167%)", run.LastScreen);
        }

        [Fact]
        public void VideoOpens()
        {
            var run = FromMenu("Videos", "tap Musterdorf von oben", "screen");

            Assert.Contains("Ein Flug über den See.", run.LastScreen);
        }

        [Fact]
        public void TenderShowsItsFormsAndOpensOne()
        {
            // The tender's file is downloaded and opened, and then a form listed with the tender
            // is opened.
            var run = FromMenu("Ausschreibungen", "tap Stellenausschreibung Bauhof", "tap dlgTitleDownload", "screen", "tap btnOeffnen", "tap Bauansuchen", "screen");

            Assert.Contains("Wir suchen eine Mitarbeiterin / einen Mitarbeiter für den Bauhof.", run.LastScreen);
            Assert.Contains("- Bauansuchen | Bauen", run.LastScreen);
            // The download dialog with the file title and size appears in an earlier dump, so the
            // whole Output is checked.
            Assert.Contains("DLGDOWNLOADOPEN \"AUSSCHREIBUNG BAUHOF\" 12 KB", run.Output);
            Assert.Contains("act=android.intent.action.VIEW dat=http://127.0.0.1", run.Output);
            Assert.Contains("/files/dokument.pdf", run.Output);
            Assert.Contains("act=android.intent.action.VIEW", run.LastScreen);
        }
    }
}
