/*
 * Loads the signed-in user's data and fills the referral card from it, and forwards taps on the
 * mail entry to the view's content switcher. loadReferallData reuses benutzerDaten when it is
 * already set and only requests "getbenutzer" when it is null; the user-data handlers read and
 * reset the same field. The fetch runs on the calling thread, and every control change is posted
 * to the main thread. The card counts as expanded once slChangeUserDataContent is visible, and the
 * header tap handler relies on that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.XForms.ComboBox;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Essentials;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;
using Gem2Go.Contracts.Views;

namespace Gem2Go.views
{
    /// <summary>
    /// Login Benutzerdetails
    /// </summary>
    public partial class loginDetailView : MasterDetailView, IGemeindeStartView
    {
        #region Controls

        #region >>>> referal Card <<<<

        /// <summary>
        /// Shows the loader, makes sure user data is present, then builds the expanded referral
        /// card. With no user data the card is left unchanged and only the loader is hidden.
        /// </summary>
        private async Task loadReferallData()
        {
            try
            {
                busyLoader.setLoading(true);

                // Reading Result makes the method wait here for the response before anything is
                // posted to the UI.
                if (benutzerDaten == null)
                    benutzerDaten = httpConnection.getDataList<jsonBenutzer>("getbenutzer", null).Result;

                Device.BeginInvokeOnMainThread(() => {

                    // A null or empty list skips the whole expanded layout.
                    if (benutzerDaten != null && benutzerDaten.Any())
                    {
                        #region Expanded Layout

                        imgFontExpander.Text = FontAwesome.FAChevronUp;

                        lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBarText)));
                        imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBarText)));
                        imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBarText)));

                        // The header and border take the bonus-world main colour in bonus-world
                        // mode, otherwise the action-bar colour.
                        if (Tools.IsBonusWorld)
                        {
                            gridHeader.SetBinding(Frame.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorBonusWeltMainColor)));
                            frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty,
                                ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorBonusWeltMainColor)));
                        }
                        else
                        {
                            gridHeader.SetBinding(Frame.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBar)));
                            frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty,
                                ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBar)));
                        }

                        string intro = AppResourceTexts.lblBonusWirbDeineFreunde;

                        // The point count is cast to int and paired with the singular or plural
                        // label, e.g. 3 points gives "3 " followed by lblPunkte, and exactly 1
                        // gives lblPunkt.
                        if (benutzerDaten[0].werberpunkte > 0)
                            intro += $"\r\n{string.Format(AppResourceTexts.lblBonusHinweisFreundWerben, ((int)benutzerDaten[0].werberpunkte) + " " + ((int)benutzerDaten[0].werberpunkte == 1 ? AppResourceTexts.lblPunkt : AppResourceTexts.lblPunkte))}";

                        if (benutzerDaten[0].geworbenpunkte > 0)
                            intro += $"\r\n{string.Format(AppResourceTexts.lblBonusHinweisDeinFreund, ((int)benutzerDaten[0].geworbenpunkte) + " " + ((int)benutzerDaten[0].geworbenpunkte == 1 ? AppResourceTexts.lblPunkt : AppResourceTexts.lblPunkte))}";

                        // Each part of the intro goes on its own line, and the label that
                        // introduces the invitation code always comes last.
                        intro += "\r\n" + AppResourceTexts.lblBonusDeinEinladungsCode;

                        lblReferralIntro.Text = intro;
                        lblYourCode.Text = benutzerDaten[0].promotionid;
                        // The QR code holds an affiliate URL made of the root domain, then
                        // "app/bonusweltaffiliate/", then UserOnr, Gnr and SprachId separated by
                        // slashes.
                        qrCode.BarcodeValue = Tools.instanceRootDomain + "app/bonusweltaffiliate/" + httpConnection.UserOnr + "/" + httpConnection.Gnr + "/" + httpConnection.SprachId;
                        // The code block appears only when at least one of the two point values is
                        // positive. gReferral also needs the user not to be promoted yet.
                        setIsVisible(gMyReferalCodeMain, benutzerDaten[0].geworbenpunkte > 0 || benutzerDaten[0].werberpunkte > 0);
                        setIsVisible(gReferral,!benutzerDaten[0].promoted && (benutzerDaten[0].geworbenpunkte > 0 || benutzerDaten[0].werberpunkte > 0));
                        // Screen readers hear the header name followed by the hint that a tap
                        // closes it.
                        AutomationProperties.SetName(gridHeader, $"{lblHeader.Text} {string.Format(AppResourceTexts.lblClickToClose, lblHeader.Text)}");

                        // Setting this marks the card as expanded, so the next header tap
                        // collapses it.
                        slChangeUserDataContent.IsVisible = true;

                        #endregion Expanded Layout
                    }

                    busyLoader.setLoading(false);
                });
            }
            catch (Exception)
            {
                // On failure only the loader is hidden, and the card keeps its previous state.
                busyLoader.setLoading(false);
            }
        }

        #endregion >>>> referal Card <<<<

        #region >>>> messages <<<<

        void tgrMail_Tapped(object s, EventArgs e)
        {
            // The tap's CommandParameter must be an ActionLoadEventArgs; the cast throws for any
            // other type.
            OnSwitchContent(this, (MasterDetailView.ActionLoadEventArgs)tgrMail.CommandParameter);
        }

        #endregion >>>> messages <<<<

        #endregion Controls
    }
}
