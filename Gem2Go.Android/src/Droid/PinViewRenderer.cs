/*
 * Drives the token SDK's PIN screen as a native view inside a Xamarin.Forms page. When the element
 * is created, the native view is inflated, the BCTokenManager and EvroLixManager instances are
 * initialised for Production, and a NumberPadCallback is attached to the number pad. ResetScreeen
 * picks between creating a PIN, when the SDK state is SdkNew, and unlocking with an existing PIN,
 * sets the digit count and may start fingerprint unlocking. It runs again each time the view
 * becomes visible. Entered digits go to SetupPin or UnlockWithPin; on success the result callbacks
 * call telteviaPinView.SwitchToCardView, and on failure they refresh the pad through OnPinError or
 * UpdateNumberPadState. Fingerprint listening is stopped when the view is hidden or disposed.
 */
using System;
using AT.Teltevia.Sdk.Bluetooth;
using AT.Teltevia.Sdk.Token;
using AT.Teltevia.Sdk.UI;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Essentials;
using Java.Lang;
using Java.Security;
using Android.Views;
using Gem2Go;

[assembly: ExportRenderer(typeof(TelteviaPinRender), typeof(Gem2Go.Droid.PinViewRenderer))]
namespace Gem2Go.Droid
{
    public class PinViewRenderer : ViewRenderer
    {
        /// <summary>
        /// Set in InitTelteviaSDK; ResetScreeen and every callback path dereference it, so
        /// InitTelteviaSDK must run before them, as OnElementChanged ensures.
        /// </summary>
        public TelteViaNumberPad numberPad;
        public enum PinCodeState { NEW, VERIFY };
        /// <summary>
        /// NEW keeps the pad in PIN-creation mode and VERIFY in unlock mode. UpdateNumberPadState
        /// reads it, and the forgot-PIN dialog can set it back to NEW.
        /// </summary>
        public PinCodeState pinCodeState = PinCodeState.NEW;
        TelteviaPinRender telteviaPinView;

        public PinViewRenderer(Android.Content.Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && Control == null)
            {
                telteviaPinView = (TelteviaPinRender)Element;
                // The Context must be an Activity; otherwise the as-cast yields null and the
                // inflate call throws NullReferenceException.
                Android.Views.View view = (Context as Android.App.Activity).LayoutInflater.Inflate(2131623965, this, false);
                SetNativeControl(view);

                // The order matters: SDK init and the number pad lookup must come before
                // ResetScreeen, which queries the token manager and drives numberPad.
                InitTelteviaSDK();
                ResetScreeen();
            }
        }

        protected override void OnVisibilityChanged(Android.Views.View view, ViewStates visibility)
        {
            base.OnVisibilityChanged(view, visibility);

            // Becoming visible re-locks the token and re-prompts. Hiding stops fingerprint
            // scanning under the same three conditions that ResetScreeen uses to start it.
            if (visibility == ViewStates.Visible)
            {
                ResetScreeen();
            }
            else
            {
                if (pinCodeState == PinCodeState.VERIFY && BCTokenManagerInstance.Get().IsFingerprintAvailable && BCTokenManagerInstance.Get().IsFingerprintActive)
                {
                    BCTokenManagerInstance.Get().StopUnlockWithFingerprint();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Uses the same check as on hiding, so an active fingerprint prompt does not outlive
            // the renderer.
            if (disposing && pinCodeState == PinCodeState.VERIFY && BCTokenManagerInstance.Get().IsFingerprintAvailable && BCTokenManagerInstance.Get().IsFingerprintActive)
            {
                BCTokenManagerInstance.Get().StopUnlockWithFingerprint();
            }
            base.Dispose(disposing);
        }

        public void ResetScreeen()
        {
            // Four digits is the default. Only an existing PIN whose stored PinLength equals
            // Digits6.Value switches to six; for example, a stored length of 6 gives six code
            // points, and any other value gives four.
            TelteViaNumberPad.BCNumberPadPinLength length = TelteViaNumberPad.BCNumberPadPinLength.Digits4;

            if (BCTokenManagerInstance.Get().State == BCSdkState.SdkNew)
            {
                pinCodeState = PinCodeState.NEW;
                numberPad.SetupPin();
            }
            else
            {
                // Locking before entering VERIFY means the PIN or fingerprint must be supplied
                // again every time this screen is reset.
                BCTokenManagerInstance.Get().Lock();
                pinCodeState = PinCodeState.VERIFY;

                if (BCTokenManagerInstance.Get().PinLength == TelteViaNumberPad.BCNumberPadPinLength.Digits6.Value)
                {
                    length = TelteViaNumberPad.BCNumberPadPinLength.Digits6;
                }

            }

            numberPad.SetNumberOfCodePoints(length);
            UpdateNumberPadState();

            //Starts automatic fingerprint authentication
            if (pinCodeState == PinCodeState.VERIFY && BCTokenManagerInstance.Get().IsFingerprintAvailable && BCTokenManagerInstance.Get().IsFingerprintActive)
            {
                // Fingerprint unlocking starts automatically, and the pad also shows its
                // fingerprint button; in every other case the button is hidden.
                StartFingerprintAuthentication();
                numberPad.ShowFingerprintButton(true);
            }
            else
            {
                numberPad.ShowFingerprintButton(false);
            }

            // A fresh ResetCallback is registered on every reset, besides the one given at Init.
            BCTokenManagerInstance.Get().SetResetCallback(new ResetCallback());
        }

        /// <summary>
        /// Only logs SDK reset events; it does not change pinCodeState or the pad.
        /// </summary>
        class ResetCallback : Java.Lang.Object, IBCTokenManagerBCTokenResetCallback
        {
            public void OnError(BCTokenException e)
            {
                BCLog.D(Class.Name, "Error: " + e.Message);
            }

            public void OnReset()
            {
                // The pin was reseted.
                BCLog.D(Class.Name, "Pin got reset!");
            }

            public void OnResetInvalidKeystore()
            {
                // The keystore was reseted since it wasn't valid anymore. 
                BCLog.D(Class.Name, "Keystore got reset!");
            }
        }

        class SetupPinResultCallback : Java.Lang.Object, IBCTokenManagerBCTokenResultCallback
        {
            PinViewRenderer pinActivity;

            public SetupPinResultCallback(PinViewRenderer pinActivity)
            {
                this.pinActivity = pinActivity;
            }

            /// <summary>
            /// A failed setup leaves pinCodeState at NEW, so UpdateNumberPadState puts the pad back
            /// into PIN creation.
            /// </summary>
            public void OnError(BCTokenException e)
            {
                BCLog.D(Class.Name, "Setup Error!");
                pinActivity.UpdateNumberPadState();
            }

            public void OnResult(Java.Lang.Object p0)
            {
                BCLog.D(Class.Name, "Setup SUCCESS!");
                pinActivity.telteviaPinView.SwitchToCardView();
            }

        }

        class PinVerifyResultCallback : Java.Lang.Object, IBCTokenManagerBCTokenResultCallback
        {
            PinViewRenderer pinActivity;

            public PinVerifyResultCallback(PinViewRenderer pinActivity)
            {
                this.pinActivity = pinActivity;
            }

            public void OnError(BCTokenException e)
            {
                BCLog.D(Class.Name, "Pin Error!");
                pinActivity.OnPinError();
            }

            /// <summary>
            /// The SDK reports the outcome as a Java object cast to bool; false is treated the same
            /// as OnError, showing the wrong-PIN state.
            /// </summary>
            public void OnResult(Java.Lang.Object success)
            {
                if ((bool)success)
                {
                    BCLog.D(Class.Name, "Pin SUCCESS!");
                    pinActivity.telteviaPinView.SwitchToCardView();
                }
                else
                {
                    pinActivity.OnPinError();
                }
            }
        }

        /// <summary>
        /// Re-derives the pad mode from pinCodeState. In VERIFY the mode also depends on the SDK's
        /// current failed-unlock count.
        /// </summary>
        public void UpdateNumberPadState()
        {
            switch (pinCodeState)
            {
                case PinCodeState.NEW:
                    numberPad.SetupPin();
                    break;
                case PinCodeState.VERIFY:
                    HandleFailedUnlocks(TelteViaNumberPad.BCNumberPadEnterPinMode.EnterPinModeCurrent);
                    break;
            }
        }

        /// <summary>
        /// The order matters: the pad first shows the wrong-PIN feedback, then UpdateNumberPadState
        /// picks the next prompt from the updated failure count.
        /// </summary>
        private void OnPinError()
        {
            numberPad.ShowWrongPin();
            UpdateNumberPadState();
        }

        /// <summary>
        /// With NumOfMaxUnlockAttempts 5, a count of 4 gives EnterPinModeWrongLastTry, a count of 1
        /// to 3 gives EnterPinModeWrong, and 0 gives the passed-in mode. Any count other than max-1
        /// that is above 0 also gives EnterPinModeWrong.
        /// </summary>
        private void HandleFailedUnlocks(TelteViaNumberPad.BCNumberPadEnterPinMode notFailedPinMode)
        {
            int failedUnlocks = BCTokenManagerInstance.Get().NumOfFailedUnlocks;
            if (failedUnlocks > 0)
            {
                if (failedUnlocks == (BCTokenManagerInstance.Get().NumOfMaxUnlockAttempts - 1))
                {
                    numberPad.EnterPin(TelteViaNumberPad.BCNumberPadEnterPinMode.EnterPinModeWrongLastTry);
                }
                else
                {
                    numberPad.EnterPin(TelteViaNumberPad.BCNumberPadEnterPinMode.EnterPinModeWrong);
                }
            }
            else
            {
                numberPad.EnterPin(notFailedPinMode);
            }
        }

        private void StartFingerprintAuthentication()
        {
            BCTokenManagerInstance.Get().UnlockWithFingerprint(new FingerprintCallback(this));
        }

        private void InitTelteviaSDK()
        {
            // Runs each time a renderer gets its first element, always with the Production
            // environment and a new ResetCallback.
            BCTokenManagerInstance.Init(Context, BCTokenManagerEnvironment.Production, new ResetCallback());
            EvroLixManagerInstance.Init(Context, EvroLixManagerEnvironment.Production);
            // The pad is looked up in the view just set as the native control, so this must follow
            // SetNativeControl.
            numberPad = FindViewById<TelteViaNumberPad>(2131427407);
            numberPad.SetNumberPadCallback(new NumberPadCallback(this));
        }

        /// <summary>
        /// Only OnUnlockResult acts; the authentication and error callbacks just log, leaving the
        /// pad unchanged.
        /// </summary>
        class FingerprintCallback : Java.Lang.Object, IBCTokenManagerBCTokenFingerprintCallback
        {
            PinViewRenderer pinActivity;

            public FingerprintCallback(PinViewRenderer pinActivity)
            {
                this.pinActivity = pinActivity;
            }

            public void OnAuthenticationError(BCTokenFingerprintException exception)
            {
                BCLog.D(Class.Name, "Fingerprint OnAuthenticationError");
            }

            public void OnAuthenticationFailed(BCTokenFingerprintException exception)
            {
                BCLog.D(Class.Name, "Fingerprint OnAuthenticationFailed");
                // no toast because the Unlock({"SystemUI; auth dialog")  promt already shows text
            }

            public void OnAuthenticationSucceeded()
            {
                BCLog.D(Class.Name, "Fingerprint OnAuthenticationSucceeded");
            }

            public void OnUnlockError(BCTokenException error)
            {
                BCLog.D(Class.Name, "Fingerprint OnUnlockError");
            }

            public void OnUnlockResult(Java.Lang.Boolean success)
            {
                if ((bool)success)
                {
                    BCLog.D(Class.Name, "Fingerprint Unlock SUCCESS!");
                    pinActivity.telteviaPinView.SwitchToCardView();
                }
                else
                {
                    pinActivity.OnPinError();
                }
            }
        }

        class NumberPadCallback : Java.Lang.Object, TelteViaNumberPad.IBCNumberPadCallback
        {
            PinViewRenderer pinActivity;

            public NumberPadCallback(PinViewRenderer pinActivity)
            {
                this.pinActivity = pinActivity;
            }

            /// <summary>
            /// Requires fingerprint to be both active and available; the result is passed to
            /// UnlockWithPin as its boolean argument.
            /// </summary>
            private bool FingerPrintAvailable()
            {
                return BCTokenManagerInstance.Get().IsFingerprintActive && BCTokenManagerInstance.Get().IsFingerprintAvailable;
            }

            public void OnEnteredPin(byte[] pin)
            {
                // Unlocking is asynchronous; its outcome arrives in PinVerifyResultCallback, which
                // either switches to the card view or shows the wrong-PIN state.
                BCTokenManagerInstance.Get().UnlockWithPin(pin, FingerPrintAvailable(), new PinVerifyResultCallback(pinActivity));
                BCLog.D(Class.Name, "Pin Entered");
            }

            public void OnFingerprintClicked()
            {
                BCLog.D(Class.Name, "Fingerprint clicked.");
            }

            public void OnSetupPin(byte[] pin)
            {
                // Passes "GEM2GO" and the device's fingerprint availability along with the PIN;
                // the result arrives in SetupPinResultCallback.
                BCTokenManagerInstance.Get().SetupPin(pin, "GEM2GO", BCTokenManagerInstance.Get().IsFingerprintAvailable, new SetupPinResultCallback(pinActivity));
            }

            /// <summary>
            /// Opens a fixed terms page through App.GetUriLauncher; the pad state is not touched.
            /// </summary>
            public void OnShowTermsClicked()
            {
                App.GetUriLauncher("https://teltevia.com/de-at/rechtliche-dokumente/");
                BCLog.D(Class.Name, "ShowTerms clicked.");
            }

            public void ShowUrl(string url)
            {
                // Shows a forgot-PIN confirmation whose buttons depend on the platform,
                // Delete/Cancel on the first two OnPlatform slots and Ok/Cancel on the third. Only
                // the matching Delete or Ok button resets the token and returns the pad to PIN
                // creation, and the url itself is only logged.
                Gem2Go.App.GetMessageBoxDialog(Gem2Go.AppResourceTexts.dlgTitleNote, Gem2Go.AppResourceTexts.lblTelteviaForgotPin,
                    DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.DeleteCancel, App.MessageBoxButtons.DeleteCancel, App.MessageBoxButtons.OkCancel),
                      (object sb, Gem2Go.App.MessageBoxResult eb) =>
                      {
                          if (eb.ButtonClicked == DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Delete, App.MessageBoxButtons.Delete, App.MessageBoxButtons.Ok))
                          {
                              BCTokenManagerInstance.Get().Reset();
                              pinActivity.pinCodeState = PinCodeState.NEW;
                              pinActivity.UpdateNumberPadState();
                          }
                      });

                BCLog.D(Class.Name, "ShowUrl clicked: " + url);
            }
        }
    }
}
