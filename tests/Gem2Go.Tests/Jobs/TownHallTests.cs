/*
 * Each test drives the app from its start through AppRun with a script of commands: taps, typed
 * text, answers to permission prompts, GPS fixes, photos and back keys. Run always opens
 * Musterdorf's menu first. A test that leaves a page therefore taps "sprshowmenu" again before
 * picking the next item. Afterwards the printed output is cut at each "== " marker into one block
 * per "screen" command, and the texts each block must hold are checked. run.Received, the requests
 * that reached the back end, is searched by function name and parameters.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Gem2Go.Tests.Start;
using Xunit;

namespace Gem2Go.Tests.Jobs
{
    /// <summary>Town hall and services (departments, offices, responsibilities, officials, dates, fees and forms, procedures, glossary, town info, citizen requests, waste calendar, emergency services), run from the program's start.</summary>
    public class TownHallTests
    {
        // on Musterdorf's start page, the menu open
        static AppRun Run(params string[] commands) => AppRun.InMusterdorf(new[] { "tap sprshowmenu" }.Concat(commands).ToArray());

        // each screen command printed the texts given for it
        static void AssertScreens(AppRun run, params string[][] texts)
        {
            // Skip(1) drops the text printed before the first marker, so screens[i] is the output
            // of the i-th "screen" command. Tests that split Output themselves keep that leading
            // part, so there index 1 is the first screen.
            var screens = run.Output.Split("== ").Skip(1).ToArray();
            // Checking the count first makes a missing or extra "screen" fail at once, instead of
            // shifting every expected text onto the wrong block.
            Assert.Equal(texts.Length, screens.Length);
            // Texts are found as substrings in any order within their own block, so a short text
            // such as "Bauamt" also passes when it is only part of a longer line.
            for (int i = 0; i < texts.Length; i++)
                foreach (string text in texts[i])
                    Assert.Contains(text, screens[i]);
        }

        [Fact]
        public void DepartmentShowsItsPersonsFormsResponsibilitiesRegulationsAndFeesAndCalls()
        {
            // the small map's pin (the third "Bauamt" on the page) opens the full map
            var run = Run("tap Abteilungen", "screen", "tap Bauamt", "tap +43 6212 1234-30", "screen", "tap Contactblock", "tap txtEmailSenden",
                "tap Contactblock", "tap actionSaveContact", "answer Allow", "tap actionSaveContact", "tap lblJa", "screen", "tap Bauamt #3", "screen", "back", "tap Bauansuchen einreichen");

            // The second block holds the dial intent because the phone number is tapped before
            // that "screen". The third block shows the mail intent, the contact stored through the
            // contacts provider and the success toast, after the save is tapped again once the
            // permission prompt was allowed.
            AssertScreens(run, new[] { "Bürgerservice und Meldeamt", "Bauamt" },
                new[] { "Peter Winkler", "Bauansuchen | Bauen", "Bauansuchen einreichen", "Friedhofsordnung", "Kanalbenützungsgebühr", "dat=tel:+436212123430" },
                new[] { "dat=mailto:bauamt@musterdorf.example", "stored: content://com.android.contacts/data: vnd.android.cursor.item/name, Bauamt", "toast: statusContactSaveOk" },
                new[] { "lblKarte", "(pin Bauamt)" });
            // The department page and the contact block are each loaded by a separate back-end
            // call, and each call carries the opened entry through its detailonr parameter.
            Assert.Contains(run.Received, r => r.StartsWith("get ABTEILUNGDETAIL ") && r.Contains("detailonr=5102"));
            Assert.Contains(run.Received, r => r.StartsWith("get kontaktDetail ") && r.Contains("detailonr=5302"));
        }

        [Fact]
        public void FacilityShowsItsFormsByCategory()
        {
            // Refusing the location prompt still lets the facilities list open, and the first
            // block lists both facilities.
            var run = Run("tap Einrichtungen", "answer Deny", "screen", "tap Bauhof Musterdorf", "screen");

            // The second block is the Bauhof's detail, where its forms are grouped under a
            // category heading ("Meldewesen" above "Meldezettel").
            AssertScreens(run, new[] { "Bauhof Musterdorf", "Strandbad Musterdorf" }, new[] { "Industriestraße 5", "Meldewesen", "Meldezettel" });
            // The forms shown on the facility page come from their own GetFormView request for
            // that facility.
            Assert.Contains(run.Received, r => r.StartsWith("get GetFormView ") && r.Contains("detailonr=5501"));
            // the opening hours and the other times show once each
            Assert.Single(Regex.Matches(run.LastScreen, "Mo–Do 7–16 Uhr"));
            // Regex.Matches is used only as an occurrence count. Neither pattern holds a regex
            // metacharacter, so both match literally, and a block rendered twice would give two
            // matches.
            Assert.Single(Regex.Matches(run.LastScreen, "Abfallannahme"));
        }

        [Fact]
        public void ResponsibilityShowsItsStaffAndForms()
        {
            // The responsibility's form is opened and its screen printed, and then a staff member
            // is tapped. The final tap prints no screen of its own, so its person request is
            // checked through Received below.
            var run = Run("tap Zuständigkeiten", "tap Hauptwohnsitz anmelden", "tap Meldezettel", "screen", "tap Maria Eder");

            // a form's file opens in the device's viewer
            AssertScreens(run, new[] { "Lichtbildausweis", "Maria Eder", "Meldewesen", "Meldezettel", "act=android.intent.action.VIEW dat=http://127.0.0.1:", "/files/dokument.pdf" });
            // Tapping a person on the responsibility page loads that person through personDetail.
            Assert.Contains(run.Received, r => r.StartsWith("get personDetail ") && r.Contains("detailonr=5005"));
        }

        [Fact]
        public void OfficialAndCommitteeWithItsMembersOpen()
        {
            // Five screens are printed: the officials list, one official, a committee, the staff
            // list and a staff member's contact actions after phone and mail were tapped.
            var run = Run("tap Gemeindeführung", "screen", "tap Bürgermeisterin", "screen", "back", "tap sprshowmenu", "tap Gremien", "tap Gemeinderat", "screen", "tap Franz Lechner",
                "tap sprshowmenu", "tap Mitarbeiter", "screen", "tap Maria Eder", "tap Contactblock", "tap actionTelefon", "tap txtEmailSenden", "screen");

            // Officials are listed as "- name | function". The committee block must show both
            // member groups, and the last block gathers the room plus the dial and mail intents
            // triggered before its "screen".
            AssertScreens(run, new[] { "- Anna Huber | Bürgermeisterin", "- Josef Maier | Vizebürgermeister" }, new[] { "Anna Huber", "Bürgermeisterin" },
                new[] { "19 Mitgliedern", "Mitglieder", "Franz Lechner", "Ersatzmitglieder", "Josef Maier" }, new[] { "- Maria Eder | Bürgerservice", "- Franz Lechner | Gemeinderat" },
                new[] { "lblRaum", "Zimmer 5", "dat=tel:+436212123440", "dat=mailto:buergerservice@musterdorf.example" });
            // a committee's members are no officials of their own
            Assert.DoesNotContain("| Mitglieder", run.Output.Split("== ")[1]);
            // Opening an official and a committee member each sends its own detail request, told
            // apart by the function name.
            Assert.Contains(run.Received, r => r.StartsWith("get FuehrungspersonDetail ") && r.Contains("detailonr=5001"));
            Assert.Contains(run.Received, r => r.StartsWith("get personDetail ") && r.Contains("detailonr=5006"));
        }

        [Fact]
        public void OfficialDateIsSavedInTheCalendarOnceAllowed()
        {
            // The calendar save is tapped again after each permission answer and confirmation
            // dialog. Only the last "screen" shows the event stored through the calendar provider
            // with its success toast.
            var run = Run("tap Sprechzeiten", "screen", "back", "tap sprshowmenu", "tap Amtliche Termine", "tap Gemeinderatssitzung", "screen", "tap actionCalender", "tap lblPushVerwalten",
                "tap sprsavetermin", "answer Allow", "tap sprsavetermin", "tap btnOk", "answer Allow", "tap sprsavetermin", "tap btnOk", "screen");

            // The first block is the office hours page, whose general and per-person times both
            // appear. The second is the opened council meeting.
            AssertScreens(run, new[] { "Parteienverkehr", "Mo–Fr 8–12 Uhr", "Bürgermeisterin Anna Huber", "Di 17–19 Uhr" }, new[] { "Gemeinderatssitzung", "Öffentliche Sitzung" },
                new[] { "stored: content://com.android.calendar/events: Gemeinderatssitzung", "toast: statusEventSaveOk" });
        }

        [Fact]
        public void FormWithALinkOpensItAndGrantListsItsForms()
        {
            // Four screens are printed: a fee, a form whose entry is a link, the forms list
            // filtered to "Bauen", and a grant with its contact and forms.
            var run = Run("tap Gebühren", "tap Kanalbenützungsgebühr", "screen", "back", "tap sprshowmenu", "tap Formulare", "tap Antrag Heizkostenzuschuss online", "screen",
                "tap lblFilter", "tap lblAlle", "tap Bauen", "tap lblAnwenden", "screen", "back", "tap sprshowmenu", "tap Förderungen", "tap Förderung Photovoltaik", "screen");

            // Tapping the online form prints a view intent with its URL rather than a detail page,
            // so the intent is checked in the same block as the list.
            AssertScreens(run, new[] { "2,95 €", "Pro Kubikmeter", "Peter Winkler" }, new[] { "Meldezettel | Meldewesen", "dat=https://www.musterdorf.example/formulare/heizkosten" },
                new[] { "- Bauansuchen | Bauen" }, new[] { "100 Euro pro kWp", "Peter Winkler", "Bauansuchen" });
            // Index 3 of the raw split is the third screen, the forms list after the "Bauen"
            // filter, so the "Meldewesen" form must be gone from it.
            Assert.DoesNotContain("Meldezettel", run.Output.Split("== ")[3]);
        }

        [Fact]
        public void ProceduresFilterByCategoryAndALifeSituationLinksItsPage()
        {
            // The filter is cleared with lblAlle before one category is picked. The life-situation
            // page is then left through an in-page link whose fragment names another situation.
            var run = Run("tap Amtswege", "tap lblFilter", "tap lblAlle", "tap Verkehr", "tap lblAnwenden", "screen", "tap Parkkarte für Anrainer", "tap Copyright", "screen",
                "back", "back", "tap sprshowmenu", "tap Lebenslagen", "tap Geburt", "tap https://www.musterdorf.example/buergerservice#category=lebenslage&lk=umzug", "screen");

            // a procedure opens its link; the provider is named
            AssertScreens(run, new[] { "Parkkarte für Anrainer" }, new[] { "dat=https://www.amtswege.example/parkkarte", "lblServiceVon" }, new[] { "Hund anmelden" });
            // Index 1 is the procedures list filtered to "Verkehr", so a procedure from another
            // category must not show.
            Assert.DoesNotContain("Reisepass", run.Output.Split("== ")[1]);
            // The link's fragment value lk=umzug is passed on as a request parameter for the
            // linked situation's list.
            Assert.Contains(run.Received, r => r.StartsWith("get LebenslagenDetailList ") && r.Contains("lk=umzug"));
        }

        [Fact]
        public void GlossaryFiltersBySourceAndOpensAnEntry()
        {
            // The glossary is filtered to entries from the source "Land" before an entry is
            // opened.
            var run = Run("tap Glossar", "tap lblFilter", "tap lblAlle", "tap Land", "tap lblAnwenden", "screen", "tap Meldezettel", "screen");

            AssertScreens(run, new[] { "Meldezettel | Land" }, new[] { "An- und Abmeldung" });
            // The filtered glossary list must leave out entries from other sources.
            Assert.DoesNotContain("Flächenwidmungsplan", run.Output.Split("== ")[1]);
        }

        [Fact]
        public void TownInfoCallsAndWeatherShowsItsForecast()
        {
            // The town info's address is tapped once to raise the location prompt and again to
            // open the map. Afterwards the forecast is reached twice, from the menu's weather item
            // and from the temperature shown on the start page.
            var run = Run("tap Gemeindeinfo", "tap Contactblock", "tap actionTelefon", "screen",
                "tap Hauptplatz 1", "answer Allow", "tap Hauptplatz 1", "tap lblJa", "tap (map", "screen", "back", "back", "tap sprshowmenu", "tap Wetter", "screen", "tap sprshowstartseite", "tap 4°C / 14°C", "screen");

            // The call action puts a dial intent into the first block. The map block also lists
            // the phone entry, and both weather visits must show the forecast.
            AssertScreens(run, new[] { "Hauptplatz 1", "(pin Marktgemeinde Musterdorf am See)", "dat=tel:+4362121234" },
                new[] { "lblKarte", "(pin Marktgemeinde Musterdorf am See)", "phone_v2, +43 6212 1234, Telefon" }, new[] { "lblWetter", "14°" }, new[] { "lblWetter", "Nachmittag" });
            // Opening the weather page also fetches weather warnings.
            Assert.Contains(run.Received, r => r.StartsWith("get wetterWarnungDetail "));
            // the start page's weather opens the forecast too
            Assert.DoesNotContain("DAS IST LOS", run.LastScreen);
        }

        [Fact]
        public void CitizenRequestWithPhotoAndPositionIsSentAndEarlierRequestsWithAnswersList()
        {
            // The photo is written to the temp directory so the "photo" command can hand a real
            // file to the camera step.
            string photo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "townhall-photo.png");
            System.IO.File.WriteAllBytes(photo, System.Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEklEQVR4nGP438CAFWEXHbQSAKmzX8FBxi1QAAAAAElFTkSuQmCC"));
            // Camera and position buttons are each tapped once to raise the permission prompt and
            // once more to act. The GPS fix is fed between the two position taps, and after
            // sending, the earlier requests are opened and answered.
            var run = Run("tap Bürgermeldung", "type frmName* Max Muster", "type frmEMail* max@example.org", "type frmBetreff* Laterne",
                "tap lblKeineAuswahl", "tap Straßenbeleuchtung", "type lblPlaceholderAnfrageText Die Laterne ist dunkel.",
                "tap btnCamera", "answer Allow", "tap btnCamera", "photo " + photo, "tap btnGetPosition", "answer Allow", "gps 47.81 13.06", "tap btnGetPosition",
                "tap frmSend", "screen", "tap lblNein", "tap Straßenlaterne defekt", "screen", "tap btnAntworten", "screen");

            // The first block is the sent-confirmation dialog. The third shows the reply form with
            // the subject prefilled as "AW: " plus the earlier request's title.
            AssertScreens(run, new[] { "DLGSUCANFRAGESENTGETPUSH" }, new[] { "Die Laterne vor Seestraße 4", "Die Lampe wurde getauscht." }, new[] { "<frmBetreff*> AW: Straßenlaterne defekt" });
            // Single also proves the request was sent exactly once. Its text carries the typed
            // subject, an attached file name and the latitude fed through "gps".
            string sent = run.Received.Single(r => r.StartsWith("set anfrage-json "));
            Assert.Contains("betreff=Laterne", sent);
            Assert.Contains("filename0=", sent);
            Assert.Contains("lat=47.81", sent);
        }

        [Fact]
        public void WasteCollectionTypesAndEmergencyServicesAndNumbersList()
        {
            // Six screens cover waste types, one type's collections, a pharmacy's duties, a duty's
            // detail after its call action, the emergency numbers and one number's detail with its
            // dial action.
            var run = Run("tap Abfuhrtermine", "screen", "tap Biomüll", "screen", "back", "back", "tap sprshowmenu", "tap Notdienste", "tap Apotheke zum See", "screen",
                "tap 08:00 - 08:00", "tap Contactblock", "tap actionTelefon", "screen",
                "back", "tap sprshowmenu", "tap Notrufnummern", "screen", "tap Feuerwehr", "tap Contactblock", "tap actionTelefon", "screen");

            // a waste type lists its own collections; a service lists its duties, a duty opens its detail
            AssertScreens(run, new[] { "Restmüll", "Biomüll", "Altpapier" }, new[] { "Biomüll | 06:00" }, new[] { "Apotheke zum See |" },
                new[] { "lblNotdienstZeiten", "Mag. Klara Seebacher", "(pin Apotheke zum See)", "dat=tel:+4362122222" },
                new[] { "- Euro-Notruf", "- Feuerwehr", "- Rettung" }, new[] { "Bei Brand und technischen Notfällen.", "act=android.intent.action.DIAL dat=tel:122" });
            // Index 2 is the second screen, the bio waste collections, which must not include
            // residual waste.
            Assert.DoesNotContain("Restmüll", run.Output.Split("== ")[2]);
            // Index 3 is the pharmacy's duty list, which must not list a different service.
            Assert.DoesNotContain("Ärztenotdienst", run.Output.Split("== ")[3]);
        }

        [Fact]
        public void WasteCalendarByAddressListsTheHouseNumbersCollectionsWithRemindersAndAMonthView()
        {
            // The day of the month four days ahead is tapped as a cell label in the month view.
            // For example, on the 10th the label tapped is "14".
            string day = System.DateTime.Today.AddDays(4).Day.ToString();
            // "sprpush #2" switches on a reminder for the list's first collection entry. Later the
            // zones are toggled and applied to swap the shown address's collection types.
            var run = Run("tap Abfuhr nach Adresse", "tap lblAnwenden", "tap lblJa", "tap sprpush #2", "screen", "tap Biomüll", "tap sprpush", "tap " + day, "screen",
                "back", "tap lblPushVerwalten", "tap Seestraße (Zone 1)", "tap Bahnhofstraße (Zone 2)", "tap lblAnwenden", "screen");

            // Seestraße 1 has residual waste, bio waste and paper collected; a reminder is switched on for the first entry, and in its detail for bio waste
            AssertScreens(run, new[] { "- (icon sprpush sprdeaktivieren) | Restmüll", "| Biomüll", "| Altpapier" },
                new[] { "lblTerminserie", "- Biomüll | 06:00 - 18:00" }, new[] { "| Gelber Sack", "| Restmüll" });
            // Index 1 is the first address's calendar, which has no yellow bag.
            Assert.DoesNotContain("Gelber Sack", run.Output.Split("== ")[1]);
            // After the zones change, the last calendar must drop bio waste.
            Assert.DoesNotContain("Biomüll", run.LastScreen);
            // The calendar is requested once per set of collection types, one set before and one
            // after the zone change.
            Assert.Contains(run.Received, r => r.StartsWith("get kalenderAdresseGet ") && r.Contains("typeids=101,102,104"));
            Assert.Contains(run.Received, r => r.StartsWith("get kalenderAdresseGet ") && r.Contains("typeids=101,103,104"));
            // Switching on a reminder registers a push tag with the back end for the collection
            // entry's onr.
            Assert.Contains(run.Received, r => r.StartsWith("set registertag ") && r.Contains("onr=7403"));
        }

        [Fact]
        public void WasteCalendarByAddressStartsAtTheAddressChosenForStreetPush()
        {
            // Choosing street, house number and a push option stores an address that the waste
            // calendar later opens with.
            var run = Run("tap Straßen-Push", "tap lblPushStrasseHeader", "tap lblStrasseWaehlen", "type searchInList Bahn", "tap Bahnhofstraße", "tap 2", "tap 8",
                "tap sprshowmenu", "tap Abfuhr nach Adresse", "screen");

            // Bahnhofstraße 8's collections, with its yellow bag, load at once; the list's first address, Seestraße 1, has none
            Assert.Contains("| Gelber Sack", run.LastScreen);
            // No apply button on the last screen shows that no address choice was asked for and
            // the collections loaded directly.
            Assert.DoesNotContain("lblAnwenden", run.LastScreen);
        }

        [Fact]
        public void FacilitiesFilterByDistanceFromTheOwnPositionAndShowOnTheMap()
        {
            // the position is allowed on the first visit; the list offers the radius from the next one on
            var run = Run("gps 47.81 13.06", "tap Einrichtungen", "answer Allow", "back", "tap sprshowmenu", "tap Einrichtungen",
                "tap lblFilter", "type lblUmkreissuche 1", "tap lblAnwenden", "screen", "tap sprshowmap", "screen",
                "tap lblShowList", "tap Strandbad Musterdorf", "tap Contactblock", "tap txtEmailSenden", "screen");

            // The three blocks show the list within the 1 km radius, the same result as map pins,
            // and the facility reopened from the list with its mail intent.
            AssertScreens(run, new[] { "- Strandbad Musterdorf" }, new[] { "(pin Strandbad Musterdorf)" }, new[] { "Seestraße 1", "dat=mailto:strandbad@musterdorf.example" });
            // Index 1 and index 2 are the filtered list and its map, and neither may include the
            // facility outside the radius.
            Assert.DoesNotContain("Bauhof", run.Output.Split("== ")[1]);
            Assert.DoesNotContain("Bauhof", run.Output.Split("== ")[2]);
        }

        [Fact]
        public void CitizenRequestTakesItsPositionFromTheMapAndLinksThePrivacyNoteAndAMissingServiceIsAskedFor()
        {
            var run = Run("tap Bürgermeldung", "tap zentero://datenschutzlist", "screen", "back",
                "type frmName* Max Muster", "type frmEMail* max@example.org", "type frmBetreff* Bank", "type lblPlaceholderAnfrageText Die Bank ist kaputt.",
                "tap (map", "screen", "tap frmSend", "tap lblNein", "tap sprshowmenu", "tap Parkplatz-Info", "screen", "tap btnYes", "screen");

            // The privacy link opens the responsible-party page. A map tap sets a marker, and
            // tapping a service that is not offered raises a prompt whose confirmation shows its
            // dialog.
            AssertScreens(run, new[] { "Für den Inhalt verantwortlich" }, new[] { "(pin lblMarker)" }, new[] { "lblNotAvailableTextHdr", "btnYes" }, new[] { "DLGSUCNOTAVAILABLE" });
            // Since no GPS fix was fed in this test, the latitude sent comes from the marker set
            // on the map.
            string sent = run.Received.Single(r => r.StartsWith("set anfrage-json "));
            Assert.Contains("lat=47.8095", sent);
            // Confirming the missing-service prompt sends a notavailable request.
            Assert.Contains(run.Received, r => r.StartsWith("set notavailable "));
        }

        [Fact]
        public void WasteReminderOfOneTypeIsSentForTheChosenTimeAndACollectionIsSavedInTheCalendar()
        {
            // the time picker closed with the back key opens again
            var run = Run("tap Abfuhr nach Adresse", "tap sprclicktoopen", "back", "tap sprclicktoopen", "tap lblPushDateTwoDay", "tap 07", "tap 30", "tap OK", "screen",
                "tap lblAnwenden", "tap lblJa", "tap sprpush #4", "tap Biomüll", "tap sprsavetermin", "answer Allow", "tap sprsavetermin", "tap btnOk",
                "answer Allow", "tap sprsavetermin", "tap btnOk", "screen");

            // The first block shows the reminder's day choice and time as picked after the time
            // picker was reopened. The second shows two calendar events saved together.
            AssertScreens(run, new[] { "lblPushDateTwoDay lblUm 07:30lblClock" }, new[] { "stored: content://com.android.calendar/events: Biomüll", "toast: statusEventsSaveOk 2" });
            // two days ahead at 07:30, kept as a time after 1 January 2000
            long at = (long)new System.DateTime(2000, 1, 1, 7, 30, 0, System.DateTimeKind.Local).AddDays(-2).ToUniversalTime().Subtract(new System.DateTime(1970, 1, 1)).TotalMilliseconds;
            // The expected pushdate is milliseconds since the Unix epoch: the base day in the
            // existing comment, moved back two days and set to 07:30 local time, converted to UTC.
            // A change of the lead days, the picked time or the local conversion alters the
            // number.
            Assert.Contains(run.Received, r => r.StartsWith("set registertag ") && r.Contains("onr=7403") && r.Contains("pushdate=" + at));
        }

        // the code's own answers to a user's mistakes: a request with empty required fields, a refused contacts permission
        [Fact]
        public void EmptyRequestIsRefusedAndARefusedPermissionSavesNoContact()
        {
            // Only the name is typed before sending. The contact save is tried again after the
            // permission was denied.
            var run = Run("tap Bürgermeldung", "type frmName* Max Muster", "tap frmSend", "screen",
                "back", "tap sprshowmenu", "tap Abteilungen", "tap Bauamt", "tap Contactblock", "tap actionSaveContact", "answer Deny", "tap actionSaveContact", "screen");

            // The first block lists errors for the empty mail and subject fields. The second still
            // offers the save action after the refusal.
            AssertScreens(run, new[] { "FRMERROREMAIL FRMEMAIL*", "FRMERRORREQUIREDFIELD FRMBETREFF*" }, new[] { "actionSaveContact" });
            // The typed name must raise no required-field error.
            Assert.DoesNotContain("FRMERRORREQUIREDFIELD FRMNAME*", run.Output.Split("== ")[1]);
            // A refused form never reaches the back end.
            Assert.DoesNotContain(run.Received, r => r.StartsWith("set anfrage-json"));
            // The success toast must appear nowhere in the output, so no contact was saved.
            Assert.DoesNotContain("statusContactSaveOk", run.Output);
        }
    }
}
