/*
 * Scrolls a horizontal ScrollView that holds a wide label in half-unit steps, about every 10 ms.
 * It either moves back and forth or moves forward and jumps back to the start. StartScroll waits
 * on a pool task until the label is measured, and starts MenuAnimation only if the label is wider
 * than the view. Each MenuAnimation step is posted to the main thread and schedules the next one
 * itself. StopScroll clears scrollTaskRunning, so the next pending step ends the loop.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Gem2Go
{
    public class TorreviaScrollTicker : ScrollView
    {
        /// <summary>
        /// When true, the text runs forward and then back, pausing 2 s at each end. When false, it
        /// jumps back to 0 after each forward pass.
        /// </summary>
        public bool AllowRight = true;

        public bool scrollTaskRunning = false;

        private volatile bool animationActive = false;

        /// <summary>
        /// An x below width moves forward by 0.5. An x above width with AllowRight set moves
        /// backward, so a backward pass starts as (totalWidth, 0). A width of 200 takes 400 forward
        /// steps.
        /// </summary>
        public void MenuAnimation(double x, double width, double totalWidth)
        {
            try
            {
                if (scrollTaskRunning && this != null)
                {
                    if (x < width)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ScrollToAsync(x, 0, false);
                            if (x == 0)
                            {
                                await Task.Delay(1000);
                            }
                            await Task.Delay(10);
                            // Compares against width cut to int, so the pass ends once the next
                            // step would reach it.
                            if ((x + 0.5) >= (int)width)
                            {
                                if (AllowRight)
                                {
                                    await Task.Delay(2000);
                                    MenuAnimation(totalWidth, 0, totalWidth);
                                }
                                else
                                {
                                    MenuAnimation(0, totalWidth, totalWidth);
                                }
                            }
                            else
                            {
                                MenuAnimation(x + 0.5, width, totalWidth);
                            }
                        });
                    }
                    else if (AllowRight && x > width)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ScrollToAsync(x, 0, false);
                            await Task.Delay(10);
                            if ((x - 0.5) > 0)
                            {
                                MenuAnimation(x - 0.5, 0, totalWidth);
                            }
                            else
                            {
                                await Task.Delay(2000);
                                MenuAnimation(0, totalWidth, totalWidth);
                            }
                        });
                    }
                    else
                    {
                        MenuAnimation(0, totalWidth, totalWidth);
                    }
                }
                else
                {
                    animationActive = false;
                }
            }
            catch (Exception)
            {
                animationActive = false;
            }
        }

        public void StartScroll(TextLabel lblScroll)
        {
            Task myTask = new Task(async () =>
            {


                while (animationActive)
                {
                    await Task.Delay(10);
                }
                scrollTaskRunning = true;
                // Waits up to ten times 500 ms while either width is still negative, that is, not
                // yet measured.
                for (int Retry = 10; Retry > 0 && (lblScroll.Width < 0d || this.Width < 0d); Retry--)
                {
                    await Task.Delay(500);
                }
                await Task.Delay(500);
                if (lblScroll.Width > this.Width)
                {
                    animationActive = true;
                    if (!AllowRight)
                    {
                        // Widens the label by the view's width so the text can move fully out of
                        // view before the jump back.
                        lblScroll.WidthRequest = lblScroll.Width + this.Width;
                        MenuAnimation(0, (int)lblScroll.Width, (int)lblScroll.Width);
                    }
                    else
                    {
                        MenuAnimation(0, (int)lblScroll.Width, (int)lblScroll.Width);
                    }
                }
            });
            myTask.Start();
        }

        public void StopScroll()
        {
            scrollTaskRunning = false;
        }


    }
}
