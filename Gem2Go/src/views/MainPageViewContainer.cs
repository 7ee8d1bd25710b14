/*
 * Hosts one page of the main screen and parks it off to the left or right, or brings it back into
 * view, by shifting its translation by the current container width. viewMove sets the translation
 * at once, records the destination in ParkPosition and returns a task from a zero-length delay.
 * When parking with hide set, a continuation on that task hides the view on the main thread unless
 * it has been made visible again meanwhile. LayoutChildren reapplies the parked offset on each
 * layout pass, and assigning a ViewContainer as first content makes its ContentLoaded event bring
 * this container into view.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Gem2Go.views
{
    public class MainPageViewContainer : ContentView
    {

        /// <summary>
        /// Backed by RemoveAccessibilityProperty, so it can be bound or styled; it defaults to
        /// false and binds one way.
        /// </summary>
        public bool RemoveAccessibility
        {
            set { SetValue(RemoveAccessibilityProperty, value); }
            get { return (bool)GetValue(RemoveAccessibilityProperty); }
        }

        public static readonly BindableProperty RemoveAccessibilityProperty = BindableProperty.Create(
                propertyName: "RemoveAccessibility",
                returnType: typeof(bool),
                declaringType: typeof(MainPageViewContainer),
                defaultValue: false,
                defaultBindingMode: BindingMode.OneWay);



        public MainPageViewContainer() : base()
        {
            // The background is bound rather than assigned, so it follows the ColorWhite value of
            // the ThemeColor instance.
            this.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
        }

        public bool ViewStackClearParents { get; set; }

        public enum ViewContentType
        {
            Unspecified,
            MainLayout,
            InnerLayout, FavoritenLayout, GemeindeStart, Menu, Content, Foto, Settings
        }

        public ViewContentType ContentType { get; set; }

        public enum ViewParking
        {
            Visible,
            Right,
            Left
        }

        /// <summary>
        /// Last destination given to viewMove; LayoutChildren and the queued hide check read it to
        /// decide whether the view is still parked.
        /// </summary>
        public ViewParking ParkPosition { get; set; }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            if (ParkPosition != ViewParking.Visible)
            {
                // Example: with appContainerWidthCurrent 400, Left gives TranslationX -400 and
                // Right gives 400, and TranslationY is set to appContainerOutOfBounds. Reapplying
                // this on layout keeps the offset in step when the width changes.
                TranslationX = (ParkPosition == ViewParking.Left ? -1 : 1) * LayoutSettings.appContainerWidthCurrent;
                TranslationY = LayoutSettings.appContainerOutOfBounds;
            }
            base.LayoutChildren(x, y, width, height);
        }

        public new View Content
        {
            get
            {
                return base.Content;
            }
            set
            {
                // The handler is attached only while no content is set, so swapping one
                // ViewContainer for another attaches nothing. Clearing the content first and then
                // setting a ViewContainer would subscribe again.
                if (this.Content == null && value is ViewContainer)
                {//add eventhandler once
                    ((ViewContainer)value).ContentLoaded += MainViewViewContainer_ContentLoaded;
                }
                base.Content = value;
            }
        }

        private void MainViewViewContainer_ContentLoaded(object sender, EventArgs e)
        {
            // The returned task is not awaited.
            viewMove(ViewParking.Visible);
        }

        public Task<bool> viewMove(ViewParking destination, bool animate = true, bool hide = true)
        {
            // Because disableAnimation is true, sumTask is always the delay task, so the switch
            // only changes translations and the ContinueWith below always has a task to chain
            // onto.
            Task<bool> sumTask = null;
            var disableAnimation = true;

            if (disableAnimation)
            {
                sumTask = DelayTaskAsync(animate ? 0 : 0);
            }

            switch (destination)
            {
                case ViewParking.Right:

                    if (disableAnimation)
                    {
                        TranslationX = LayoutSettings.appContainerWidthCurrent;
                        TranslationY = LayoutSettings.appContainerOutOfBounds;
                    }
                    else
                        sumTask = this.TranslateTo(LayoutSettings.appContainerWidthCurrent, 0, animate ? (uint)250 : (uint)0);

                    break;

                case ViewParking.Left:

                    if (disableAnimation)
                    {
                        TranslationX = -LayoutSettings.appContainerWidthCurrent;
                        TranslationY = LayoutSettings.appContainerOutOfBounds;
                    }
                    else
                        sumTask = this.TranslateTo(-LayoutSettings.appContainerWidthCurrent, 0, animate ? (uint)250 : (uint)0);

                    break;

                case ViewParking.Visible:

                    // With hide false, IsVisible is left as it is. The translation below is set
                    // directly, not through the queue.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (hide)
                            this.IsVisible = true;
                    });

                    if (disableAnimation)
                    {
                        TranslationY = 0;
                        TranslationX = 0;
                    }
                    else
                    {
                        TranslationY = 0;
                        sumTask = this.TranslateTo(0, 0, animate ? (uint)250 : (uint)0);
                    }
                    break;
                default:
                    if (disableAnimation)
                    {
                        TranslationY = 0;
                        TranslationX = 0;
                    }
                    else
                    {
                        TranslationY = 0;
                        sumTask = this.TranslateTo(0, 0, animate ? (uint)250 : (uint)0);
                    }
                    break;
            }

            // Example: viewMove(Left) followed by viewMove(Visible) before the queued action runs.
            // ParkPosition is then Visible, so the view stays shown instead of disappearing.
            if (destination != ViewParking.Visible && hide)
                //hide complete and accelerate vie performance (unless the view was brought back meanwhile)
                sumTask = sumTask.ContinueWith((t) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                    {
                        if (ParkPosition == ViewParking.Visible)
                            return;
                        this.IsVisible = false;
                        this.TranslationY = LayoutSettings.appContainerOutOfBounds;
                    });
                        // Passes the delay's true result through, so callers still get a bool. The
                        // task can complete before the queued hide has run.
                        return t.Result;
                    });

            // Recorded after the switch, so LayoutChildren and the queued hide check see the new
            // destination.
            ParkPosition = destination;

            // Bar buttons are restored only when moving into view, and only for ViewContainer
            // content.
            if (ParkPosition == ViewParking.Visible && Content is ViewContainer)
                ((ViewContainer)Content).RestoreBarButtons();

            return sumTask;
        }

        /// <summary>
        /// Takes this container out of the layout (or content view) that holds it.
        /// </summary>
        public void RemoveFromParent()
        {
            // Only two kinds of parent are handled; any other parent leaves the view attached. A
            // ContentView parent is cleared only if its content is still this view.
            if (Parent is Layout<View>)
            {
                ((Layout<View>)Parent).Children.Remove(this);
            }
            else if (Parent is ContentView && ((ContentView)Parent).Content == this)
            {
                ((ContentView)Parent).Content = null;
            }
        }

        /// <summary>
        /// Detaches the content and attaches it again, so the platform builds its renderers anew
        /// (e.g. a scanner view that opens its camera again).
        /// </summary>
        public void removeContentRendererIfNeeded()
        {
            // Uses base.Content directly, so the Content setter and its handler check are bypassed
            // while detaching and reattaching.
            View content = base.Content;
            if (content != null)
            {
                base.Content = null;
                base.Content = content;
            }
        }

        /// <summary>
        /// viewMove passes zero here, which gives a task that completes at once with true.
        /// </summary>
        public async Task<bool> DelayTaskAsync(int milliSeconds)
        {
            await Task.Delay(milliSeconds);

            return true;
        }
    }

}
