/*
 * Provides the abstract base for screens that pair a main content stack with a slide-in filter
 * panel, build share URLs for the loaded detail, and pass a calendar entry through a popup where
 * the user picks a device calendar. Share links use the root domain unless the detail belongs to
 * another, non-shell municipality; in that case a domain lookup runs on a worker task and the
 * caller blocks on its result. SaveCalendar sets a default reminder and sends desktop platforms
 * straight to OnSwitchContent. On other platforms it builds an overlay once, adds it to
 * alRootLayout and re-shows it on later calls. The chosen calendar is stored as a user setting and
 * preselected the next time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json;

using Syncfusion;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Helpers;
using Syncfusion.XForms.ComboBox;
using ZXing.Mobile;

using Gem2Go.Contracts;
using Gem2Go.Contracts.Models;
using FFImageLoading.Forms;

using zentero.data;
using zentero.data.json;
using static zentero.data.sql.userSetting;

namespace Gem2Go.views
{
    /// <summary>
    /// Subclasses supply the concrete screen; this base holds the shared filter, share-link and
    /// calendar-popup behaviour.
    /// </summary>
    public abstract partial class MasterDetailView : ViewContainer
    {
        /// <summary>
        /// Root layout that the calendar overlay is added to when shown and removed from when
        /// closed.
        /// </summary>
        /// <summary>
        /// Its RemoveAccessibility flag is set whenever the filter panel is shown.
        /// </summary>
        /// <summary>
        /// Supplies Gnr and SprachId for share links and runs the domain lookup request.
        /// </summary>
        
        /// <summary>
        /// Filter panel that ShowFilter makes visible and moves to TranslationY 0.
        /// </summary>
        /// <summary>
        /// Scanned by ReloadMultiselectDD for multiselect FilterCombo controls nested two Grids
        /// deep.
        /// </summary>

        /// <summary>
        /// Null until the first SaveCalendar call that passes the permission and calendar checks;
        /// after that it is kept and re-added instead of rebuilt.
        /// </summary>

        /// <summary>
        /// Its CommandParameter carries the latest ActionLoadEventArgs, so the Clicked handler
        /// attached once still reads the current action rather than the one captured when it was
        /// attached.
        /// </summary>

        /// <summary>
        /// With animations off, the panel is snapped into place; otherwise it is made visible and
        /// slides to Y 0 over 250 ms. In both cases slMain is hidden from accessibility.
        /// </summary>
        private void ShowFilter()
        {
            if (!App.IsAnimationEnabled.Invoke())
            {
                slFilter.TranslationY       = 0;
                slFilter.IsVisible         = true;
                slMain.RemoveAccessibility = true;
                return;
            }

            slFilter.IsVisible          = true;
            slMain.RemoveAccessibility = true;
            // The continuation is empty and not awaited, so the method returns before the slide
            // finishes.
            slFilter.TranslateTo(0, 0, 250).ContinueWith(t =>
            {
            });
        }

        /// <summary>
        /// Runs only on iOS. Exact type comparisons are used, so only a FilterCombo directly inside
        /// a Grid directly inside a Grid of slFilterContent is reloaded; subclasses of Grid are
        /// skipped.
        /// </summary>
        private void ReloadMultiselectDD()
        {
            if (Device.RuntimePlatform == Device.iOS && slFilterContent != null && slFilterContent.Children != null && slFilterContent.Children.Any())
            {
                foreach (var child in slFilterContent.Children)
                {
                    if (child.GetType() == typeof(Grid) && ((Grid)child).Children != null)
                    {
                        foreach (var childGrid in ((Grid)child).Children)
                        {
                            if (childGrid.GetType() == typeof(Grid) && ((Grid)childGrid).Children != null)
                            {
                                foreach (var childComboBox in ((Grid)childGrid).Children)
                                {
                                    if ((childComboBox.GetType() == typeof(FilterCombo)) && ((FilterCombo)childComboBox).IsMultiselect)
                                    {
                                        ((FilterCombo)childComboBox).ReloadValues();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds domain + "app/" + Funktion/DetailOnr/group number/SprachId with no separator
        /// before "app/". Example: Funktion 5, DetailOnr 12, DetailOnrGnr 0, connection.Gnr 30,
        /// SprachId 1 gives rootdomain + "app/5/12/30/1".
        /// </summary>
        public virtual string getShareLink()
        {
            // The external lookup is used only when the current group is not a shell, the detail
            // has a positive group number and that number differs from the connection's.
            if (!App.IsShell(connection.Gnr) && _loaderData.DetailOnrGnr > 0 && _loaderData.DetailOnrGnr != connection.Gnr)
            {
                // The lookup runs on a worker task, and reading .Result below blocks the calling
                // thread until it completes.
                Task<string> loadDomain = Task.Factory.StartNew(() =>
                {
                                                    var onrTest = connection.getDataList<jsonGmdKonfig>("getdomain", new KeyValuePair<string, string>("onrgnr", _loaderData.DetailOnrGnr.ToString())).Result;
                    // A domain is taken only when exactly one config comes back with a non-empty
                    // domain; zero, several or blank results fall back to the root domain.
                    if (onrTest != null && onrTest.Count == 1 && !string.IsNullOrEmpty(onrTest[0].domain))
                    {
                        return onrTest[0].domain;
                    }

                    return Tools.instanceRootDomain;
                });

                // Inside this branch DetailOnrGnr is always positive, so the ternary always picks
                // it.
                return loadDomain.Result + "app/" + _loaderData.Funktion.ToString() + "/" + _loaderData.DetailOnr.ToString() + "/" + (_loaderData.DetailOnrGnr > 0 ? _loaderData.DetailOnrGnr : connection.Gnr).ToString() + "/" + connection.SprachId.ToString();
            }

            return Tools.instanceRootDomain + "app/" + _loaderData.Funktion.ToString() + "/" + _loaderData.DetailOnr.ToString() + "/" + (_loaderData.DetailOnrGnr > 0 ? _loaderData.DetailOnrGnr : connection.Gnr).ToString() + "/" + connection.SprachId.ToString();
        }

        /// <summary>
        /// The reminder defaults to 15 minutes before the start; the OK handler may later widen it.
        /// </summary>
        public void SaveCalendar(object sender, ActionLoadEventArgs action)
        {
            ((CalendarData)action.ActionValue).RemindTimeMinutes = -15;

            // Stored before any early return, so whichever path runs next sees this call's action.
            btnSaveCalenderOK.CommandParameter = action;

            // WPF cannot take several dates at once, so it shows a note and stops; a single date
            // or a null Daten falls through.
            if (Device.RuntimePlatform == Device.WPF && ((CalendarData)action.ActionValue).Daten != null && ((CalendarData)action.ActionValue).Daten.Length > 1)
            {
                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.dlgNotSupportedMultipleAppointments, App.MessageBoxButtons.Ok);
                return;
            }

            // Desktop platforms skip the calendar picker and hand the action on directly.
            if (Device.RuntimePlatform == Device.UWP || Device.RuntimePlatform == Device.WPF)
            {
                OnSwitchContent(sender, action);
                return;
            }

            // Without calendar read permission, or with no calendars returned, the method does
            // nothing further.
            if (App.CheckPermission(new App.AppPermission[] { App.AppPermission.CalendarRead }))
            {
                Dictionary<string, string> Calendars = App.GetUserCalender();
                if (Calendars != null && Calendars.Any())
                {
                    FilterCombo combo = new FilterCombo(AppResourceTexts.lblKategorie);
                    List<ListBoxHelper.ListBoxEntry> dropdownvalues = new List<ListBoxHelper.ListBoxEntry>();
                    foreach (var cal in Calendars)
                    {
                        // Key becomes the stored value and Value the text shown in the dropdown.
                        dropdownvalues.Add(new ListBoxHelper.ListBoxEntry() { Value = cal.Key, Text = cal.Value });
                    }

                    combo.ComboBoxSource = dropdownvalues;

                    // Later calls only re-show and re-add the overlay built on the first call,
                    // then return.
                    if (overlayPopUp != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            overlayPopUp.IsVisible = true;
                            alRootLayout.Children.Add(overlayPopUp);
                        });
                        return;
                    }

                    overlayPopUp = new AbsoluteLayout();
                    // Bounds 0,0,1,1 with all-proportional flags make the overlay fill
                    // alRootLayout.
                    AbsoluteLayout.SetLayoutBounds(overlayPopUp, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(overlayPopUp, AbsoluteLayoutFlags.All);

                    var tapCancelDetail = new TapGestureRecognizer();
                    // Closing hides and detaches the overlay on the main thread but keeps the
                    // instance for reuse.
                    tapCancelDetail.Tapped += (s, ev) =>
                    {
                        Task.Run(() =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                overlayPopUp.IsVisible = false;
                                alRootLayout.Children.Remove(overlayPopUp);
                            });
                        });
                    };

                    FontAwesomeIconTextLabel closeDIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose, null);
                    closeDIcon.Text         = FontAwesome.FATimes;
                    closeDIcon.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailHeader) / 1.3;
                    closeDIcon.AltText      = AppResourceTexts.sprclosewindow + " " + AppResourceTexts.lblSchaltfläche;

                    AbsoluteLayout bg = new AbsoluteLayout();
                    bg.BackgroundColor = Color.Black;
                    AbsoluteLayout.SetLayoutBounds(bg, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(bg, AbsoluteLayoutFlags.All);
                    // A half-transparent black layer dims the screen behind the popup.
                    bg.Opacity = 0.5;

                    StackLayout popup = new StackLayout();
                    popup.VerticalOptions   = LayoutOptions.Center;
                    popup.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
                    // Centred by proportional position; width is an absolute 80% of the container
                    // width and height -1 sizes to content.
                    AbsoluteLayout.SetLayoutBounds(popup, new Rectangle(0.5, 0.5, LayoutSettings.appContainerWidth * 0.8, -1));
                    AbsoluteLayout.SetLayoutFlags(popup, AbsoluteLayoutFlags.PositionProportional);

                    Grid header = new Grid();
                    header.HeightRequest    = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailHeader);
                    header.Padding          = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                                                            LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));

                    // An auto-width column holds the title and a star column takes the remaining
                    // width for the close icon.
                    header.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                    header.ColumnDefinitions.Add(new ColumnDefinition());

                    header.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBar)));

                    TextLabel lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
                    lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));

                    lblHeader.VerticalOptions   = LayoutOptions.Center;
                    lblHeader.HorizontalOptions = LayoutOptions.Start;
                    lblHeader.Text              = AppResourceTexts.lblSaveTermin;
                    header.Children.Add(lblHeader, 0, 0);

                    closeDIcon.GestureRecognizers.Add(tapCancelDetail);
                    closeDIcon.AltText = AppResourceTexts.sprclosewindow + " " + AppResourceTexts.lblSchaltfläche;
                    AbsoluteLayout.SetLayoutBounds(closeDIcon, new Rectangle(1, 0, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(closeDIcon, AbsoluteLayoutFlags.PositionProportional);
                    closeDIcon.VerticalOptions   = LayoutOptions.Center;
                    closeDIcon.HorizontalOptions = LayoutOptions.End;
                    header.Children.Add(closeDIcon, 1, 0);

                    StackLayout detail = new StackLayout();
                    detail.Padding     = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), 
                                                       LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));

                    detail.Orientation   = StackOrientation.Vertical;
                    detail.WidthRequest  = LayoutSettings.appContainerWidth * 0.8;
                    detail.VerticalOptions = LayoutOptions.Center;
                    detail.HorizontalOptions = LayoutOptions.Center;

                    TextLabel lblSub = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    lblSub.Text = AppResourceTexts.lblKalenderChoose;
                    lblSub.HorizontalOptions = LayoutOptions.Center;
                    detail.Children.Add(lblSub);

                    overlayPopUp.Children.Add(bg);
                    popup.Children.Add(header);

                    var scrolldetail = new ScrollView();
                    scrolldetail.Content = detail;
                    popup.Children.Add(scrolldetail);
                    overlayPopUp.Children.Add(popup);

                    alRootLayout.Children.Add(overlayPopUp);

                    if (dropdownvalues != null)
                    {
                        StackLayout comboSpacing = new StackLayout();
                        comboSpacing.Padding = new Thickness(0, 0, 0, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));
                        StackLayout layoutCombo = comboSpacing;
                        layoutCombo.Children.Add(combo);
                        detail.Children.Add(layoutCombo);

                        // Each selection change saves the calendar key under lastUsedCalender for
                        // user 0.
                        combo.SelectionChanged += (s, ev) =>
                        {
                            var storevalue = (string)combo.SelectedItem.Value;
                            SqlDatabase.setSetting<string>(0, SettingType.lastUsedCalender, storevalue);
                        };

                        ListBoxHelper.ListBoxEntry SelectionValue = null;
                        // An empty default means no calendar was saved. A saved key is restored
                        // only if that calendar still exists; otherwise the first entry is chosen.
                        // Example: saved "A" with calendars "B","C" selects "B".
                        string lastUsedCal = SqlDatabase.getSetting<string>(0, SettingType.lastUsedCalender, "");
                        if (lastUsedCal != "" && dropdownvalues.Any(a => (string)a.Value == lastUsedCal))
                        {
                            SelectionValue = dropdownvalues.FirstOrDefault(x => (string)x.Value == lastUsedCal);
                        }

                        if (SelectionValue == null)
                        {
                            SelectionValue = dropdownvalues.FirstOrDefault();
                        }

                        // IndexOf works because ComboBoxSource is the same list instance the entry
                        // came from.
                        combo.SelectedIndex = combo.ComboBoxSource.IndexOf(SelectionValue);
                    }

                    btnSaveCalenderOK.Text = AppResourceTexts.btnOk;
                    // Attached once, when the overlay is built; the action is read from
                    // CommandParameter at click time.
                    btnSaveCalenderOK.Clicked += (s, eb) =>
                    {
                        ActionLoadEventArgs cevent = (ActionLoadEventArgs)btnSaveCalenderOK.CommandParameter;

                        if (((CalendarData)cevent.ActionValue).Daten != null && ((CalendarData)cevent.ActionValue).Daten.Any())
                        {
                            VeranstaltungDatum v = ((CalendarData)cevent.ActionValue).Daten[0];
                            // A first date starting exactly at 00:00 gets a reminder of -360
                            // minutes; any other start time keeps the -15 set in SaveCalendar.
                            if (v.dtVon.Hour == 0)
                            {
                                if (v.dtVon.Minute == 0)
                                {
                                    // 6h before
                                    ((CalendarData)cevent.ActionValue).RemindTimeMinutes = -60 * 6;
                                }
                            }
                        }

                        // Removal is queued to the main thread, and OnSwitchContent runs without
                        // waiting for it.
                        Task.Run(() =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                overlayPopUp.IsVisible = false;
                                alRootLayout.Children.Remove(overlayPopUp);
                            });
                        });

                        OnSwitchContent(sender, cevent);
                    };

                    var buttonSpacingLayout = new StackLayout();
                    buttonSpacingLayout.Padding = new Thickness(0, 0, 0, 0);
                    {
                        StackLayout layoutSaveOk = buttonSpacingLayout;
                        layoutSaveOk.Children.Add(btnSaveCalenderOK);
                        detail.Children.Add(layoutSaveOk);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards all arguments unchanged to addContactBlockBonus.
        /// </summary>
        protected StackLayout addContactBlock(String Header, ContactBlockData data, ContactBlockVerwendung verwendung, String image = null, String altText = null)
        {
            return addContactBlockBonus(Header, data, verwendung, image, altText);
        }
    }
}
