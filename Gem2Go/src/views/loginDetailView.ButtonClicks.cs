/*
 * Handles the taps on the login form's buttons. OnbtnClicked trims the entered credentials and
 * sends them, together with the list from SqlDatabase.gemeindePushList, to the server. On success
 * it stores the returned session in the local database and on httpConnection, and it saves or
 * removes the credentials in secure storage. It also replaces the bonus favourites and then picks
 * one follow-up navigation. On failure it clears the stored login and the shared session fields
 * and shows a red info sheet. OnbtnWeiterClicked switches the form to its confirmation layout, and
 * OnHandleClickClicked waits briefly before redeeming promotion ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Gem2Go.Contracts.Views;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

using Syncfusion.ListView.XForms;

using Xamarin.Essentials;
using Xamarin.Forms;
using Sharpnado.Shadows;



namespace Gem2Go.views
{
    public partial class loginDetailView : MasterDetailView, IGemeindeStartView
    {

        /// <summary>
        /// Both buttons are disabled while the request runs and are re-enabled in finally on every
        /// exit, including exceptions. The busy loader is turned off in both failure branches and
        /// in the catch. On the success paths it is cleared only in the InvitationlistAccessDenied
        /// branch and when promotion redemption returns true; the other success paths leave it on.
        /// </summary>
        async void OnbtnClicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Null text becomes an empty string, so the request and the stored values are
                // never null. Surrounding whitespace is removed before anything is sent or saved.
                string username = entryUserName.Text?.Trim() ?? "";
                string password = entryPasswort.Text?.Trim() ?? "";

                btn.IsEnabled = false;
                btnNewUser.IsEnabled = false;
                busyLoader.setLoading(true);

                // Dereferences Tools.instanceConfig directly, so it must be set before this
                // handler runs.
                var pushTags    = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);
                var jsonStatus  = await httpConnection.setLogin(username, password, pushTags);

                // Success needs a non-empty response in the first entry plus either success or a
                // positive onrAsInt. For example, response "x", success false and onrAsInt 0 falls
                // into the explicit-error branch. A null or empty list falls into the no-response
                // branch.
                if (jsonStatus != null &&
                    jsonStatus.Count > 0 &&
                    !string.IsNullOrEmpty(jsonStatus[0].response) &&
                    (jsonStatus[0].success || jsonStatus[0].onrAsInt > 0))
                {
                    try
                    {
                        // Any exception in this block, from the setting write or from secure
                        // storage, is swallowed so the login itself continues.
                        SqlDatabase.setSetting(httpConnection.Gnr, type: userSetting.SettingType.RememberUserData, value: rememberDataCheckbox?.IsSwitchOn == itemBase.SwitchStatus.On);
                        if (rememberDataCheckbox?.IsSwitchOn == itemBase.SwitchStatus.On)
                        {
                            // The keys end with httpConnection.Gnr, so each community keeps its
                            // own saved credentials. saveChanges writes and removes the same keys.
                            await SecureStorage.SetAsync(String.Format("Gem2GoUsername{0}", httpConnection.Gnr), username);
                            await SecureStorage.SetAsync(String.Format("Gem2GoPWD{0}", httpConnection.Gnr), password);
                        }
                        else
                        {
                            // Turning the switch off deletes credentials saved earlier for this
                            // Gnr.
                            SecureStorage.Remove(String.Format("Gem2GoUsername{0}", httpConnection.Gnr));
                            SecureStorage.Remove(String.Format("Gem2GoPWD{0}", httpConnection.Gnr));
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // All values come from the first response entry and are copied onto
                    // httpConnection below, so later requests use the new session.
                    userLoging objUserLogin = new userLoging
                    {
                        Gnr                    = httpConnection.Gnr,
                        SessionId              = jsonStatus[0].response,
                        BenutzerOnr            = jsonStatus[0].onrAsInt,
                        LastLoggedIn           = DateTime.Now,
                        UserName               = username,
                        BonusStatusTypId       = jsonStatus[0].bonusStatusTypId,
                        IsValidToEditBonussystem = jsonStatus[0].isValidToEditBonussystem
                    };
                    SqlDatabase.userLoginAdd(objUserLogin);
                    lblLoggedInUser.Text                     = $"{AppResourceTexts.frmLoggedIn} {objUserLogin.UserName}";
                    httpConnection.SessionId                 = objUserLogin.SessionId;
                    httpConnection.UserOnr                   = objUserLogin.BenutzerOnr;
                    httpConnection.BonusStatusTypId          = objUserLogin.BonusStatusTypId;
                    httpConnection.IsValidToEditBonussystem  = objUserLogin.IsValidToEditBonussystem;

                    // Favourites for this Gnr are replaced, not merged: all local entries are
                    // deleted and the downloaded list is inserted. If the download returns null,
                    // the local list stays unchanged.
                    if (Tools.instanceConfig != null && Tools.instanceConfig.HasBonusWelt)
                    {
                        var jsonFavoriteObject = await httpConnection.getDataList<jsonFavoritObjekt>("bonusweltuserfavoriten");
                        if (jsonFavoriteObject != null)
                        {
                            var gemListe = SqlDatabase.favoritObjektGetList(httpConnection.Gnr);
                            if (gemListe != null)
                            {
                                foreach (var item in gemListe)
                                    SqlDatabase.favoritObjektDel(item.onr, item.onrgnr, httpConnection.Gnr);
                            }
                            var favGemList = new List<favoritObjektItem>();
                            foreach (var item in jsonFavoriteObject)
                            {
                                var fav = new favoritObjektItem();
                                fav.loadFromJson(httpConnection.Gnr, false, item);
                                favGemList.Add(fav);
                            }
                            SqlDatabase.favoritObjektAddAll(favGemList);
                        }
                    }

                    // Exactly one follow-up runs, in this priority: a pending redirectfunkion,
                    // then the two bonus-world user states, then promotion redemption.
                    if (redirectfunkion != Gem2GoHttpConnection.Gem2GoFunktion.undefined)
                    {
                        OnSwitchContent(this, new LoadContentEventArgs
                        {
                            Target         = LoadContentEventArgs.SwitchTarget.GenericView,
                            TargetFunktion = redirectfunkion,
                            SourceItemData = null
                        });
                    }
                    else if (Tools.IsBonusWorld && httpConnection.BonusweltUserStatus == zentero.data.Gem2GoHttpConnection.eBonusweltUserStatus.InvitationlistAccessDenied)
                    {
                        // SessionId was just set from a non-empty response, so ToggleForm receives
                        // true here.
                        ToggleForm(!String.IsNullOrEmpty(httpConnection.SessionId));
                        busyLoader.setLoading(false);
                        OnGemeindeSwitch(httpConnection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde,
                                         false, null);
                    }
                    else if (Tools.IsBonusWorld && httpConnection.BonusweltUserStatus == zentero.data.Gem2GoHttpConnection.eBonusweltUserStatus.AccountEdit)
                    {
                        var message = getUserBlockedBottomInfoSheet(false);
                        OnGemeindeSwitch(httpConnection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde,
                                         true, message);
                    }
                    else
                    {
                        // If redemption returns true, the form is toggled and the loader is
                        // cleared before reloading with false. Otherwise the reload gets true and
                        // neither step runs.
                        if (await TryRedeemPromotionIds(false, true, false))
                        {
                            ToggleForm(!String.IsNullOrEmpty(httpConnection.SessionId));
                            busyLoader.setLoading(false);
                            OnGemeindeSwitch(httpConnection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde,
                                             false, null);
                        }
                        else
                        {
                            OnGemeindeSwitch(httpConnection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde,
                                             true, null);
                        }
                    }
                }
                else if (jsonStatus != null &&
                         jsonStatus.Count > 0 &&
                         !string.IsNullOrEmpty(jsonStatus[0].response))
                {
                    // Server hat eine explizite Fehlermeldung geliefert
                    SqlDatabase.userLoginDel(httpConnection.Gnr);
                    // Both failure branches reset the shared session to logged-out values: null
                    // session, Int32.MinValue user number and zero bonus type. A failed attempt
                    // therefore also ends any earlier session for this Gnr.
                    httpConnection.SessionId                 = null;
                    httpConnection.UserOnr                   = Int32.MinValue;
                    httpConnection.BonusStatusTypId          = 0;
                    httpConnection.IsValidToEditBonussystem  = false;
                    Tools.ClearBonusNeighborsGemeinde(httpConnection.Gnr);
                    ShowMessageInfoSheet(jsonStatus[0].response,
                                         true, LoadBottomInfoSheetEventArgs.Status.Red);
                    // SessionId is null at this point, so ToggleForm receives false.
                    ToggleForm(!String.IsNullOrEmpty(httpConnection.SessionId));
                    busyLoader.setLoading(false);
                }
                else
                {
                    // Kein Response vom Server
                    SqlDatabase.userLoginDel(httpConnection.Gnr);
                    httpConnection.SessionId                 = null;
                    httpConnection.UserOnr                   = Int32.MinValue;
                    httpConnection.BonusStatusTypId          = 0;
                    httpConnection.IsValidToEditBonussystem  = false;
                    Tools.ClearBonusNeighborsGemeinde(httpConnection.Gnr);
                    ShowMessageInfoSheet(AppResourceTexts.frmLoggedInError,
                                         true, LoadBottomInfoSheetEventArgs.Status.Red);
                    ToggleForm(!String.IsNullOrEmpty(httpConnection.SessionId));
                    busyLoader.setLoading(false);
                }
            }
            catch (Exception ex)
            {
                // The catch only logs, shows the generic error and stops the loader. It leaves the
                // stored login and the httpConnection fields as they were at the moment of the
                // exception.
                Logger.Log(ex.ToString());
                ShowMessageInfoSheet(AppResourceTexts.frmLoggedInError,
                                     true, LoadBottomInfoSheetEventArgs.Status.Red);
                busyLoader.setLoading(false);
            }
            finally
            {
                btn.IsEnabled       = true;
                btnNewUser.IsEnabled = true;
                // The caption is reset to the login text on every exit.
                btn.Text            = AppResourceTexts.frmLogin;
            }
        }

        /// <summary>
        /// verbirgt ein paar felder und zeigt die passwort-bestätigung.
        /// </summary>
        async void OnbtnWeiterClicked(System.Object sender, System.EventArgs e)
        {
            setIsVisible(gPwdForgottenUser,             false);
            setIsVisible(slPwdForgotton,                false);
            setIsVisible(btnGrid,                       false);
            setIsVisible(framePasswortBestaetigen,      true);
            setIsVisible(gNewUser,                      false);
            setIsVisible(gridRememberData,              true);
            // btnWeiter hides itself while btnAbsenden and its grid appear, so only one of the two
            // buttons is visible after this tap.
            setIsVisible(btnWeiter,                     false);
            setIsVisible(btnAbsenden,                   true);
            setIsVisible(gridBtnSubmit,                 true);
        }


        /// <summary>
        /// Löst nach kurzer Verzögerung die Promotion-IDs ein
        /// </summary>
        async Task OnHandleClickClicked()
        {
            // The 500 ms delay precedes redemption. This path passes true for all three flags,
            // while the login handler passes false, true, false.
            await Task.Delay(500);

            await TryRedeemPromotionIds(true, true, true);
        }

    }
}
