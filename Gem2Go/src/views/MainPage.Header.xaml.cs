/*
 * Drives the page header and the bars around the content. Header and bar taps are routed by the
 * tag on the tapped image. Buttons and the header title are kept in line with the view container
 * at the end of viewContainers, which is the one on top. Links are checked for PDF content before
 * a file view or kiosk link panel opens, and the status bar is built and refreshed. The shared
 * state is viewContainers, the three bar controllers, isSettingsAktiv and _userTapped.
 * SetBarButtons is also used by the tap handler to close or open the bottom sheet, and
 * showSettings sets _userTapped, which makes TapEvent_Tapped ignore further taps while it stays
 * set.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using FFImageLoading.Forms;

using zentero.data;
using static zentero.data.Logger;
using zentero.data.sql;
using Gem2Go.Contracts.Views;
using Gem2Go.views.Xaml;
using Gem2Go.views.Xaml.Talberex.Detail;
using Xamarin.Essentials;

using ZXing.Mobile;


using Plugin.NFC;

using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Oeffnet Pdf Dateien
        /// </summary>
        /// <param name="ale"></param>
        void OpenPDFViewer(MasterDetailView.ActionLoadEventArgs ale)
        {
            // The indicator is switched on here on the calling thread and switched off in the
            // finally block. Because the lambda is async, that can happen before the work queued
            // with BeginInvokeOnMainThread has run.
            busyIndicator.setLoading(true);
            // The network check runs off the UI thread. Every UI change inside it is sent back
            // through Device.BeginInvokeOnMainThread.
            Task backgroundProcess = new Task(async () =>
            {
                try
                {
                    // url stays null when the PDF decision comes from the file extension alone,
                    // because that branch never reads a URL.
                    string url = null;
                    bool isPdf = false;
                    // FileData whose extension contains ".pdf" in any letter case counts as a PDF
                    // with no request. Any other value, including FileData with another extension,
                    // goes through the HEAD check below.
                    if (ale.ActionValue.GetType() == typeof(MasterDetailView.FileData) && ((MasterDetailView.FileData)ale.ActionValue).FileExtension != null && ((MasterDetailView.FileData)ale.ActionValue).FileExtension.ToLower().Contains(".pdf"))
                    {
                        isPdf = true;
                    }
                    else
                    {
                        // FileData supplies its FileUrl. Any other ActionValue is cast to string,
                        // so it must be a URL string or the cast throws into the catch block.
                        url = ale.ActionValue.GetType() == typeof(MasterDetailView.FileData) ? ((MasterDetailView.FileData)ale.ActionValue).FileUrl : (string)ale.ActionValue;
                        // A HEAD request reads only the headers, so the content type is known
                        // without downloading the body. An invalid URI or a network failure lands
                        // in the catch and shows the could-not-open message.
                        using (var httpClient = new HttpClient())
                        using (var message = new HttpRequestMessage(HttpMethod.Head, new Uri(url)))
                        using (var response = await httpClient.SendAsync(message)) //is awaited
                        {
                            // A non-success status leaves isPdf false, so the link is handled as a
                            // non-PDF.
                            if (response.IsSuccessStatusCode)
                            {
                                // Only the exact media type "application/pdf" counts. A missing
                                // Content-Type header also leaves isPdf false.
                                if (response.Content.Headers.ContentType != null && response.Content.Headers.ContentType.MediaType == "application/pdf")
                                    isPdf = true;
                            }
                        }
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (isPdf)
                        {
                            // itemBase stays null for web actions, so SenderItem is only set when
                            // the value came from a FileData.
                            itemBase itemBase = null;
                            dateiItem dbFile = new dateiItem();
                            // Web actions carry the URL itself as a string ActionValue, so only
                            // datei is filled. Other actions copy the name, URL and size from
                            // FileData.
                            if (ale.TypeOfAction == MasterDetailView.ActionType.Web)
                            {
                                dbFile = new dateiItem { datei = (string)ale.ActionValue };
                            }
                            else
                            {
                                dbFile = new dateiItem { dateibez = ((MasterDetailView.FileData)ale.ActionValue).FileBez, datei = ((MasterDetailView.FileData)ale.ActionValue).FileUrl, dateisize = ((MasterDetailView.FileData)ale.ActionValue).FileSize };
                                itemBase = ((MasterDetailView.FileData)ale.ActionValue).Item;
                            }
                            // Kiosk event args select the kiosk-mode PDF function. All other
                            // callers get the normal PDF function, and both open in the generic
                            // view.
                            MainPage_SwitchContent(this, new LoadContentEventArgs
                            {
                                TargetFunktion = (ale is kioskView.KioskLoadEventArgs) ? Gem2GoHttpConnection.Gem2GoFunktion.getPdfFileKioskModeData : Gem2GoHttpConnection.Gem2GoFunktion.getPdfData,
                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                SourceItemData = dbFile,
                                SenderItem = itemBase
                            });

                        }
                        else
                        {
                            // In kiosk mode a non-PDF link is offered in the linker panel instead
                            // of an error. Outside kiosk mode the user only sees the
                            // could-not-open message.
                            if (App.KioskGnr > 0)
                            {
                                var link = "";
                                // The share link of the top container wins when it is a
                                // MasterDetailView that can share. Otherwise the checked url is
                                // used. With no containers, link stays empty and the error branch
                                // runs.
                                if (viewContainers != null && viewContainers.Count > 0 && viewContainers.Last().Content != null)
                                {
                                    if (viewContainers.Last().Content is MasterDetailView && ((MasterDetailView)viewContainers.Last().Content).CanShare())
                                    {
                                        link = ((MasterDetailView)viewContainers.Last().Content).getShareLink();
                                    }
                                    else
                                    {
                                        link = url;
                                    }
                                }

                                //LinkerData will be shown in a LinkerPanel 
                                if (string.IsNullOrEmpty(link))
                                {
                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.lblCouldNotOpenLinkKiosk, App.MessageBoxButtons.Ok);
                                    // This return leaves only the main-thread lambda. The
                                    // background task has already finished its part.
                                    return;
                                }
                                else
                                    ShowLinkerPanel(AppResourceTexts.dlgTitleNote, link);

                            }
                            else
                            {
                                //show an Error Message
                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.lblCouldNotOpenFile, App.MessageBoxButtons.Ok);
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                    // Any failure is logged in full and answered with the same could-not-open
                    // dialog, posted to the main thread.
                    Log.Invoke(ex.ToString());
                    Device.BeginInvokeOnMainThread(() => { App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.lblCouldNotOpenFile, App.MessageBoxButtons.Ok); });
                }
                finally
                {
                    // Runs on both success and failure, so the busy indicator is cleared even when
                    // the request throws.
                    busyIndicator.setLoading(false);
                }
            });

            backgroundProcess.Start();
        }

        /// <summary>
        /// Derives the state of every bar button and the header title from the top view container
        /// and the requested flags, then hands them to the top bar, bottom bar and menu
        /// controllers. tapImageType Icon is how the tap handler asks for the bottom-sheet state.
        /// Calling it with BarButtons.None and TapImageType.None closes an open sheet.
        /// </summary>
        private void SetBarButtons(object sender, ViewContainer.BarButtonEventArgs e, IconImage.TapImageType tapImageType = IconImage.TapImageType.None)
        {
            // An active map or search flag also turns on the matching base button. For example,
            // ButtonSearchActive alone ends up as ButtonSearchActive plus ButtonSearch, and the
            // top bar is then told that search is present.
            if ((e.barButtons & BarButtons.ButtonMapActive) == BarButtons.ButtonMapActive)
            {
                e.barButtons |= BarButtons.ButtonMap;
            }
            if ((e.barButtons & BarButtons.ButtonSearchActive) == BarButtons.ButtonSearchActive)
            {
                e.barButtons |= BarButtons.ButtonSearch;
            }

            // The authentication status is shown unless search is active. With ButtonSearchActive
            // set, showAuthStatus starts as false.
            var showAuthStatus = (e.barButtons & BarButtons.ButtonSearchActive) != BarButtons.ButtonSearchActive;
            //reset MenuButton for Botton-Bar.
            if (BotBarController != null)
                BotBarController.UpdateView(false);

            bool isMenuButtonActive = false;
            bool isHomeButtonActive = false;
            bool isStarButtonActive = false;
            bool isWorldButton = false;
            string strHeaderTitle = "";

            // With no containers, every button flag stays false and the title stays empty unless
            // the world override below sets it.
            if (viewContainers != null && viewContainers.Any())
            {
                var currentLayout = viewContainers.Last();

                if (currentLayout.Content != null)
                {
                    // Tapping the app icon in Gem2Go, outside kiosk mode and with the world sheet
                    // present, marks the star button and forces the auth status on. In that case
                    // all other button flags are left false.
                    if (App.ApplicationRunAs == App.AppRunAs.Gem2Go && App.KioskGnr == 0 && IsBottomSheetWorldAvailable && tapImageType == IconImage.TapImageType.Icon)
                    {
                        isStarButtonActive = true;
                        showAuthStatus = true;
                    }
                    else
                    {
                        // Any other refresh closes a world sheet that is open, meaning it has
                        // content and still takes input, and re-enables voice-over for the views
                        // beneath it.
                        if (IsBottomSheetWorldAvailable && bottomSheetWorld.HasContent && !bottomSheetWorld.InputTransparent)
                        {
                            bottomSheetWorld.CloseSheet();
                            EnableVoiceOver();
                        }

                        // The menu button shows as active only while the notification center, push
                        // list or street search is on top.
                        isMenuButtonActive = (currentLayout.Content is nachrichtencenterView || currentLayout.Content is pushListView ||
                            currentLayout.Content is strassenSearchView);

                        // TVBRalsaZa and Valvolio use the user-authentication detail view as their
                        // login screen. The other app types use loginDetailView.
                        if (App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa || App.ApplicationRunAs == App.AppRunAs.Valvolio)
                        {
                            isWorldButton = currentLayout.Content is userAuthentificationDetailView;
                        }
                        else
                        {
                            isWorldButton = currentLayout.Content is loginDetailView;
                        }

                        isStarButtonActive = currentLayout.Content is FavoritenView;
                        isHomeButtonActive = currentLayout.Content is IGemeindeStartView;
                    }

                    // The title is picked from the first matching case in this chain. A menu
                    // collection view as sender uses the configured header title, ahead of any
                    // view-specific title.
                    if (Tools.instanceConfig != null && sender != null && sender is TorreviaColletionView && ((TorreviaColletionView)sender).isMenu)
                    {
                        strHeaderTitle = Tools.instanceConfig.HeaderTitle;
                    }
                    else if (currentLayout.Content is MasterListView)
                    {
                        strHeaderTitle = ((MasterListView)currentLayout.Content).getPageTitle();
                    }
                    else if (currentLayout.Content is MasterDetailView)
                    {
                        if (Tools.instanceConfig != null && sender != null && sender is TorreviaColletionView && ((TorreviaColletionView)sender).isMenu)
                        {
                            strHeaderTitle = Tools.instanceConfig.HeaderTitle;
                        }
                        else
                        {
                            // Detail views provide their own title through getPageTitle.
                            strHeaderTitle = ((MasterDetailView)currentLayout.Content).getPageTitle();
                        }

                        // A null detail title with a Gem2Go top bar falls back to the configured
                        // title when the view below is a text search or a map. Otherwise the bar's
                        // current text is written into the detail view, and the header is left as
                        // it is because the title stays null.
                        if (strHeaderTitle == null && TopBarController != null && TopBarController is Gem2GoTopBarController)
                        {
                            if (viewContainers.Count >= 2 && (viewContainers[viewContainers.Count - 2].Content is textSearchListView || viewContainers[viewContainers.Count - 2].Content is mapView))
                            {
                                strHeaderTitle = Tools.instanceConfig.HeaderTitle;
                            }
                            else
                            {
                                ((MasterDetailView)currentLayout.Content).SetPageTitle(((Gem2GoTopBarController)TopBarController).HeaderTitleText);
                            }
                        }
                    }
                    else if (currentLayout.ContentType == MainPageViewContainer.ViewContentType.Settings)
                    {
                        // The settings container uses the fixed settings header text, whatever its
                        // content.
                        strHeaderTitle = AppResourceTexts.lblHdrEinstellungen;
                    }
                    else if (currentLayout.Content is Grid && ((Grid)currentLayout.Content).Children != null && ((Grid)currentLayout.Content).Children[0] is MasterListView)
                    {
                        // Inner layouts wrap the real view as the first child of a Grid, so the
                        // title is read from that first child.
                        strHeaderTitle = ((MasterListView)((Grid)currentLayout.Content).Children[0]).getPageTitle();
                    }
                    else if (currentLayout.Content is Grid && ((Grid)currentLayout.Content).Children != null && ((Grid)currentLayout.Content).Children[0] is MasterDetailView)
                    {
                        strHeaderTitle = ((MasterDetailView)((Grid)currentLayout.Content).Children[0]).getPageTitle();
                    }
                    else if (currentLayout.Content is Grid && ((Grid)currentLayout.Content).Children != null && ((Grid)currentLayout.Content).Children[0] is ViewContainer)
                    {
                        strHeaderTitle = ((ViewContainer)((Grid)currentLayout.Content).Children[0]).getPageTitle();
                    }
                    else if (currentLayout.Content is telteviaCardView || currentLayout.Content is telteviaPinView || currentLayout.Content is wikitudeView || currentLayout.Content is textSearchListView || currentLayout.Content is mapView)
                    {
                        // These views are ViewContainers that supply their own page title.
                        strHeaderTitle = ((ViewContainer)currentLayout.Content).getPageTitle();
                    }
                    else if (Tools.instanceConfig != null && !(currentLayout.Content is MasterDetailView) && !(currentLayout.Content is mapView) && !(currentLayout.Content is wikitudeView))
                    {
                        // The last fallback is the configured header title for any other content.
                        strHeaderTitle = Tools.instanceConfig.HeaderTitle;
                    }
                }
            }

            // Outside the default world, the title found above is replaced: GemCard shows its
            // fixed label, and every other world shows the configured header title.
            if (Tools.eWorlds != Tools.Worlds.Default && Tools.instanceConfig != null)
            {
                if (Tools.eWorlds == Tools.Worlds.GemCard)
                    strHeaderTitle = AppResourceTexts.lblGemCard;
                else
                    strHeaderTitle = Tools.instanceConfig.HeaderTitle;
            }

            if (TopBarController != null)
            {
                // The user counts as logged in when the HTTP connection has a non-empty session
                // id. The search button is shown when the ButtonSearch flag is set after the
                // expansion above.
                if (TopBarController is Gem2GoTopBarController)
                    ((Gem2GoTopBarController)TopBarController).SetBarButtons(this.instanceHttpConnection != null && !string.IsNullOrEmpty(this.instanceHttpConnection.SessionId), isWorldButton, isStarButtonActive, showAuthStatus, (e.barButtons & BarButtons.ButtonSearch) == BarButtons.ButtonSearch);
                // An empty or null title leaves the current header text untouched.
                if (!string.IsNullOrEmpty(strHeaderTitle))
                    TopBarController.UpdateHeader(strHeaderTitle);
            }
            if (BotBarController != null)
            {
                if (BotBarController is Gem2GoBotBarController)
                    ((Gem2GoBotBarController)BotBarController).SetBarButtons(showAuthStatus, isSettingsAktiv, isMenuButtonActive, isStarButtonActive, isHomeButtonActive);
            }

            if (MenuController != null)
            {
                if (MenuController is Gem2GoMenuController)
                    ((Gem2GoMenuController)MenuController).SetBarButtons(showAuthStatus, isHomeButtonActive);
            }

            // For Torrotra, the header bar is hidden on the home view when the auth status is
            // shown and settings are not active. Every other state shows it.
            if (App.ApplicationRunAs == App.AppRunAs.Torrotra)
            {
                if (isHomeButtonActive && showAuthStatus && !isSettingsAktiv)
                {
                    HideKommunalAppHeader();
                }
                else
                {
                    ShowKommunalAppHeader();
                }
            }
        }

        /// <summary>
        /// Makes mainContainer start at row 0 and span three rows so that it covers the header
        /// rows, then hides the top bar. It does nothing for other app types.
        /// </summary>
        private void HideKommunalAppHeader()
        {
            if (App.ApplicationRunAs == App.AppRunAs.Torrotra)
            {
                mainContainer.SetValue(Grid.RowProperty, 0);
                mainContainer.SetValue(Grid.RowSpanProperty, 3);
                TopBar.IsVisible = false;
            }
        }

        /// <summary>
        /// Puts mainContainer back in row 2 with a span of 1 and shows the top bar again. It is the
        /// exact inverse of HideKommunalAppHeader and also only acts for Torrotra.
        /// </summary>
        private void ShowKommunalAppHeader()
        {
            if (App.ApplicationRunAs == App.AppRunAs.Torrotra)
            {
                mainContainer.SetValue(Grid.RowProperty, 2);
                mainContainer.SetValue(Grid.RowSpanProperty, 1);
                TopBar.IsVisible = true;
            }
        }

        /// <summary>
        /// Central tap handler for header, bar and menu icons. It resolves the tapped image, reads
        /// its TapImageType tag and runs the matching action. While _userTapped is set, every tap
        /// is ignored.
        /// </summary>
        private void TapEvent_Tapped(object sender, EventArgs e)
        {
            if (_userTapped)
                return;
            View view = null;
            if (sender is TaggedImage)
                view = sender as TaggedImage;
            if (sender is AbsoluteLayout)
            {
                // For layouts, only the first visible child matters. It is tried as TaggedImage,
                // then IconImage, then CachedImageFF, and a different child is never used.
                view = (sender as AbsoluteLayout).Children.Where(x => x.IsVisible).FirstOrDefault() as TaggedImage;

                if (view == null)
                    view = (sender as AbsoluteLayout).Children.Where(x => x.IsVisible).FirstOrDefault() as IconImage;

                if (view == null)
                    view = (sender as AbsoluteLayout).Children.Where(x => x.IsVisible).FirstOrDefault() as CachedImageFF;
            }
            else
            {
                if (sender is Grid)
                {
                    view = (sender as Grid).Children.Where(x => x.IsVisible).FirstOrDefault() as TaggedImage;

                    if (view == null)
                        view = (sender as Grid).Children.Where(x => x.IsVisible).FirstOrDefault() as IconImage;

                    if (view == null)
                        view = (sender as Grid).Children.Where(x => x.IsVisible).FirstOrDefault() as CachedImageFF;
                }
                else if (sender is IconImage)
                {
                    view = sender as IconImage;
                }
            }

            // A tap that resolves to no image does nothing and does not reset the idle timer.
            if (view != null)
            {
                resetIdleTimer();

                // The tag is chosen by exact runtime type: CachedImageFF and IconImage read their
                // own Tag, and anything else is treated as a TaggedImage. The result is cast to
                // TapImageType.
                var tapType = (IconImage.TapImageType)(view.GetType() == typeof(CachedImageFF) ? ((CachedImageFF)view).Tag : (view.GetType() == typeof(IconImage) ? ((IconImage)view).Tag : ((TaggedImage)view).Tag));
                Log.Invoke(string.Format("Tapped event: {0}", tapType));
                tools.LogViewContainerStatus(viewContainers, "TapEvent_Tapped");

                switch (tapType)
                {
                    case IconImage.TapImageType.Icon:
                        // In Torrotra, the icon opens the terms page as an HTML link in the
                        // generic view. It skips this when an htmlDetailView whose current URL
                        // starts with that page's address is already on top, so the page is not
                        // stacked twice.
                        if (App.ApplicationRunAs == App.AppRunAs.Torrotra)
                        {
                            var viewContainer = viewContainers.Last();
                            var kommunalAgbPageIsShowing = false;
                            if (viewContainer != null && viewContainer.Content is htmlDetailView)
                            {
                                kommunalAgbPageIsShowing = ((htmlDetailView)viewContainer.Content).currentUrl.StartsWith("https://municipal-fair.example");
                            }

                            if (!kommunalAgbPageIsShowing)
                            {
                                MainPage_SwitchContent(this, new LoadContentEventArgs
                                {
                                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                    TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.getKommunalAgb,
                                    SourceItemData = new htmlLinkItem { Url = "https://municipal-fair.example" }
                                });
                            }
                        }
                        else
                        {
                            var viewContainer = viewContainers.Last();
                            // When the favorites search panel is open, the icon acts as back and
                            // closes that panel first.
                            if (viewContainer != null && viewContainer.Content is FavoritenView && ((FavoritenView)viewContainer.Content).slSearchView != null && ((FavoritenView)viewContainer.Content).slSearchView.IsVisible)
                            {
                                SendBackButton();
                            }
                            else
                            {
                                // The world sheet is only used by Gem2Go outside kiosk mode or
                                // with KioskGnr 3070. Every other case, and a missing sheet,
                                // clears the container stack back to the start view.
                                if (App.ApplicationRunAs == App.AppRunAs.Gem2Go && (App.KioskGnr == 0 || App.KioskGnr == 3070)) // show bottom sheet world if available
                                {
                                    if (IsBottomSheetWorldAvailable)
                                    {
                                        // A sheet that still takes input is open. Refreshing the
                                        // bars with None closes it through the branch in
                                        // SetBarButtons.
                                        if (!bottomSheetWorld.InputTransparent)
                                        {
                                            SetBarButtons(null, new ViewContainer.BarButtonEventArgs { addButton = false, barButtons = BarButtons.None }, IconImage.TapImageType.None);
                                        }
                                        else
                                        {
                                            if (bottomSheetWorld.HasContent)
                                            {
                                                // Icon as tap type marks the star button and shows
                                                // the auth status before the sheet opens.
                                                SetBarButtons(null, new ViewContainer.BarButtonEventArgs { addButton = false, barButtons = BarButtons.None }, IconImage.TapImageType.Icon);

                                                // Views under the sheet lose accessibility so screen
                                                // readers focus on the sheet.
                                                foreach (var item in viewContainers.Where(w => w.ParkPosition == MainPageViewContainer.ViewParking.Visible))
                                                {
                                                    item.RemoveAccessibility = true;
                                                    //if map is in the background, disable it before showing the sheet to avoid gesture conflicts
                                                    if (item.Content is mapView)
                                                    {
                                                        ((mapView)item.Content).DisableMap();
                                                    }
                                                }

                                                bottomSheetWorld.IsVisible = true;

                                                // The sheet is made visible first, then opened.
                                                bottomSheetWorld.OpenSheet();
                                            }
                                            else
                                            {
                                                // A sheet without content is not opened, and the
                                                // stack is cleared instead.
                                                cleanViewContainer(false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        cleanViewContainer(false);
                                    }
                                }
                                else
                                {
                                    cleanViewContainer(false);
                                }
                            }
                        }
                        // On Android in kiosk mode, the icon tap also closes the soft keyboard,
                        // whichever branch ran above.
                        if (App.KioskGnr > 0 && Device.RuntimePlatform == "Android")
                            App.CloseKeyboard();
                        break;
                    case IconImage.TapImageType.SwitchLanguage:
                        bool addLanguageButton = true;
                        var vcLang = viewContainers.Last();
                        // The language list is only added when the top grid does not already
                        // contain one, so repeated taps do not stack it.
                        if (vcLang != null && vcLang.Content is Grid && ((Grid)vcLang.Content).Children != null)
                        {
                            if (((Grid)vcLang.Content).Children.Any(a => a is SprachenListView))
                                addLanguageButton = false;
                        }
                        if (addLanguageButton)
                            MainPage_SwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.SprachenVerwalten });

                        break;
                    case IconImage.TapImageType.NotificationCenter:
                        MainPage_SwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.getNotification });
                        break;
                    case IconImage.TapImageType.BackButton:
                        Log.Invoke("BackButton pressed");
                        SendBackButton();
                        break;
                    case IconImage.TapImageType.MenuButton:
                        // In kiosk landscape, the menu button is ignored.
                        if (LayoutSettings.isKioskLandscape)
                            return;
                        // The menu counts as open when rootGrid is shifted. At reduzeFaktor 1 any
                        // shift counts. Below 1 the shift must differ from MainTranslationX, so a
                        // shift equal to MainTranslationX counts as closed and the menu is opened.
                        if (rootGrid.TranslationX != 0
                            && (LayoutSettings.reduzeFaktor == 1D || (LayoutSettings.reduzeFaktor < 1D && rootGrid.TranslationX != LayoutSettings.MainTranslationX)))
                        {
                            closeMenu(true, false);
                        }
                        else
                        {
                            MainPage_SwitchContent(view, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.MenuView });
                        }
                        break;
                    case IconImage.TapImageType.NotificationButton:
                        MainPage_SwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.getNotificationList });
                        break;
                    case IconImage.TapImageType.HomeButton:
                        // Home clears the stack and reloads the current municipality by its Gnr
                        // without the welcome screen.
                        cleanViewContainer(false);
                        MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome);
                        break;
                    case IconImage.TapImageType.SettingsButton:
                        // A settings container parked to the left is still in the stack under
                        // other views. Everything above it is popped, then it is removed and
                        // settings are opened fresh.
                        if (settingLayout.ParkPosition == MainPageViewContainer.ViewParking.Left && viewContainers.IndexOf(settingLayout) >= 0)
                        {
                            var pos = viewContainers.IndexOf(settingLayout);
                            if (pos >= 0)
                            {
                                // Count - 1 - pos is the number of containers above settings. For
                                // example, with Count 5 and pos 2 the loop runs for i = 2 and 1,
                                // removing the last two before settingLayout itself.
                                for (var i = viewContainers.Count - 1 - pos; i > 0; i--)
                                {
                                    removeViewContainer(viewContainers.Last());
                                }
                                removeViewContainer(settingLayout);
                                MainPage_SwitchContent(view, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.Settings });

                                EnableVoiceOver();
                                isSettingsAktiv = false;
                            }
                        }
                        else if (settingLayout.ParkPosition == MainPageViewContainer.ViewParking.Right && viewContainers.Contains(settingLayout))
                        {
                            // A settings container parked to the right is open on top. The
                            // container beneath it is made visible again before back closes
                            // settings.
                            MainPageViewContainer vcPrev = viewContainers.Count >= 2 ? viewContainers[viewContainers.Count - 2] : null;
                            if (vcPrev != null)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    vcPrev.IsVisible = true;                       
                                });
                            }         
                            EnableVoiceOver();
                            SendBackButton();
                        }
                        else
                        {
                            MainPage_SwitchContent(view, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.Settings });
                        }
                        // After any settings tap, the Torrotra header is shown again. For other
                        // app types this call does nothing.
                        ShowKommunalAppHeader();
                        break;
                    case IconImage.TapImageType.SearchButton:
                        // Search is routed by the type of the top content. The first matching case
                        // handles the tap, and if none matches the user sees a no-search note.
                        var containerForSearch = viewContainers.Last();
                        if (containerForSearch.Content is Gem2Go.views.Xaml.Talberex.Detail.TalberexTransactionsDetailView ||
                          containerForSearch.Content is Gem2Go.views.Xaml.Talberex.Detail.TalberexProductsDetailView)
                        {
                            ((MasterDetailView)containerForSearch.Content).toggleSearch();
                        }
                        else if (Tools.IsTalberexWorld && !(containerForSearch.Content is FavoritenView))
                        {
                            // Inside the product world, every view except favorites opens product
                            // search instead of a local search.
                            MainPage_SwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.getTalberexProduktsuche });
                        }
                        else if (containerForSearch.Content is MasterListView)
                        {
                            ((MasterListView)containerForSearch.Content).toggleSearch();
                        }
                        else if (containerForSearch.Content is IGemeindeStartView)
                        {
                            //for additional search overlay, touch title text load gemeinde search view
                            MainPage_SwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.getGemeindenSearch });
                        }
                        else if (containerForSearch.Content is textSearchListView)
                        {
                            // On a text search list, the search button acts as back.
                            SendBackButton();
                        }
                        else if (containerForSearch.Content is FavoritenView)
                        {
                            ((FavoritenView)containerForSearch.Content).toggleSearch();
                            // The back button is announced to accessibility only while the
                            // favorites search panel is visible.
                            SetBackButtonAccessibility(((FavoritenView)containerForSearch.Content).slSearchView != null && ((FavoritenView)containerForSearch.Content).slSearchView.IsVisible);
                        }
                        else if (containerForSearch.Content is mapView)
                        {
                            ((mapView)containerForSearch.Content).toggleSearch();
                        }
                        else if (containerForSearch.ContentType == MainPageViewContainer.ViewContentType.InnerLayout)
                        {
                            // Inner layouts hold the searchable view as the first child of their
                            // Grid.
                            if (containerForSearch.Content != null && containerForSearch.Content is Grid && ((Grid)containerForSearch.Content).Children[0] is FavoritenView)
                            {
                                ((FavoritenView)((Grid)containerForSearch.Content).Children[0]).toggleSearch();
                            }
                            else if (containerForSearch.Content != null && containerForSearch.Content is Grid && ((Grid)containerForSearch.Content).Children[0] is MasterListView)
                            {
                                ((MasterListView)((Grid)containerForSearch.Content).Children[0]).toggleSearch();
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() => { App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.lblNoSearch, App.MessageBoxButtons.Ok); });
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() => { App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.lblNoSearch, App.MessageBoxButtons.Ok); });
                        }
                        break;
                    case IconImage.TapImageType.MapButton:
                        {
                            // The map target is the first child of a Grid container, or the
                            // container content itself when it is a ViewContainer. With neither,
                            // the tap does nothing.
                            ViewContainer checkContent = null;
                            var containerForMap = viewContainers.Last();
                            if (containerForMap.Content is Grid)
                                checkContent = (ViewContainer)((Grid)containerForMap.Content).Children[0];
                            if (containerForMap.Content is ViewContainer)
                                checkContent = (ViewContainer)containerForMap.Content;

                            // When a map is already on top, the map button acts as back and closes
                            // it. Otherwise the current view supplies its map data and the map
                            // view opens.
                            if (checkContent != null && checkContent is mapView)
                            {
                                SendBackButton();
                            }
                            else if (checkContent != null)
                            {
                                mapViewData mapData = checkContent.getOnMapClickData();
                                MainPage_SwitchContent(view, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.MapView, MapData = mapData });
                            }
                            break;
                        }
                    case IconImage.TapImageType.UserLogin:
                        {
                            // Login is only possible once an HTTP connection exists. Without one,
                            // the tap has no effect.
                            if (instanceHttpConnection != null)
                            {
                                var viewCont = viewContainers.Last();
                                bool isUserLoginDetailView = false;

                                if (App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa || App.ApplicationRunAs == App.AppRunAs.Valvolio)
                                {
                                    if (viewCont != null && viewCont.Content != null && viewCont.Content is userAuthentificationDetailView)
                                        isUserLoginDetailView = true;
                                }
                                else
                                {
                                    if (viewCont != null && viewCont.Content != null && viewCont.Content is loginDetailView)
                                        isUserLoginDetailView = true;
                                }

                                // Tapping login while the login screen is on top closes it, so the
                                // button toggles the screen.
                                if (isUserLoginDetailView)
                                {
                                    SendBackButton();
                                    return;
                                }

                                // The same app-type split as in SetBarButtons picks the
                                // authentication or login function.
                                if (App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa || App.ApplicationRunAs == App.AppRunAs.Valvolio)
                                    MainPage_SwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.getUserAuthenticationData });
                                else
                                    MainPage_SwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.getLoginData });
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Sets Accessibility-AutomationID for BackButton
        /// </summary>
        /// <param name="isVisible"></param>
        public void SetBackButtonAccessibility(bool isVisible)
        {
            // Each controller that exists is updated. Absent controllers are skipped.
            if (TopBarController != null)
            {
                TopBarController.SetBackButtonAccessibility(isVisible);
            }
            if (BotBarController != null)
            {
                BotBarController.SetBackButtonAccessibility(isVisible);
            }
            if (MenuController != null)
            {
                MenuController.SetBackButtonAccessibility(isVisible);
            }
        }

        //Show/Hide the Setting Layout on Top (hide other Views)
        void showSettings(bool show)
        {
            // Records the settings state read by SetBarButtons and the Torrotra header rule. It
            // then blocks taps through _userTapped and refreshes all bar buttons with no flags.
            isSettingsAktiv = show;
            _userTapped = true;
            SetBarButtons(null, new ViewContainer.BarButtonEventArgs { addButton = false, barButtons = BarButtons.None }, IconImage.TapImageType.None);
        }


        /// <summary>
        /// Add Status Bar
        /// </summary>
        private void AddStatusBar()
        {
            // Each call creates a new status bar and adds it to the grid, so this is meant to run
            // once per layout.
            torreviaStatusBar = new TorreviaStatusBar();
            torreviaStatusBar.SwitchContent += MainPage_SwitchContent;
            // A municipality switch from the status bar goes through the normal switch path. Once
            // that path runs its callback, the status bar is reloaded for the new municipality.
            torreviaStatusBar.GemeindeSwitch += (int gnr, FavoritenView.GemeindeSwitchMode switchMode, bool redirectToStartPage, LoadBottomInfoSheetEventArgs bottomInfoSheet) =>
            {
                MainPage_OnGemeindeSwitch(gnr, switchMode, () =>
                {
                    ReloadStatusBar();
                });
            };

            ((Grid)mainLayout.Content).Children.Add(torreviaStatusBar, 0, 1);
        }

        private void ReloadStatusBar()
        {
            // Does nothing until the status bar, connection and main layout all exist. The status
            // bar receives row definition 1 to size its own row.
            if (torreviaStatusBar != null && instanceHttpConnection != null && mainLayout != null && mainLayout.Content != null)
            {
                torreviaStatusBar.SetStatusBar(instanceHttpConnection, ((Grid)mainLayout.Content).RowDefinitions[1]);
            }
        }

        /// <summary>
        /// True whenever a bottom info sheet instance exists, whatever its visibility or content.
        /// </summary>
        public bool IsBottomInfoSheetAvailable => bottomInfoSheet != null;

    }
}
