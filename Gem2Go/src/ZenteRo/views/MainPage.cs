/*
 * Routes every navigation request of the main page. It sorts the event args sent by views into
 * content loads, actions, URL loads and bottom sheets, and rewrites them where a link or deep-link
 * parameter calls for another target. Each request then becomes either a device or web action, or
 * a new view pushed onto the viewContainers stack. All requests share page state:
 * instanceHttpConnection, instanceMenuItems, the container stack, busyIndicator and several static
 * App and Tools flags. Deep links, permission grants and back navigation re-enter
 * MainPage_SwitchContent with new args.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Gem2Go.views;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Gem2Go.Contracts.Views;
using zentero.data;
using zentero.data.sql;
using Gem2Go.views.Xaml.Talberex.Detail;
using Gem2Go.ViewModels.Talberex.Detail;
using Newtonsoft.Json;
using Xamarin.Forms.PancakeView;
using Syncfusion.SfRotator.XForms;
using System.IO;
using Syncfusion.SfCalendar.XForms;

namespace Gem2Go.views
{
	public partial class MainPage : ContentPage
	{
        /// <summary>
        /// Every return inside the try block passes through the finally block at the end, so an
        /// early exit still hides the busy indicator unless busyShown was set. Recursive calls with
        /// rewritten args run to completion, including their own finally block, before the outer
        /// call goes on. The sender is passed on to those calls and decides a few cases, such as
        /// the intro and the settings page.
        /// </summary>
        private void MainPage_SwitchContent(object sender, EventArgs e)
        {
            // Read before anything is pushed, so it is the view the user is leaving. Last() throws
            // on an empty stack, so at least one container must already exist when this method
            // runs.
            MainPageViewContainer currentViewContainer = viewContainers.Last();

            // The idle timer restarts for every request except four: a fotogalerie load flagged as
            // idle slideshow, a kiosk load, a load whose function is zusatzseiteWbWebapp, and a
            // BarriereFreiheitsView load with TypId 1. A fotogalerie load without the slideshow
            // flag still restarts the timer.
            if ((!(e is fotogalerieDetailView.LoadContentFotogalerieEventArgs)||
                !(e as fotogalerieDetailView.LoadContentFotogalerieEventArgs).IsIdleTimerSlideshow) &&
                !(e is kioskView.LoadContentKioskEventArgs) &&
                !((e is LoadContentEventArgs) && ((LoadContentEventArgs)e).TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.zusatzseiteWbWebapp) &&
                !((e is LoadContentEventArgs) && ((LoadContentEventArgs)e).Target == LoadContentEventArgs.SwitchTarget.BarriereFreiheitsView && e is LoadContentEventArgs && ((LoadContentEventArgs)e).TypId == 1))
                resetIdleTimer();

            // Cleared on every request; among the branches below only GemeindeManage sets it back
            // to true.
            RemovePanGestureRecognizer = false;

            // Menu toggles leave the back button as it is. For all other requests the back button
            // is made accessible, except when the view being left is the municipality start view,
            // kiosk mode is off (KioskGnr 0) and the default world is active.
            if (!(e is LoadContentEventArgs) || (e is LoadContentEventArgs && ((LoadContentEventArgs)e).Target != LoadContentEventArgs.SwitchTarget.MenuView))
                SetBackButtonAccessibility((currentViewContainer != null && currentViewContainer.Content is IGemeindeStartView && App.KioskGnr == 0 && Tools.eWorlds == Tools.Worlds.Default) ? false : true);

            // At most one container is chosen per call, and the finally block shows it.
            MainPageViewContainer nextViewContainer = null;
            // These locals hold the four kinds of request this method understands. One event can
            // fill more than one of them: the fotogalerie and kiosk event args are
            // LoadContentEventArgs too and are used through lcd below.
            MasterDetailView.ActionLoadEventArgs ale = null;
            LoadContentEventArgs lcd = null;
            LoadContentByUrlEventArgs bclcd = null;
            LoadBottomInfoSheetEventArgs bisd = null;

            // Set by branches whose view keeps the busy indicator on while it loads. While it is
            // false, the finally block hides the indicator.
            bool busyShown = false;
            // Ends up as ViewStackClearParents of the pushed container. Several branches set it,
            // and the list and detail paths at the end compute it again from the view and source.
            bool keepMenuOnStack = false;
            try
            {

                // Plain type tests rather than a switch, so subclasses of LoadContentEventArgs
                // land in lcd as well.
                if (e is MasterDetailView.ActionLoadEventArgs)
                    ale = e as MasterDetailView.ActionLoadEventArgs;

                if (e is LoadContentEventArgs)
                    lcd = e as LoadContentEventArgs;

                if (e is LoadContentByUrlEventArgs)
                    bclcd = e as LoadContentByUrlEventArgs;

                if (e is LoadBottomInfoSheetEventArgs)
                    bisd = e as LoadBottomInfoSheetEventArgs;

                // Any other EventArgs type is ignored; the finally block still hides the busy
                // indicator.
                if (lcd == null && ale == null && bclcd == null && bisd == null)
                    return;

                // Bottom sheets are shown without touching the stack and skip all of the logic
                // below.
                if (bisd != null)
                {
                    ShowBottomInfoSheet(sender, bisd);
                    return;
                }


                if (lcd != null)
                {
                    // Status bar reloads and the accessibility view return before any of the link
                    // rewriting below.
                    if (lcd.Target == LoadContentEventArgs.SwitchTarget.ReloadStatusBar)
                    {
                        ReloadStatusBar();
                        return;
                    }

                    if (lcd.Target == LoadContentEventArgs.SwitchTarget.BarriereFreiheitsView)
                    {
                        LoadBarriereFreiheitsView();
                        return;
                    }
                }

                if (bclcd != null)
                {
                    // URL loads that point at either of the two listed paths become a generic
                    // in-app web view. bclcd is set to null so that the URL branch at the end of
                    // the try block does not handle the same request a second time.
                    if (bclcd.Url != null && (bclcd.Url.Contains("campaigns-one.example/kampagne/") || bclcd.Url.Contains("campaigns-two.example/kampagne/")))
                    {
                        lcd = new LoadContentEventArgs();
                        lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.generischView;
                        // The URL travels on as an htmlLinkItem source, which the generic view
                        // case later takes as its source item.
                        lcd.SourceItemData = new htmlLinkItem { Url = bclcd.Url };
                        lcd.Target = LoadContentEventArgs.SwitchTarget.GenericView;
                        bclcd = null;
                    }
                }

                if (lcd != null)
                {
                    // Prüfen ob es sich um einen Deeplink aus einem maschinenlesbaren Code handelt (oben)
                    if ((lcd.SourceItemData is App.AppStartParameter) && ((App.AppStartParameter)lcd.SourceItemData).MenuKachelId > 0)
                    {
                        // A start parameter whose tile id is 0 or less is not marked as a deep
                        // link.
                        lcd.DeepLinkFromAppLinker = true;
                    }

                    // Highlight and bonus scan requests from a tile with an external link open
                    // that link in the generic in-app web view. This happens when the tile asks
                    // for native opening or the link contains one of the two listed odata paths.
                    // Replacing the menuItem with an htmlLinkItem also keeps the menuItem check
                    // further down from turning the request into an external web action.
                    if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.highlight || lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.qrScanBonus)
                    {
                        if (lcd.SourceItemData is menuItem)
                        {
                            if (!string.IsNullOrEmpty(((menuItem)lcd.SourceItemData).ExternalLink))
                            {
                                if (((menuItem)lcd.SourceItemData).OpenNativ ||
                                   ((menuItem)lcd.SourceItemData).ExternalLink.Contains("campaigns-one.example/odata-torrevia/corona") ||
                                   ((menuItem)lcd.SourceItemData).ExternalLink.Contains("campaigns-two.example/odata-torrevia/corona"))
                                {
                                    lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.generischView;
                                    lcd.SourceItemData = new htmlLinkItem { Url = ((menuItem)lcd.SourceItemData).ExternalLink };
                                }
                            }
                        }
                    }

                    // A deep link with a tile id is looked up among the loaded tiles. When no tile
                    // matches or the tiles are not loaded, the start parameter stays the source.
                    if (lcd.SourceItemData is App.AppStartParameter && instanceMenuItems != null && ((App.AppStartParameter)lcd.SourceItemData).MenuKachelId > 0)
                        if (instanceMenuItems.Any(i => i.KachelId == ((App.AppStartParameter)lcd.SourceItemData).MenuKachelId))
                        {
                            menuItem menuItemFound = instanceMenuItems.FirstOrDefault(i => i.KachelId == ((App.AppStartParameter)lcd.SourceItemData).MenuKachelId);
                            // For highlights only a tile that opens natively and has a link is
                            // redirected, with the tile text as extra header. Other highlight
                            // tiles keep the start parameter as source.
                            if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.highlight)
                            {
                                if (menuItemFound.OpenNativ && !string.IsNullOrEmpty(menuItemFound.ExternalLink))
                                {
                                    lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.generischView;
                                    lcd.SourceItemData = new htmlLinkItem { Url = menuItemFound.ExternalLink, additionalHeader = menuItemFound.Text };
                                }
                            }
                            else
                            {
                                // For every other function the request goes on as if the found
                                // tile had been tapped, so the tile-based loading code further
                                // down applies.
                                lcd.SourceItemData = menuItemFound;
                            }
                        }

                    // Bar buttons are cleared for every request except a tile with an external
                    // link. That request becomes a web action below and pushes no view of its own.
                    if (!(lcd.SourceItemData is menuItem) || string.IsNullOrEmpty(((menuItem)lcd.SourceItemData).ExternalLink))
                        SetBarButtons(sender, new ViewContainer.BarButtonEventArgs { addButton = false, barButtons = BarButtons.None }, IconImage.TapImageType.None);



                    // autoSwitched is cleared for any source except a start parameter that carries
                    // an InstanceId; a request without source leaves it unchanged.
                    if (lcd.SourceItemData != null)
                        if (lcd.SourceItemData.GetType() != typeof(App.AppStartParameter) || (lcd.SourceItemData.GetType() == typeof(App.AppStartParameter) && string.IsNullOrEmpty(((App.AppStartParameter)lcd.SourceItemData).InstanceId)))
                            App.autoSwitched = false;

                    // Auslesen ob gebeacoden worden ist und der InstanceHttpConnection zum Auslösen übergeben.
                    if (App.BeaconView != null && App.BeaconView.Items != null)
                    {
                        // With beacon items present, a request carrying an InstanceId marks the
                        // switch as automatic. It also reports that instance to the connection
                        // through setBeaconDiscovered, passing float.MinValue and true.
                        if (lcd != null && lcd.SourceItemData != null)
                        {
                            if (!string.IsNullOrEmpty(lcd.InstanceId))
                            {
                                App.autoSwitched = true;
                                instanceHttpConnection.setBeaconDiscovered(lcd.InstanceId, float.MinValue, true);
                            }
                        }
                    }

                    // The quiz flag survives only favorites requests and menu toggles; every other
                    // request clears it.
                    if (lcd.TargetFunktion != Gem2GoHttpConnection.Gem2GoFunktion.favoriten && lcd.Target != LoadContentEventArgs.SwitchTarget.MenuView)
                        App.solvingQuiz = false;

                    // Every request other than a menu toggle closes an open telteviaPinView
                    // container and sets the screen orientation afresh. The Teltevia pin and card
                    // targets pass false; every other target passes Tools.AllowLandscape.
                    if (lcd.Target != LoadContentEventArgs.SwitchTarget.MenuView)
                    {
                        bool allowLandscape = false;

                        var gmvc = viewContainers.Where(m => m.Content is telteviaPinView).FirstOrDefault();
                        if (gmvc != null)
                            removeViewContainer(gmvc);

                        var bvc = viewContainers.Where(m => m.Content is telteviaPinView).FirstOrDefault();
                        if (bvc != null)
                            ((telteviaPinView)bvc.Content).Reset();

                        if (lcd.Target != LoadContentEventArgs.SwitchTarget.TelteViaPinView && lcd.Target != LoadContentEventArgs.SwitchTarget.TelteViaCardView)
                            allowLandscape = Tools.AllowLandscape;

                        App.SetScreenOrientation(allowLandscape);
                    }
                }

                // OnrGnr is set only when a source item exists. A menuItem supplies its own
                // onrGnrAsInt, and every other source type gives int.MinValue, whether it is in
                // the listed types or not. The else belongs to the inner type test, so a request
                // without source leaves OnrGnr untouched.
                if (instanceHttpConnection != null)
                {
                    if (lcd != null && lcd.SourceItemData != null)
                        if (lcd.SourceItemData is menuItem ||
                           lcd.SourceItemData is gelbeseiteItem ||
                            lcd.SourceItemData is routesKatListItem ||
                            lcd.SourceItemData is poiKat ||
                            lcd.SourceItemData is themaKatListItem ||
                            lcd.SourceItemData is kalenderItem ||
                            lcd.SourceItemData is notdienstItem ||
                            lcd.SourceItemData is gelbeseiteItem)
                            instanceHttpConnection.OnrGnr = lcd.SourceItemData is menuItem ? ((menuItem)lcd.SourceItemData).onrGnrAsInt : int.MinValue;
                        else
                            instanceHttpConnection.OnrGnr = int.MinValue;
                }

                if (lcd != null && lcd.SourceItemData != null)
                {
                    // These rewrites depend on the source type. A news item with a link in a
                    // kampagne path stays a news load; without preview text it becomes a web
                    // action, and with preview text it loads as normal news. An event marked
                    // redirect with an address link becomes a web action on that link. A newspaper
                    // item with a file becomes a file action with URL, size, label, extension and
                    // the item, which the file branch below offers for opening or download.
                    if (lcd.SourceItemData is newsItem && !string.IsNullOrEmpty(((newsItem)lcd.SourceItemData).ExternalLink))
                    {
                        if (((newsItem)lcd.SourceItemData).ExternalLink.Contains("campaigns-one.example/kampagne/") || ((newsItem)lcd.SourceItemData).ExternalLink.Contains("campaigns-two.example/kampagne/"))
                        {
                            lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.news;
                        }
                        else if (string.IsNullOrWhiteSpace(((newsItem)lcd.SourceItemData).VorschauText))
                            ale = new MasterDetailView.ActionLoadEventArgs { TypeOfAction = MasterDetailView.ActionType.Web, ActionValue = ((newsItem)lcd.SourceItemData).ExternalLink };
                    }
                    else if (lcd.SourceItemData is veranstaltungItem && ((veranstaltungItem)lcd.SourceItemData).Redirect && !string.IsNullOrEmpty(((veranstaltungItem)lcd.SourceItemData).AdrLink))
                        ale = new MasterDetailView.ActionLoadEventArgs { TypeOfAction = MasterDetailView.ActionType.Web, ActionValue = ((veranstaltungItem)lcd.SourceItemData).AdrLink };
                    else if (lcd.SourceItemData is zeitungItem && !string.IsNullOrEmpty(((zeitungItem)lcd.SourceItemData).Datei))
                        ale = new MasterDetailView.ActionLoadEventArgs { TypeOfAction = MasterDetailView.ActionType.File, ActionValue = new MasterDetailView.FileData { FileUrl = ((zeitungItem)lcd.SourceItemData).Datei, FileSize = ((zeitungItem)lcd.SourceItemData).DateiSize, FileBez = ((zeitungItem)lcd.SourceItemData).DateiBez, FileExtension = ((zeitungItem)lcd.SourceItemData).DateiExtension, Item = lcd.SourceItemData } };
                    else if (lcd.SourceItemData is highlightItem && !string.IsNullOrEmpty(((highlightItem)lcd.SourceItemData).ExternalLink))
                    {
                        // A highlight whose link is in a kampagne path is rebuilt as a newsItem
                        // with the same onr, onrgnr, Gnr and link and loaded as news. Any other
                        // link becomes a web action.
                        if (((highlightItem)lcd.SourceItemData).ExternalLink.Contains("campaigns-one.example/kampagne/") || ((highlightItem)lcd.SourceItemData).ExternalLink.Contains("campaigns-two.example/kampagne/"))
                        {
                            lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.news;
                            lcd.SourceItemData = new newsItem
                            {
                                onr = ((highlightItem)lcd.SourceItemData).onr,
                                onrgnr = ((highlightItem)lcd.SourceItemData).onrgnr,
                                Gnr = ((highlightItem)lcd.SourceItemData).Gnr,
                                ExternalLink = ((highlightItem)lcd.SourceItemData).ExternalLink
                            };
                        }
                        else
                            ale = new MasterDetailView.ActionLoadEventArgs { TypeOfAction = MasterDetailView.ActionType.Web, ActionValue = ((highlightItem)lcd.SourceItemData).ExternalLink };
                    }


                    // Any tile that still has an external link at this point becomes a web action,
                    // so no view is pushed for it.
                    if (lcd.SourceItemData is menuItem && !string.IsNullOrEmpty(((menuItem)lcd.SourceItemData).ExternalLink))
                        ale = new MasterDetailView.ActionLoadEventArgs { TypeOfAction = MasterDetailView.ActionType.Web, ActionValue = ((menuItem)lcd.SourceItemData).ExternalLink };

                    if (lcd.SourceItemData is notificationItem && !string.IsNullOrEmpty(((notificationItem)lcd.SourceItemData).ExternalLink))
                    {
                        if (((notificationItem)lcd.SourceItemData).ExternalLink.Contains("campaigns-one.example/kampagne/") || ((notificationItem)lcd.SourceItemData).ExternalLink.Contains("campaigns-two.example/kampagne/"))
                        {
                            lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.news;
                            lcd.SourceItemData = new newsItem
                            {
                                onr = ((notificationItem)lcd.SourceItemData).onr,
                                onrgnr = ((notificationItem)lcd.SourceItemData).onrgnr,
                                Gnr = ((notificationItem)lcd.SourceItemData).Gnr,
                                ExternalLink = ((notificationItem)lcd.SourceItemData).ExternalLink
                            };
                        }
                        else
                            ale = new MasterDetailView.ActionLoadEventArgs { TypeOfAction = MasterDetailView.ActionType.Web, ActionValue = ((notificationItem)lcd.SourceItemData).ExternalLink };
                    }
                }

                // Once an action exists, the request is handled in this block and the method
                // returns at its end; the view loading below never runs for actions.
                if (ale != null)
                {
                    // ActionValue must be a pushTags instance for both tag actions, or the cast
                    // throws. An action type not matched anywhere in this chain throws an
                    // Exception; this method has no catch, so that exception leaves it after the
                    // finally block.
                    if (ale.TypeOfAction == MasterDetailView.ActionType.PushTagAdd)
                        pushTagAdd((pushTags)ale.ActionValue);

                    else if (ale.TypeOfAction == MasterDetailView.ActionType.PushTagDel)
                        pushTagDel((pushTags)ale.ActionValue);

                    else if (ale.TypeOfAction == MasterDetailView.ActionType.Calender)
                    {
                        // The action is tracked before the checks, so it is counted even when no
                        // calendar manager exists or permission is refused.
                        Tools.piwikTracker.trackAction(null, "Aktion, Kalendereintrag hinzufügen", null);
                        // The calendar manager runs only with CalendarData as value and both
                        // calendar permissions granted. The permission check is called with true
                        // and no callback.
                        if (App.GetCalendarManager != null)
                            if (ale.ActionValue is CalendarData && App.CheckPermission(new App.AppPermission[] { App.AppPermission.CalendarWrite, App.AppPermission.CalendarRead }, true, null))
                                App.GetCalendarManager((CalendarData)ale.ActionValue);
                    }
                    else if (ale.TypeOfAction == MasterDetailView.ActionType.Contact)
                    {
                        Tools.piwikTracker.trackAction(null, "Aktion, Kontakt hinzufügen", null);
                        // The contact is saved only with a contact manager present, a ContactData
                        // value and the contacts permission.
                        if (App.GetContactManager != null)
                        {
                            if (ale.ActionValue is ContactData && App.CheckPermission(new App.AppPermission[] { App.AppPermission.Contacts }, true, null))
                            {
                                // The name is the first name, a space and the last name, or the
                                // last name alone when there is no first name. First "X" and last
                                // "Y" give "X Y"; an empty first name gives "Y". When both are
                                // empty, the generic entry label is used in the question.
                                string contactAdd = string.Format("{0}{1}", !string.IsNullOrEmpty(((ContactData)ale.ActionValue).Vorname) ? ((ContactData)ale.ActionValue).Vorname + " " : "", ((ContactData)ale.ActionValue).Nachname);
                                if (string.IsNullOrEmpty(contactAdd))
                                    contactAdd = AppResourceTexts.lblTheEntry;

                                // Xamarin's Device.OnPlatform chooses the button set per platform.
                                // The contact is saved only from the dialog callback, after Yes
                                // was chosen.
                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, string.Format(AppResourceTexts.lblSaveKontakt, contactAdd),
                                        Device.OnPlatform(
                                         App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                         App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                         App.MessageBoxButtons.Ok | App.MessageBoxButtons.Cancel),
                                        new App.MessageBoxButtonCallback(async (_sender, _result) =>
                                        {
                                            if (_result.ButtonClicked == App.MessageBoxButtons.Yes)
                                            {
                                                // The platform builds the device contact from the contact data.
                                                App.GetContactManager((ContactData)ale.ActionValue);
                                            }
                                        })
                                    );
                            }
                        }
                    }
                    else if (ale.TypeOfAction == MasterDetailView.ActionType.Telefon)
                    {
                        Tools.piwikTracker.trackAction(null, "Aktion, Telefonanruf", null);
                        // Calls happen only with a dialer registered and ContactData as value. The
                        // number dialled is the normalized Telefon1, or the mobile number when
                        // Telefon1 is empty, with the combined name as label.
                        if (App.GetPhoneDialer != null)
                            if (ale.ActionValue is ContactData)
                                App.GetPhoneDialer(ContactData.getNormalizedTelefon(!string.IsNullOrEmpty(((ContactData)ale.ActionValue).Telefon1) ? ((ContactData)ale.ActionValue).Telefon1 : ((ContactData)ale.ActionValue).Mobile), ((ContactData)ale.ActionValue).getCombinedName());
                    }
                    else if (ale.TypeOfAction == MasterDetailView.ActionType.Mail)
                    {
                        Tools.piwikTracker.trackAction(null, "Aktion, E-Mail verfassen", null);
                        // Opens a mail draft to the contact's EMail when a mail launcher is
                        // registered and the value is ContactData.
                        if (App.GetEmailLaucher != null)
                            if (ale.ActionValue is ContactData)
                                App.GetEmailLaucher(((ContactData)ale.ActionValue).EMail);
                    }
                    else if (ale.TypeOfAction == MasterDetailView.ActionType.Web || ale.TypeOfAction == MasterDetailView.ActionType.File || ale.TypeOfAction == MasterDetailView.ActionType.ShopUrl || ale.TypeOfAction == MasterDetailView.ActionType.VAAnmeldung)
                    {
                        // Web, shop and registration actions carry a string URL and are tracked
                        // with the tapped tile's text when a tile sent them. File actions are
                        // tracked by file label and file URL instead.
                        if (ale.TypeOfAction == MasterDetailView.ActionType.Web || ale.TypeOfAction == MasterDetailView.ActionType.ShopUrl || ale.TypeOfAction == MasterDetailView.ActionType.VAAnmeldung)
                        {
                            string name = "";
                            if (lcd != null && lcd.SourceItemData != null && lcd.SourceItemData is menuItem)
                                name = ((menuItem)lcd.SourceItemData).Text;

                            Tools.piwikTracker.trackAction((string)ale.ActionValue, string.Format("Aktion, Webadresse aufrufen{0}", !string.IsNullOrEmpty(name) ? " / " + name : ""), null);
                        }
                        else if (ale.ActionValue is MasterDetailView.FileData)
                            Tools.piwikTracker.trackAction(null, string.Format("Aktion, Webadresse (Datei: {0}) aufrufen", ((MasterDetailView.FileData)ale.ActionValue).FileBez), ((MasterDetailView.FileData)ale.ActionValue).FileUrl);

                        // In kiosk mode every web, shop, registration and file action goes to
                        // OpenPDFViewer; no URI launcher or dialog is used.
                        if (App.KioskGnr > 0)
                            OpenPDFViewer(ale);
                        else
                        {
                            // Without a registered URI launcher none of the following runs, so web
                            // and file actions do nothing outside kiosk mode.
                            if (App.GetUriLauncher != null)
                            {
                                if (ale.ActionValue is MasterDetailView.FileData)
                                {
                                    // A file label is wrapped in quotes for the dialog texts; an
                                    // empty label stays empty.
                                    string dlgFileName = ((MasterDetailView.FileData)ale.ActionValue).FileBez;
                                    if (!string.IsNullOrEmpty(dlgFileName))
                                        dlgFileName = "\"" + dlgFileName + "\"";

                                    // The extension is compared with its dot and ignoring case, so
                                    // ".PDF" matches. PDFs get a three-way dialog with open,
                                    // download and cancel. Other files skip it and go straight to
                                    // the single download question below.
                                    if (((MasterDetailView.FileData)ale.ActionValue).FileExtension != null && ((MasterDetailView.FileData)ale.ActionValue).FileExtension.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        App.GetMessageBoxDialog(AppResourceTexts.dlgDatei, string.Format(AppResourceTexts.dlgDownloadOpen, dlgFileName, ((MasterDetailView.FileData)ale.ActionValue).FileSize),
                                            Device.OnPlatform(
                                                App.MessageBoxButtons.Download | App.MessageBoxButtons.Open | App.MessageBoxButtons.CancelNo,
                                                App.MessageBoxButtons.Download | App.MessageBoxButtons.Open | App.MessageBoxButtons.CancelNo,
                                                App.MessageBoxButtons.Open | App.MessageBoxButtons.Download | App.MessageBoxButtons.Cancel),
                                            new App.MessageBoxButtonCallback(async (_sender, _result) =>
                                            {
                                                // Open hands the file URL to the URI launcher.
                                                // Download asks a second Yes/No question with name
                                                // and size before anything is saved.
                                                if (_result.ButtonClicked == App.MessageBoxButtons.Open)
                                                {
                                                    App.GetUriLauncher(((MasterDetailView.FileData)ale.ActionValue).FileUrl);
                                                }
                                                else if (_result.ButtonClicked == App.MessageBoxButtons.Download)
                                                {
                                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleDownload, string.Format(AppResourceTexts.dlgDownload, dlgFileName, ((MasterDetailView.FileData)ale.ActionValue).FileSize),
                                                    Device.OnPlatform(
                                                        App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                                        App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                                        App.MessageBoxButtons.Ok | App.MessageBoxButtons.Cancel),
                                                        new App.MessageBoxButtonCallback(async (_sender, _result2) =>
                                                        {
                                                            if (_result2.ButtonClicked == App.MessageBoxButtons.Yes)
                                                            {
                                                                if (!string.IsNullOrEmpty(((MasterDetailView.FileData)ale.ActionValue).FileUrl))
                                                                {
                                                                    // An information dialog with an empty callback is
                                                                    // shown, and then DownloadFile starts with the file
                                                                    // URL and the same text.
                                                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleDownload, AppResourceTexts.mgsbDownloadGewaehlt,
                                                                       App.MessageBoxButtons.Ok,
                                                                        new App.MessageBoxButtonCallback(async (_sender, _result3) =>
                                                                        {
                                                                        })
                                                                    );
                                                                    App.DownloadFile(((MasterDetailView.FileData)ale.ActionValue).FileUrl, AppResourceTexts.mgsbDownloadGewaehlt);
                                                                }
                                                                else
                                                                {
                                                                    // Without a URL the file can still come from
                                                                    // Base64Content. It is decoded, written to the cache
                                                                    // directory as label plus extension ("plan" and
                                                                    // ".pdf" give plan.pdf), and handed to the files
                                                                    // service when one is registered. With neither URL
                                                                    // nor content nothing is saved.
                                                                    if (!string.IsNullOrEmpty(((MasterDetailView.FileData)ale.ActionValue).Base64Content))
                                                                    {
                                                                        String filePath = Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, ((MasterDetailView.FileData)ale.ActionValue).FileBez + ((MasterDetailView.FileData)ale.ActionValue).FileExtension);
                                                                        using (var fileStream = File.Create(filePath))
                                                                        {
                                                                            // The whole content is decoded into memory before
                                                                            // writing; invalid Base64 makes Convert throw inside
                                                                            // this callback.
                                                                            byte[] tmpArray1 = Convert.FromBase64String(((MasterDetailView.FileData)ale.ActionValue).Base64Content);
                                                                            fileStream.Write(tmpArray1, 0, tmpArray1.Length);
                                                                        }

                                                                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleDownload, AppResourceTexts.dlgExporting_02,
                                                                           App.MessageBoxButtons.Ok,
                                                                            new App.MessageBoxButtonCallback(async (_sender, _result3) =>
                                                                            {

                                                                            })
                                                                        );

                                                                        // files is resolved through the DependencyService.
                                                                        // Without a registered implementation the decoded
                                                                        // file stays only in the cache directory.
                                                                        files files = Xamarin.Forms.DependencyService.Get<files>();
                                                                        if (files != null)
                                                                            files.SaveFile(filePath, ((MasterDetailView.FileData)ale.ActionValue).FileBez + ((MasterDetailView.FileData)ale.ActionValue).FileExtension);
                                                                    }
                                                                }
                                                            }
                                                        })
                                                    );
                                                }
                                            })
                                        );
                                        // Returning here keeps the URI launcher at the end of this
                                        // branch from casting the FileData value to string.
                                        return;
                                    }

                                    // Files that are not PDFs get one Yes/No question and then the
                                    // same URL download or Base64 path as the PDF download above.
                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleDownload, string.Format(AppResourceTexts.dlgDownload, dlgFileName, ((MasterDetailView.FileData)ale.ActionValue).FileSize),
                                        Device.OnPlatform(
                                            App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                            App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                            App.MessageBoxButtons.Ok | App.MessageBoxButtons.Cancel),
                                        new App.MessageBoxButtonCallback(async (_sender, _result) =>
                                        {
                                            if (_result.ButtonClicked == App.MessageBoxButtons.Yes)
                                            {
                                                if (!string.IsNullOrEmpty(((MasterDetailView.FileData)ale.ActionValue).FileUrl))
                                                {
                                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleDownload, AppResourceTexts.mgsbDownloadGewaehlt,
                                                       App.MessageBoxButtons.Ok,
                                                        new App.MessageBoxButtonCallback(async (_sender, _result2) =>
                                                        {
                                                        })
                                                    );
                                                    App.DownloadFile(((MasterDetailView.FileData)ale.ActionValue).FileUrl, AppResourceTexts.mgsbDownloadGewaehlt);
                                                }
                                                else
                                                {
                                                    if (!string.IsNullOrEmpty(((MasterDetailView.FileData)ale.ActionValue).Base64Content))
                                                    {
                                                        String filePath = Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, ((MasterDetailView.FileData)ale.ActionValue).FileBez + ((MasterDetailView.FileData)ale.ActionValue).FileExtension);
                                                        using (var fileStream = File.Create(filePath))
                                                        {
                                                            byte[] tmpArray1 = Convert.FromBase64String(((MasterDetailView.FileData)ale.ActionValue).Base64Content);
                                                            fileStream.Write(tmpArray1, 0, tmpArray1.Length);
                                                        }

                                                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleDownload, AppResourceTexts.dlgExporting_02,
                                                           App.MessageBoxButtons.Ok,
                                                            new App.MessageBoxButtonCallback(async (_sender, _result2) =>
                                                            {

                                                            })
                                                        );

                                                        files files = Xamarin.Forms.DependencyService.Get<files>();
                                                        if (files != null)
                                                            files.SaveFile(filePath, ((MasterDetailView.FileData)ale.ActionValue).FileBez + ((MasterDetailView.FileData)ale.ActionValue).FileExtension);
                                                    }
                                                }
                                            }
                                        })
                                    );
                                    // Same reason as the PDF return: the launcher below expects a
                                    // string value.
                                    return;
                                }

                                else if (((string)ale.ActionValue).StartsWith("zentero://home?") || ((string)ale.ActionValue).StartsWith("zentero://listview?") || ((string)ale.ActionValue).StartsWith("zentero://detailview?"))
                                {
                                    // App links for home, list view or detail view are handled
                                    // inside the app when they carry a gnr parameter. The regex
                                    // takes the digits after ?gnr= or &gnr=, so a link ending in
                                    // "&gnr=42" yields 42. Without gnr the group is empty,
                                    // TryParse fails, and the link goes to the URI launcher.
                                    int tmpgnr = 0;
                                    if (int.TryParse(Regex.Match((string)ale.ActionValue, @"[\?&]gnr=(\d+)").Groups[1].Value, out tmpgnr))
                                    {
                                        // The start parameter is parsed from the whole link, and
                                        // its string ids are filled from the numeric ones.
                                        App.AppStartParameter param = Tools.GetStartParameter((string)ale.ActionValue);
                                        param.onr = param.Onr.ToString();
                                        param.onrgnr = param.OnrGnr.ToString();

                                        // A link without a function only switches to that
                                        // municipality, without the welcome page.
                                        if (param.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.undefined)
                                        {
                                            MainPage_OnGemeindeSwitch(tmpgnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, null, null);
                                        }
                                        else
                                        {
                                            if (param.Gnr > 0 && instanceHttpConnection != null)
                                            {
                                                // A different municipality or world must load first.
                                                // A world change also sets Tools.eWorlds, clears the
                                                // container stack and drops the connection. The
                                                // switch then runs with the busy indicator turned on
                                                // through the main thread and turned off in its
                                                // callback, and it receives the parameter.
                                                if (instanceHttpConnection.Gnr != param.Gnr || param.Worlds != (int)Tools.eWorlds)
                                                {
                                                    bool worldChanged = false;
                                                    if (param.Worlds != (int)Tools.eWorlds)
                                                    {
                                                        worldChanged = true;
                                                        Tools.eWorlds = (Tools.Worlds)param.Worlds;
                                                        cleanViewContainer(false);
                                                        instanceHttpConnection = null;
                                                    }

                                                    param.onrgnr = param.OnrGnr.ToString();
                                                    Device.BeginInvokeOnMainThread(() =>
                                                    {
                                                        busyIndicator.setLoading(true);
                                                    });
                                                    // After a world change the municipality loads
                                                    // without welcome; a change of municipality alone
                                                    // uses the preview default mode.
                                                    MainPage_OnGemeindeSwitch(param.Gnr, worldChanged ? FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome : FavoritenView.GemeindeSwitchMode.PreviewDefault, () =>
                                                    {
                                                        busyIndicator.setLoading(false);
                                                    }, param);
                                                    return;
                                                }
                                            }

                                            // With the same municipality and world, the link
                                            // becomes a generic view load with fields copied from
                                            // the parameter, including its tile id, and goes
                                            // through this method again.
                                            MainPage_SwitchContent(sender, new LoadContentEventArgs
                                            {
                                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                                TargetFunktion = param.Funktion,
                                                SourceItemData = param,
                                                TypId = param.Typ,
                                                KachelGid = param.KachelGid,
                                                Schnitzeljagd = param.Schnitzeljagd,
                                                SenderOnr = param.SenderOnr,
                                                LebenslagePageContentId = param.ContentId,
                                                LebenslagePageLk = param.Lk,
                                                ProviderId = param.ProviderId,
                                                PCardId = param.PCardId,
                                                KachelId = param.MenuKachelId
                                            });
                                        }
                                        // The link was handled inside the app, so the launcher
                                        // below is skipped.
                                        return;
                                    }
                                }

                                // Any other string value is handed to the platform's URI launcher.
                                App.GetUriLauncher((string)ale.ActionValue);
                            }
                        }
                    }
                    else throw new System.Exception("Nicht ausprogrammiert (action, switchcontent)!");
                    return;
                }

                if (lcd != null)
                {
                    menuItem miTapped = null;

                    if (lcd.SourceItemData != null)
                    {
                        // An item with an object link URL decides the function itself.
                        // "category=newsDetail&onr=55&typ=3" gives TargetFunktion newsDetail, onr
                        // "55" and TypId 3. Enum.Parse throws when category is missing or names no
                        // function.
                        String data = lcd.SourceItemData.getObjektlinkUrl();
                        if (!string.IsNullOrEmpty(data))
                        {
                            lcd.TargetFunktion = (Gem2GoHttpConnection.Gem2GoFunktion)Enum.Parse(typeof(Gem2GoHttpConnection.Gem2GoFunktion), Regex.Match(data, @"category=(\w+)").Groups[1].Value);
                            // A calendar item with objektlink above 0 keeps its own onr, because
                            // its detail load uses objektlink instead. All other items take onr
                            // from the link, and Int32.Parse throws when onr= is missing.
                            if (lcd.SourceItemData != null)
                                if (!(lcd.SourceItemData is kalenderItem) || ((kalenderItem)lcd.SourceItemData).objektlink <= 0)
                                    lcd.SourceItemData.onr = Int32.Parse(Regex.Match(data, @"onr=(\d+)").Groups[1].Value).ToString();


                            // typ is optional; without a numeric typ, TypId keeps its earlier
                            // value.
                            int typeId = 0;
                            var match = Regex.Match(data, @"typ=(\d+)");
                            if (match.Success && int.TryParse(match.Groups[1].Value, out typeId))
                                lcd.TypId = typeId;
                        }
                    }

                    if (lcd.Target == LoadContentEventArgs.SwitchTarget.Intro)
                    {
                        // GC.Collect runs before the intro is built. showIntro learns whether the
                        // favorites view sent the request, and home and notification buttons are
                        // set.
                        GC.Collect();
                        Tools.piwikTracker.trackAction(null, "Intro", null);
                        SetBarButtons(null, new ViewContainer.BarButtonEventArgs { addButton = false, barButtons = BarButtons.ButtonHome | BarButtons.ButtonNotification }, IconImage.TapImageType.None);
                        showIntro(sender is FavoritenView);
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.HelpOverlay)
                    {
                        Tools.piwikTracker.trackAction(null, "Overlay", null);
                        // The intro status setting is stored as false, EnableVoiceOver runs, and
                        // the current municipality is reloaded without welcome page.
                        SqlDatabase.setSetting(0, userSetting.SettingType.IntroStatus, false);
                        EnableVoiceOver();
                        MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, null, null);
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.RatingOverlay)
                    {
                        Tools.piwikTracker.trackAction(null, "Bewertung Weiterleitung zum Store", null);
                        // ShowRating is stored as false before the store opens, and the redirect
                        // is logged as a rateApp event.
                        SqlDatabase.setSetting(0, userSetting.SettingType.ShowRating, false);
                        SetBarButtons(null, new ViewContainer.BarButtonEventArgs { addButton = false, barButtons = BarButtons.ButtonHome | BarButtons.ButtonNotification }, IconImage.TapImageType.None);
                        App.LogEvent("rateApp", new Dictionary<string, String>() { { "redirectToStore", "1" } });
                        App.RateApp();
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.FullscreenFotoView)
                    {
                        // The foto view is laid over rootGrid instead of being pushed onto the
                        // stack. mainLayout is hidden under it, at once when animations are off,
                        // otherwise with a 250 ms fade.
                        RemovePanGestureRecognizer = false;
                        bool piwikAction = true;

                        // Idle Timer 
                        fotogalerieDetailView.LoadContentFotogalerieEventArgs _eventArg = lcd as fotogalerieDetailView.LoadContentFotogalerieEventArgs;
                        // Plain LoadContentEventArgs give a view without slideshow. The
                        // fotogalerie subclass brings gallery items, the caption flag and the
                        // slideshow flag, and a slideshow is not tracked.
                        fotoView _fotoView = new fotoView(instanceHttpConnection, _eventArg != null ? _eventArg.IsIdleTimerSlideshow : false);
                        _fotoView.OnFotoZoomed += new fotoView.FotoZoomed(MainPage_OnFotoZoomed);
                        if (_eventArg != null)
                        {
                            _fotoView.GalerieItems = _eventArg.GalerieItems;
                            _fotoView.ShowFotoBez = _eventArg.ShowFotoBez;
                            piwikAction = !_fotoView.IsIdleTimerSlideshow;
                        }
                        if (piwikAction)
                            Tools.piwikTracker.trackAction("v1?" + lcd.Target.ToString(), null, null);

                        // busyShown keeps the finally block from hiding the busy indicator while
                        // the foto view loads.
                        busyShown = true;
                        _fotoView.ContentLoaded += new ViewContainer.ContentLoadedDelegate(_fotoView_FullscreenFotoLoaded);
                        _fotoView.OnFotoClicked += new fotoView.FotoClicked(Fotoview_OnFotoClicked);
                        // SourceItemData must be a fotogalerieItem here, or the cast throws.
                        _fotoView.LoadDetailData((fotogalerieItem)lcd.SourceItemData);
                        if (!App.IsAnimationEnabled())
                            mainLayout.Opacity = 0;
                        else
                            mainLayout.FadeTo(0, 250);
                        rootGrid.Children.Add(_fotoView);

                        // A slideshow starts idle handling right away, queued on the main thread
                        // after this call.
                        if (_eventArg != null && _eventArg.IsIdleTimerSlideshow)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                fullscreenFoto_IdleDetected();
                            });
                        }
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.KioskView)
                    {
                        // An open linker panel is removed first. lcd must be a
                        // LoadContentKioskEventArgs here, because _eventArg is used without a null
                        // check.
                        if (overlayKioskLinker != null)
                            RemoveLinkerPanel();

                        kioskView.LoadContentKioskEventArgs _eventArg = lcd as kioskView.LoadContentKioskEventArgs;
                        kioskView _kioskView = new kioskView(instanceHttpConnection, _eventArg.CurrentPlayList, kiosk);

                        busyShown = true;
                        _kioskView.ContentLoaded += new ViewContainer.ContentLoadedDelegate(_kioskView_KioskLoaded);
                        _kioskView.OnFotoClicked += new kioskView.FotoClicked(_kioskView_OnKioskClicked);
                        _kioskView.LoadDetailData(true);
                        if (!App.IsAnimationEnabled())
                            mainLayout.Opacity = 0;
                        else
                            mainLayout.FadeTo(0, 250);
                        // Like the foto view, the kiosk view sits over rootGrid, and it always
                        // starts idle handling on the main thread.
                        rootGrid.Children.Add(_kioskView);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            fullscreenFoto_IdleDetected();
                        });
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.MenuView)
                    {
                        // Menu nicht zeigen, falls landscape iPad
                        if (LayoutSettings.isKioskLandscape)
                            return;

                        // Starte Einblenden nur, wenn noch nicht eingeblendet ist
                        if (!mainLayout.RemoveAccessibility)
                        {
                            // Setting RemoveAccessibility marks the menu as shown. While it stays
                            // true, further MenuView requests do nothing in this branch.
                            mainLayout.RemoveAccessibility = true;
                            Tools.piwikTracker.trackAction("v1?view=menu", "Menu", null);

                            if (Menu != null && !LayoutSettings.isKioskLandscape)
                                Menu.TranslationX = 0;

                            // On iOS with animations on, an invisible full-size box catches taps
                            // and the menu link image plays its animation. Elsewhere the grid
                            // itself slides.
                            if (Device.RuntimePlatform == Device.iOS && App.IsAnimationEnabled())
                            {
                                BoxView box = new BoxView
                                {
                                    BackgroundColor = Color.Black,
                                    Opacity = 0,
                                };
                                // The box stays in the accessibility tree and is named with the
                                // close-navigation text.
                                AutomationProperties.SetIsInAccessibleTree(box, true);
                                AutomationProperties.SetName(box, AppResourceTexts.sprNavigationsLeisteClose);

                                AbsoluteLayout.SetLayoutBounds(box, new Rectangle(0, 0, 1, 1));
                                AbsoluteLayout.SetLayoutFlags(box, AbsoluteLayoutFlags.All);
                                TapGestureRecognizer tap1 = new TapGestureRecognizer();
                                // A tap on the box sends another MenuView request with the box as
                                // sender.
                                tap1.Tapped += async (sender2, e2) =>
                                {
                                    MainPage_SwitchContent(box, new LoadContentEventArgs()
                                    {
                                        Target = LoadContentEventArgs.SwitchTarget.MenuView
                                    });
                                };
                                box.GestureRecognizers.Add(tap1);
                                rootGrid.Children.Add(box, 0, 0);
                                // Runs on the thread pool. It loads the embedded gif into
                                // menuLinkImg, then checks once a second and stops when the
                                // animation is no longer running or a check throws.
                                Task.Run(async () =>
                                {
                                    FFImageLoading.ImageService.Instance.LoadCompiledResource("ZenteRo.images.extras.home.gif").Into(
                                        menuLinkImg
                                    );
                                    while (true)
                                    {
                                        try
                                        {
                                            await Task.Delay(1000);
                                            if (menuLinkImg.AnimationIsRunning == false)
                                                break;
                                        }
                                        catch { break; }
                                    }
                                });
                            }
                            else
                            {
                                // The whole grid slides left by menuFaktor. A settings panel
                                // parked right is placed at container width plus menuFaktor while
                                // the grid is shifted, otherwise at container width. Width 400 and
                                // menuFaktor 300 give 700 in the first case and 400 in the second.
                                rootGrid.TranslationX = rootGrid.TranslationX - LayoutSettings.menuFaktor;

                                if (settingLayout.ParkPosition == MainPageViewContainer.ViewParking.Right)
                                {
                                    if (rootGrid.TranslationX != 0)
                                        settingLayout.TranslationX = LayoutSettings.appContainerWidthCurrent + LayoutSettings.menuFaktor;
                                    else
                                        settingLayout.TranslationX = LayoutSettings.appContainerWidthCurrent;
                                }

                                // The dimming box here is black at 70 percent opacity and, as on
                                // iOS, sends MenuView when tapped.
                                BoxView box = new BoxView
                                {
                                    BackgroundColor = Color.Black,
                                    Opacity = 0.7,
                                };
                                AutomationProperties.SetIsInAccessibleTree(box, true);
                                AutomationProperties.SetName(box, AppResourceTexts.sprNavigationsLeisteClose);

                                AbsoluteLayout.SetLayoutBounds(box, new Rectangle(0, 0, 1, 1));
                                AbsoluteLayout.SetLayoutFlags(box, AbsoluteLayoutFlags.All);
                                TapGestureRecognizer tap1 = new TapGestureRecognizer();
                                tap1.Tapped += async (sender2, e2) =>
                                {
                                    MainPage_SwitchContent(box, new LoadContentEventArgs()
                                    {
                                        Target = LoadContentEventArgs.SwitchTarget.MenuView
                                    });
                                };
                                box.GestureRecognizers.Add(tap1);
                                rootGrid.Children.Add(box, 0, 0);
                            }
                        }
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.Settings)
                    {
                        // The settings panel itself is pushed and shown. Every container except
                        // the menu is taken out of the accessibility tree, and map views in them
                        // are disabled.
                        Tools.piwikTracker.trackAction("v1?view=settings", "Settings", null);
                        showSettings(true);
                        nextViewContainer = settingLayout;
                        addViewContainer(settingLayout);
                        foreach (MainPageViewContainer vc in viewContainers.Where(vc => vc.ContentType != MainPageViewContainer.ViewContentType.Menu))
                        {
                            vc.RemoveAccessibility = true;
                            if (vc.Content is mapView)
                                ((mapView)vc.Content).DisableMap();
                        }
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.ListMap)
                    {
                        // Acts only when the top container is a list view. Otherwise nothing is
                        // shown, and the finally block hides the busy indicator.
                        var mglvc = viewContainers != null ? viewContainers.Last() : null;
                        if (mglvc != null && mglvc.Content is MasterListView)
                        {
                            MasterListView masterListView = (MasterListView)mglvc.Content;

                            // A separate map container is closed, because this map is shown inside
                            // the list.
                            var gmvc = viewContainers.Where(m => m.Content is mapView).FirstOrDefault();
                            if (gmvc != null)
                                removeViewContainer(gmvc);

                            busyShown = true;

                            // The list's own map is reused. A new one offers search for geofence
                            // or when the top view is the municipality start view, and its switch
                            // requests come back to this method.
                            mapView _mapView = masterListView.map;
                            if (_mapView == null)
                            {
                                _mapView = new mapView(instanceHttpConnection, busyIndicator, instanceMenuItems, lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.geofence || viewContainers.Last().Content is IGemeindeStartView, Tools.instanceConfig.HasWikitude, Tools.instanceConfig.HasBaseMap);
                                _mapView.SwitchContent += new ViewContainer.SwitchContentDelegate(MainPage_SwitchContent);
                                masterListView.AddMap(_mapView);
                            }
                            masterListView.ShowMap();

                            // Pin taps on this map go to _mapView_ListMapOnPinClicked, and loading
                            // starts with true as last argument.
                            _mapView.ContentLoaded += new ViewContainer.ContentLoadedDelegate(_mapView_ListMapContentLoaded);
                            _mapView.LoadDetailData(lcd.MapData, new MapViewRender.PinClickCallback(_mapView_ListMapOnPinClicked), true);
                        }
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.MapView || (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.geofence) || lcd.Target == LoadContentEventArgs.SwitchTarget.MapViewRouteCar || lcd.Target == LoadContentEventArgs.SwitchTarget.MapViewRouteFoot)
                    {
                        // Entered for the map targets and also for any geofence function, whatever
                        // the target. An existing map container is closed first, so the new map
                        // replaces it.
                        var gmvc = viewContainers.Where(m => m.Content is mapView).FirstOrDefault();
                        if (gmvc != null)
                            removeViewContainer(gmvc);

                        // Search is offered for geofence or when the map opens from the
                        // municipality start view, and the tracked label says so.
                        bool showSearch = lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.geofence || viewContainers.Last().Content is IGemeindeStartView;

                        Tools.piwikTracker.trackAction(null, "Karte aufrufen" + (showSearch ? " (Suche)" : ""), null);


                        //Wenn öffentl. Heizhaus, wird es eine MapData geben.
                        if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.geofence)
                        {
                            // A geofence map shows one pin at the instance coordinates, titled
                            // with the instance title; it replaces any map data passed in.
                            mapViewData mapdata = new mapViewData();
                            mapdata.Pins = new System.Collections.Generic.List<mapViewDataPin>();
                            mapdata.Pins.Add(new mapViewDataPin()
                            {
                                PinTitle = Tools.instanceConfig.Title,
                                Latitude = Tools.instanceConfig.Latitude,
                                Longitude = Tools.instanceConfig.Longitude
                            });
                            lcd.MapData = mapdata;
                        }

                        mapView _mapView;
                        // Hunt maps get extra constructor flags: two when the function is
                        // schnitzeljagd, one when the map opens from a hunt list.
                        if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagd || viewContainers.Last().Content is schnitzeljagdListView)
                        {
                            if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagd)
                                _mapView = new mapView(instanceHttpConnection, busyIndicator, instanceMenuItems, showSearch, Tools.instanceConfig.HasWikitude, Tools.instanceConfig.HasBaseMap, true, true);
                            else
                                _mapView = new mapView(instanceHttpConnection, busyIndicator, instanceMenuItems, showSearch, Tools.instanceConfig.HasWikitude, Tools.instanceConfig.HasBaseMap, true);
                        }
                        else
                            _mapView = new mapView(instanceHttpConnection, busyIndicator, instanceMenuItems, showSearch, Tools.instanceConfig.HasWikitude, Tools.instanceConfig.HasBaseMap);

                        // Maps are pushed parked right, like content pages.
                        var viewContainer = new MainPageViewContainer { Content = _mapView, ContentType = MainPageViewContainer.ViewContentType.Content, ParkPosition = MainPageViewContainer.ViewParking.Right };
                        nextViewContainer = viewContainer;
                        addViewContainer(viewContainer);

                        busyShown = true;
                        _mapView.SetBarButtons += new ViewContainer.BarButtonDelegate(SetBarButtons);
                        _mapView.ContentLoaded += new ViewContainer.ContentLoadedDelegate(_mapView_MapViewContentLoaded);
                        // The route flag is true for the car and foot targets, and the target
                        // itself is passed on as well. Bar buttons are restored after loading
                        // starts.
                        _mapView.LoadDetailData(lcd.MapData, new MapViewRender.PinClickCallback(_mapView_OnPinClicked), true, false, lcd.Target == LoadContentEventArgs.SwitchTarget.MapViewRouteCar || lcd.Target == LoadContentEventArgs.SwitchTarget.MapViewRouteFoot, lcd.Target);
                        _mapView.RestoreBarButtons();
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.TelteViaPinView)
                    {
                        // Orientation is set with false again here, as in the general step for
                        // requests other than menu toggles above.
                        App.SetScreenOrientation(false);

                        Tools.piwikTracker.trackAction(null, "Teltevia Pinview aufrufen", null);

                        // The setting, read with true as last argument, only selects which event
                        // is logged.
                        if (SqlDatabase.getSetting<bool>(0, userSetting.SettingType.TelteViaDisableIntro, true))
                            App.LogEvent("teltevia", new Dictionary<string, String>() { { "openIntro", "1" } });
                        else
                            App.LogEvent("teltevia", new Dictionary<string, String>() { { "openTeltevia", "1" } });

                        var prevTelteViaPinView = viewContainers.Where(vc => vc.Content is telteviaPinView).FirstOrDefault();
                        MainPageViewContainer viewContainer;
                        double height = 0;
                        // An earlier pin view with a carousel keeps its place and has its carousel
                        // reset; one without a carousel is removed.
                        if (prevTelteViaPinView != null)
                        {
                            if (((telteviaPinView)prevTelteViaPinView.Content).HasCarousel())
                            {
                                ((telteviaPinView)prevTelteViaPinView.Content).ResetCarousel();
                            }
                            else
                                removeViewContainer(prevTelteViaPinView);
                        }

                        var content = ((Grid)mainLayout.Content).Children[0];
                        // Height is the app container minus the top and bottom bars, minus the iOS
                        // bottom safe area. A container of 800 with bars of 60 gives 680; with a
                        // bottom inset of 34 it gives 646.
                        height = LayoutSettings.appContainerHeight - 2 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
                        if (Device.RuntimePlatform == Device.iOS && Tools.safeArea.Bottom > 0)
                            height -= Tools.safeArea.Bottom;

                        telteviaPinView _telteviaPinView = new telteviaPinView(height);
                        // Pin and card views are parked visible, not right.
                        viewContainer = new MainPageViewContainer { Content = _telteviaPinView, ContentType = MainPageViewContainer.ViewContentType.Content, ParkPosition = MainPageViewContainer.ViewParking.Visible };
                        nextViewContainer = viewContainer;
                        addViewContainer(viewContainer);

                        busyShown = true;
                        _telteviaPinView.RestoreBarButtons();
                        _telteviaPinView.ContentLoaded += new ViewContainer.ContentLoadedDelegate(_telteviaPinView_ContentLoaded);
                        _telteviaPinView.LoadDetailData(instanceHttpConnection);
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.TelteViaCardView)
                    {
                        App.SetScreenOrientation(false);

                        Tools.piwikTracker.trackAction(null, "Teltevia Cardview aufrufen", null);

                        // The card target always logs openWallet; its height is computed as for
                        // the pin view.
                        App.LogEvent("teltevia", new Dictionary<string, String>() { { "openWallet", "1" } });

                        MainPageViewContainer viewContainer;
                        double height = 0;

                        height = LayoutSettings.appContainerHeight - 2 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
                        if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS && Tools.safeArea.Bottom > 0)
                            height -= Tools.safeArea.Bottom;

                        telteviaCardView _telteviaPinView = new telteviaCardView(height);
                        viewContainer = new MainPageViewContainer { Content = _telteviaPinView, ContentType = MainPageViewContainer.ViewContentType.Content, ParkPosition = MainPageViewContainer.ViewParking.Visible };
                        nextViewContainer = viewContainer;
                        addViewContainer(viewContainer);

                        _telteviaPinView.RestoreBarButtons();
                        busyShown = true;
                        _telteviaPinView.ContentLoaded += new ViewContainer.ContentLoadedDelegate(_telteviaPinView_CardContentLoaded);
                        _telteviaPinView.LoadDetailData(instanceHttpConnection);
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.WikitudeView)
                    {
                        Tools.piwikTracker.trackAction(null, "Wikitude aufrufen", null);

                        wikitudeView _wikitudeView = new wikitudeView();
                        var viewContainer = new MainPageViewContainer { Content = _wikitudeView, ContentType = MainPageViewContainer.ViewContentType.Content, ParkPosition = MainPageViewContainer.ViewParking.Visible };
                        nextViewContainer = viewContainer;
                        addViewContainer(viewContainer);

                        busyShown = true;
                        _wikitudeView.ContentLoaded += new ViewContainer.ContentLoadedDelegate(_wikitudeView_ContentLoaded);
                        // lcd.MapData must be set, because its Pins are read without a null check.
                        _wikitudeView.LoadDetailData(instanceHttpConnection, lcd.MapData.Pins, new WikitudeRender.PinClickCallback(_wikitudeView_OnPinClicked));
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.GemeindeManage)
                    {
                        keepMenuOnStack = true;

                        busyIndicator.setLoading(true);
                        busyShown = true;
                        // The favorites view opens in management mode. List changes reload the
                        // favorites of the bottom container, which must hold a FavoritenView for
                        // the cast.
                        FavoritenView favView = new FavoritenView(busyIndicator, FavoritenView.FavoriteViewMode.ViewVerwalten);
                        favView.OnGemeindeSwitch += new FavoritenView.SwitchGemeinde(MainPage_OnGemeindeSwitch);
                        favView.OnFavoritesListChanged += new FavoritenView.FavoritesListChanged(((FavoritenView)viewContainers[0].Content).ReloadFavorites);
                        // The only branch that turns RemovePanGestureRecognizer on; the next
                        // request clears it again.
                        RemovePanGestureRecognizer = true;
                        favView.ContentLoaded += new ViewContainer.ContentLoadedDelegate(_favoritenView_GemeindeManageContentLoaded);
                        favView.LoadListData();
                        // getGenericInnerContentPage builds the container that the finally block
                        // shows; this branch does not call addViewContainer itself.
                        nextViewContainer = getGenericInnerContentPage("Gemeinden verwalten", AppResourceTexts.lblGmdVerwalten, favView, false);
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.BarriereFreiheitsDokument || lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.barrierefreiheit)
                    {
                        keepMenuOnStack = true;

                        busyIndicator.setLoading(true);
                        busyShown = true;
                        barrierefreiheitDetailView detailOverview = new barrierefreiheitDetailView(busyIndicator);
                        // The accessibility declaration loads through the instance connection with
                        // the barrierefreiheit function.
                        detailOverview.LoadDetailData(instanceHttpConnection, new MasterDetailView.DetailLoadingData { Funktion = Gem2GoHttpConnection.Gem2GoFunktion.barrierefreiheit });
                        detailOverview.ContentLoaded += new ViewContainer.ContentLoadedDelegate(_barrierefreiheitView_ContentLoaded);
                        nextViewContainer = getGenericInnerContentPage(AppResourceTexts.lblBarrierefreiheitserklärung, AppResourceTexts.lblBarrierefreiheitserklärung, detailOverview, false);
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.SprachenVerwalten || lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.sprachenVerwalten)
                    {
                        keepMenuOnStack = true;

                        busyIndicator.setLoading(true);
                        busyShown = true;
                        SprachenListView sprachenView = new SprachenListView(busyIndicator);
                        sprachenView.ContentLoaded += new ViewContainer.ContentLoadedDelegate(_sprachenView_SprachenViewContentLoaded);
                        sprachenView.LoadListData();
                        // A language change notifies three handlers:
                        // _sprachenView_UpdateFavoriten, the favorites layout when one exists, and
                        // MainPage_OnFavoritenUpdated.
                        sprachenView.UpdateFavs += new SprachenListView.UpdateFavoritenDelegate(_sprachenView_UpdateFavoriten);
                        if (favoritenLayout != null)
                            sprachenView.UpdateFavs += new SprachenListView.UpdateFavoritenDelegate(favoritenLayout.ReloadFavorites);
                        sprachenView.UpdateFavs += new SprachenListView.UpdateFavoritenDelegate(MainPage_OnFavoritenUpdated);
                        nextViewContainer = getGenericInnerContentPage("Sprachen verwalten", AppResourceTexts.lblSprachenVerw, sprachenView, false);
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.QrScanner || lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.qrScannerframework)
                    {
                        // CheckPermission returns true when the camera may be used now, and the
                        // scanner page is built. Otherwise the method returns. If the callback
                        // later reports a grant, the same args come back with target
                        // QrScannerCamera.
                        if (App.CheckPermission(new App.AppPermission[] { App.AppPermission.Camera }, true, (_result) =>
                        {
                            if (_result)
                            {
                                lcd.Target = LoadContentEventArgs.SwitchTarget.QrScannerCamera;
                                MainPage_SwitchContent(sender, lcd);
                            }
                        }))
                        {
                            keepMenuOnStack = true;

                            busyIndicator.setLoading(true);
                            busyShown = true;
                            qrScanView qrScanView = new qrScanView();
                            qrScanView.OnQrKodeScanned += new qrScanView.QrScanned(qrScanView_OnQrKodeScanned);
                            nextViewContainer = getGenericInnerContentPage("QR Scanner", AppResourceTexts.lblQrScanner, qrScanView, false);
                        }
                        else return;
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.QrScannerCamera)
                    {
                        // The top container is treated as the scanner page. Its renderer is
                        // removed if needed, the scan handler is attached and the camera opened,
                        // and the finally block shows the same container again.
                        nextViewContainer = viewContainers[viewContainers.Count - 1];
                        viewContainers[viewContainers.Count - 1].removeContentRendererIfNeeded();
                        ((qrScanView)viewContainers[viewContainers.Count - 1].Content).OnQrKodeScanned += new qrScanView.QrScanned(qrScanView_OnQrKodeScanned);
                        ((qrScanView)viewContainers[viewContainers.Count - 1].Content).OpenScanner();
                    }

                    else if (lcd.Target == LoadContentEventArgs.SwitchTarget.ZenteRoImpressum)
                    {
                        keepMenuOnStack = true;

                        impressumDetailView imprintView = new impressumDetailView();
                        // The imprint loads without connection or loading data and is kept with
                        // the menu on the stack.
                        imprintView.LoadDetailData(null, null);
                        nextViewContainer = getGenericInnerContentPage("Impressum", AppResourceTexts.lblImprint, imprintView, false);
                    }

                    else
                    {
                        int targetGnr;
                        // Functions that belong to another world reload the current municipality
                        // from scratch. The stack is cleared, and its Gnr is read before the
                        // connection is dropped. The switch then runs with the busy indicator
                        // turned on through the main thread and off in its callback.
                        if (Tools.RedirectToWorld(lcd.TargetFunktion))
                        {
                            cleanViewContainer(false);
                            targetGnr = instanceHttpConnection.Gnr;
                            instanceHttpConnection = null;

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                busyIndicator.setLoading(true);
                            });
                            MainPage_OnGemeindeSwitch(targetGnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, () =>
                            {
                                busyIndicator.setLoading(false);
                            }, null);
                            return;
                        }

                        // In this world any function whose name contains gemeindekarte, other than
                        // the login itself, needs a session. Without a SessionId the request goes
                        // to the login with an empty menuItem; gemeindekarteprofil with no session
                        // opens gemeindekarteLogin.
                        if (Tools.IsGemeindekarteWorld)
                        {
                            // GMKarte: Bei fehlender Session zum Login umleiten
                            if (lcd.TargetFunktion.ToString().Contains("gemeindekarte") && lcd.TargetFunktion != Gem2GoHttpConnection.Gem2GoFunktion.gemeindekarteLogin && string.IsNullOrEmpty(instanceHttpConnection.SessionId))
                            {
                                MainPage_SwitchContent(null, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, SourceItemData = new menuItem(), TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gemeindekarteLogin });
                                return;
                            }
                        }

                        // Bonuswelt: Bei fehlender Session zum Login umleiten
                        if (instanceHttpConnection != null)
                            if (instanceHttpConnection.UserOnr <= 0 || instanceHttpConnection.BonusweltUserStatus != zentero.data.Gem2GoHttpConnection.eBonusweltUserStatus.VALID)
                                if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.bonuswelt || lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.bonusweltKampagne)
                                {
                                    // Reached with a connection when a bonus function is requested
                                    // with UserOnr 0 or less or a status other than VALID. The
                                    // bonus world shows the login instead; other worlds drop the
                                    // request.
                                    if (Tools.IsBonusWorld)
                                        lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gemeindekarteLogin;
                                    else
                                        return;
                                }

                        // Assets + Inventory Editing für Bonusweltbetriebe
                        if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.RewarditAssets)
                            if (!instanceHttpConnection.IsValidToEditBonussystem)
                            {
                                // Asset editing needs the right to edit the bonus system; without
                                // it the same fallback applies as for bonus functions.
                                if (Tools.IsBonusWorld)
                                    lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gemeindekarteLogin;
                                else
                                    return;
                            }

                        // offlineNotdienstTyp is set only in the notdienstDetail case and later
                        // passed to the list as NotDienstTyp.
                        int offlineNotdienstTyp = 0;
                        MasterDetailView masterDetailView = null;
                        MasterListView masterListView = null;
                        // The tapped tile, or null for other sources. The tile-based list load
                        // reads its values, and masterListView_OnLoaded receives it.
                        miTapped = lcd.SourceItemData as menuItem;
                        // The busy indicator is turned on before the switch. Cases that return
                        // early or pick no view rely on the finally block to turn it off.
                        busyIndicator.setLoading(true);
                        Dictionary<string, string> logParam = new Dictionary<string, string>();
                        // Each case picks a list view or a detail view, which is loaded after the
                        // switch. A few cases act directly and return, and a function without a
                        // case returns without any view.
                        switch (lcd.TargetFunktion)
                        {
                            case Gem2GoHttpConnection.Gem2GoFunktion.anfrageNichtVerfuegbar:
                                // The not-available page turns the busy indicator off at once.
                                busyIndicator.setLoading(false);
                                masterDetailView = new notavailableDetailView(busyIndicator);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.notificationlist:
                                masterListView = new notificationListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.notificationDetail:
                                masterDetailView = new notificationDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.faqlist:
                                keepMenuOnStack = true;
                                masterListView = new faqListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.bildnachweislist:
                                keepMenuOnStack = true;
                                masterListView = new bildnachweisListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.datenschutz:
                                keepMenuOnStack = true;
                                masterListView = new datenschutzListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.faqDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.faq_get:
                                masterDetailView = new faqDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.Text:
                            case Gem2GoHttpConnection.Gem2GoFunktion.datenschutz_get:
                            case Gem2GoHttpConnection.Gem2GoFunktion.DatenschutzlistGetSb:
                                masterDetailView = new textDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.veranstaltungDetailEvents:
                            case Gem2GoHttpConnection.Gem2GoFunktion.Calendar:
                                masterDetailView = new veranstaltungDetailEventsView(busyIndicator);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.reviewObjektDetailView:
                                masterDetailView = new reviewObjektDetailView(busyIndicator);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.getGemeindenSearch:
                            case Gem2GoHttpConnection.Gem2GoFunktion.textSuche:
                                textSearchListView searchListView;
                                // The search page sets neither view variable, so the loading code
                                // after the switch is skipped. It is pushed here and shown by the
                                // finally block. Link taps in it go to
                                // textSearchListView_TapLinkCallback.
                                nextViewContainer = new MainPageViewContainer { Content = (searchListView = new textSearchListView(instanceHttpConnection, instanceMenuItems)), ContentType = MainPageViewContainer.ViewContentType.Content, ParkPosition = MainPageViewContainer.ViewParking.Visible };
                                addViewContainer(nextViewContainer);
                                searchListView.RestoreBarButtons();
                                searchListView.LoadContentByUrl += url => textSearchListView_TapLinkCallback(searchListView, url);
                                Tools.piwikTracker.trackAction("v1?view=textSearch", AppResourceTexts.lblSuche, null);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.DOPushUserSettings:
                                // a club's follow question opens the whole push management, clubs included
                                lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung;
                                goto case Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung;

                            case Gem2GoHttpConnection.Gem2GoFunktion.pushStrassenList:
                            case Gem2GoHttpConnection.Gem2GoFunktion.pushGemeindeList:
                            case Gem2GoHttpConnection.Gem2GoFunktion.pushLebenslageList:
                            case Gem2GoHttpConnection.Gem2GoFunktion.pushPeopleList:
                            case Gem2GoHttpConnection.Gem2GoFunktion.push_Verwaltung:
                                keepMenuOnStack = false;
                                // A street push item as source is handed to the push view; any
                                // other source gives null.
                                masterDetailView = new pushListView(busyIndicator, lcd.SourceItemData is pushStrassenSaveItem ? (pushStrassenSaveItem)lcd.SourceItemData : null);
                                ((pushListView)masterDetailView).PushesChanged += _pushListView_PushesChanged;
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.nachrichtencenterDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.nachrichtenzentrale:
                            case Gem2GoHttpConnection.Gem2GoFunktion.getNotification:
                            case Gem2GoHttpConnection.Gem2GoFunktion.getNotificationList:
                            case Gem2GoHttpConnection.Gem2GoFunktion.calpendePushState:
                                masterDetailView = new nachrichtencenterView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.appsettings:
                                keepMenuOnStack = !(sender is menuGroupView.menuItemView);
                                masterDetailView = new appsettingsDetailView(busyIndicator);
                                ((appsettingsDetailView)masterDetailView).OnReloadMenu += new appsettingsDetailView.ReloadMenu(_appsettings_OnReloadMenu);
                                ((appsettingsDetailView)masterDetailView).Refresh += new appsettingsDetailView.RefreshDelegate(_appsettings_Refresh);
                                ((appsettingsDetailView)masterDetailView).OnEnableTelteVia += new appsettingsDetailView.EnableTelteVia(MainPage_OnEnableTelteVia);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.offlinemode:
                                keepMenuOnStack = !(sender is menuGroupView.menuItemView);
                                // The offline view gets the text of the first tile with the
                                // notdienstTel function, or null when no tile has it or no tiles
                                // are loaded.
                                masterDetailView = new offlinemodeDetailView(busyIndicator, instanceMenuItems != null && instanceMenuItems.Any(x => x.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.notdienstTel) ? instanceMenuItems.FirstOrDefault(x => x.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.notdienstTel).Text : null);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.userAuthentification:
                                // An existing authentication container is removed before the new
                                // one is made.
                                var findVc2 = viewContainers.Where(vc => vc.Content is userAuthentificationDetailView).FirstOrDefault();
                                if (findVc2 != null)
                                    removeViewContainer(findVc2);

                                userAuthentificationDetailView uadv = new userAuthentificationDetailView(busyIndicator, false);
                                // Its municipality switch goes to
                                // LoginDetailView_OnGemeindeSwitchTalberex.
                                uadv.OnGemeindeSwitch += new userAuthentificationDetailView.SwitchGemeinde(LoginDetailView_OnGemeindeSwitchTalberex);
                                masterDetailView = uadv;
                                break;
                            case Gem2GoHttpConnection.Gem2GoFunktion.anfrageTemplates:
                                masterDetailView = new sprechzeitenDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.anfrageMain:
                            case Gem2GoHttpConnection.Gem2GoFunktion.AnfrageGet:
                                masterListView = new anfrageListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.anfrageErweitertDetail:
                                masterDetailView = new anfrageDetailView(busyIndicator, true);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.anfrageDetail:
                                masterDetailView = new anfrageDetailView(busyIndicator, false);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.newsOverview:
                            case Gem2GoHttpConnection.Gem2GoFunktion.gesundheitsamt:
                            case Gem2GoHttpConnection.Gem2GoFunktion.newslist:
                                masterListView = new newsListView();
                                // Only newsOverview logs startNews, with the municipality name.
                                if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.newsOverview)
                                {
                                    logParam.Add("gemeinde", Tools.instanceConfig.MobileName);
                                    App.LogEvent("startNews", logParam);
                                }
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.newsFromGs_News:
                            case Gem2GoHttpConnection.Gem2GoFunktion.GelbeSeiteNews:
                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite_news_list:
                                masterListView = new newsFromGsListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.news:
                            case Gem2GoHttpConnection.Gem2GoFunktion.newsDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.getHighLightItem:
                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite_news_detail_data:
                            case Gem2GoHttpConnection.Gem2GoFunktion.newsview:
                            case Gem2GoHttpConnection.Gem2GoFunktion.gesundheitsamtNewsDetail:
                                masterDetailView = new newsDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.zusatzseiteZones:
                            case Gem2GoHttpConnection.Gem2GoFunktion.zusatzseitelist:
                                masterListView = new zusatzseiteListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.zusatzseiteDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.zusatzseite:
                            case Gem2GoHttpConnection.Gem2GoFunktion.zusatzseiteWbDetail:
                                // zusatzseiteWbDetail is loaded as zusatzseiteDetail, and the
                                // rewritten function is what reaches LoadDetailData.
                                if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.zusatzseiteWbDetail)
                                    lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.zusatzseiteDetail;
                                masterDetailView = new zusatzseiteDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.veranstaltunglist:
                            case Gem2GoHttpConnection.Gem2GoFunktion.veranstaltungSearch:
                                masterListView = new veranstaltungListView();
                                // Only veranstaltunglist logs startVA, with the municipality name.
                                if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.veranstaltunglist)
                                {
                                    logParam.Add("gemeinde", Tools.instanceConfig.MobileName);
                                    App.LogEvent("startVA", logParam);
                                }
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.veranstaltungFromGs_VA:
                            case Gem2GoHttpConnection.Gem2GoFunktion.GelbeSeiteEvents:
                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite_veranstaltung_list:
                                masterListView = new veranstaltungFromGsListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.veranstaltungDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.veranstaltung:
                            case Gem2GoHttpConnection.Gem2GoFunktion.veranstaltungseinzeln:
                            case Gem2GoHttpConnection.Gem2GoFunktion.loadVeranstaltung:
                            case Gem2GoHttpConnection.Gem2GoFunktion.veranstaltungRssDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.DoShowVeranstaltungsDetail:
                                masterDetailView = new veranstaltungDetailView(busyIndicator);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.fotogalerielist:
                                masterListView = new fotogalerieListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.fotogalerieDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.fotogalerie_links_detail_2019:
                                masterDetailView = new fotogalerieDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.personlist:
                                masterListView = new personListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.personDetail:
                                masterDetailView = new personDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.notdienstlist:
                                masterListView = new notdienstListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.notdienstDetail:
                                // An emergency item with Typ above 0 opens the list filtered by
                                // that type; Typ 0 or less opens the detail. Any other source
                                // picks no view, so nothing is shown.
                                if (lcd.SourceItemData != null && lcd.SourceItemData is notdienstItem)
                                {
                                    notdienstItem notItem = (notdienstItem)lcd.SourceItemData;
                                    if (notItem.Typ > 0)
                                    {
                                        offlineNotdienstTyp = notItem.Typ;
                                        masterListView = new notdienstListView();
                                    }
                                    else
                                        masterDetailView = new notdienstDetailView();
                                }
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteBranchenList:
                                masterListView = new branchenListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseitelist:
                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteListWrtV:
                                // From a tile, gelbeseiteListWrtV is rewritten to gelbeseitelist
                                // on both the request and the tile. The list load reads the tile's
                                // KachelFunktion, so it uses the new value too.
                                if (miTapped != null && lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteListWrtV)
                                    lcd.TargetFunktion = miTapped.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gelbeseitelist;
                                masterListView = new gelbeseiteListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteListWirtschaft:
                                masterListView = new gelbeseiteListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteListGastro:
                                masterListView = new gelbeseiteListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteListView:
                                masterListView = new gelbeseiteListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteListKundenkarte:
                                masterListView = new gelbeseiteListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteListView2:
                                masterListView = new gelbeseiteListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.HOT_GelbeSeite:
                            case Gem2GoHttpConnection.Gem2GoFunktion.HOT_Branchen:
                            case Gem2GoHttpConnection.Gem2GoFunktion.HOT_Vereine:
                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite:
                            case Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.OpenInteresse:
                                masterDetailView = new gelbeseiteDetailView();
                                // Vorhergehenden Stack Eintrag löschen, wenn Pushläuft (Notification)
                                if (viewContainers != null && viewContainers.Any() && (viewContainers.LastOrDefault().Content != null) && viewContainers.LastOrDefault().Content.GetType() == typeof(pushListView))
                                {
                                    // Reached when a pushListView is on top. Its index must be
                                    // above 0, and the container right below must be a
                                    // gelbeseiteDetailView. Then both top containers are removed,
                                    // so the new detail takes their place.
                                    var idxXvc = viewContainers.IndexOf(viewContainers.LastOrDefault());
                                    if (idxXvc > 0 && viewContainers != null && viewContainers.Any() && (viewContainers[idxXvc - 1].Content != null) && viewContainers[idxXvc - 1].Content.GetType() == typeof(gelbeseiteDetailView))
                                    {
                                        removeViewContainer(viewContainers.LastOrDefault());
                                        removeViewContainer(viewContainers.LastOrDefault());
                                    }
                                }
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.aktuelleZeitung:
                            case Gem2GoHttpConnection.Gem2GoFunktion.zeitungListView:
                                masterListView = new zeitungListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.zeitungDetailView:
                                // This function shows no view: MainPage_OnFavoritenUpdated runs on
                                // a new background task, the busy indicator is turned off and the
                                // method returns.
                                new Task(() =>
                                {
                                    MainPage_OnFavoritenUpdated(this, new EventArgs());
                                }).Start();
                                busyIndicator.setLoading(false);
                                return;

                            case Gem2GoHttpConnection.Gem2GoFunktion.kontaktList:
                                masterListView = new zustaendigkeitListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.kontaktDetail:
                                masterDetailView = new zustaendigkeitDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.abteilunglist:
                                masterListView = new abteilungListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.ABTEILUNGDETAIL:
                                masterDetailView = new abteilungDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.amtList:
                            case Gem2GoHttpConnection.Gem2GoFunktion.amtDropdownList:
                                masterListView = new gemeindebetriebListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.HOT_Gemeindebetriebe:
                            case Gem2GoHttpConnection.Gem2GoFunktion.amtDetail:
                                masterDetailView = new gemeindebetriebDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.fuehrungspersonlist:
                                masterListView = new fuehrungspersonListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.FuehrungspersonDetail:
                                masterDetailView = new fuehrungspersonDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.amtlicherterminlist:
                                masterListView = new amtlicherTerminListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.amtlicherTerminDetail:
                                masterDetailView = new amtlicherTerminDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.ausschusslisteList:
                                masterListView = new gremiumListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.ausschusslisteDetail:
                                masterDetailView = new gremiumDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gebuehrenList:
                                masterListView = new gebuehrListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gebuehrenDetail:
                                masterDetailView = new gebuehrDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.foerderdateienList:
                                masterListView = new foerderungListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.foerderdateienDetail:
                                masterDetailView = new foerderungDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.notrufnummernList:
                                masterListView = new notrufListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.notrufnummernDetail:
                                masterDetailView = new notrufDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.presseinfolist:
                                masterListView = new presseinfoListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.presseinfoDetail:
                                masterDetailView = new presseinfoDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.datei:
                            case Gem2GoHttpConnection.Gem2GoFunktion.dateiGratis:
                                masterListView = new dateiListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.dateiDownload:
                                // Same pattern without a view, for file downloads; the finally
                                // block turns the busy indicator off.
                                new Task(() =>
                                {
                                    MainPage_OnFavoritenUpdated(this, new EventArgs());
                                }).Start();
                                return;

                            case Gem2GoHttpConnection.Gem2GoFunktion.archivMenu:
                            case Gem2GoHttpConnection.Gem2GoFunktion.archivlist:
                                masterListView = new archivListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.archivDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.GM2GO_ARCHIV_DETAIL:
                                masterDetailView = new archivDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.linklist:
                            case Gem2GoHttpConnection.Gem2GoFunktion.linkPlusList:
                                masterListView = new linkListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.sitzungsprotokolllist:
                                masterListView = new sitzungsprotokollListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.sitzungsprotokollDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.SITZUNGSPROTOKOLL_DETAIL:
                                masterDetailView = new sitzungsprotokollDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.awKalenderTyp:
                                masterListView = new kalenderListView(null);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.awKalenderMonat:
                                masterListView = new kalenderTypListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gemAbfallkalender:
                            case Gem2GoHttpConnection.Gem2GoFunktion.kalenderAdresse:
                                // The waste calendar list gets the busy indicator, and the start
                                // is logged as startMuell with the municipality name.
                                masterListView = new kalenderListView(busyIndicator);
                                busyShown = true;
                                logParam.Add("gemeinde", Tools.instanceConfig.MobileName);
                                App.LogEvent("startMuell", logParam);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.kalenderDetail:
                                masterDetailView = new kalenderDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.GetAmtstafelInhalt:
                            case Gem2GoHttpConnection.Gem2GoFunktion.amtstafellist:
                            case Gem2GoHttpConnection.Gem2GoFunktion.amtstafelSubList:
                                // Only tiles give an image type; other sources count as 0.
                                int menuImageType = 0;
                                if (lcd.SourceItemData is menuItem)
                                    menuImageType = ((menuItem)lcd.SourceItemData).ListImageTyp;

                                // The detail view with flag true is chosen in three cases: type
                                // 8500 with IfVersionId 314 or more; IfVersionId below 416 in
                                // kiosk mode with KioskGnr other than 91; or IfVersionId 416 or
                                // more in kiosk mode with type 8503 or 8504. IfVersionId 420,
                                // kiosk mode and type 8503 give the detail; the same outside kiosk
                                // gives the list.
                                if ((menuImageType == 8500 && Gem2GoHttpConnection.IfVersionId >= 314) ||
                                    (Gem2GoHttpConnection.IfVersionId < 416 && App.KioskGnr > 0 && App.KioskGnr != 91) ||
                                    (Gem2GoHttpConnection.IfVersionId >= 416 && (menuImageType == 8503 || menuImageType == 8504) && App.KioskGnr > 0))
                                    masterDetailView = new amtstafelDetailView(true);
                                else
                                    masterListView = new amtstafelListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.amtstafelDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bekanntmachungenContent:
                                masterDetailView = new amtstafelDetailView(false);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.amtstafelSolnorenList:
                            case Gem2GoHttpConnection.Gem2GoFunktion.amtstafelSolnorenListItem:
                                // The flag is true when a source exists that is not an
                                // AmtstafelSolnorenListItem, and lcd.TypeIds is passed on.
                                masterListView = new amtstafelSolnorenListView(lcd != null && lcd.SourceItemData != null && !(lcd.SourceItemData is AmtstafelSolnorenListItem), lcd.TypeIds);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.amtstafelSolnorenDetail:
                                masterDetailView = new amtstafelSolnorenDetailView(lcd.TypeIds);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.sehenswuerdigkeitlist:
                                masterListView = new sehenswuerdigkeitListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.sehenswuerdigkeitDetail:
                                masterDetailView = new sehenswuerdigkeitDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.televotinglist:
                                masterListView = new televotingListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.televoting:
                            case Gem2GoHttpConnection.Gem2GoFunktion.televotingDetail:
                                masterDetailView = new televotingDetailView(busyIndicator);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gemeindeinfo:
                                masterDetailView = new gemeindeinfoDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.poilist:
                                masterListView = new poiListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.poikatlist:
                                masterListView = new poiListView();
                                if (lcd.SourceItemData != null && lcd.SourceItemData is poiKat)
                                {
                                    masterListView = new poiListView();
                                }
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.poiDetail:
                                // A category as source opens its POI list instead of a POI detail.
                                if (lcd.SourceItemData != null && lcd.SourceItemData is poiKat)
                                {
                                    masterListView = new poiListView();
                                }
                                else
                                {
                                    masterDetailView = new poiDetailView();
                                }
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.routeslist:
                            case Gem2GoHttpConnection.Gem2GoFunktion.routesKatList:
                                masterListView = new routeListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.routesDetail:
                                masterDetailView = new routeDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.themenweltenHighscoreListView:
                            case Gem2GoHttpConnection.Gem2GoFunktion.themenwelten1:
                            case Gem2GoHttpConnection.Gem2GoFunktion.themenwelten2:
                            case Gem2GoHttpConnection.Gem2GoFunktion.themenwelten3:
                            case Gem2GoHttpConnection.Gem2GoFunktion.themenwelten4:
                            case Gem2GoHttpConnection.Gem2GoFunktion.themenwelten5:
                            case Gem2GoHttpConnection.Gem2GoFunktion.themenwelten6:
                            case Gem2GoHttpConnection.Gem2GoFunktion.ContentRoutesPoiSubList:
                            case Gem2GoHttpConnection.Gem2GoFunktion.ContentPoiSubList:
                            case Gem2GoHttpConnection.Gem2GoFunktion.ContentRoutesSubList:
                            case Gem2GoHttpConnection.Gem2GoFunktion.ListThemenPoiUndTouren:
                            case Gem2GoHttpConnection.Gem2GoFunktion.ListThemenPoi:
                            case Gem2GoHttpConnection.Gem2GoFunktion.ListThemenTouren:
                                masterListView = new themaListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.immobilienlist:
                                masterListView = new immobilienListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.GetImmobilieDetailList:
                            case Gem2GoHttpConnection.Gem2GoFunktion.immobilienDetail:
                                masterDetailView = new immobilienDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.jobslist:
                                masterListView = new jobsListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.getJobs:
                            case Gem2GoHttpConnection.Gem2GoFunktion.jobsDetail:
                                masterDetailView = new jobsDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.jobProfilList:
                                masterListView = new jobProfilListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.getJobprofile:
                            case Gem2GoHttpConnection.Gem2GoFunktion.jobProfilDetail:
                                masterDetailView = new jobProfilDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.lebenslagelist:
                                masterListView = new lebenslageListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.lebenslagePageDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.LebenslagenDetailList:
                            case Gem2GoHttpConnection.Gem2GoFunktion.terminvereinbarungList:
                                masterDetailView = new lebenslageDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagd:
                                masterListView = new schnitzeljagdListView();
                                // The hunt list is registered with App; launching a hunt below
                                // opens the beacon list, registered for beacons the same way.
                                App.subscribeForSchnitzeljagd((schnitzeljagdListView)masterListView);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagdDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagdDetailWithNextButton:
                            case Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagdFinish:
                                masterDetailView = new schnitzeljagdDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.launchSchnitzeljagdDetail:
                                masterListView = new beaconListView();
                                App.subscribeForBeacon((beaconListView)masterListView);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.awardDetail:
                                masterDetailView = new awardDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.pdfViewerDetailUrl:
                            case Gem2GoHttpConnection.Gem2GoFunktion.pdfViewerDetailData:
                            case Gem2GoHttpConnection.Gem2GoFunktion.getPdfData:
                            case Gem2GoHttpConnection.Gem2GoFunktion.getPdfFileKioskModeData:
                            case Gem2GoHttpConnection.Gem2GoFunktion.home58_get:
                                masterDetailView = new PdfDetailView(busyIndicator);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.strassenSearch:
                            case Gem2GoHttpConnection.Gem2GoFunktion.directionPlanSearch:
                            case Gem2GoHttpConnection.Gem2GoFunktion.Fnktn_search_strasse_erfassung:
                                masterDetailView = new strassenSearchView(busyIndicator);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.verordnunglist:
                            case Gem2GoHttpConnection.Gem2GoFunktion.genehmigungsverfahrenList:
                                masterListView = new verordnungListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.genehmigungsverfahrenDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.verodrnungListDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.VERORDNUNGDETAIL:
                                masterDetailView = new verordnungDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.detailMitterminButton:
                            case Gem2GoHttpConnection.Gem2GoFunktion.detailOhneterminButton:
                            case Gem2GoHttpConnection.Gem2GoFunktion.anhang:
                            case Gem2GoHttpConnection.Gem2GoFunktion.anhang_barriere:
                                masterDetailView = new vorDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.billboardList:
                                masterListView = new beschluesseSolnorenListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.billboardDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion._121_show_beschluss:
                                masterDetailView = new beschluesseSolnorenDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.fundamtlist:
                                masterListView = new fundamtListView(busyIndicator);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.getFoundbyuserdetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.fundamtDetail:
                                masterDetailView = new fundamtDetailView(null);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.videolist:
                            case Gem2GoHttpConnection.Gem2GoFunktion.videoSectionList:
                                masterListView = new videoListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.videoDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.videoListDetail:
                                masterDetailView = new videoDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.wahllist:
                                masterListView = new wahlListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.wahlDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.showwahl:
                                masterDetailView = new wahlDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.wahlsprengelDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.Wahlen:
                                masterDetailView = new sprengelDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.loginCredentials2FA:
                            case Gem2GoHttpConnection.Gem2GoFunktion.loginCredentials:
                            case Gem2GoHttpConnection.Gem2GoFunktion.getLoginData:
                            case Gem2GoHttpConnection.Gem2GoFunktion.loginCredentialsDirect:
                            case Gem2GoHttpConnection.Gem2GoFunktion.registrationPromotor:
                            case Gem2GoHttpConnection.Gem2GoFunktion.gemeindekarteLogin:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusCarousel:
                                // An existing login container is removed first.
                                var findVc = viewContainers.Where(vc => vc.Content is loginDetailView).FirstOrDefault();
                                if (findVc != null)
                                    removeViewContainer(findVc);

                                // lcd.RedirectFunktion goes to the login view, and the promotion
                                // is shown only for registrationPromotor.
                                loginDetailView ldv = new loginDetailView(busyIndicator, Gem2GoHttpConnection.UserAgent, lcd.RedirectFunktion);
                                ldv.ShowPromotion = lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.registrationPromotor;
                                ldv.GemeindeSwitch += new ViewContainer.SwitchGemeinde(LoginDetailView_OnGemeindeSwitch);
                                masterDetailView = ldv;
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.regionenWebApp:
                                masterDetailView = new hpcloginDetailView(busyIndicator);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.generischView:
                            case Gem2GoHttpConnection.Gem2GoFunktion.htmlLinkDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.htmlLink:
                            case Gem2GoHttpConnection.Gem2GoFunktion.A_HTMLView:
                                masterDetailView = new htmlDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.Inbox:
                            case Gem2GoHttpConnection.Gem2GoFunktion.beacon:
                                masterDetailView = new beaconDetailView();

                                if (App.BeaconView != null && App.BeaconView.Items != null)
                                {
                                    if (lcd != null && lcd.SourceItemData != null)
                                    {
                                        if (lcd.SourceItemData.GetType() == typeof(App.AppStartParameter))
                                        {
                                            App.AppStartParameter _startParam = (App.AppStartParameter)lcd.SourceItemData;
                                            if (_startParam != null)
                                                lcd.SourceItemData = _startParam;
                                        }

                                    }
                                }
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.amtswegeMain:
                                masterListView = new amtswegeListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.binfo_amtswege:
                                // binfo_amtswege goes to onLinkTap and shows no view here.
                                onLinkTap(lcd);
                                return;

                            case Gem2GoHttpConnection.Gem2GoFunktion.amtswegeRssFeed:
                                // Same pattern without a view for the RSS feed.
                                new Task(() =>
                                {
                                    MainPage_OnFavoritenUpdated(this, new EventArgs());
                                }).Start();
                                return;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gemeindeAusschreibungMain:
                            case Gem2GoHttpConnection.Gem2GoFunktion.gemeindeAusschreibungList:
                                masterListView = new ausschreibungListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gemeindeAusschreibungDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.GM2GO_AUSSCHREIBUNG_DETAIL:
                                masterDetailView = new ausschreibungDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.quiz:
                            case Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagd_standpunkte_details:
                                masterDetailView = new quizDetailView();
                                // a hunt station hands on its quiz as the start parameter the quiz reads
                                if (lcd.SourceItemData is schnitzeljagdUserPunkteItem station)
                                {
                                    lcd.SourceItemData = new App.AppStartParameter { Gnr = station.Gnr, Onr = station.quizOnr, OnrGnr = station.Gnr, onr = station.quizOnr.ToString(), onrgnr = station.Gnr.ToString(), RedirectOnr = station.poiOnr, SenderOnr = station.onrAsInt, Schnitzeljagd = true, Funktion = lcd.TargetFunktion };
                                }
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagdlogin:
                                masterDetailView = new snloginDetailView(busyIndicator);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.snRankingList:
                                masterListView = new snRankingListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.pcard:
                            case Gem2GoHttpConnection.Gem2GoFunktion.pcardMain:
                                // The navigation bar is shown when the top view is already a pcard
                                // detail or a Grid that holds the menu.
                                bool showNavbar = false;
                                if (viewContainers.Last().Content is pcardDetailView)
                                    showNavbar = true;

                                if (viewContainers.Last().Content is Grid)
                                {
                                    if (((Grid)viewContainers.Last().Content).Children.Any(m => m == Menu))
                                        showNavbar = true;
                                }

                                // The label is the text of the first pcardMain tile, or null when
                                // there is none.
                                masterDetailView = new pcardDetailView(busyIndicator, showNavbar, instanceMenuItems != null && instanceMenuItems.Any(m => m.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.pcardMain) ? instanceMenuItems.FirstOrDefault(m => m.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.pcardMain).Text : null);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.glossarMain:
                                masterListView = new glossarListView(busyIndicator);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.glossarDetail:
                                masterDetailView = new glossarDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.inseratlist:
                            case Gem2GoHttpConnection.Gem2GoFunktion.inseratSearch:
                                masterListView = new inseratListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.inserat:
                            case Gem2GoHttpConnection.Gem2GoFunktion.inseratDetail:
                                masterDetailView = new inseratDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.wetterWarnungDetail:
                                masterDetailView = new wetterDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.unsubscribeWarningNotification:
                                // Asks before unsubscribing. The method returns right after
                                // showing the dialog, so its finally block hides the busy
                                // indicator at once. On Yes the callback starts the favorites
                                // update and awaits the unsubscribe. Failures go to SetError, and
                                // the indicator is turned off again either way.
                                App.GetMessageBoxDialog(AppResourceTexts.warngDlgTitle, string.Format(AppResourceTexts.warngSvcGemeinde, Tools.instanceConfig.HeaderTitle),
                                    Device.OnPlatform(
                                        App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                        App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                        App.MessageBoxButtons.Ok | App.MessageBoxButtons.Cancel),
                                    new App.MessageBoxButtonCallback(async (_sender, _result) =>
                                    {
                                        try
                                        {
                                            if (_result.ButtonClicked == App.MessageBoxButtons.Yes)
                                            {
                                                new System.Threading.Tasks.Task(() =>
                                                {
                                                    MainPage_OnFavoritenUpdated(this, new EventArgs());
                                                }).Start();
                                                await instanceHttpConnection.unsubscribeWarningNotification();
                                            }
                                        }
                                        catch (Exception _ex)
                                        {
                                            SetError(_ex.Message, "unsubscribeWarningNotificationViewContainer", _ex);
                                        }
                                        busyIndicator.setLoading(false);
                                    })
                                );
                                return;

                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltGuthabenView:
                                // A tile opening the balance has its ListImageTyp set to 8501
                                // before the list loads.
                                if (lcd.SourceItemData is menuItem)
                                    ((menuItem)lcd.SourceItemData).ListImageTyp = 8501;
                                masterListView = new bonusweltGuthabenListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltCouponView:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltcouponlist:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonuswelt:
                                masterListView = new bonusweltCouponListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltCouponDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltcoupon:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusCoupon:
                            case Gem2GoHttpConnection.Gem2GoFunktion.BonusCouponDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltPraemienDetail:
                                masterDetailView = new bonusweltCouponDetailView(busyIndicator, Gem2GoHttpConnection.UserAgent);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltUnternehmenView:
                                masterListView = new bonusweltUnternehmenListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.HOT_Bonus:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltUnternehmenDetail:
                                masterDetailView = new bonusweltUnternehmenDetailView();
                                break;

                            // Stempelpass
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltStempelpassView:
                                masterListView = new bonusweltStempelpassListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltStempelpassPrintView:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltStempelpassDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltstempelpass:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltStempelpassItem:
                                masterDetailView = new bonusweltStempelpassDetailView(busyIndicator, Gem2GoHttpConnection.UserAgent);
                                break;

                            // Eigentliche Kampagnenansicht
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltPraemienView:
                                masterListView = new bonusweltPraemienListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltgewinnspiellist:
                                masterListView = new bonusweltGewinnspielListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltGewinnspielDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltgewinnspiel:
                            case Gem2GoHttpConnection.Gem2GoFunktion.BonusGewinnspielDetail:
                                masterDetailView = new bonusweltGewinnspielDetailView(busyIndicator, Gem2GoHttpConnection.UserAgent);
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltInfoDetail:
                            case Gem2GoHttpConnection.Gem2GoFunktion.BonusBelegDetail:
                                masterDetailView = new bonusweltInfoDetailView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.qrScanBonus:
                            case Gem2GoHttpConnection.Gem2GoFunktion.BonuswareScanCode:
                            case Gem2GoHttpConnection.Gem2GoFunktion.directItemInt:
                                // Works like the QR scanner. When the camera is allowed now, the
                                // bonus scan view is built and SetScreenOrientation gets false.
                                // Otherwise the method returns, and a later grant sends the same
                                // args again. Only directItemInt sets the view's last flag.
                                if (App.CheckPermission(new App.AppPermission[] { App.AppPermission.Camera }, true, (_result) =>
                                {
                                    if (_result)
                                    {
                                        MainPage_SwitchContent(sender, lcd);
                                    }
                                }))
                                {
                                    masterDetailView = new qrScanBonusView(busyIndicator, Gem2GoHttpConnection.UserAgent, lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.directItemInt);
                                    App.SetScreenOrientation(false);
                                }
                                else return;
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltWasserstandInfo:
                                masterDetailView = new htmlDetailView();
                                // The water level page is the generic web view on a fixed URL with
                                // the instance location as Web Mercator metres.
                                string url = AppResourceTexts.aspUrlWasserstandInfo;
                                double latitude = Tools.instanceConfig.Latitude;
                                double longitude = Tools.instanceConfig.Longitude;

                                // A location of 0 or double.MinValue in either coordinate is
                                // replaced by fixed fallback coordinates.
                                if (latitude == 0 || longitude == 0 || latitude == double.MinValue || longitude == double.MinValue)
                                {
                                    latitude = 48.03898814026036;
                                    longitude = 14.420351839008788;
                                }

                                try
                                {
                                    int earthRadius = 6378137;
                                    // co is half the equator length, π × 6378137 ≈ 20037508.34 m,
                                    // so longitude 180 maps to co and longitude 15 to about
                                    // 1669792.
                                    double co = 2 * Math.PI * earthRadius / 2.0;
                                    Point point = default(Point);
                                    //Convert lat lng to spehrical mercator EPSG:900913
                                    point.X = longitude * co / 180;
                                    // Y = ln(tan((90 + lat)·π/360)) in degrees, scaled like X.
                                    // Latitude 0 gives 0. Latitude 45 gives ln(2.4142) ≈ 0.8814
                                    // rad ≈ 50.50°, times 20037508.34/180, which is about 5621521.
                                    point.Y = Math.Log(Math.Tan((90 + latitude) * Math.PI / 360)) / (Math.PI / 180);
                                    point.Y = point.Y * co / 180;

                                    // ToString uses the current culture, so a decimal comma is
                                    // turned into a point. lat carries the projected Y and lng the
                                    // projected X.
                                    url += "?lat=" + point.Y.ToString().Replace(@",", @".") + "&lng=" + point.X.ToString().Replace(@",", @".");
                                }
                                catch (Exception _ex)
                                {
                                    // A failure is only logged, and the URL goes on without
                                    // coordinates.
                                    Logger.Log("Could not parse Coordinates for Wasserstand.Info: " + _ex.Message);
                                }

                                // The request continues as a generic web view on the built URL.
                                // With an htmlLinkItem as source it reaches the last detail-load
                                // branch.
                                lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.generischView;
                                lcd.SourceItemData = new htmlLinkItem { Url = url };
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltWelcome:
                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusWelcomeH:
                            case Gem2GoHttpConnection.Gem2GoFunktion.ppBonusKachel:
                                // Welcome and bonus tiles load the bonus world on the main thread
                                // and return without a view; the finally block turns the busy
                                // indicator off.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    LoadBonuswelt();
                                });
                                return;

                            case Gem2GoHttpConnection.Gem2GoFunktion.bonusweltReload:
                                // A bonus reload only refreshes the status bar on the main thread.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    ReloadStatusBar();
                                });
                                return;

                            case Gem2GoHttpConnection.Gem2GoFunktion.TalberexTransactions:
                                // Talberex pages bind to a view model that uses
                                // TalberexApiInstance and reports municipality switches to
                                // MainPage_OnGemeindeSwitch.
                                var talberexTransactionsViewModel = new TalberexTransactionsViewModel(busyIndicator, TalberexApiInstance);
                                talberexTransactionsViewModel.GemeindeSwitch += MainPage_OnGemeindeSwitch;
                                masterDetailView = new TalberexTransactionsDetailView
                                {
                                    BindingContext = talberexTransactionsViewModel
                                };
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.TalberexProfile:
                                var talberexProfileViewModel = new TalberexProfileViewModel(busyIndicator, TalberexApiInstance);
                                // The profile view model also gets the current instance
                                // connection.
                                talberexProfileViewModel.InstanceHttpConnection = instanceHttpConnection;
                                talberexProfileViewModel.GemeindeSwitch += MainPage_OnGemeindeSwitch;
                                masterDetailView = new TalberexProfileDetailView
                                {
                                    BindingContext = talberexProfileViewModel
                                };
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.TalberexProduct:
                                var talberexProductsViewModel = new TalberexProductsViewModel(busyIndicator, TalberexApiInstance);
                                talberexProductsViewModel.GemeindeSwitch += MainPage_OnGemeindeSwitch;
                                masterDetailView = new TalberexProductsDetailView
                                {
                                    BindingContext = talberexProductsViewModel
                                };
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.formularlist:
                                masterListView = new formularListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gemeindekarteprofil:
                                masterDetailView = new gemeindekarteProfilDetailView(busyIndicator);
                                // Municipality switches from the card profile go to
                                // GemeindekarteProfilDetailView_OnGemeindeSwitchGemeindekarte.
                                masterDetailView.GemeindeSwitch += GemeindekarteProfilDetailView_OnGemeindeSwitchGemeindekarte;
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gemeindekarteBerechtigungList:
                                masterListView = new gemeindekartePermissionsListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gemeindekarteInformationList:
                                masterListView = new gemeindekarteHistoryListView();
                                break;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gemeindekartelogout:
                                // Logout asks first. On Yes it starts the favorites update and
                                // runs the logout on the thread pool. As with the unsubscribe
                                // dialog, the finally block hides the busy indicator once the
                                // dialog appears, and the callback turns it off again.
                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.lblHinweisLogoutConfirm,
                                    Device.OnPlatform(
                                        App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                        App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                        App.MessageBoxButtons.Ok | App.MessageBoxButtons.Cancel),
                                    new App.MessageBoxButtonCallback(async (_sender, _result) =>
                                    {
                                        try
                                        {
                                            if (_result.ButtonClicked == App.MessageBoxButtons.Yes)
                                            {
                                                new System.Threading.Tasks.Task(() =>
                                                {
                                                    MainPage_OnFavoritenUpdated(this, new EventArgs());
                                                }).Start();
                                                await Task.Run(async () => await instanceHttpConnection.gemeindekarteLogout());
                                            }
                                        }
                                        catch (Exception _ex)
                                        {
                                            SetError(_ex.Message, "gemeindekarteLogout", _ex);
                                        }
                                        busyIndicator.setLoading(false);
                                    })
                                );
                                return;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gemeindekarteHistoryDelete:
                                // Deleting the history follows the same steps: confirm, start the
                                // favorites update, await the call, report failures through
                                // SetError.
                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.lblHinweisDeleteHistory,
                                    Device.OnPlatform(
                                        App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                        App.MessageBoxButtons.Yes | App.MessageBoxButtons.No,
                                        App.MessageBoxButtons.Ok | App.MessageBoxButtons.Cancel),
                                    new App.MessageBoxButtonCallback(async (_sender, _result) =>
                                    {
                                        try
                                        {
                                            if (_result.ButtonClicked == App.MessageBoxButtons.Yes)
                                            {
                                                new System.Threading.Tasks.Task(() =>
                                                {
                                                    MainPage_OnFavoritenUpdated(this, new EventArgs());
                                                }).Start();
                                                await instanceHttpConnection.gemeindekarteDeleteHistory();
                                            }
                                        }
                                        catch (Exception _ex)
                                        {
                                            SetError(_ex.Message, "gemeindekarteHistoryDelete", _ex);
                                        }
                                        busyIndicator.setLoading(false);
                                    })
                                );
                                return;

                            case Gem2GoHttpConnection.Gem2GoFunktion.gemCardTransaktionList:
                                masterListView = new gemCardTransaktionListView();
                                break;

                            default:
                                // Functions without a case show nothing, and the finally block
                                // hides the busy indicator.
                                return;
                        }

                        if (masterListView != null)
                        {
                            // List views keep the busy indicator on while they load.
                            busyShown = true;
                            // Back from a list: a 2FA result opens the method selection with the
                            // credentials from the args. Anything else sends the request lcd
                            // currently holds through this method again.
                            masterListView.GoBack += delegate (object ssender, ViewContainer.GoBackEventArgs _e)
                            {
                                if (_e.IsLogin2FA)
                                {
                                    userAuthentificationDetailView uphv = null;
                                    uphv = new userAuthentificationDetailView(busyIndicator, true);
                                    uphv.OnGemeindeSwitch += new userAuthentificationDetailView.SwitchGemeinde(LoginDetailView_OnGemeindeSwitchTalberex);
                                    uphv.Username = _e.CredUsername;
                                    uphv.salt = _e.CredSalt;
                                    uphv.passhash = _e.CredPswHash;
                                    uphv.Remember = _e.CredRemember;
                                    uphv.Preselected2FAMethodId = _e.Preselected2FAMethodId;
                                    uphv.Preselected2FAMethodGnr = _e.Preselected2FAMethodGnr;

                                    lcd = new LoadContentEventArgs();
                                    lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.userAuthentification;

                                    nextViewContainer = getGenericInnerContentPage(AppResourceTexts.hdrLogin2FASelection, AppResourceTexts.hdrLogin2FASelection, uphv, false);
                                }
                                else
                                {
                                    MainPage_SwitchContent(ssender, lcd);
                                }
                            };
                            masterListView.OnRequestCurrentMenuItem += masterListView_DefaultImageRequest;
                            // The loaded handler receives the list, the request and the tapped
                            // tile.
                            masterListView.ContentLoaded += (ssender, e3) => masterListView_OnLoaded(masterListView, lcd, miTapped, ssender, e3);

                            // True for tile sources, anfrageListView, route, theme and gelbeseite
                            // categories, and the ranking, image credit and privacy lists. It is
                            // also true for lists opened from the message center, unless a push
                            // item opens the notification list.
                            keepMenuOnStack = lcd.SourceItemData is menuItem
                                                || masterListView is anfrageListView
                                                || ((viewContainers.Last().Content is nachrichtencenterView) && !(lcd.SourceItemData is pushItem && masterListView is notificationListView))
                                                || lcd.SourceItemData is routesKatListItem
                                                || lcd.SourceItemData is themaKatListItem || lcd.SourceItemData is gelbeseiteItem || masterListView is snRankingListView || masterListView is bildnachweisListView || masterListView is datenschutzListView;

                            // FAQ lists go into a generic inner page. All other lists are pushed
                            // parked right, with the flag as ViewStackClearParents.
                            if (masterListView is faqListView)
                            {
                                nextViewContainer = getGenericInnerContentPage(null, "FAQ", masterListView, false);
                            }
                            else
                            {
                                var viewContainer = new MainPageViewContainer { ViewStackClearParents = keepMenuOnStack, Content = masterListView, ContentType = MainPageViewContainer.ViewContentType.Content, ParkPosition = MainPageViewContainer.ViewParking.Right };
                                nextViewContainer = viewContainer;
                                addViewContainer(viewContainer);
                            }

                            if (lcd.SourceItemData is menuItem)
                            {
                                // Tiles with gelbeseite type 1 log startWirtschaft and type 6 log
                                // startGastro. The tile then supplies function, ids, position,
                                // caption and filter flag for the load.
                                if (miTapped.GelbeseiteTypId == 1)
                                {
                                    logParam.Add("gemeinde", Tools.instanceConfig.MobileName);
                                    App.LogEvent("startWirtschaft", logParam);
                                }
                                else if (miTapped.GelbeseiteTypId == 6)
                                {
                                    logParam.Add("gemeinde", Tools.instanceConfig.MobileName);
                                    App.LogEvent("startGastro", logParam);
                                }


                                // Laden des Content
                                masterListView.LoadListData(instanceHttpConnection, new MasterListView.ListLoadingData
                                {
                                    Funktion = miTapped.KachelFunktion,
                                    KachelGuid = miTapped.KachelGid,
                                    KachelId = miTapped.KachelId,
                                    KachelPosition = miTapped.Position,
                                    GelbeSeiteTypId = miTapped.GelbeseiteTypId,
                                    TypoId = miTapped.TypoOnr,
                                    TypId = miTapped.TypId,
                                    Capiton = masterListView is faqListView ? null : miTapped.Text,
                                    ShowAdditionalFilter = miTapped.AdditionalFilter,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData is gelbeseiteItem)
                            {
                                // TypId is a string, and anything not numeric counts as 0. "6"
                                // logs startGastro, while "x" logs nothing and loads with TypId 0.
                                gelbeseiteItem gsi = lcd.SourceItemData as gelbeseiteItem;
                                int gsiTypId = 0;
                                Int32.TryParse(gsi.TypId, out gsiTypId);
                                if (gsiTypId == 1)
                                {
                                    logParam.Add("gemeinde", Tools.instanceConfig.MobileName);
                                    App.LogEvent("startWirtschaft", logParam);
                                }
                                else if (gsiTypId == 6)
                                {
                                    logParam.Add("gemeinde", Tools.instanceConfig.MobileName);
                                    App.LogEvent("startGastro", logParam);
                                }

                                // The gelbeseite list loads with the item's menu id, its branch id
                                // and the item itself as list data.
                                masterListView.LoadListData(instanceHttpConnection, new MasterListView.ListLoadingData
                                {
                                    Funktion = lcd.TargetFunktion,
                                    KachelId = lcd.KachelId,
                                    NotDienstTyp = offlineNotdienstTyp,
                                    GelbeSeiteTypId = gsi.IMenuAsInt,
                                    GelbeSeiteBranchenId = gsi.BranchenId,
                                    Capiton = lcd.SourceItemData.Title,
                                    TypId = gsiTypId,
                                    ListItems = lcd.SourceItemData,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && lcd.SourceItemData is poiKat)
                            {
                                // katid must be numeric, or Int32.Parse throws. Only an item of
                                // exactly type poiKat hands over its pois, because the GetType
                                // test excludes subclasses.
                                masterListView.LoadListData(instanceHttpConnection, new MasterListView.ListLoadingData
                                {
                                    Funktion = lcd.TargetFunktion,
                                    KachelId = lcd.KachelId,
                                    Capiton = lcd.SourceItemData.Title,
                                    TypId = Int32.Parse(((poiKat)lcd.SourceItemData).katid),
                                    ShowAdditionalFilter = lcd.ShowAdditionalFilter,
                                    ListItems = lcd.SourceItemData != null && lcd.SourceItemData.GetType() == typeof(poiKat) ? ((poiKat)lcd.SourceItemData).pois : null,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && lcd.SourceItemData is routesKatListItem)
                            {
                                // Route categories hand over their routes and colour; their katid
                                // is parsed just as strictly.
                                masterListView.LoadListData(instanceHttpConnection, new MasterListView.ListLoadingData
                                {
                                    Funktion = lcd.TargetFunktion,
                                    KachelId = lcd.KachelId,
                                    Capiton = lcd.SourceItemData.Title,
                                    TypId = Int32.Parse(((routesKatListItem)lcd.SourceItemData).katid),
                                    ListItems = ((routesKatListItem)lcd.SourceItemData).routes,
                                    RoutesColor = ((routesKatListItem)lcd.SourceItemData).Farbe,
                                    ShowAdditionalFilter = lcd.ShowAdditionalFilter,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && lcd.SourceItemData is themaKatListItem)
                            {
                                masterListView.LoadListData(instanceHttpConnection, new MasterListView.ListLoadingData
                                {
                                    Funktion = lcd.TargetFunktion,
                                    KachelId = lcd.KachelId,
                                    Capiton = lcd.SourceItemData.Title,
                                    TypId = Int32.Parse(((themaKatListItem)lcd.SourceItemData).katid),
                                    ListItems = ((themaKatListItem)lcd.SourceItemData).items,
                                    ShowAdditionalFilter = lcd.ShowAdditionalFilter,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && (lcd.SourceItemData is kalenderItem))
                            {
                                // The calendar list filters by the item's onr, passed as a KatId
                                // string.
                                masterListView.LoadListData(instanceHttpConnection, new MasterListView.ListLoadingData
                                {
                                    Funktion = lcd.TargetFunktion,
                                    KachelId = lcd.KachelId,
                                    Capiton = lcd.SourceItemData.Title,
                                    KatId = ((kalenderItem)lcd.SourceItemData).onrAsInt.ToString(),
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && (lcd.SourceItemData is notdienstItem))
                            {
                                // The type chosen in the notdienstDetail case reaches the list as
                                // NotDienstTyp.
                                masterListView.LoadListData(instanceHttpConnection, new MasterListView.ListLoadingData
                                {
                                    Funktion = lcd.TargetFunktion,
                                    KachelId = lcd.KachelId,
                                    Capiton = lcd.SourceItemData.Title,
                                    NotDienstTyp = offlineNotdienstTyp,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && (lcd.SourceItemData is AmtstafelSolnorenListItem))
                            {
                                // The item's Amtstafeln become the list data, together with the
                                // request's tile guid.
                                masterListView.LoadListData(instanceHttpConnection, new MasterListView.ListLoadingData
                                {
                                    Funktion = lcd.TargetFunktion,
                                    KachelId = lcd.KachelId,
                                    Capiton = lcd.SourceItemData != null ? lcd.SourceItemData.Title : null,
                                    KachelGuid = lcd.KachelGid,
                                    ListItems = lcd.SourceItemData != null ? ((AmtstafelSolnorenListItem)lcd.SourceItemData).Amtstafeln : null,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagd && lcd.SourceItemData != null && (lcd.SourceItemData is schnitzeljagdItem))
                            {
                                // A hunt item with the schnitzeljagd function is handed over whole
                                // as list data.
                                masterListView.LoadListData(instanceHttpConnection, new MasterListView.ListLoadingData
                                {
                                    Funktion = lcd.TargetFunktion,
                                    KachelId = lcd.KachelId,
                                    Capiton = lcd.SourceItemData != null ? lcd.SourceItemData.Title : null,
                                    KachelGuid = lcd.KachelGid,
                                    ListItems = lcd.SourceItemData,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else
                            {
                                // Any other source is passed itself as list data. TypId counts
                                // only when positive: 3 stays 3, and -1 becomes 0.
                                masterListView.LoadListData(instanceHttpConnection, new MasterListView.ListLoadingData
                                {
                                    Funktion = lcd.TargetFunktion,
                                    KachelId = lcd.KachelId,
                                    KachelGuid = lcd.KachelGid,
                                    Capiton = lcd.SourceItemData != null ? lcd.SourceItemData.Title : null,
                                    TypoId = lcd.TypId > 0 ? lcd.TypId : 0,
                                    ShowAdditionalFilter = lcd.ShowAdditionalFilter,
                                    ListItems = lcd.SourceItemData,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                        }
                        else if (masterDetailView != null)
                        {
                            // Detail views also keep the busy indicator on while they load.
                            busyShown = true;
                            masterDetailView.GoBack += delegate (object ssender, ViewContainer.GoBackEventArgs _e)
                            {
                                // Back from a detail puts focus on the menu first. A 2FA result
                                // goes to the method selection with
                                // LoginDetailView_OnGemeindeSwitch as switch handler.
                                Menu.Focus();
                                if (_e.IsLogin2FA)
                                {
                                    userAuthentificationDetailView uphv = null;
                                    uphv = new userAuthentificationDetailView(busyIndicator, true);
                                    uphv.OnGemeindeSwitch += new userAuthentificationDetailView.SwitchGemeinde(LoginDetailView_OnGemeindeSwitch);
                                    uphv.Username = _e.CredUsername;
                                    uphv.salt = _e.CredSalt;
                                    uphv.passhash = _e.CredPswHash;
                                    uphv.Preselected2FAMethodId = _e.Preselected2FAMethodId;
                                    uphv.Preselected2FAMethodGnr = _e.Preselected2FAMethodGnr;

                                    lcd = new LoadContentEventArgs();
                                    lcd.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.userAuthentification;

                                    nextViewContainer = getGenericInnerContentPage(AppResourceTexts.hdrLogin2FASelection, AppResourceTexts.hdrLogin2FASelection, uphv, false);
                                }
                                else
                                {
                                    MainPage_SwitchContent(ssender, lcd);
                                }
                            };
                            // The first loaded handler receives the detail view and the request.
                            masterDetailView.ContentLoaded += (ssender, e3) => masterDetailView_OnLoaded(masterDetailView, lcd, ssender, e3);
                            // A second loaded handler moves focus: to the page content when the
                            // sender's exact type is FavoritenView or
                            // userAuthentificationDetailView, otherwise to the menu.
                            masterDetailView.ContentLoaded += delegate (object _s, EventArgs _e)
                            {
                                if (_s.GetType() == typeof(FavoritenView) || _s.GetType() == typeof(userAuthentificationDetailView))
                                    Content.Focus();
                                else
                                    Menu.Focus();
                            };

                            // First value: true for tile sources, request details, message center,
                            // push list, street search, hunt details, and POI details opened from
                            // a hunt.
                            keepMenuOnStack = lcd.SourceItemData is menuItem
                                        || masterDetailView is anfrageDetailView
                                        || masterDetailView is nachrichtencenterView
                                        || masterDetailView is pushListView
                                        || masterDetailView is strassenSearchView
                                        || (masterDetailView is poiDetailView && lcd.Schnitzeljagd)
                                        || masterDetailView is schnitzeljagdDetailView;

                            // When the settings panel is not parked right, or the detail is the
                            // message center, push list or street search, the flag is recomputed.
                            // It becomes true only for a message center with a FavoritenView on
                            // the stack. A push list with the panel parked right starts true and
                            // ends false.
                            if (settingLayout.ParkPosition != MainPageViewContainer.ViewParking.Right || masterDetailView is nachrichtencenterView || masterDetailView is pushListView || masterDetailView is strassenSearchView)
                            {
                                if (viewContainers.Any(m => m.Content is FavoritenView) && masterDetailView is nachrichtencenterView)
                                    keepMenuOnStack = true;
                                else
                                    keepMenuOnStack = false;
                            }

                            // The bonus scanner keeps the flag only when a FavoritenView is on the
                            // stack.
                            if (masterDetailView is qrScanBonusView)
                            {
                                if (viewContainers.Any(m => m.Content is FavoritenView) && masterDetailView is qrScanBonusView)
                                    keepMenuOnStack = true;
                                else
                                    keepMenuOnStack = false;
                            }

                            // Outside the Talberex world every detail binds to the instance
                            // config, which would replace a view model set as context. In that
                            // world each view keeps the context set in its case.
                            if (!Tools.IsTalberexWorld)
                                masterDetailView.BindingContext = Tools.instanceConfig;

                            if (masterDetailView is faqDetailView)
                            {
                                nextViewContainer = getGenericInnerContentPage(null, "FAQ", masterDetailView, false);
                            }
                            else
                            {

                                var viewContainer = new MainPageViewContainer { ViewStackClearParents = keepMenuOnStack, Content = masterDetailView, ContentType = MainPageViewContainer.ViewContentType.Content, ParkPosition = MainPageViewContainer.ViewParking.Right };
                                nextViewContainer = viewContainer;
                                addViewContainer(viewContainer);
                            }

                            if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.anfrageDetail || lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.anfrageErweitertDetail)
                            {
                                // Request forms take their ids from a start parameter or a request
                                // item, or a template id from a tile.
                                anfrageDetailView.AnfrageDetailLoadingData context = new anfrageDetailView.AnfrageDetailLoadingData();
                                if (lcd.SourceItemData is App.AppStartParameter)
                                {
                                    context.DetailOnr = ((App.AppStartParameter)lcd.SourceItemData).onrAsInt;
                                    context.DetailOnrGnr = ((App.AppStartParameter)lcd.SourceItemData).onrGnrAsInt;
                                }
                                else if (lcd.SourceItemData is anfrageItem)
                                {
                                    context.DetailOnr = ((anfrageItem)lcd.SourceItemData).onrAsInt;
                                    context.DetailOnrGnr = ((anfrageItem)lcd.SourceItemData).onrGnrAsInt;
                                }
                                else if (lcd.SourceItemData is menuItem)
                                {
                                    context.TypoId = ((menuItem)lcd.SourceItemData).TypoOnr;
                                }

                                context.SourceItem = lcd.SourceItemData;
                                // Both flags also need context.ManualAddresse to be true, and the
                                // instance coordinates are passed along.
                                context.erweiterteAnfrage = Tools.instanceConfig.HatBuergermeldung && context.ManualAddresse;
                                context.adresseRequired = Tools.instanceConfig.AnfrageAdresseRequired && context.ManualAddresse;
                                context.latitude = Tools.instanceConfig.Latitude;
                                context.longitude = Tools.instanceConfig.Longitude;
                                masterDetailView.LoadDetailData(instanceHttpConnection, context);
                            }
                            else if (lcd.TargetFunktion == Gem2GoHttpConnection.Gem2GoFunktion.poiDetail && lcd.SourceItemData is App.AppStartParameter)
                            {
                                // A POI deep link builds a poiItem from the parameter's numeric
                                // ids and keeps the hunt flag and sender onr.
                                masterDetailView.LoadDetailData(instanceHttpConnection, new MasterDetailView.DetailLoadingData
                                {
                                    SourceItem = new poiItem
                                    {
                                        onr = ((App.AppStartParameter)lcd.SourceItemData).onrAsInt.ToString(),
                                        onrgnr = ((App.AppStartParameter)lcd.SourceItemData).onrGnrAsInt.ToString()
                                    },
                                    Funktion = lcd.TargetFunktion,
                                    Schnitzeljagd = lcd.Schnitzeljagd,
                                    SenderOnr = lcd.SenderOnr
                                });
                            }
                            else if (lcd.SourceItemData != null && (lcd.SourceItemData is lebenlageItem))
                            {
                                // Life situation items bring their type, page and content ids.
                                masterDetailView.LoadDetailData(instanceHttpConnection, new MasterDetailView.DetailLoadingData
                                {
                                    SourceItem = lcd.SourceItemData,
                                    DetailOnr = lcd.SourceItemData.onrAsInt,
                                    LebenslageTypId = lcd.LebenslageTypId,
                                    LebenslagePageLk = lcd.LebenslagePageLk,
                                    LebenslagePageContentId = lcd.LebenslagePageContentId,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && (lcd.SourceItemData is notdienstItem))
                            {
                                masterDetailView.LoadDetailData(instanceHttpConnection, new MasterDetailView.DetailLoadingData
                                {
                                    SourceItem = lcd.SourceItemData,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if ((lcd.SourceItemData != null && (
                                lcd.SourceItemData is immobilieListItem || lcd.SourceItemData is jobListItem ||
                                lcd.SourceItemData is fundamtItem)))
                            {
                                masterDetailView.LoadDetailData(instanceHttpConnection, new MasterDetailView.DetailLoadingData
                                {
                                    Funktion = lcd.TargetFunktion,
                                    SourceItem = lcd.SourceItemData,
                                    DetailOnr = lcd.SourceItemData != null ? lcd.SourceItemData.onrAsInt : int.MinValue,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && (lcd.SourceItemData is fuehrungspersonItem))
                            {
                                // The person detail loads the first person of the item, so Person
                                // must not be empty; First throws otherwise.
                                masterDetailView.LoadDetailData(instanceHttpConnection, new MasterDetailView.DetailLoadingData
                                {
                                    DetailOnr = ((fuehrungspersonItem)lcd.SourceItemData).Person.First().onrAsInt,
                                    DetailOnrGnr = lcd.SourceItemData.onrGnrAsInt,
                                    Funktion = lcd.TargetFunktion,
                                    KachelPosition = lcd.KachelPosition,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && lcd.SourceItemData is kalenderItem)
                            {
                                // The calendar detail uses objektlink when it is above 0,
                                // otherwise the item's onr. Objektlink 0 with onr 17 loads 17;
                                // objektlink 250 loads 250.
                                masterDetailView.LoadDetailData(instanceHttpConnection, new MasterDetailView.DetailLoadingData
                                {
                                    SourceItem = lcd.SourceItemData,
                                    DetailOnr = ((kalenderItem)lcd.SourceItemData).objektlink > 0 ? ((kalenderItem)lcd.SourceItemData).objektlink : lcd.SourceItemData.onrAsInt,
                                    KalenderTyp = ((kalenderItem)lcd.SourceItemData).typid.ToString(),
                                    DetailOnrGnr = lcd.SourceItemData.onrGnrAsInt,
                                    Funktion = lcd.TargetFunktion,
                                    HnrId = lcd.HnrId,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && lcd.SourceItemData is routesListListItem)
                            {
                                masterDetailView.LoadDetailData(instanceHttpConnection, new MasterDetailView.DetailLoadingData
                                {
                                    DetailOnr = lcd.SourceItemData.onrAsInt,
                                    DetailOnrGnr = lcd.SourceItemData.onrGnrAsInt,
                                    Funktion = lcd.TargetFunktion,
                                    SourceItem = lcd.SourceItemData,
                                    ShowAdditionalFilter = lcd.ShowAdditionalFilter,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && lcd.SourceItemData is poiKat)
                            {
                                masterDetailView.LoadDetailData(instanceHttpConnection, new MasterDetailView.DetailLoadingData
                                {
                                    SourceItem = lcd.SourceItemData,
                                    Funktion = lcd.TargetFunktion,
                                    ShowAdditionalFilter = lcd.ShowAdditionalFilter,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && lcd.SourceItemData is poiItem)
                            {
                                // A POI detail loads by its cross-reference querverweis, not by
                                // its onr.
                                masterDetailView.LoadDetailData(instanceHttpConnection, new MasterDetailView.DetailLoadingData
                                {
                                    SourceItem = lcd.SourceItemData,
                                    DetailOnr = ((poiItem)lcd.SourceItemData).querverweis,
                                    DetailOnrGnr = lcd.SourceItemData.onrGnrAsInt,
                                    Funktion = lcd.TargetFunktion,
                                    ShowAdditionalFilter = lcd.ShowAdditionalFilter,
                                    Schnitzeljagd = lcd.Schnitzeljagd,
                                    SenderOnr = lcd.SenderOnr,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                            else if (lcd.SourceItemData != null && lcd.SourceItemData is menuItem)
                            {
                                // Tiles give their own DetailOnr and position.
                                masterDetailView.LoadDetailData(instanceHttpConnection, new MasterDetailView.DetailLoadingData
                                {
                                    DetailOnr = ((menuItem)lcd.SourceItemData).DetailOnr,
                                    Funktion = lcd.TargetFunktion,
                                    SourceItem = lcd.SourceItemData,
                                    KachelPosition = ((menuItem)lcd.SourceItemData).Position,
                                    SenderItem = lcd.SenderItem
                                });

                            }
                            else
                            {
                                // Fallback for all other sources: ids are 0 when there is no
                                // source, and every routing field of the request is passed along.
                                masterDetailView.LoadDetailData(instanceHttpConnection, new MasterDetailView.DetailLoadingData
                                {
                                    DetailOnr = lcd.SourceItemData != null ? lcd.SourceItemData.onrAsInt : 0,
                                    DetailOnrGnr = lcd.SourceItemData != null ? lcd.SourceItemData.onrGnrAsInt : 0,
                                    Funktion = lcd.TargetFunktion,
                                    SourceItem = lcd.SourceItemData,
                                    KachelPosition = lcd.KachelPosition,
                                    KachelGuid = lcd.KachelGid,
                                    HnrId = lcd.HnrId,
                                    LebenslagePageLk = lcd.LebenslagePageLk,
                                    LebenslagePageContentId = lcd.LebenslagePageContentId,
                                    ProviderId = lcd.ProviderId,
                                    PCardId = lcd.PCardId,
                                    SenderItem = lcd.SenderItem
                                });
                            }
                        }
                    }
                }

                // URL requests are handled only while a connection exists; without one nothing is
                // shown.
                if (bclcd != null && instanceHttpConnection != null)
                {
                    // The current Gnr is appended when the URL has no "&gnr=": for Gnr 42,
                    // "...?onr=5" becomes "...?onr=5&gnr=42".
                    if (bclcd.Url != null && !bclcd.Url.Contains("&gnr="))
                        bclcd.Url += "&gnr=" + Tools.instanceConfig.Gnr;

                    App.AppStartParameter param = Tools.GetStartParameter(bclcd.Url);
                    param.onr = param.Onr.ToString();
                    param.onrgnr = param.OnrGnr.ToString();

                    // From here on the flow matches the app links in the action branch. Without a
                    // function the municipality switches, here with the parameter passed. A
                    // different municipality or world loads first. Otherwise the parameter becomes
                    // a generic view load through this method.
                    if (param.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.undefined)
                    {
                        MainPage_OnGemeindeSwitch(param.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, null, param);
                    }
                    else
                    {
                        if (param.Gnr > 0 && instanceHttpConnection != null)
                        {
                            if (instanceHttpConnection.Gnr != param.Gnr || param.Worlds != (int)Tools.eWorlds)
                            {
                                bool worldChanged = false;
                                if (param.Worlds != (int)Tools.eWorlds)
                                {
                                    worldChanged = true;
                                    Tools.eWorlds = (Tools.Worlds)param.Worlds;
                                    cleanViewContainer(false);
                                    instanceHttpConnection = null;
                                }

                                param.onrgnr = param.OnrGnr.ToString();
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    busyIndicator.setLoading(true);
                                });
                                MainPage_OnGemeindeSwitch(param.Gnr, worldChanged ? FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome : FavoritenView.GemeindeSwitchMode.PreviewDefault, () =>
                                {
                                    busyIndicator.setLoading(false);
                                }, param);
                                return;
                            }
                        }

                        MainPage_SwitchContent(sender, new LoadContentEventArgs
                        {
                            Target = LoadContentEventArgs.SwitchTarget.GenericView,
                            TargetFunktion = param.Funktion,
                            SourceItemData = param,
                            TypId = param.Typ,
                            KachelGid = param.KachelGid,
                            Schnitzeljagd = param.Schnitzeljagd,
                            SenderOnr = param.SenderOnr,
                            LebenslagePageContentId = param.ContentId,
                            LebenslagePageLk = param.Lk,
                            ProviderId = param.ProviderId,
                            PCardId = param.PCardId
                        });
                    }
                    return;
                }
            }
            finally
            {
                // Runs on every exit, including exceptions. The busy indicator is hidden unless a
                // branch set busyShown, and the chosen container, if any, is shown.
                if (!busyShown)
                    busyIndicator.setLoading(false);
                if (nextViewContainer != null)
                    showViewContainer(nextViewContainer);
            }
        }
    }
}
