/*
 * Handles the stamp card detail view's events. Reset deletes stored redeemed entries for the
 * item's Gnr and asks the host to refresh through OnSwitchContent. The image events keep the alt
 * text in step with the company label and remove the shimmer once loading ends. A QR text ending
 * in "/qr/" plus a positive number starts CollectStempelPass in the background, and any other
 * non-empty scan shows a red error sheet.
 */
using Gem2Go.Api.TalberexMobileApi;
using zentero.data;
using zentero.data.sql;
using Newtonsoft.Json;
using Syncfusion.Licensing;
using System;
using System.Text.RegularExpressions;
using Syncfusion.XForms.EffectsView;
using ZXing;
using Plugin.NFC;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class bonusweltStempelpassDetailView : MasterDetailView
    {
        private void resetBonusCardBTN_OnClicked(object s, System.EventArgs e)
        {
            SqlDatabase.ticketEingeloestDel(itemData.Gnr);
            // Two separate events are raised in order: first the status bar reload, then a bottom
            // info sheet left at its default settings.
            this.OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.ReloadStatusBar });
            this.OnSwitchContent(this, new LoadBottomInfoSheetEventArgs());
        }

        private void bivImg_OnLoadingFinished(object sender, System.EventArgs ev)
        {
            // The shimmer properties are set on the main thread because the loading event may
            // arrive on another thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                shimmer.IsActive = false;
                shimmer.IsVisible = false;
            });
        }

        /// <summary>
        /// Only Text changes rebuild the alt text. On platforms other than iOS, the localized
        /// prefix and a space come first, and one more space always comes before
        /// lblUnternehmen.Text.
        /// </summary>
        private void bivImg_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs ev)
        {
            // Takes lblUnternehmen (Firmenbezeichnung) and use it als Alttext of image.
            if (ev.PropertyName == TextLabel.TextProperty.PropertyName)
                img.AltText = ((Device.RuntimePlatform != Device.iOS)
                                        ? AppResourceTexts.sprbildfor + " "
                                        : "") + " " + lblUnternehmen.Text;
        }

        private void CPModal_QrSearched(Result scanResult)
        {
            // Handle scanresult
            if (scanResult != null && !string.IsNullOrEmpty(scanResult.Text))
            {
                // Scanning stops for every non-empty result, valid or not. Null or empty results
                // leave the scanner running.
                Device.BeginInvokeOnMainThread(() => qrScanner.IsScanning = false);
                var qrOnr = int.MinValue;
                // Group 2 takes the trailing digits, so "…/qr/42" gives 42. Text with anything
                // after the digits does not match.
                var m = Regex.Match(scanResult.Text, @"/(qr/(\d+)$)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                // Digits too large for an int fail TryParse, and zero fails the > 0 check, so both
                // lead to the error sheet.
                if (m.Success && m.Groups.Count >= 3 && int.TryParse(m.Groups[2].Value, out qrOnr) && qrOnr > 0)
                {
                    // Qr url found -> load ticket info

                    biv.setLoading(true);
                    Task.Factory.StartNew(async () => await CollectStempelPass(connection, qrOnr, itemData.onrGnrAsInt, true, true));
                }
                else
                    // No qr url found -> show error
                    Device.BeginInvokeOnMainThread(() => OnSwitchContent(this,
                        new LoadBottomInfoSheetEventArgs
                        {
                            Meldung = AppResourceTexts.dlgErrCouldNotLoadData.ToUpper(),
                            FAMeldungIcon = FontAwesome.FAExclamationCircle,
                            AutoHide = true,
                            EStatus = LoadBottomInfoSheetEventArgs.Status.Red
                        }));
            }
        }
    }
}
