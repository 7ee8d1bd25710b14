/*
 * Builds and drives the shared chrome of the detail view: a search bar with a clear icon,
 * collapsible section headers (plain or HTML web view content), bottom info-sheet messages, a
 * contact action sheet, the ordering of action-bar items and the slide-in of filter or footer
 * panels. getSearchBar creates the entry that toggleSearch later shows, hides, focuses and clears,
 * and every programmatic clear goes through EntrySearch_TextChanged so subclasses can react.
 * Info-sheet and contact messages are not shown here; they are packed into event args and passed
 * to OnSwitchContent. Visual state in the expanders is kept in step with IsExpanded by re-binding
 * theme colours on every tap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Gem2Go.views;

public abstract partial class MasterDetailView : ViewContainer
{
    /// <summary>
    /// Raised through OnSwitchBonusFlash; subscribers receive the sender and args passed to that
    /// method unchanged.
    /// </summary>
    public event SwitchBonusFlashDelegate? SwitchBonusFlash;

    /// <summary>
    /// Builds the search row: a two-column grid with the entry in the star column and the clear
    /// icon in a fixed icon-width column, then a separator line below. It assigns the entrySearch
    /// field as a side effect, so it must run before toggleSearch touches entrySearch.
    /// </summary>
    protected View getSearchBar()
    {
        var mainGrid = new Grid
        {
            RowSpacing = 0,
            ColumnSpacing = 0,
        };
        // Star width lets the entry take whatever space is left after the fixed icon column.
        mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons) });

        mainGrid.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0,
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0);

        entrySearch = new EntryRender
        {
            Placeholder = AppResourceTexts.suchenNach,
        };
        // A theme binding rather than a fixed colour, so the text colour follows theme changes.
        entrySearch.SetBinding(Entry.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));

        // Every text change, including the programmatic clears below and in toggleSearch, reaches
        // the overridable handler.
        entrySearch.TextChanged += EntrySearch_TextChanged;

        var absoluteLayoutEntry = new AbsoluteLayout
        {
            Padding = 0,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
        };

        // Width is 99% of the layout (WidthProportional), and a height of -1 lets the entry size
        // itself to its content.
        AbsoluteLayout.SetLayoutBounds(entrySearch, new Rectangle(0, 0, 0.99, -1));
        AbsoluteLayout.SetLayoutFlags(entrySearch, AbsoluteLayoutFlags.WidthProportional);
        absoluteLayoutEntry.Children.Add(entrySearch);
        mainGrid.Children.Add(absoluteLayoutEntry, 0, 0);

        // Add Search clear icon
        var absoluteLayoutButton = new AbsoluteLayout();
        // Flags All with (0,0,1,1) makes the button layout fill its whole grid cell, so taps
        // anywhere in the icon column hit the recognizer.
        AbsoluteLayout.SetLayoutBounds(absoluteLayoutButton, new Rectangle(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(absoluteLayoutButton, AbsoluteLayoutFlags.All);

        var btnSearchClear = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIconLarge);
        btnSearchClear.Text = FontAwesome.FATimesCircle;
        btnSearchClear.AltText = AppResourceTexts.sprcleartextfield;
        // Position (1, .5) proportional pins the icon to the right edge and centres it vertically;
        // -1 sizes it to its content.
        AbsoluteLayout.SetLayoutBounds(btnSearchClear, new Rectangle(1, .5, -1, -1));
        AbsoluteLayout.SetLayoutFlags(btnSearchClear, AbsoluteLayoutFlags.PositionProportional);

        // Only when the layout is scaled down is an explicit entry width forced. Example:
        // container width 400, reduzeFaktor 0.8 and icon font size 20 give 400 - 4*(5*0.8) - 2*20
        // = 400 - 16 - 40 = 344.
        if (LayoutSettings.reduzeFaktor < 1)
        {
            entrySearch.WidthRequest = (LayoutSettings.appContainerWidthCurrentWithFaktor - 
                                        4 * (5 * LayoutSettings.reduzeFaktor) - 
                                        2 * btnSearchClear.CustomFontSize);
        }
        absoluteLayoutButton.Children.Add(btnSearchClear);

        var switchTapped = new TapGestureRecognizer();
        // Clearing the text fires TextChanged, so the subclass filter sees an empty query before
        // focus returns to the entry.
        switchTapped.Tapped += (s, e) =>
        {
            entrySearch.Text = "";

            // Focus is queued on the main thread so it runs after the current tap handling
            // finishes.
            Device.BeginInvokeOnMainThread(() => {
                entrySearch.Focus();
            });
        };
        absoluteLayoutButton.GestureRecognizers.Add(switchTapped);
        mainGrid.Children.Add(absoluteLayoutButton, 1, 0);

        var stSearchView = new StackLayout { Spacing = 0 };
        stSearchView.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
        stSearchView.Children.Add(mainGrid);
        stSearchView.Children.Add(LayoutSettings.getLayoutLine());
        // Minimum height keeps the search row from collapsing when its content measures smaller.
        stSearchView.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.SearchStack);

        return stSearchView;
    }

    /// <summary>
    /// Flips visibility of both slSearchView and alSlSearch together and returns the new state. It
    /// returns false without changing anything when slSearchView has not been created.
    /// </summary>
    public virtual bool toggleSearch()
    {
        if (slSearchView != null)
        {
            // The entry loses focus before the panel is hidden so focus does not stay on a hidden
            // control.
            if (slSearchView.IsVisible)
            {
                Device.BeginInvokeOnMainThread(() => {
                    entrySearch.Unfocus();
                });
            }
            slSearchView.IsVisible = alSlSearch.IsVisible = !slSearchView.IsVisible;
            if (slSearchView.IsVisible)
            {
                // On show, focus is queued and the text cleared so each opening starts with an
                // empty query, and the active-search bar button is added.
                Device.BeginInvokeOnMainThread(() => {
                    entrySearch.Focus();
                });
                entrySearch.Text = "";
                OnBarButtons(MainPage.BarButtons.ButtonSearchActive, true);
            }
            else
            {
                // Clearing here also runs EntrySearch_TextChanged; then the active-search bar
                // button is removed.
                entrySearch.Text = ""; //filter ZURÜCKSetzen
                OnBarButtonsRemove(MainPage.BarButtons.ButtonSearchActive);
            }
            return slSearchView.IsVisible;
        }

        return false;
    }

    /// <summary>
    /// Empty hook; subclasses override it to apply the search text. It also runs for the empty
    /// string set when the search is cleared or toggled.
    /// </summary>
    protected virtual void EntrySearch_TextChanged(object sender, TextChangedEventArgs e)
    {
    }

    /// <summary>
    /// Spacer height is doubled while slThirdLevelFooterAction is visible. In kiosk landscape the
    /// base is half a list item: with ListItem 60 it returns 60 when visible and 30 when hidden.
    /// Otherwise the base is one full top/bottom bar height.
    /// </summary>
    public double GetBottomSpacerSize()
    {
        if (LayoutSettings.isKioskLandscape)
        {
            return (slThirdLevelFooterAction.IsVisible ? 2 : 1) * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;
        }
        else
        {
            return (slThirdLevelFooterAction.IsVisible ? 2 : 1) * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
        }
    }

    /// <summary>
    /// Wraps the caller's slExpander in an Expander whose header shows a bold title and a chevron.
    /// The header is styled for expanded or collapsed state at creation and restyled on each tap.
    /// With usePadding the caller's StackLayout padding is overwritten.
    /// </summary>
    protected Expander GetExpander(string Header, StackLayout slExpander, bool isExpanded = false, bool usePadding = true)
    {
        var expander = new Expander();

        var gridHeader = new Grid
        {
            ColumnSpacing = 0,
            Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 10,
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 10),
            HorizontalOptions = LayoutOptions.FillAndExpand
        };

        gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        // Auto width sizes the chevron column to the icon, and the title takes the rest.
        gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
        lblHeader.Text = Header;
        lblHeader.HorizontalTextAlignment = TextAlignment.Start;
        lblHeader.VerticalTextAlignment = TextAlignment.Center;

        gridHeader.Children.Add(lblHeader, 0, 0);

        var imgFontExpander = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);

        imgFontExpander.Text = FontAwesome.FAChevronDown;
        imgFontExpander.VerticalTextAlignment = TextAlignment.Center;
        // The chevron uses the title's font size so the two line up in the same row.
        imgFontExpander.CustomFontSize = lblHeader.CustomFontSize;

        if (usePadding)
        {
            slExpander.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2,
                (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2,
                0);
        }

        gridHeader.Children.Add(imgFontExpander, 1, 0);

        // Initial styling: expanded uses an up chevron and the action-bar colours on the bonus
        // main colour, collapsed uses a down chevron and detail-text colours on the odd-row
        // background.
        if (isExpanded)
        {
            expander.IsExpanded = true;
            imgFontExpander.Text = FontAwesome.FAChevronUp;

            lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
            imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
            gridHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainColor"));
        }
        else
        {
            imgFontExpander.Text = FontAwesome.FAChevronDown;

            lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            gridHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));
        }

        expander.Header = gridHeader;
        expander.Content = slExpander;

        // The branch is chosen from expander.IsExpanded as read inside the handler, so the header
        // styling follows whatever that property holds when Tapped is raised.
        expander.Tapped += (s, e) =>
        {
            if (expander.IsExpanded)
            {
                imgFontExpander.Text = FontAwesome.FAChevronUp;

                lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                gridHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainColor"));
            }
            else
            {
                imgFontExpander.Text = FontAwesome.FAChevronDown;

                lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                gridHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));
            }
        };

        return expander;
    }

    /// <summary>
    /// Same header and styling as GetExpander, but the content is a web view showing htmlText. On
    /// iOS the HTML is assigned only once the section is expanded, either at creation or on a later
    /// tap. On other platforms it is assigned right away at the end of the method.
    /// </summary>
    protected Expander GetWebViewExpander(string Header, string htmlText, bool isExpanded = false, bool usePadding = true)
    {
        var slWebView = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
        slWebView.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));

        // The three false arguments are passed to WebViewRender's constructor as they stand.
        WebViewRender webBonusMitglied = new(false, false, false);

        if (Device.RuntimePlatform == "iOS")
        {
            webBonusMitglied.NoBounces = true;
        }

        webBonusMitglied.AllowLinkKlick = true;
        // The handler returns true for every url, whatever the base url.
        webBonusMitglied.OnNavigateTo += (baseUrl, url) =>
        {
            return true;
        };

        webBonusMitglied.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));

        slWebView.Children.Add(webBonusMitglied);

        var expander = new Expander() { IsExpanded = isExpanded };
        // Holds the last web view height seen, truncated to int. It starts at int.MinValue so the
        // first height change always passes the equality check below.
        double curHeight = int.MinValue;
        webBonusMitglied.PropertyChanged += (sender, e) =>
        {
            // Only changes of the Height property are handled; every other property change returns
            // at once.
            if (e.PropertyName != WebViewRender.HeightProperty.PropertyName)
                return;

            var webView = webBonusMitglied;

            // Comparing against the truncated value stops a loop: reassigning HeightRequest below
            // can cause another height change, but that change then matches curHeight and returns
            // here.
            if ((int)webView.HeightRequest == curHeight)
                return;

            // Example: HeightRequest 312.7 stores 312, and when expanded HeightRequest is set to
            // 312. A later event with HeightRequest still 312 returns early.
            curHeight = (int)webView.HeightRequest;

            if (expander.IsExpanded)
            {
                webView.HeightRequest = curHeight;
            }
        };

        var gridHeader = new Grid
        {
            ColumnSpacing = 0,
            Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 10,
                LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 10),
            HorizontalOptions = LayoutOptions.FillAndExpand
        };

        gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
        lblHeader.Text = Header;
        lblHeader.HorizontalTextAlignment = TextAlignment.Start;
        lblHeader.VerticalTextAlignment = TextAlignment.Center;
        gridHeader.Children.Add(lblHeader, 0, 0);

        var imgFontExpander = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);

        imgFontExpander.Text = FontAwesome.FAChevronDown;
        imgFontExpander.VerticalTextAlignment = TextAlignment.Center;
        imgFontExpander.CustomFontSize = lblHeader.CustomFontSize;

        if (usePadding)
        {
            slWebView.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2,
                (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2,
                0);
        }

        gridHeader.Children.Add(imgFontExpander, 1, 0);
        expander.Header = gridHeader;
        expander.Content = slWebView;

        // On iOS an initially expanded section gets its HTML here, because the non-iOS assignment
        // at the end of the method is skipped.
        if (isExpanded)
        {
            imgFontExpander.Text = FontAwesome.FAChevronUp;

            lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
            imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
            gridHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainColor"));

            if (Device.RuntimePlatform == "iOS")
            {
                webBonusMitglied.HtmlBodyContent = htmlText;
            }
        }
        else
        {
            imgFontExpander.Text = FontAwesome.FAChevronDown;

            lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            gridHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));
        }

        expander.Tapped += (s, e) =>
        {
            if (expander.IsExpanded)
            {
                // The comparison means HtmlBodyContent is assigned on the first expanding tap only
                // and is not reloaded on later taps.
                if (Device.RuntimePlatform == "iOS" && webBonusMitglied.HtmlBodyContent != htmlText)
                {
                    webBonusMitglied.HtmlBodyContent = htmlText;
                }
                imgFontExpander.Text = FontAwesome.FAChevronUp;

                lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                gridHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainColor"));
            }
            else
            {
                imgFontExpander.Text = FontAwesome.FAChevronDown;

                lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                gridHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));
            }
        };

        // Non-iOS platforms load the HTML up front, whatever the expanded state.
        if (Device.RuntimePlatform != "iOS")
        {
            webBonusMitglied.HtmlBodyContent = htmlText;
        }
        return expander;
    }

    /// <summary>
    /// Raises SwitchBonusFlash only when it has subscribers; with none, the call does nothing.
    /// </summary>
    protected void OnSwitchBonusFlash(object sender, EventArgs e)
    {
        if (SwitchBonusFlash != null)
        {
            SwitchBonusFlash(sender, e);
        }
    }

    /// <summary>
    /// Packs an info-sheet message into event args without showing it. The message is upper-cased,
    /// so a null meldung throws on ToUpper. An action button is added only when buttonText is
    /// non-empty.
    /// </summary>
    protected LoadBottomInfoSheetEventArgs GetBottomInfoSheetItem(string meldung, string fAIcon, LoadBottomInfoSheetEventArgs.Status status, bool autoHide, string buttonText, TapGestureRecognizer tgr = null)
    {
        var loadBottomInfoSheetEventArgs = new LoadBottomInfoSheetEventArgs()
        {
            FAMeldungIcon = fAIcon,
            EStatus = status,
            AutoHide = autoHide
        };

        loadBottomInfoSheetEventArgs.Meldung = meldung.ToUpper();
        if (!string.IsNullOrEmpty(buttonText))
        {
            string text = buttonText;
            string icon = FontAwesome.FAChevronRight;
            string color;

            // Green and Lila have their own colours, and every other status falls back to the red
            // action colour.
            switch (status)
            {
                case LoadBottomInfoSheetEventArgs.Status.Green:
                    color = "ColorBonusActionGreen";
                    break;
                case LoadBottomInfoSheetEventArgs.Status.Lila:
                    color = "ColorBonusWeltMainColor";
                    break;
                default:
                    color = "ColorBonusActionRed";
                    break;
            }
            var btn = new BottomInfoSheetButton(text, icon, color, false);

            // tgr is optional; without it the button is added with no tap recognizer of its own.
            if (tgr != null)
            {
                btn.GestureRecognizers.Add(tgr);
            }

            loadBottomInfoSheetEventArgs.Content = btn;
        }

        return loadBottomInfoSheetEventArgs;
    }

    /// <summary>
    /// Starts the clipboard write without awaiting it and raises a green, auto-hiding confirmation
    /// through OnSwitchContent. A null or whitespace message falls back to the default copy text,
    /// and the message is upper-cased.
    /// </summary>
    public void CopyToClipboard(string textToCopy, string message = null)
    {
        Xamarin.Essentials.Clipboard.SetTextAsync(textToCopy);
        OnSwitchContent(null, new LoadBottomInfoSheetEventArgs()
        {
            Meldung = (string.IsNullOrWhiteSpace(message) ? AppResourceTexts.lblBonusCopyClipboardText : message).ToUpper(),
            FAMeldungIcon = FontAwesome.FACheckCircle,
            AutoHide = true,
            EStatus = LoadBottomInfoSheetEventArgs.Status.Green
        });
    }

    /// <summary>
    /// Shows a grey, non-auto-hiding sheet titled with the contact label, with one button per entry
    /// in contactActionItemsData. When the list is null or empty nothing is shown.
    /// </summary>
    private void LoadContactBottomSheet()
    {
        if (contactActionItemsData != null && contactActionItemsData.Any())
        {
            var slBottomSheet = new StackLayout();

            foreach (var item in contactActionItemsData)
            {
                var strMeldung = "";
                var strIcon = "";

                // Only Telefon, Mail and Contact set a label and icon; any other action type
                // leaves both as empty strings.
                switch (item.actionType)
                {
                    case ActionType.Telefon:
                        strMeldung = AppResourceTexts.actionTelefon;
                        strIcon = FontAwesome.FAPhone;
                        break;
                    case ActionType.Mail:
                        strMeldung = AppResourceTexts.txtEmailSenden;
                        strIcon = FontAwesome.FAEnvelope;
                        break;
                    case ActionType.Contact:
                        strMeldung = AppResourceTexts.actionSaveContact;
                        strIcon = FontAwesome.FAUserCog;
                        break;
                }

                var infoSheetButton = new BottomInfoSheetButton(strMeldung, strIcon, "ColorNavBarInaktiv", true);
                // The foreach variable is captured per iteration, so each button sends its own
                // item's action type and data through OnSwitchContent.
                infoSheetButton.Tapped += (s, e) =>
                {
                    OnSwitchContent(s, new ActionLoadEventArgs() { TypeOfAction = item.actionType, ActionValue = item.actionData });
                };
                slBottomSheet.Children.Add(infoSheetButton);
            }

            var loadEventArgs = new LoadBottomInfoSheetEventArgs()
            {
                Content = slBottomSheet,
                AutoHide = false,
                FAMeldungIcon = "",
                EStatus = LoadBottomInfoSheetEventArgs.Status.Grey,
                Meldung = AppResourceTexts.lblKontakt,
            };
            OnSwitchContent(this, loadEventArgs);
        }
    }

    /// <summary>
    /// Reorders action-bar items: every item of an ungrouped type first, in input order, then at
    /// most one filter, one subscription item and one contact item. Within a group the last one in
    /// the list wins. Example: [Mail, A, Filter, Telefon, Reminder], where A is any other type,
    /// gives [A, Filter, Reminder, Telefon].
    /// </summary>
    private List<ActionBarItem> GetFilteredActionList(List<ActionBarItem> list)
    {
        var newList = new List<ActionBarItem>();
        var otherButtons = new List<ActionBarItem>();
        ActionBarItem filterObj = null;
        ActionBarItem subscriptionObj = null;
        ActionBarItem contactObj = null;
        foreach (var item in list)
        {
            if (item.actionType != ActionType.Telefon && item.actionType != ActionType.Mail && 
                item.actionType != ActionType.Contact && item.actionType != ActionType.Filter &&
                item.actionType != ActionType.VereinAbo && item.actionType != ActionType.Reminder && item.actionType != ActionType.BonusAbo)
            {
                otherButtons.Add(item);
            }
            else if (item.actionType == ActionType.Filter)
            {
                filterObj = item;
            }
            else if (item.actionType == ActionType.VereinAbo || item.actionType == ActionType.Reminder || item.actionType == ActionType.BonusAbo)
            {
                // VereinAbo, Reminder and BonusAbo share one slot, so a later one replaces an
                // earlier one.
                subscriptionObj = item;
            }
            else if (item.actionType == ActionType.Telefon || item.actionType == ActionType.Mail ||
                     item.actionType == ActionType.Contact)
            {
                // Telefon, Mail and Contact share one slot in the same way.
                contactObj = item;
            }
        }

        if (otherButtons.Count > 0)
        {
            foreach (var item in otherButtons)
            {
                newList.Add(item);
            }
        }

        if (filterObj != null)
        {
            newList.Add(filterObj);
        }

        if (subscriptionObj != null)
        {
            newList.Add(subscriptionObj);
        }

        if (contactObj != null)
        {
            newList.Add(contactObj);
        }

        return newList;
    }

    /// <summary>
    /// Event handler with two paths. When there is only the filter (hasFilterOnly and not
    /// hasMoreFilters), it opens slFilter and reloads the multiselect dropdown. Otherwise it slides
    /// slFooterAction in from the right and swaps the filter hot button for the close button.
    /// </summary>
    private void fvm(object? s, EventArgs e)
    {
        if (!hasMoreFilters && hasFilterOnly)
        {
            if (App.IsAnimationEnabled())
            {
                // The panel is made visible before TranslateTo starts so the slide can be seen.
                // slMain's accessibility is switched off while the filter is open.
                slFilter.IsVisible = true;
                slMain.RemoveAccessibility = true;

                slFilter.TranslateTo(0, 0, 250).ContinueWith((t) =>
                {
                });
                // The dropdown reload starts right away; it does not wait for the 250 ms
                // animation.
                ReloadMultiselectDD();
                return;
            }

            // Without animations the panel is placed at its final position directly.
            slFilter.TranslationY = 0;
            slFilter.IsVisible = true;
            slMain.RemoveAccessibility = true;
            ReloadMultiselectDD();
            return;
        }

        // Starting TranslationX at the current container width puts the footer just off the right
        // edge, so TranslateTo(0, 0) slides it fully into view.
        slFooterAction.TranslationX = LayoutSettings.appContainerWidthCurrent;

        // Footer and action bar both get half a list-item height as minimum and requested height,
        // so they match.
        slFooterAction.MinimumHeightRequest = 
            slActionBar.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;
        
        slFooterAction.HeightRequest = 
            slActionBar.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;

        slFooterAction.IsVisible = true;

        hotButtonFilter.IsVisible = false;
        // The filter hot button is hidden and also moved off-screen to the left.
        hotButtonFilter.TranslationX = -LayoutSettings.appContainerOutOfBounds;

        slFooterAction.TranslateTo(0, 0, 250).ContinueWith((t) =>
        {
            // ContinueWith may run off the UI thread, so the close button is shown through the
            // main thread once the slide has finished.
            Device.BeginInvokeOnMainThread(() =>
            {
                hotButtonFilterClose.TranslationX = 0;
                hotButtonFilterClose.IsVisible = true;
            });
        });
    }
}
