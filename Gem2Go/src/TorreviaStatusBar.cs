/*
 * Shows a one-row bonus-programme bar with the user's points, a countdown for a recently redeemed
 * coupon or stamp pass, or a prompt to sign in or take part. The bar also has a chevron and a tap
 * target that switches views. SetStatusBar loads the points on a background task and may instead
 * log the user out or reload the municipality. Otherwise it stores the points, checks the locally
 * saved ticket, then rebuilds the bar on the main thread. The ticket data and the countdown flag
 * are static, so all instances share one ticket and one running timer. When that timer expires it
 * asks the host to reload the bar.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Gem2Go.views;
using Xamarin.Forms;


namespace Gem2Go
{
    public class TorreviaStatusBar : views.ViewContainer
    {
        /// <summary>
        /// Shared ticket shown in the countdown: lblTicketTime binds to it, SetStatusBar copies
        /// stored ticket fields into it, and StartTimer counts its TimeLeft down. It is updated in
        /// place so that binding stays attached.
        /// </summary>
        public static bonusTicketEingeloestItem bonusTicketItem = new bonusTicketEingeloestItem();
        /// <summary>
        /// Guards a single countdown timer across instances; clearing it makes the running timer
        /// stop at its next tick.
        /// </summary>
        static bool TimerRunning = false;
        static int timerGeneration = 0;
        static readonly object timerLock = new object();

        StackLayout slStatusBar;
        /// <summary>
        /// Created only when a ticket is active, and replaced on each rebuild.
        /// </summary>
        TextLabel lblTicketTime;


        public TorreviaStatusBar()
        {
            // Side padding follows the app's content spacing. The background starts in the main
            // bonus colour and is rebound for each state.
            slStatusBar = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0) };
            slStatusBar.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainColor"));

            Content = slStatusBar;
        }

        /// <summary>
        /// row is the host grid row; its Height is set to the bar's height, so the row expands or
        /// collapses with the bar. Call this again to refresh the bar; the timer raises
        /// ReloadStatusBar when a ticket expires.
        /// </summary>
        public void SetStatusBar(Gem2GoHttpConnection instanceHttpConnection, RowDefinition row)
        {
            if (Tools.IsBonusWorld)
            {
                // Network and database work runs off the UI thread; every view change below is
                // posted back with BeginInvokeOnMainThread.
                Task.Factory.StartNew(async () =>
                {
                    bool isLoggedIn = false, isTicketAktiv = false;
                    string punkte = "";

                    #region Bonus Berechtigung prüfen
                    // Only the first list entry is read. A null or empty result leaves isLoggedIn
                    // false, so the bar shows a prompt.
                    List<jsonBonusUserInfo> userPunkte = await instanceHttpConnection.getDataList<jsonBonusUserInfo>("bonusweltuserpunkte");
                    // Session checks apply only to a signed-in user, marked by a positive UserOnr.
                    if (instanceHttpConnection.UserOnr > 0)
                    {
                        // A failed points reply for a signed-in user ends the session: server
                        // logout, stored login removed, connection fields reset and the
                        // municipality reloaded. Returning here means the bar is not rebuilt in
                        // this call.
                        if (userPunkte != null && userPunkte.Count > 0 && !userPunkte[0].success)
                        {
                            await instanceHttpConnection.setLogout();
                            SqlDatabase.userLoginDel(instanceHttpConnection.Gnr);
                            instanceHttpConnection.SessionId = null;
                            instanceHttpConnection.UserOnr = Int32.MinValue;
                            instanceHttpConnection.BonusStatusTypId = (int)zentero.data.Gem2GoHttpConnection.eBonusweltUserStatus.INVALID;
                            Device.BeginInvokeOnMainThread(() => OnGemeindeSwitch(instanceHttpConnection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde));
                            return;
                        }

                        // A changed bonus status type is saved to the connection and the stored
                        // login, then the municipality is reloaded; the bar is not built in this
                        // call.
                        if (userPunkte != null && userPunkte.Count > 0 && userPunkte[0].success && instanceHttpConnection.BonusStatusTypId != userPunkte[0].bonusStatusTypId)
                        {
                            instanceHttpConnection.BonusStatusTypId = userPunkte[0].bonusStatusTypId;
                            userLoging user = SqlDatabase.userLoginGet(instanceHttpConnection.Gnr);
                            if (user != null)
                            {
                                user.BonusStatusTypId = instanceHttpConnection.BonusStatusTypId;
                                SqlDatabase.userLoginAdd(user);
                            }
                            Device.BeginInvokeOnMainThread(() => OnGemeindeSwitch(instanceHttpConnection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde));
                            return;
                        }
                    }
                    #endregion

                    // Points are shown only for a successful reply and a BonusweltUserStatus of
                    // spielberechtigt. Otherwise the bar shows a sign-in or join prompt.
                    if (userPunkte != null && userPunkte.Count > 0 && userPunkte[0].success && ((int)instanceHttpConnection.BonusweltUserStatus == (int)zentero.data.Gem2GoHttpConnection.eBonusweltUserStatus.VALID))
                    {
                        isLoggedIn = true;
                        // Zero or negative points show as 0, and the int cast drops any fraction,
                        // so 12.7 becomes 12.
                        punkte = userPunkte[0].punkte > 0 ? ((int)userPunkte[0].punkte).ToString() : "0";
                        // Keeps the latest points in the local database for this municipality and
                        // user.
                        SqlDatabase.userBonusAdd(new userBonus { Gnr = instanceHttpConnection.Gnr, BenutzerOnr = instanceHttpConnection.UserOnr, Punkte = userPunkte[0].punkte });

                        #region Original-Coupon oder Stempelpass Aktiv anzeigen
                        // A ticket redeemed on this device stays active for 300 seconds after its
                        // RedeemTicks.
                        bonusTicketEingeloestItem ticket = SqlDatabase.ticketEingeloestGet(instanceHttpConnection.Gnr);
                        if (ticket != null)
                        {
                            // Outside 0 to 300 elapsed seconds, the ticket is deleted and the
                            // countdown cleared. A negative value occurs when the clock now reads
                            // earlier than RedeemTicks.
                            if ((TimeSpan.FromTicks(DateTime.Now.Ticks - ticket.RedeemTicks)).TotalSeconds > 300 || (TimeSpan.FromTicks(DateTime.Now.Ticks - ticket.RedeemTicks)).TotalSeconds < 0)
                            {
                                SqlDatabase.ticketEingeloestDel(instanceHttpConnection.Gnr);
                                bonusTicketItem.TimeLeft = 0;
                                TimerRunning = false;
                            }
                            else
                            {
                                // Remaining seconds, truncated: 120.8 s elapsed gives 300 - 120 =
                                // 180.
                                ticket.TimeLeft = 300 - (int)(TimeSpan.FromTicks(DateTime.Now.Ticks - ticket.RedeemTicks)).TotalSeconds;
                                // Fields are copied into the shared item rather than replacing it,
                                // so bindings on that object keep working.
                                bonusTicketItem.TimeLeft = ticket.TimeLeft;
                                bonusTicketItem.onr = ticket.onr;
                                bonusTicketItem.Gnr = ticket.Gnr;
                                bonusTicketItem.onrgnr = ticket.onrgnr;
                                bonusTicketItem.KachelFunktion = ticket.KachelFunktion;

                                isTicketAktiv = true;
                                // StartTimer checks the flag too. A timer already counting simply
                                // continues with the new TimeLeft.
                                if (!TimerRunning)
                                    StartTimer();
                            }
                        }
                        else
                        {
                            // With no stored ticket, the countdown is cleared and a running timer
                            // ends at its next tick.
                            bonusTicketItem.TimeLeft = 0;
                            TimerRunning = false;
                        }
                        #endregion
                    }
                    #region UI erstellen

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Removes the previous grid so repeated calls replace the bar rather than
                        // stacking rows.
                        ClearStatusBar();
                        // Undoes the off-screen offset set when the bar was hidden.
                        slStatusBar.TranslationY = 0;
                        slStatusBar.IsVisible = true;

                        // The Star column holds the centred info; the Auto column holds the
                        // chevron at the right edge.
                        Grid grdBonusStatusBar = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
                        grdBonusStatusBar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                        grdBonusStatusBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        grdBonusStatusBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        grdBonusStatusBar.ColumnSpacing = 0;
                        grdBonusStatusBar.RowSpacing = 0;

                        StackLayout slBonusUserInfo = new StackLayout { Spacing = 0, Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
                        TapGestureRecognizer tapGetStatusItem = new TapGestureRecognizer();

                        // Its final text also becomes the accessible name of the whole bar.
                        TextLabel statusBarContent = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelStatusBar);

                        if (isLoggedIn)
                        {
                            if (isTicketAktiv)  //Coupon ist aktiv
                            {
                                // Coupon-colour background; the icon, text and time on it are
                                // bound to White.
                                slStatusBar.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltCouponAktiv"));

                                TextLabel spacerUserPunkte = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelStatusBar);
                                spacerUserPunkte.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
                                spacerUserPunkte.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
                                spacerUserPunkte.Text = FontAwesome.FAShoppingBag;
                                spacerUserPunkte.AltText = AppResourceTexts.lblPunkte;
                                spacerUserPunkte.HorizontalOptions = LayoutOptions.CenterAndExpand;
                                spacerUserPunkte.VerticalOptions = LayoutOptions.CenterAndExpand;
                                AutomationProperties.SetIsInAccessibleTree(spacerUserPunkte, false);
                                slBonusUserInfo.Children.Add(spacerUserPunkte);


                                // The stamp-pass function shows the stamp-pass wording and any
                                // other function shows the coupon wording. The trailing space
                                // separates it from the time.
                                statusBarContent.Text = (bonusTicketItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.BonuswelPasstStempelEingeloest ? AppResourceTexts.lblBonusStempelpassGueltigFuer : AppResourceTexts.lblBonusCouponGueltigFuer) + " ";
                                statusBarContent.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
                                statusBarContent.Margin = new Thickness(10, 0,0,0);
                                statusBarContent.HorizontalOptions = LayoutOptions.CenterAndExpand;
                                statusBarContent.VerticalOptions = LayoutOptions.CenterAndExpand;
                                AutomationProperties.SetIsInAccessibleTree(statusBarContent, false);
                                slBonusUserInfo.Children.Add(statusBarContent);

                                lblTicketTime = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelStatusBar);
                                lblTicketTime.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
                                // Binds to the shared ticket's TimeLeftString, which the timer
                                // rewrites every second.
                                lblTicketTime.BindingContext = bonusTicketItem;
                                lblTicketTime.SetBinding(Label.TextProperty, "TimeLeftString");
                                lblTicketTime.HorizontalOptions = LayoutOptions.CenterAndExpand;
                                lblTicketTime.VerticalOptions = LayoutOptions.CenterAndExpand;
                                AutomationProperties.SetIsInAccessibleTree(lblTicketTime, false);
                                slBonusUserInfo.Children.Add(lblTicketTime);
                            }
                            else
                            {
                                slStatusBar.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainColor"));

                                TextLabel spacerUserPunkte = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelStatusBar);
                                spacerUserPunkte.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
                                spacerUserPunkte.Text = FontAwesome.FACoins;
                                spacerUserPunkte.AltText = AppResourceTexts.lblPunkte;
                                spacerUserPunkte.HorizontalOptions = LayoutOptions.CenterAndExpand;
                                spacerUserPunkte.VerticalOptions = LayoutOptions.CenterAndExpand;
                                AutomationProperties.SetIsInAccessibleTree(spacerUserPunkte, false);
                                slBonusUserInfo.Children.Add(spacerUserPunkte);

                                // For example, 42 points gives "42 " followed by the
                                // collected-coins text.
                                statusBarContent.Text = punkte + " " + AppResourceTexts.lblBonusCoinsGesammelt;
                                statusBarContent.Margin = new Thickness(10, 0, 0, 0);
                                statusBarContent.HorizontalOptions = LayoutOptions.CenterAndExpand;
                                statusBarContent.VerticalOptions = LayoutOptions.CenterAndExpand;
                                AutomationProperties.SetIsInAccessibleTree(statusBarContent, false);
                                slBonusUserInfo.Children.Add(statusBarContent);
                            }
                        }
                        else
                        {
                            slStatusBar.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainColor"));

                            // A signed-in user who is not spielberechtigt gets the join text;
                            // everyone else reaching this branch gets the sign-in text.
                            statusBarContent.Text = instanceHttpConnection.BonusweltUserStatus != zentero.data.Gem2GoHttpConnection.eBonusweltUserStatus.VALID && instanceHttpConnection.UserOnr > 0 ? AppResourceTexts.lblBonusHierMitmachen : AppResourceTexts.lblBonusHierAnmelden;
                            statusBarContent.HorizontalOptions = LayoutOptions.CenterAndExpand;
                            statusBarContent.VerticalOptions = LayoutOptions.CenterAndExpand;
                            AutomationProperties.SetIsInAccessibleTree(statusBarContent, false);
                            slBonusUserInfo.Children.Add(statusBarContent);
                        }

                        TextLabel lblChevronStatusItem = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelStatusBar);
                        // White only on the coupon background; otherwise the label keeps its
                        // default colour.
                        if (isTicketAktiv)
                            lblChevronStatusItem.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
                        lblChevronStatusItem.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
                        lblChevronStatusItem.Text = FontAwesome.FAChevronRight;
                        lblChevronStatusItem.HorizontalTextAlignment = TextAlignment.End;
                        lblChevronStatusItem.HorizontalOptions = LayoutOptions.End;
                        lblChevronStatusItem.VerticalOptions = LayoutOptions.CenterAndExpand;
                        AutomationProperties.SetIsInAccessibleTree(lblChevronStatusItem, false);

                        grdBonusStatusBar.Children.Add(slBonusUserInfo, 0, 0);
                        grdBonusStatusBar.Children.Add(lblChevronStatusItem, 1, 0);

                        // The handler captures isTicketAktiv and isLoggedIn from this build. It
                        // tries the ticket view first, then the bonus welcome view, then the bonus
                        // carousel.
                        tapGetStatusItem.Tapped += (s, e) =>
                        {
                            if (isTicketAktiv)
                            {
                                OnSwitchContent(s, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = bonusTicketItem.KachelFunktion, SourceItemData = bonusTicketItem });
                            }
                            else if (isLoggedIn)
                            {
                                OnSwitchContent(s, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusWelcomeH, SourceItemData = new menuItem { KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusWelcomeH, KachelId = 4 } });
                            }
                            else
                            {
                                OnSwitchContent(s, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusCarousel });
                            }
                        };
                        grdBonusStatusBar.GestureRecognizers.Add(tapGetStatusItem);

                        // Child labels were removed from the accessibility tree, so screen readers
                        // see the bar as one element named by statusBarContent. In the coupon
                        // state this name is only the valid-for text, without the time.
                        AutomationProperties.SetName(slStatusBar, statusBarContent.Text);
                        AutomationProperties.SetIsInAccessibleTree(slStatusBar, true);

                        slStatusBar.Children.Add(grdBonusStatusBar);

                        // Bar and row get the same height, 72% of the top/bottom bar height, so 50
                        // gives 36. In kiosk landscape both are 0.
                        row.Height = slStatusBar.HeightRequest = LayoutSettings.isKioskLandscape ? 0 : LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * 0.72;
                    });
                    #endregion
                });
            }
            else
            {
                // With the bonus world off, any countdown is stopped, the bar is moved off-screen
                // and its row collapses to 0.
                TimerRunning = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    slStatusBar.IsVisible = false;
                    slStatusBar.TranslationY = LayoutSettings.appContainerOutOfBounds;
                    ClearStatusBar();
                    row.Height = slStatusBar.HeightRequest = 0;
                    AutomationProperties.SetIsInAccessibleTree(slStatusBar, false);
                });
            }
        }

        void ClearStatusBar()
        {
            if (slStatusBar.Children.Count > 0)
            {
                slStatusBar.Children.Clear();
            }
        }

        /// <summary>
        /// Starts one Device timer ticking every second. Its callback runs on the main thread, and
        /// returning false ends it.
        /// </summary>
        public void StartTimer()
        {
            lock (timerLock)
            {
            if (!TimerRunning)
            {
                TimerRunning = true;
                int gen = ++timerGeneration;
                Device.StartTimer(new TimeSpan(0, 0, 0, 1, 0), () =>
                {
                    if (gen != timerGeneration)
                        return false;
                    // TimeLeft drops before the flag is checked, so even the tick that ends a
                    // stopped timer lowers it by one.
                    bonusTicketItem.TimeLeft--;
                    if (!TimerRunning)
                        return false;

                    // The countdown ends only once TimeLeft falls below 0, so 180 seconds left
                    // means about 181 ticks. On expiry it asks the host to reload the status bar
                    // and the bottom info sheet.
                    if (bonusTicketItem.TimeLeft < 0)
                    {
                        TimerRunning = false;
                        OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.ReloadStatusBar });
                        OnSwitchContent(this, new LoadBottomInfoSheetEventArgs());
                        return false;
                    }
                    else
                    {
                        var timeSpan = TimeSpan.FromSeconds(bonusTicketItem.TimeLeft);

                        // Two-digit minutes and seconds, so 185 gives "03m 05sec"; the 300-second
                        // window keeps minutes under 60.
                        bonusTicketItem.TimeLeftString = timeSpan.ToString(@"mm") + "m " + timeSpan.ToString(@"ss") + "sec";

                    }
                    return true;
                });
            }
            }
        }
    }
}
