/*
 * Turns each QR scan into an app action. The constructor hosts a QrScanRender and subscribes
 * Qsr_OnScanResult to its OnScanResult event, so every scan result passes through that one
 * handler. The handler first raises OnGoBack, then chooses a branch by the text's prefix: web
 * link, gem2go link, vCard, VEVENT, or anything else. Every branch ends in a UI request through
 * OnSwitchContent or an App launcher. The vCard branch combines ZXing's parsed result with its own
 * reading of the raw N and ADR lines, which DecodeQuotedPrintable turns into text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using ZXing.Client.Result;
using ZXing;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

using System.Linq;

namespace Gem2Go.views
{
    public class qrScanView : ViewContainer
    {
        QrScanRender qsr;

        public delegate void QrScanned(object sender, string result);

        /// <summary>
        /// Raised with the text of every QR code read, before the view opens what it holds.
        /// </summary>
        public event QrScanned OnQrKodeScanned;

        /// <summary>
        /// The renderer is subscribed before it becomes the page content, so the handler is
        /// attached before the renderer is shown.
        /// </summary>
        public qrScanView ()
        {
            qsr = new QrScanRender ();
            qsr.OnScanResult += Qsr_OnScanResult;
            this.Content = qsr;
        }

        /// <summary>
        /// Starts the camera again, e.g. once the permission to use it has been granted.
        /// </summary>
        public void OpenScanner()
        {
            qsr.OnStartScan ();
        }

        string[] tmpQrCodeSplit;
        /// <summary>
        /// Returns false only when the result is not a QR code or has empty text. Every other
        /// outcome, including a null result or a parse that yields nothing, returns true.
        /// </summary>
        private bool Qsr_OnScanResult (object sender, Result res)
        {
            // Raised for every call, including the null case, before any branch runs.
            OnGoBack (new EventArgs ());

            if (res == null) {
                return true;
            } else if (res.BarcodeFormat == BarcodeFormat.QR_CODE && !string.IsNullOrEmpty (res.Text)) {
                string result = res.Text;
                OnQrKodeScanned?.Invoke (this, result);

                if (Tools.instanceConfig != null && (Tools.instanceConfig.Gnr == 1967 || Tools.instanceConfig.Gnr == 3070))
                {
                    if (result.Length == 24) {
                        result = "gem2go://detailview?category=pcard&gnr="+Tools.instanceConfig.Gnr+"&pcardid=" + res.Text;
                    }
                }

                if (result.StartsWith ("http://") || result.StartsWith ("https://")) {
                    App.GetUriLauncher.Invoke (result);
                    return true;
                } else if(result.StartsWith ("gem2go://")){
                    // Navigation starts on a background task, waits 250 ms, and is then posted to
                    // the main thread. The handler logs the link and returns true without waiting
                    // for it.
                    Task.Factory.StartNew (async () => 
                    {
                        await Task.Delay (250);
                        Device.BeginInvokeOnMainThread ( ()=> 
                        {
                        OnSwitchContent (this, new LoadContentByUrlEventArgs (){ Url = result, } );
                        });
                    });
                    zentero.data.Logger.Log ("intern Link: "+result);
                    return true;
                } else if (result.StartsWith ("BEGIN:VCARD")) {
                    // If the parser does not produce an AddressBookParsedResult, nothing is shown,
                    // but the method still returns true.
                    var parsedResult = ResultParser.parseResult (res) as AddressBookParsedResult;
                    if (parsedResult != null)
                    {
                        // Names[0] seeds Nachname; the raw N line read below replaces it when that
                        // line has at least five fields.
                        var cd = new ContactData () {
                            Nachname = parsedResult.Names [0],
                            EMail = ((parsedResult.Emails != null) && (parsedResult.Emails.Length > 0)) ? parsedResult.Emails [0]:null,
                            Web = ((parsedResult.URLs != null) && (parsedResult.URLs.Length > 0)) ? parsedResult.URLs [0]:null,
                        };
                        if (parsedResult.PhoneNumbers != null)
                        {
                            // The first CELL number goes to Mobile and the first other number goes
                            // to Telefon1; later numbers are dropped. For example, types WORK,
                            // CELL, HOME give Telefon1 = WORK and Mobile = CELL.
                            for (int i = 0; i < parsedResult.PhoneTypes.Length; i++)
                            {
                                if ((cd.Mobile == null) && (parsedResult.PhoneTypes [i] == "CELL"))
                                {
                                    cd.Mobile = parsedResult.PhoneNumbers [i];
                                    continue;
                                }
                                if (cd.Telefon1 == null)
                                {
                                    cd.Telefon1 = parsedResult.PhoneNumbers [i];
                                    continue;
                                }
                            }
                        }
                        // The raw text is read again line by line so that name and address parts,
                        // which may be quoted-printable, can be decoded here.
                        var lg = result.Replace ("=\r\n", "").Replace ("=\n", "").Split (new string []{"\r\n", "\n"}, StringSplitOptions.None);
                        string [] adr = null, n = null;
                        foreach (var l in lg)
                        {
                            // f[1] is only the text between the first and second colon, so a value
                            // that itself holds a colon is cut there.
                            var f = l.Split (':');
                            if (f.Length > 1)
                            {
                                // The null check keeps only the first line starting with N. The
                                // continue skips the ADR test for that line.
                                if ((f [0].StartsWith ("N")) && (n == null))
                                {
                                    n = f [1].Split (';');
                                    // For example, "Muster;Max;;Dr.;MSc" splits into five parts:
                                    // family, given, (skipped), prefix, suffix. A line with fewer
                                    // parts leaves the parser's values unchanged.
                                    if (n.Length > 4)
                                    {
                                        cd.Nachname = DecodeQuotedPrintable (n [0], "UTF-8");
                                        cd.Vorname = DecodeQuotedPrintable (n [1], "UTF-8");
                                        cd.TitelVorangestellt = DecodeQuotedPrintable (n [3], "UTF-8");
                                        cd.TitelNachgestellt = DecodeQuotedPrintable (n [4], "UTF-8");
                                    }
                                    continue;
                                }

                                if ((f [0].StartsWith ("ADR")) && (adr == null))
                                {
                                    adr = f [1].Split (';');
                                    // ADR needs its seven vCard parts; indexes 2, 3 and 5 are
                                    // street, locality and postal code.
                                    if (adr.Length > 6)
                                    {
                                        cd.Strasse = DecodeQuotedPrintable (adr [2], "UTF-8");
                                        cd.Ort = DecodeQuotedPrintable (adr [3], "UTF-8");
                                        cd.Plz = DecodeQuotedPrintable (adr [5], "UTF-8");
                                    }
                                    continue;
                                }
                            }
                        }
                        Device.BeginInvokeOnMainThread ( () => 
                        {
                            // The dialog title and text come from resources, with the parser's
                            // first name inserted. The third OnPlatform variant uses Ok/Cancel
                            // instead of Yes/No.
                            App.GetMessageBoxDialog ( AppResourceTexts.dlgTitleNote, string.Format (AppResourceTexts.lblSaveKontakt, parsedResult.Names [0]), DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Cancel | App.MessageBoxButtons.Ok), delegate(object s, App.MessageBoxResult e) {
                                // This confirm check mirrors the button sets above, so both
                                // OnPlatform calls must be changed together.
                                if (e.ButtonClicked == DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
                                {
                                    // cd is captured by the callback and handed over as a Contact
                                    // action only after confirmation.
                                    OnSwitchContent (sender, new MasterDetailView.ActionLoadEventArgs (){ TypeOfAction = MasterDetailView.ActionType.Contact, ActionValue = cd });
                                }
                            } );
                        });
                    }
                    return true;
                }
                else if (result.StartsWith ("BEGIN:VEVENT")) {
                    var parsedResult = ResultParser.parseResult (res) as CalendarParsedResult;
                    if (parsedResult != null)
                    {
                        // An event without an end time is silently ignored and still returns true.
                        if (parsedResult.End.HasValue)
                        {
                            var s = new zentero.data.json.VeranstaltungDatum () {
                                datumvon = parsedResult.Start,
                                datumbis = parsedResult.End.Value
                            };
                            var cd = new CalendarData () {
                                Titel = parsedResult.Summary,
                                Ort = parsedResult.Location,
                                Daten = new zentero.data.json.VeranstaltungDatum[] {s},
                                RemindTimeMinutes = s.isGanztaegig ? (6 * 60) * -1 : 15 * -1
                            };
                            Device.BeginInvokeOnMainThread ( () => 
                            {
                                App.GetMessageBoxDialog ( AppResourceTexts.dlgTitleNote, AppResourceTexts.lblSaveTermin, DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Cancel | App.MessageBoxButtons.Ok), delegate(object snd, App.MessageBoxResult e) {
                                    if (e.ButtonClicked == DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
                                    {
                                        // Same confirmation pattern as the contact branch, but it
                                        // sends a Calender action carrying cd.
                                        OnSwitchContent (sender, new MasterDetailView.ActionLoadEventArgs (){ TypeOfAction = MasterDetailView.ActionType.Calender, ActionValue = cd });
                                    }
                                } );
                            });
                        }
                    }
                    return true;
                }
                {
                    // Fallback for any other QR text: a green sheet that stays open until closed
                    // and shows the raw text.
                    var load = new LoadBottomInfoSheetEventArgs (){ 
                        Meldung = AppResourceTexts.lblBonusCodeScanSuccess.ToUpper (),
                        FAMeldungIcon = FontAwesome.FACheckCircle,
                        AutoHide = false,
                        EStatus = LoadBottomInfoSheetEventArgs.Status.Green,
                    };
                    var con = new StackLayout () { 
                        Spacing = 0,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    };
                    var label = LayoutSettings.getLayoutLabel (LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung, null, false);
                    label.Text = res.Text;
                    label.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center;
                    con.Children.Add (label);
                    // Tapping anywhere in the stack passes the raw text to App.ShareUrl with an
                    // empty first argument.
                    var tap = new TapGestureRecognizer ();
                    tap.Tapped += (s, e) =>
                    {
                        App.ShareUrl.Invoke("", res.Text);
                    };
                    con.GestureRecognizers.Add (tap);
                    load.Content = con;

                    OnSwitchContent (sender, load);

                    return true;
                }
            } else {
                    // Reached for non-QR formats or empty text: a red sheet that hides itself.
                    var load = new LoadBottomInfoSheetEventArgs (){ 
                        Meldung = AppResourceTexts.lblBonusQrScanFailed.ToUpper (),
                        FAMeldungIcon = FontAwesome.FAExclamationCircle,
                        AutoHide = true,
                        EStatus = LoadBottomInfoSheetEventArgs.Status.Red,
                };

                OnSwitchContent (sender, load);
                return false;
            }
        }

        /// <summary>
        /// Decodes the quoted printable.
        /// </summary>
        /// <returns>The decoded string.</returns>
        /// <param name="input">Input.</param>
        public static string DecodeQuotedPrintable (string input, string charSet)
        {
            // Builds raw bytes first and decodes them once, so multi-byte sequences split across
            // escapes are joined. For example, "M=C3=BCller" gives bytes 4D C3 BC 6C 6C 65 72,
            // which is "Müller" in UTF-8.
            var i = 0;
            var bytes = new List<byte> ();
            while (i < input.Length) {
                // An "=" followed by CRLF is a soft line break and adds no bytes.
                if (input [i] == '=' && i + 2 < input.Length && input [i + 1] == '\r' && input [i + 2] == '\n') {
                    i += 3;
                } else if (input [i] == '=' && i + 2 < input.Length && Uri.IsHexDigit (input [i + 1]) && Uri.IsHexDigit (input [i + 2])) {
                    var s = input.Substring (i + 1, 2);
                    var value = Convert.ToInt32 (s, 16);
                    // Two hex digits give at most 255, so the conversion to a byte always fits.
                    var b = Convert.ToByte (value);
                    bytes.Add (b);
                    i += 3;
                } else {
                    // Plain characters are encoded with the target charset, keeping surrogate pairs together.
                    var len = char.IsSurrogatePair (input, i) ? 2 : 1;
                    bytes.AddRange ((string.IsNullOrEmpty (charSet) ? Encoding.UTF8 : Encoding.GetEncoding (charSet)).GetBytes (input.Substring (i, len)));
                    i += len;
                }
            }
            // A null or empty charSet falls back to UTF-8; any other name goes to
            // Encoding.GetEncoding.
            if (string.IsNullOrEmpty (charSet)) {
                return Encoding.UTF8.GetString (bytes.ToArray (), 0, bytes.ToArray ().Length);
            } else {
                return Encoding.GetEncoding (charSet).GetString (bytes.ToArray (), 0, bytes.ToArray ().Length);
            }
        }
    }
}
