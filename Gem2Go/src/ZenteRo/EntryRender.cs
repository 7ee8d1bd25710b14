/*
 * A single-line Entry with border settings like EditorRender that, on Android kiosk devices,
 * closes the keyboard after a stretch without typing. Focus starts a one-second timer, each text
 * change resets the countdown, and losing focus stops the timer at its next tick.
 */
using System;
using Xamarin.Forms;

namespace Gem2Go
{
    public partial class EntryRender : Entry
    {
        private bool _ShowBorder;
        private Color _BorderColor;

        public Color BorderColor
        {
            get
            {
                return _BorderColor;
            }
            set
            {
                _BorderColor = value;
            }
        }

        public bool ShowBorder
        {
            get
            {
                return _ShowBorder;
            }
            set
            {
                _ShowBorder = value;
            }
        }

        /// <summary>
        /// Seconds left before the keyboard is closed; reset to 5 on focus, on each text change and
        /// on unfocus.
        /// </summary>
        public int timeout = 5;
        public bool isKeyboardOpen = false;

        bool autoCloseKeyboardInKiosk = true;
        bool timerRunning = false;

        public EntryRender()
        {
            _BorderColor = Color.Black;
            _ShowBorder = true;

            // new EntryRender() binds to this parameterless overload, so it always enables the
            // auto-close.
            this.autoCloseKeyboardInKiosk = true;

            PlaceholderColor = ThemeColor.Instance.ColorDetailText;
            SetBinding(PlaceholderColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));

            // Handlers are attached only on Android with a positive App.KioskGnr; otherwise the
            // entry never times out.
            if (App.KioskGnr > 0 && Device.RuntimePlatform == Device.Android)
            {
                Focused += EntryRender_Focused;
                Unfocused += EntryRender_Unfocused;
                TextChanged += EntryRender_TextChanged;
            }
        }
        public EntryRender(bool autoCloseKeyboardInKiosk = true)
        {
            _BorderColor = Color.Black;
            _ShowBorder = true;

            this.autoCloseKeyboardInKiosk = autoCloseKeyboardInKiosk;

            PlaceholderColor = ThemeColor.Instance.ColorDetailText;
            SetBinding(PlaceholderColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));

            if (App.KioskGnr > 0 && Device.RuntimePlatform == Device.Android)
            {
                Focused += EntryRender_Focused;
                Unfocused += EntryRender_Unfocused;
                TextChanged += EntryRender_TextChanged;
            }
        }

        /// <summary>
        /// Counting 5, 4, … 0, -1 takes six ticks, so the keyboard closes about six seconds after
        /// the last keystroke. Returning isKeyboardOpen ends the timer once the keyboard is closed
        /// or focus is lost.
        /// </summary>
        void StartTimer()
        {
            if (timerRunning)
                return;
            timerRunning = true;
            Device.StartTimer(new TimeSpan(0, 0, 1), () =>
            {
                zentero.data.Logger.Log($"KeyboardTimeout: {timeout}");
                if (isKeyboardOpen)
                {
                    timeout--;
                    if (timeout < 0 && isKeyboardOpen)
                    {
                        // The keyboard is closed and focus dropped on the main thread; Unfocus
                        // also triggers EntryRender_Unfocused.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            App.CloseKeyboard();
                            Unfocus();
                        });
                        isKeyboardOpen = false;
                    }
                }

                timerRunning = isKeyboardOpen;
                return isKeyboardOpen;
            });
        }

        private void EntryRender_TextChanged(object sender, TextChangedEventArgs e)
        {
            timeout = 5;
        }

        private void EntryRender_Unfocused(object sender, FocusEventArgs e)
        {
            timeout = 5;
            isKeyboardOpen = false;
        }

        private void EntryRender_Focused(object sender, FocusEventArgs e)
        {
            // With autoCloseKeyboardInKiosk false, focusing starts no timer.
            if (App.KioskGnr > 0 && Device.RuntimePlatform == Device.Android && autoCloseKeyboardInKiosk)
            {
                timeout = 5;
                isKeyboardOpen = true;
                StartTimer();
            }
        }
    }
}
