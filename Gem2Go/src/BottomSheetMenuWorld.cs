/*
 * Shows a bottom sheet over the page: a grid stacks a dimming backdrop under a pannable frame
 * whose content and height come from the SheetContent and SheetHeight bindable properties. The
 * frame starts at TranslationY SheetHeight + 60, below the view, and the whole view ignores input
 * until OpenSheet fades the backdrop to 0.4, slides the frame to openPosition and turns input on.
 * A pan released past 55% of SheetHeight, a tap on the backdrop, or the optional auto-close
 * countdown each await CloseSheet and then raise OnPanClosed; closingSheet keeps overlapping
 * closes from running together. AddWorldMenu separately builds a themed, shadowed menu card and
 * appends it to a StackLayout supplied by the caller.
 */
using System;
using System.Threading.Tasks;
using static zentero.data.Logger;
using Sharpnado.Shades;
using Syncfusion.SfPicker.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// 	A pannable bottom sheet view that starts more to the bottom when shown; so the user can still see some of the content before the view.
    /// </summary>
    public class BottomSheetMenuWorld : ContentView
    {
        /// <summary>
        /// Full-size layer behind the sheet; it is tapped to close the sheet, and its
        /// InputTransparent is switched together with the view's own so it only catches taps while
        /// the sheet is open.
        /// </summary>
        readonly BoxView backdrop;

        /// <summary>
        /// Receives the pan gestures and hosts the sheet; its Content is the same Frame as sheet,
        /// so moving panContainer.Content moves sheet.
        /// </summary>
        readonly PanContainer panContainer;
        public Frame sheet;

        /// <summary>
        /// Seconds left in the auto-close countdown; the value 5 is also how SetAutoClose tells
        /// that no countdown is running.
        /// </summary>
        int autoCloseTimer = 5;
        /// <summary>
        /// Read when the countdown runs out; OpenSheet without autoClose clears it, which cancels a
        /// pending close.
        /// </summary>
        bool autoCloseAktiv;
        /// <summary>
        /// Set for the length of a close animation so that further CloseSheet calls return at once.
        /// </summary>
        public bool closingSheet;
        const uint duration = 250;


        /// <summary>
        /// TranslationY of the open sheet: 20 on Android, 60 on other platforms. Dragging adds the
        /// drag distance to this value.
        /// </summary>
        double openPosition = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;

        /// <summary>
        /// Last TotalY seen while the pan was running; the completed gesture compares it with the
        /// snap threshold.
        /// </summary>
        double currentPosition = 0;

        public delegate void Closed();

        public event Closed OnPanClosed;

        /// <summary>
        /// 	Initializes a new instance of the <see cref="BottomSheetMenuWorld"/> class.
        /// </summary>
        public BottomSheetMenuWorld()
        {
            //BottomSheet starts hidden
            InputTransparent = true;

            // Backdrop and panContainer share the single grid cell; the backdrop is added first so
            // the sheet is drawn above it.
            var grid = new Grid();

            //Defining a BoxView above the whole page; we need to do this so we can use "TapGestureRecognizer" to close the BottomSheet by tapping on the background
            backdrop = new BoxView
            {
                Opacity = 0,
                Color = Color.Black,
                InputTransparent = true
            };
            // The backdrop is kept in the accessibility tree with a close label, so screen reader
            // users can close the sheet by activating it.
            AutomationProperties.SetIsInAccessibleTree(backdrop, true);
            AutomationProperties.SetName(backdrop, AppResourceTexts.sprclosemenu);
            var tgr = new TapGestureRecognizer();
            tgr.Tapped += TapGestureRecognizer_Tapped;
            backdrop.GestureRecognizers.Add(tgr);
            grid.Children.Add(backdrop);

            panContainer = new PanContainer();
            // The binding context is this view, so the "SheetHeight" path reads this control's
            // property.
            panContainer.BindingContext = this;
            panContainer.SetBinding(HeightRequestProperty, "SheetHeight");
            // End alignment pins the container to the bottom; translation then pushes it down from
            // there.
            panContainer.VerticalOptions = LayoutOptions.End;
            var pgr = new PanGestureRecognizer();
            pgr.PanUpdated += PanGestureRecognizer_PanUpdated;
            panContainer.GestureRecognizers.Add(pgr);

            sheet = new Frame();
            sheet.BindingContext = this;
            sheet.SetBinding(ContentProperty, "SheetContent");
            sheet.SetBinding(HeightRequestProperty, "SheetHeight");
            sheet.VerticalOptions = LayoutOptions.End;
            // Bound to the theme colour so the background follows theme changes without rebuilding
            // the sheet.
            sheet.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            // Corner radius is scaled by the layout reduction factor, e.g. a factor of 0.8 gives
            // 8.
            sheet.CornerRadius = Convert.ToSingle(10 * LayoutSettings.reduzeFaktor);
            sheet.HasShadow = false;

            sheet.Padding = new Thickness(0, 15, 0, 0);

            panContainer.Content = sheet;
            grid.Children.Add(panContainer);

            this.Content = grid;
        }

        /// <summary>
        /// Passes through to the frame's padding, which starts at 15 on top only.
        /// </summary>
        public Thickness SheetPadding
        {
            set
            {
                sheet.Padding = value;
            }
            get
            {
                return sheet.Padding;
            }
        }

        public bool HasContent => SheetContent != null;

        public static BindableProperty SheetHeightProperty = BindableProperty.Create("SheetHeight", typeof(double), typeof(BottomSheetMenu), 0.0, BindingMode.TwoWay);

        /// <summary>
        /// Puts the sheet back at the hidden position SheetHeight + 60 whenever the binding context
        /// changes; exceptions are only logged.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            try
            {

                base.OnBindingContextChanged();
                //Default position of the sheet is still on the bottom
                panContainer.Content.TranslationY = SheetHeight + 60;
            }
            catch (Exception e)
            {
                Log.Invoke(e.ToString());
            }
        }

        /// <summary>
        ///		Gets or sets the height of the bottom sheet. This is a bindable property.
        /// </summary>
        public double SheetHeight
        {
            get { return (double)GetValue(SheetHeightProperty); }
            set
            {
                SetValue(SheetHeightProperty, value);
                // PropertyChanged is raised by name as well, for listeners that bind through the
                // "SheetHeight" path.
                OnPropertyChanged("SheetHeight");
            }
        }

        public static BindableProperty SheetContentProperty = BindableProperty.Create("SheetContent", typeof(View), typeof(BottomSheetMenu), null, BindingMode.TwoWay);

        /// <summary>
        /// 	Gets or sets the content in the sheet. This is a bindable property.
        /// </summary>
        /// <value>The content.</value>
        public View SheetContent
        {
            get { return (View)GetValue(SheetContentProperty); }
            set
            {
                SetValue(SheetContentProperty, value);
                OnPropertyChanged("SheetContent");
            }
        }

        /// <summary>
        /// Handles the <see cref="T:PanUpdated"/> event for the <see cref="GestureRecognizer"/> which was placed on the sheet.
        /// </summary>
        public async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                // While dragging, only a downward drag (TotalY > 0) moves the sheet, so it never
                // goes above openPosition. With openPosition 60 and a drag of 100 it sits at 160.
                // An upward drag is still recorded in currentPosition.
                if (e.StatusType == GestureStatus.Running)
                {
                    currentPosition = e.TotalY;
                    if (e.TotalY > 0)
                    {
                        panContainer.Content.TranslationY = openPosition + e.TotalY;
                    }
                }
                else if (e.StatusType == GestureStatus.Completed)
                {
                    // Snap threshold. For SheetHeight 400 it is 220: a release after dragging 150
                    // reopens the sheet, one after 250 closes it. Upward (negative) drags always
                    // reopen.
                    var middle = SheetHeight * 0.55;
                    if (currentPosition < middle)
                    {
                        // OpenSheet is called with autoClose false here, so this also cancels any
                        // running auto-close.
                        await OpenSheet();
                    }
                    else
                    {
                        await CloseSheet();
                        if (OnPanClosed != null)
                        {
                            OnPanClosed();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Invoke(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the sheet.
        /// </summary>
        public async Task OpenSheet(bool autoClose = false)
        {
            try
            {
                // 0.4 = opacity
                await Task.WhenAll(backdrop.FadeTo(0.4, duration), sheet.TranslateTo(0, openPosition, duration, Easing.SinIn));
                InputTransparent = backdrop.InputTransparent = false;
                SetAutoClose(autoClose);
            }
            catch (Exception ex)
            {
                Log.Invoke(ex.ToString());
            }
        }

        /// <summary>
        /// Closes the sheet.
        /// </summary>
        public async Task CloseSheet(bool clearContent = false, uint closeDuration = 0)
        {
            try
            {
                // A call made while another close is running returns at once without waiting for
                // that animation to end.
                if (!closingSheet)
                {
                    this.closingSheet = true;
                    await Task.WhenAll(
                        backdrop.FadeTo(0, closeDuration != 0 ? closeDuration : duration),
                        panContainer.Content.TranslateTo(0, SheetHeight + 60, closeDuration != 0 ? closeDuration : duration, Easing.SinIn));
                    // Set after the animation so touches pass through to the page below once the
                    // sheet is hidden.
                    InputTransparent = backdrop.InputTransparent = true;
                    if (clearContent)
                    {
                        this.SheetContent = null;
                        this.SheetHeight = 0;
                    }
                    this.closingSheet = false;
                }
            }
            catch (Exception ex)
            {
                Log.Invoke(ex.ToString());
                // The flag is reset here too, so a failed animation does not block all later
                // closes.
                this.closingSheet = false;
            }
        }

        /// <summary>
        /// Only fires while the backdrop accepts input, i.e. after OpenSheet has finished.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await CloseSheet();
                if (OnPanClosed != null)
                {
                    OnPanClosed();
                }
            }
            catch (Exception ex)
            {
                Log.Invoke(ex.ToString());
            }
        }
            
        /// <summary>
        /// When autoClose is on and no countdown runs (counter at 5), starts a one-second timer; if
        /// one is already running, setting the counter back to 5 restarts its count. Turning
        /// autoClose off only clears the flag, and the close is then skipped when the timer
        /// expires.
        /// </summary>
        void SetAutoClose(bool autoClose)
        {
            autoCloseAktiv = autoClose;
            if (autoClose)
            {
                if (autoCloseTimer == 5)
                {
                    Device.StartTimer(new TimeSpan(0, 0, 0, 1), () =>
                    {
                        Log.Invoke("TIMER: " + autoCloseTimer.ToString());
                        autoCloseTimer--;
                        // Counting down from 5, the sixth tick takes the counter to -1, so the
                        // sheet closes about six seconds after opening.
                        if (autoCloseTimer < 0)
                        {
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
#pragma warning disable VSTHRD101 // Avoid unsupported async delegates
                            // The check runs off the UI thread; the close itself is marshalled
                            // back to the main thread because it animates views.
                            Task.Factory.StartNew(async () =>
#pragma warning restore VSTHRD101 // Avoid unsupported async delegates
#pragma warning restore RECS0165 // Asynchronous methods should return a Task instead of void
                            {
                                // Closes only if the sheet is still open and auto-close is still
                                // wanted; closing by hand or reopening without autoClose in the
                                // meantime skips it.
                                if (!InputTransparent && autoCloseAktiv)
                                {
                                    Log.Invoke("CLOSE SHEET");
#pragma warning disable VSTHRD101 // Avoid unsupported async delegates
                                    Device.BeginInvokeOnMainThread(async () =>
#pragma warning restore VSTHRD101 // Avoid unsupported async delegates
                                    {
                                        await CloseSheet();
                                        if(OnPanClosed != null)
                                        {
                                            OnPanClosed();
                                        }
                                    });
                                }
                            });
                            // Counter is put back to 5 and returning false stops this timer, so a
                            // later OpenSheet(true) can start a new one.
                            autoCloseTimer = 5;
                            return false;
                        }
                        return true;
                    });
                }
                else
                {
                    autoCloseTimer = 5;
                }
            } else
            {
                autoCloseAktiv = false;
            }
        }

        /// <summary>
        /// Builds one menu card in a three-row grid: icon or image and bold title in row 0, a
        /// 6-unit coloured bar across both columns in row 1, and the detail text across both
        /// columns in row 2. It wraps the grid in a fixed-height stack, a pancake with rounded top
        /// corners and a shadow, then appends it to slInnerBottomSheet.
        /// </summary>
        public void AddWorldMenu(StackLayout slInnerBottomSheet, string menuText, string detailText, Color textColor, string faIcon, TapGestureRecognizer tgr, View viewImage = null)
        {
            // True only when the stack is still empty, i.e. for the first card. That card gets a
            // shadow of opacity 0 and no shift; each later card gets a 0.2 black shadow and is
            // moved up by 5.
            var notFirst = slInnerBottomSheet.Children.Count == 0;
            var backgroundcolor = ThemeColor.Instance.eThemeMode == ThemeColor.ThemeMode.Dark ? LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorBlack) : LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorWhite);
            var grid = new Grid()
            {
                BackgroundColor = backgroundcolor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition() {Width = GridLength.Auto},
                    new ColumnDefinition() {Width = GridLength.Star}
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition() {Height = GridLength.Auto},
                    new RowDefinition() {Height = GridLength.Auto},
                    new RowDefinition() {Height = GridLength.Auto}
                }
            };
            // Vertical padding is half the left spacing; a left spacing of 20 gives 10 on top and
            // bottom.
            var left = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft);
            var right = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight);
            var top = left / 2;
            var bottom = left / 2;
            grid.Padding = new Thickness(left, top, right, bottom);
            // The icon label is created even when an image is used, because its CustomFontSize
            // also sizes the title below.
            var fontAwesomeIconLabel = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
            if (viewImage != null)
            {
                AutomationProperties.SetIsInAccessibleTree(viewImage, false);
                grid.Children.Add(viewImage, 0, 0);
            }
            else
            {
                fontAwesomeIconLabel.Text = faIcon;
                fontAwesomeIconLabel.HorizontalTextAlignment = TextAlignment.Start;
                fontAwesomeIconLabel.VerticalOptions = LayoutOptions.Center;
                fontAwesomeIconLabel.VerticalTextAlignment = TextAlignment.Center;
                // The bars icon is turned 90 degrees; any other icon is left unrotated.
                var rotate = FontAwesome.FABars.Equals(faIcon);
                fontAwesomeIconLabel.Rotation = rotate ? 90 : 0;
                // Light mode uses the caller's textColor; dark mode binds to the theme's "White".
                // The title, bar and detail text follow the same rule.
                if (ThemeColor.Instance.eThemeMode == ThemeColor.ThemeMode.Light)
                {
                    fontAwesomeIconLabel.TextColor = textColor;
                }
                else
                {
                    fontAwesomeIconLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));

                }
                AutomationProperties.SetIsInAccessibleTree(fontAwesomeIconLabel, false);
                grid.Children.Add(fontAwesomeIconLabel, 0, 0);
            }
            var menuLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelInstanceHeader);
            menuLabel.Text = menuText;
            menuLabel.Margin = new Thickness(10, 0, 0, 0);
            menuLabel.FontAttributes = FontAttributes.Bold;
            menuLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            menuLabel.VerticalOptions = LayoutOptions.Center;
            menuLabel.VerticalTextAlignment = TextAlignment.Center;
            menuLabel.CustomFontSize = fontAwesomeIconLabel.CustomFontSize;
            if (ThemeColor.Instance.eThemeMode == ThemeColor.ThemeMode.Light)
            {
                menuLabel.TextColor = textColor;
            }
            else
            {
                menuLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            }
            // Inner parts are hidden from accessibility; the outer shadow view is exposed instead,
            // named after the title, so the card is read as one element.
            AutomationProperties.SetIsInAccessibleTree(menuLabel, false);
            grid.Children.Add(menuLabel, 1, 0);
            var boxView = new BoxView {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 6,
                CornerRadius = 5
            };                
            if (ThemeColor.Instance.eThemeMode == ThemeColor.ThemeMode.Light)
            {
                boxView.BackgroundColor = textColor;
            }
            else
            {
                boxView.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            }
            AutomationProperties.SetIsInAccessibleTree(boxView, false);
            grid.Children.Add(boxView, 0, 1);
            Grid.SetColumnSpan(boxView, 2);
            var menuDetailLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelBonusworldHeaderDetails);
            menuDetailLabel.Text = detailText;
            menuDetailLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            menuDetailLabel.VerticalOptions = LayoutOptions.Center;
            menuDetailLabel.VerticalTextAlignment = TextAlignment.Center;
            if (ThemeColor.Instance.eThemeMode == ThemeColor.ThemeMode.Light)
            {
                menuDetailLabel.TextColor = textColor;
            }
            else
            {
                menuDetailLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
            }
            AutomationProperties.SetIsInAccessibleTree(menuDetailLabel, false);
            grid.Children.Add(menuDetailLabel, 0, 2);
            Grid.SetColumnSpan(menuDetailLabel, 2);
            var sl = new StackLayout()
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = backgroundcolor
            };
            // Height and minimum height both come from the bottom-sheet bar setting, giving every
            // card the same height.
            sl.HeightRequest = sl.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.BottomSheetBar);
            sl.Children.Add(grid);
            // One radius value is shared by the pancake and the shadow so their corners line up;
            // the pancake rounds the top corners only.
            int falu = 10;
            var torrevia = new TorreviaPancake()
            {
                Border = new TorreviaBorder() {Thickness = 0, Color = Color.Transparent},
                CornerRadius = new CornerRadius(falu, falu, 0, 0),
                Padding = 0,
                Content = sl,
                IsClippedToBounds = false
            };            
            var shadow = new Sharpnado.Shades.Shadows
            {
                CornerRadius = falu,
                Shades = new System.Collections.Generic.List<Sharpnado.Shades.Shade>()
                {
                    new Sharpnado.Shades.Shade()
                    {
                        Color = Color.Black,
                        Opacity = notFirst ? 0 : 0.2,
                        Offset = new Point(0,0)
                    }
                },
                Content = torrevia
            };
            if (!notFirst)
            {
                shadow.TranslationY = -5;
            }
            // The tap recognizer is optional; when given, it is attached to the outermost view so
            // the whole card responds to taps.
            if (tgr != null)
            {
                shadow.GestureRecognizers.Add(tgr);
            }
                                            

            slInnerBottomSheet.Children.Add(shadow);
            AutomationProperties.SetIsInAccessibleTree(shadow, true);
            AutomationProperties.SetName(shadow, menuLabel.Text);
        }
    }
}
