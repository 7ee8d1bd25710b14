/*
 * Builds a page that captures input from a hardware card scanner through an entry field pushed
 * off-screen, so the scanner can type into it without it being seen. Pressing the button focuses
 * that field and starts a one-second timer that counts down unfocusIntervall and drops focus when
 * it reaches zero. The two fields are shared between the button, the timer and the back button:
 * unfocusIntervallRunning lets only one timer run at a time, and clearing it stops the timer on
 * its next tick.
 */
using ZXing.Mobile;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class cardScannerDetailView : MasterDetailView
    {
        /// <summary>
        /// True while a countdown timer is active; the timer keeps running only as long as this
        /// stays true.
        /// </summary>
        private bool unfocusIntervallRunning = false;
        private int unfocusIntervall = 15;

        public cardScannerDetailView() : base()
        {
        }

        public override bool OnBackButtonPressed()
        {
            // Clearing the flag makes the pending timer callback return false on its next tick, so
            // the countdown ends with the page.
            this.unfocusIntervallRunning = false;
            return base.OnBackButtonPressed();
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                this.LoadStartElements(null, "Karten Scanner", null, false, false, true);

                StackLayout container = new StackLayout();
                EntryRender inputField = new EntryRender(false);

                inputField.HeightRequest = 10;
                container.Children.Add(inputField);
                // The field stays in the layout and can take focus, but it is moved outside the
                // visible area.
                inputField.TranslationY = LayoutSettings.appContainerOutOfBounds;

                Button scanButton = new Button() { Text = "Scannen" };
                // Registered once, before any press, so the first focus already starts the
                // countdown.
                inputField.Focused += (p, f) =>
                {
                    if (!this.unfocusIntervallRunning)
                    {
                        this.unfocusIntervallRunning = true;
                        // Counts down once per second: from 15, the fifteenth tick brings the
                        // value to 0, unfocuses the field and returns false to stop the timer.
                        Device.StartTimer(new TimeSpan(0, 0, 0, 1), () =>
                        {
                            this.unfocusIntervall--;
                            Logger.Log("cardScanner Intervall: " + this.unfocusIntervall.ToString());
                            if (this.unfocusIntervall <= 0)
                            {
                                if (inputField != null)
                                {
                                    inputField.Unfocus();
                                }
                                this.unfocusIntervallRunning = false;
                                return false;
                            }
                            // Returning the flag ends the timer early if the back button
                            // cleared it.
                            return this.unfocusIntervallRunning;
                        });
                    }
                };
                scanButton.Clicked += (s, e) =>
                {
                    // Each press restores the full 15-tick window, even while a countdown is
                    // already running.
                    this.unfocusIntervall = 15;
                    inputField.Focus();
                };
                inputField.Completed += (e, s) =>
                {
                    Logger.Log("Scan durchgeführt");
                };

                TextLabel subHeader = new TextLabel() { Text = "So funktionierts:", FontSize = 20, HorizontalTextAlignment = TextAlignment.Center };

                TextLabel text = new TextLabel()
                {
                    Text = "Lorem ipsum dolor sit amet, consetetur sadipscing elitr, sed diam nonumy eirmod tempor invidunt ut labore et dolore magna aliquyam erat, sed diam voluptua. " + 
                            "At vero eos et accusam et justo duo dolores et ea rebum. Stet clita kasd gubergren, no sea takimata sanctus est Lorem ipsum dolor sit amet."
                };

                container.Children.Add(subHeader);
                container.Children.Add(text);
                container.Children.Add(scanButton);

                this.addContainer(MasterDetailView.ContainerType.Content, container, true, true, true);
            });
        }
    }
}
