/*
 * The tap handlers of the detail action bar (addActionGridItem wires them by action type) and the
 * shared web view of detail screens. Each handler reads the tapped recognizer's CommandParameter
 * from the TappedEventArgs and does what its action type names: hand the prepared event args to
 * the main page (web, file, calendar, contact, phone, mail, detail pages), open the filter or
 * reminder panel, the provider popup, the contact sheet or an info page, scroll to a section,
 * toggle a bonus favourite, send the "not available" request, start or restart a scavenger hunt,
 * register for or share an event, or switch the flashlight of the bonus scanner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

namespace Gem2Go.views
{
    public abstract partial class MasterDetailView : ViewContainer
    {
        private WebViewRender _baseWebView;
        private ContentView _contView;

        /// <summary>
        /// A full-width web view for screens that show one HTML page. It is created hidden inside
        /// contView, which is added as a container on first use; the screen sets its source and
        /// shows both. Links tapped in it go through BaseWebView_Navigating unless the screen
        /// takes them over.
        /// </summary>
        public WebViewRender baseWebView
        {
            get
            {
                if (_baseWebView == null)
                {
                    _baseWebView = new WebViewRender(false, false, true) { IsVisible = false };
                    _baseWebView.Navigating += BaseWebView_Navigating;
                    _contView = new ContentView { Content = _baseWebView, IsVisible = false };
                    addContainer(ContainerType.FullWidth, _contView, null, null, null);
                }
                return _baseWebView;
            }
        }

        /// <summary>
        /// The container of baseWebView; its height follows the page's content.
        /// </summary>
        protected ContentView contView
        {
            get
            {
                if (_contView == null)
                {
                    _ = baseWebView;
                }
                return _contView;
            }
        }

        /// <summary>
        /// A link tapped in baseWebView (web, mail, phone or app link) opens in the app (its
        /// content, a photo, the browser) and the web view stays on its page.
        /// </summary>
        protected void BaseWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            bool isLink = !string.IsNullOrEmpty(e.Url) && (e.Url.StartsWith("http") || e.Url.StartsWith("mailto:") || e.Url.StartsWith("tel:") || e.Url.StartsWith("gem2go://"));
            if (isLink && Uri.TryCreate(e.Url, UriKind.Absolute, out Uri uri) && NavigateTo(uri))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The CommandParameter the tapped recognizer carries, or null.
        /// </summary>
        private static object TappedParameter(EventArgs e)
        {
            return e is TappedEventArgs ? ((TappedEventArgs)e).Parameter : null;
        }

        /// <summary>
        /// Hands the prepared event args (web, file, calendar events, review, business, detail
        /// page …) to the main page.
        /// </summary>
        private void ActionLoad(object sender, EventArgs e)
        {
            if (TappedParameter(e) is EventArgs)
            {
                OnSwitchContent(sender, (EventArgs)TappedParameter(e));
            }
        }

        /// <summary>
        /// The user confirms that the function is wanted: the request is sent once and the page
        /// closes with a thank-you note.
        /// </summary>
        private void ActionLoadNAY(object sender, EventArgs e)
        {
            Task.Factory.StartNew(async () =>
            {
                bool sent = await connection.setNotavailable();
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (sent)
                    {
                        ShowMessageInfoSheet(AppResourceTexts.dlgSucNotAvailable, true, LoadBottomInfoSheetEventArgs.Status.Green);
                    }
                    else
                    {
                        ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    }
                    OnGoBack(e);
                });
            });
        }

        /// <summary>
        /// The user declines: the page closes.
        /// </summary>
        private void ActionLoadNAN(object sender, EventArgs e)
        {
            OnGoBack(e);
        }

        /// <summary>
        /// Registration and leave actions of club events carry the bottom sheet (or other content
        /// args) to show.
        /// </summary>
        private void ActionLoadVM(object sender, EventArgs e)
        {
            ActionLoadEventArgs ale = TappedParameter(e) as ActionLoadEventArgs;
            if (ale != null && ale.ActionValue is EventArgs)
            {
                OnSwitchContent(sender, (EventArgs)ale.ActionValue);
            }
        }

        private void ActionLoadFilter(object sender, EventArgs e)
        {
            ReloadMultiselectDD();
            ShowFilter();
        }

        /// <summary>
        /// The reminder settings sit in the same slide-in panel as the filters.
        /// </summary>
        private void ActionLoadPushSelectionView(object sender, EventArgs e)
        {
            ReloadMultiselectDD();
            ShowFilter();
        }

        /// <summary>
        /// Opens the detail page the action carries (a LoadContentEventArgs, directly or inside
        /// ActionLoadEventArgs).
        /// </summary>
        private void ActionLoadDetailView(object sender, EventArgs e)
        {
            ActionLoadEventArgs ale = TappedParameter(e) as ActionLoadEventArgs;
            object detail = ale != null ? ale.ActionValue : TappedParameter(e);
            if (detail is EventArgs)
            {
                OnSwitchContent(sender, (EventArgs)detail);
            }
        }

        private void ActionLoadBonusFlashlight(object sender, EventArgs e)
        {
            OnSwitchBonusFlash(sender, e);
        }

        private void ActionLoadGutscheinScanner(object sender, EventArgs e)
        {
            OnSwitchContent(this, new LoadContentEventArgs
            {
                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.qrScanBonus,
                SourceItemData = new menuItem()
            });
        }

        /// <summary>
        /// Starts the scavenger hunt of this page (location permission required) and opens the map
        /// with its stations.
        /// </summary>
        private void ActionLoadSchnitzeljagd(object sender, EventArgs e)
        {
            if (App.CheckPermission(new App.AppPermission[] { App.AppPermission.Location }, true))
            {
                if (App.taskSchnitzelJagd != null)
                {
                    App.StopSchnitzelJagdTask();
                }
                App.StartSchnitzelJagdTask(connection.Gnr, _loaderData.DetailOnr);
            }

            if (TappedParameter(e) is EventArgs)
            {
                OnSwitchContent(sender, (EventArgs)TappedParameter(e));
            }
        }

        /// <summary>
        /// After a confirmation the page is loaded again with the reset request, which clears the
        /// user's progress on the server and on the device.
        /// </summary>
        private void ActionLoadResetSchnitzeljagd(object sender, EventArgs e)
        {
            confirmAction(AppResourceTexts.txtschnitzeljagdrestart, () => Device.BeginInvokeOnMainThread(() =>
            {
                _loaderData.Funktion = Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagdUserSettingsRead;
                _loaderData.PageReload = true;
                LoadDetailData(connection, _loaderData, true);
            }));
        }

        /// <summary>
        /// Adds the entry to the bonus favourites or removes it, on the server first and then on the
        /// device; the star of the tapped item shows the new state and a sheet confirms it.
        /// </summary>
        private void ActionLoadToggleFavorit(object sender, EventArgs e)
        {
            ActionLoadEventArgs ale = TappedParameter(e) as ActionLoadEventArgs;
            itemBase item = ale != null ? ale.ActionValue as itemBase : null;
            if (item == null)
            {
                return;
            }

            bool isFavorit = SqlDatabase.favoritObjektGet(item.onr, item.onrgnr, connection.Gnr) != null;
            Task.Factory.StartNew(async () =>
            {
                jsonStatusResponse response = await connection.setBonusFavorit(item.onrAsInt, item.onrGnrAsInt, isFavorit);
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (response == null || !response.success)
                    {
                        ShowMessageInfoSheet(response != null && !string.IsNullOrEmpty(response.response) ? response.response : AppResourceTexts.dlgErrCouldNotLoadData, true, LoadBottomInfoSheetEventArgs.Status.Red);
                        return;
                    }

                    if (isFavorit)
                    {
                        SqlDatabase.favoritObjektDel(item.onr, item.onrgnr, connection.Gnr);
                    }
                    else
                    {
                        SqlDatabase.favoritObjektAdd(new favoritObjektItem
                        {
                            onr = item.onr,
                            onrgnr = item.onrgnr,
                            Gnr = connection.Gnr,
                            Bezeichnung = item.Title,
                            Funktiontypid = (int)_loaderData.Funktion
                        });
                    }

                    if (sender is Layout<View>)
                    {
                        foreach (TextLabel star in ((Layout<View>)sender).Children.OfType<TextLabel>())
                        {
                            star.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(isFavorit ? "ColorHighlightFilterInaktiv" : "ColorHighlightFilterAction"));
                        }
                    }

                    string meldung;
                    if (this is bonusweltUnternehmenDetailView)
                    {
                        meldung = isFavorit ? AppResourceTexts.lblBonusFavoritCouponUnternehmenEntfernt : AppResourceTexts.lblBonusFavoritCouponUnternehmen;
                    }
                    else
                    {
                        meldung = isFavorit ? AppResourceTexts.lblBonusFavoritCouponEntferntOhneGelbeseite : AppResourceTexts.lblBonusFavoritCouponHinzugefuegtOhneGelbeseite;
                    }
                    ShowMessageInfoSheet(string.Format(meldung, item.Title), true, LoadBottomInfoSheetEventArgs.Status.Green);
                });
            });
        }

        /// <summary>
        /// Scrolls the page to the section (dates or attachments) the action item names.
        /// </summary>
        private void AmtlicherTerminKalenderScroll(object sender, EventArgs e)
        {
            View target = TappedParameter(e) as View;
            if (target != null && scrollView != null)
            {
                scrollView.ScrollToAsync(target, ScrollToPosition.Start, true);
            }
        }

        /// <summary>
        /// Saves the appointment in a device calendar through the calendar popup. The action
        /// carries the calendar data directly or inside a CalendarButton.
        /// </summary>
        private void AmtlicherTerminToCalender(object sender, EventArgs e)
        {
            ActionLoadEventArgs ale = TappedParameter(e) as ActionLoadEventArgs;
            if (ale != null && ale.ActionValue is CalendarButton)
            {
                ale = ((CalendarButton)ale.ActionValue).action;
            }
            if (ale != null && ale.ActionValue is CalendarData)
            {
                SaveCalendar(sender, ale);
            }
        }

        private void SbContact(object sender, EventArgs e)
        {
            LoadContactBottomSheet();
        }

        /// <summary>
        /// Opens the event's registration page.
        /// </summary>
        private void VeranstaltungAnmeldung(object sender, EventArgs e)
        {
            ActionLoadEventArgs ale = TappedParameter(e) as ActionLoadEventArgs;
            if (ale != null && ale.ActionValue is string && !string.IsNullOrEmpty((string)ale.ActionValue))
            {
                OnSwitchContent(sender, ale);
            }
        }

        /// <summary>
        /// Shares the link of this page with the page title as subject.
        /// </summary>
        private void VeranstaltungShare(object sender, EventArgs e)
        {
            Tools.piwikTracker.trackAction(null, "Aktion, Eintrag teilen", null);
            App.ShareUrl(string.IsNullOrEmpty(_trackingTitle) ? "" : _trackingTitle, getShareLink());
        }

        /// <summary>
        /// Opens the info text the action carries (the action bar hands on the text itself) in a
        /// generic text page.
        /// </summary>
        private void gotoInfo(object sender, EventArgs e)
        {
            OnSwitchContent(sender, new LoadContentEventArgs
            {
                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.Text,
                KachelPosition = _loaderData.KachelPosition,
                SourceItemData = new textItem
                {
                    Text = TappedParameter(e) as string
                }
            });
        }

        /// <summary>
        /// Shows the provider popup (label, logo, link); it is built on the first tap and reused.
        /// </summary>
        private void gotoProvider(object sender, EventArgs e)
        {
            if (alProviderPopUp == null)
            {
                alProviderPopUp = CreateProviderPopupPanel(AppResourceTexts.dlgTitleNote, TappedParameter(e) as ActionLoadEventArgs);
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                if (alRootLayout.Children.IndexOf(alProviderPopUp) < 0)
                {
                    alRootLayout.Children.Add(alProviderPopUp);
                }
                alProviderPopUp.TranslationX = 0;
                alProviderPopUp.IsVisible = true;
            });
        }

        /// <summary>
        /// Opens the bonus world's info page for this kind of entry (businesses 1, coupons 4, stamp
        /// passes 10, prize draws 11; others 0).
        /// </summary>
        private void gotoBonusWeltInfo(object sender, EventArgs e)
        {
            int ionr = 0;
            if (this is bonusweltUnternehmenDetailView)
            {
                ionr = 1;
            }
            else if (this is bonusweltCouponDetailView)
            {
                ionr = 4;
            }
            else if (this is bonusweltStempelpassDetailView)
            {
                ionr = 10;
            }
            else if (this is bonusweltGewinnspielDetailView)
            {
                ionr = 11;
            }

            OnSwitchContent(sender, new LoadContentEventArgs
            {
                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltInfoDetail,
                KachelPosition = _loaderData.KachelPosition,
                SourceItemData = new faqItem
                {
                    onr = ionr.ToString()
                }
            });
        }
    }
}
