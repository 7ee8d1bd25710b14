/*
 * Builds the app settings page from stored user settings and writes each change back at once.
 * loadDetailData reads values through SqlDatabase.getSetting, builds one grid row per option, and
 * adds each row in turn with addContainer, so the page order follows the code order. Change
 * handlers save through SqlDatabase.setSetting, update static state such as
 * LayoutSettings.fontSkaleFaktor, ThemeColor.Instance and HttpRequest.EnableCaching, and raise
 * Refresh, OnReloadMenu or OnEnableTelteVia so the host can react. Several rows start hidden and
 * are revealed by repeated taps on the version row; in kiosk mode a password dialog guards that
 * step. OnSizeAllocated keeps the two combo labels at one third of the container width.
 */
using zentero.data;
using zentero.data.sql;
using Syncfusion.Licensing;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Security;
using Xamarin.Forms;

namespace Gem2Go.views
{
    /// <summary>
    /// A settings detail view whose controls are created only inside loadDetailData, so the combo
    /// fields stay null until the first load.
    /// </summary>
    public class appsettingsDetailView : MasterDetailView
    {
        public delegate void RefreshDelegate(object sender, EventArgs e);
        public delegate void ReloadMenu(object sender, EventArgs e);
        /// <summary>
        /// Carries the PushSwitchSwitchedEventArgs from the Teltevia switch, so handlers can read
        /// the new state from e.NewState.
        /// </summary>
        public delegate void EnableTelteVia(object sender, PushSwitchSwitchedEventArgs e);

        /// <summary>
        /// Raised with null sender and null args after the font size changes, so the host can
        /// rebuild the page with the new scale factor.
        /// </summary>
        public event RefreshDelegate Refresh;
        /// <summary>
        /// Raised directly after a theme change with no null check, so a handler must be attached
        /// before the user changes the design selection.
        /// </summary>
        public event ReloadMenu OnReloadMenu;
        /// <summary>
        /// Raised only from the Teltevia switch, which is created only in service mode; like
        /// OnReloadMenu, it needs a subscriber before the switch is toggled.
        /// </summary>
        public event EnableTelteVia OnEnableTelteVia;

        /// <summary>
        /// Busy indicator from the host; it is switched on just before Refresh is queued.
        /// </summary>
        private readonly busyIndicatorView _busyLoader;
        private Grid _gFilter;
        private FilterCombo _comboFontSize;
        private FilterCombo _comboThemeFilter;

        /// <summary>
        /// Last width applied, so label widths are recalculated only when the width really changes
        /// and not on height-only allocations.
        /// </summary>
        private double _curWidth;

        public appsettingsDetailView(busyIndicatorView busyLoader)
        {
            _busyLoader = busyLoader;
        }

        /// <summary>
        /// Resizes the combo labels to a third of
        /// LayoutSettings.appContainerWidthCurrentWithFaktor; it reads that static value, not the
        /// width argument.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // A zero width comes from an early layout pass and is skipped; the null checks cover
            // size passes that run before loadDetailData has built the combos.
            if (width > 0 && width != _curWidth)
            {

                _curWidth = width;

                if (_comboFontSize != null) _comboFontSize.lbl.WidthRequest = LayoutSettings.appContainerWidthCurrentWithFaktor / 3.0;
                if (_comboThemeFilter != null) _comboThemeFilter.lbl.WidthRequest = LayoutSettings.appContainerWidthCurrentWithFaktor / 3.0;
            }
        }

        /// <summary>
        /// Builds the whole page on the main thread: each row is a two-column grid with a label on
        /// the left and a control on the right, and each is added with addContainer in display
        /// order.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, MasterDetailView.DetailLoadingData data)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Resets the page with the settings title before any row is added, so rows from an
                // earlier load are not left in place.
                LoadStartElements(null, AppResourceTexts.lblAppEinstellung);

                # region Schriftgröße
                // indexColFontSize counts the entries passed before the stored factor is found; it
                // becomes the combo's SelectedIndex.
                int indexColFontSize = 0;
                bool colFontSizeFound = false;

                // faktor schriftgröße
                var fontSizeFaktor = SqlDatabase.getSetting<double>(0, userSetting.SettingType.FontSizeFaktor, 1.0);

                List<ListBoxHelper.ListBoxEntry> listSourceFontSize = new List<ListBoxHelper.ListBoxEntry>();

                Dictionary<string, double> colFontSize = new Dictionary<string, double>();
                colFontSize.Add(AppResourceTexts.lblFontSmall, 0.875);
                colFontSize.Add(AppResourceTexts.lblFontNormal, 1.0);
                colFontSize.Add(AppResourceTexts.lblFontBig, 1.125);
                colFontSize.Add(AppResourceTexts.lblFontBigger, 1.25);

                foreach (KeyValuePair<string, double> kv in colFontSize)
                {
                    // Worked example: a stored 1.125 fails against 0.875 and 1.0 (index 1, then 2)
                    // and then matches, so the index stays at 2 (Big). Once found, the remaining
                    // entries are still added but no longer counted.
                    if (!colFontSizeFound && kv.Value != fontSizeFaktor) indexColFontSize++;
                    else colFontSizeFound = true;

                    listSourceFontSize.Add(new ListBoxHelper.ListBoxEntry { Value = kv.Value, Text = kv.Key });
                }

                // With no match the loop counts all four entries and ends at 4, which is out of
                // range, so the index falls back to 0, the first entry (0.875).
                if (!colFontSizeFound) indexColFontSize = 0; // default

                // Server-Table
                Grid containerConfigServerTable = new Grid
                {
                    Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                        LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                        LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                    }
                };

                _gFilter = containerConfigServerTable;
                _gFilter.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));

                // The font size row is shown only outside kiosk mode (KioskGnr 0); in kiosk mode
                // it appears only after the password step below.
                _gFilter.IsVisible = App.KioskGnr == 0;

                // combobox schriftgröße
                _comboFontSize = new FilterCombo(AppResourceTexts.lblFontSize, false, false, applyFilterText: true);
                _comboFontSize.ComboBoxSource = listSourceFontSize;
                // The source must be set before SelectedIndex, because the index refers to entries
                // in that list.
                _comboFontSize.SelectedIndex = indexColFontSize;
                _comboFontSize.lbl.WidthRequest = LayoutSettings.appContainerWidthCurrentWithFaktor / 3.0;

                _gFilter.Children.Add(_comboFontSize.lbl, 0, 0);
                _gFilter.Children.Add(_comboFontSize, 1, 0);

                addContainer(ContainerType.Content, _gFilter);

                // Saves the chosen factor under key 0, applies it to
                // LayoutSettings.fontSkaleFaktor so new layouts use it, then shows the busy loader
                // and queues Refresh on the main thread to rebuild the page.
                _comboFontSize.SelectionChanged += delegate
                {
                    fontSizeFaktor = (double)_comboFontSize.SelectedItem.Value;

                    SqlDatabase.setSetting(0, userSetting.SettingType.FontSizeFaktor, fontSizeFaktor);

                    LayoutSettings.fontSkaleFaktor = fontSizeFaktor;

                    if (App.KioskGnr > 0)
                    {
                        _busyLoader.setLoading(true);
                        Device.BeginInvokeOnMainThread(() => Refresh(null, null));
                    }
                    else
                    {
                        _busyLoader.setLoading(true);
                        Device.BeginInvokeOnMainThread(() => Refresh(null, null));
                    }
                };
                #endregion

                #region Design
                // Same index search as for font size, over the stored ThemeMode (0 automatic, 1
                // light, 2 dark); an unknown stored value ends at 3 and falls back to 0.
                int indexColDesign = 0;
                bool colThemeFound = false;

                // design / design / thema
                var themeMode = SqlDatabase.getSetting<int>(0, userSetting.SettingType.ThemeMode, 0); // 0 = automatisch, 1 hell = 1, 2 dunkel = 2

                List<ListBoxHelper.ListBoxEntry> listSourceTheme = new List<ListBoxHelper.ListBoxEntry>();

                Dictionary<string, int> colThemes = new Dictionary<string, int>();
                colThemes.Add(AppResourceTexts.lblDesignModeAutomatic, 0);
                colThemes.Add(AppResourceTexts.lblDesignModeHell, 1);
                colThemes.Add(AppResourceTexts.lblDesignModeDunkel, 2);

                foreach (KeyValuePair<string, int> kv in colThemes)
                {
                    if (!colThemeFound && kv.Value != themeMode) indexColDesign++;
                    else colThemeFound = true;

                    listSourceTheme.Add(new ListBoxHelper.ListBoxEntry { Value = kv.Value, Text = kv.Key });
                }

                if (!colThemeFound) indexColDesign = 0; // default

                #endregion

                #region ThemeMode

                // combobox design
                _comboThemeFilter = new FilterCombo(AppResourceTexts.lblDesign, false, false, applyFilterText: true);
                _comboThemeFilter.ComboBoxSource = listSourceTheme;
                _comboThemeFilter.SelectedIndex = indexColDesign;
                _comboThemeFilter.lbl.WidthRequest = LayoutSettings.appContainerWidthCurrentWithFaktor / 3.0;

                var gridDarkMode = new Grid
                {
                    Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                        LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                        LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                    }
                };
                gridDarkMode.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));

                gridDarkMode.IsVisible = App.KioskGnr == 0;

                gridDarkMode.Children.Add(_comboThemeFilter.lbl, 0, 0);
                gridDarkMode.Children.Add(_comboThemeFilter, 1, 0);

                addContainer(ContainerType.Content, gridDarkMode);

                // Stores the new mode, then works out the effective mode, applies it through
                // ThemeColor.Instance.ChangeMode, rebuilds the menu through OnReloadMenu and
                // forces a relayout of the root layout.
                _comboThemeFilter.SelectionChanged += delegate
                {
                    themeMode = (int)_comboThemeFilter.SelectedItem.Value;

                    // Rebinds the font size row's background to the theme colour so it follows the
                    // new theme.
                    _gFilter.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));

                    SqlDatabase.setSetting(0, userSetting.SettingType.ThemeMode, themeMode);

                    // The stored integer is cast straight to ThemeColor.ThemeMode, so the order of
                    // the colThemes values must match that enum.
                    ThemeColor.ThemeMode calculatedThemeMode = (ThemeColor.ThemeMode)themeMode;

                    // Automatic mode asks the device: if App.IsDarkMode() is true the effective
                    // mode becomes Dark; otherwise Device itself is passed to ChangeMode.
                    if (calculatedThemeMode == ThemeColor.ThemeMode.Device)
                    {
                        var isDarkMode = App.IsDarkMode();
                        if (isDarkMode == true) calculatedThemeMode = ThemeColor.ThemeMode.Dark;
                    }

                    ThemeColor.Instance.ChangeMode(calculatedThemeMode);

                    OnReloadMenu(null, null);

                    alRootLayout.ForceLayout();
                };
                #endregion

                #region Teltevia
                // The Teltevia row exists only when the app runs as a service outside kiosk mode,
                // and only if the instance config has a Gnr above 0 and DisableTeltevia set.
                if (App.KioskGnr == 0 && App.ApplicationRunAs == App.AppRunAs.service) //läuft im service (sync job)
                {
                    if (Tools.instanceConfig != null && Tools.instanceConfig.Gnr > 0 && Tools.instanceConfig.DisableTeltevia == true)
                    {
                        var grid = new Grid();
                        var gridLager = new Grid();
                        gridLager.HorizontalOptions = LayoutOptions.FillAndExpand;
                        gridLager.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        gridLager.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                        gridLager.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        grid = gridLager;

                        TextLabel lblDetailText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        lblDetailText.VerticalOptions = LayoutOptions.Center;
                        lblDetailText.Text = AppResourceTexts.lblShowTeltevia;
                        grid.Children.Add(lblDetailText, 0, 0);

                        PushSwitch sw = new PushSwitch(AppResourceTexts.lblShowTeltevia, null);
                        sw.VerticalOptions = LayoutOptions.Start;
                        sw.HorizontalOptions = LayoutOptions.End;
                        // Unlike the other switches, this setting is read and written under
                        // connection.Gnr rather than 0; it defaults to off.
                        sw.IsSwitchOn = SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.ShowTeltevia, false) ? itemBase.SwitchStatus.On : itemBase.SwitchStatus.Off;
                        sw.OnSwitchStatusChanged += (s, e) =>
                        {
                            // The new state is saved before OnEnableTelteVia is raised, so
                            // handlers that read the setting see the new value.
                            SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.ShowTeltevia, e.NewState);
                            this.OnEnableTelteVia(null, e);
                        };

                        grid.Children.Add(sw, 1, 0);

                        addContainer(ContainerType.Content, grid);
                    }
                }
                #endregion

                #region Cache aktivieren
                var gridCacheGrid = new Grid();
                gridCacheGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                gridCacheGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                gridCacheGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                gridCacheGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var gridCache = gridCacheGrid;

                // Hidden until the version row is tapped enough times.
                gridCache.IsVisible = false;

                TextLabel lblDetailTextCache = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                lblDetailTextCache.VerticalOptions = LayoutOptions.Center;
                lblDetailTextCache.Text = AppResourceTexts.lblCacheAktivieren;
                gridCache.Children.Add(lblDetailTextCache, 0, 0);

                PushSwitch swEnableCache = new PushSwitch(AppResourceTexts.lblCacheAktivieren, null);
                swEnableCache.VerticalOptions = LayoutOptions.Start;
                swEnableCache.HorizontalOptions = LayoutOptions.End;
                // Caching defaults to on when nothing is stored.
                swEnableCache.IsSwitchOn = SqlDatabase.getSetting(0, userSetting.SettingType.EnableCaching, true) ? itemBase.SwitchStatus.On : itemBase.SwitchStatus.Off;
                swEnableCache.OnSwitchStatusChanged += (s, e) =>
                {
                    SqlDatabase.setSetting(0, userSetting.SettingType.EnableCaching, e.NewState);
                    // Besides saving, this sets HttpRequest.EnableCaching so the change takes
                    // effect at once, without a restart.
                    HttpRequest.EnableCaching = e.NewState;
                    swEnableCache.ForceLayout();
                };

                gridCache.Children.Add(swEnableCache, 1, 0);
                #endregion

                #region Client-Version
                var containerVersion = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                    }
                };

                TextLabel lblVersionText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                lblVersionText.Text = AppResourceTexts.lblVersion;

                // IfVersion is shown one character per segment: for example, "123" is displayed as
                // "1.2.3".
                var version = Gem2GoHttpConnection.IfVersion;
                TextLabel lblVersion = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                lblVersion.HorizontalTextAlignment = TextAlignment.End;
                char[] chars = version.ToCharArray();
                lblVersion.Text = string.Join(".", chars);

                containerVersion.Children.Add(lblVersionText, 0, 0);
                containerVersion.Children.Add(lblVersion, 1, 0);

                // The version row is added before the cache row, so the hidden cache switch
                // appears below the version when revealed.
                addContainer(ContainerType.Content, containerVersion);
                addContainer(ContainerType.Content, gridCache);
                #endregion

                #region Device
                // Stays null when there is no device id; the tap handler tests for null, so
                // without an id the device row and the rows it reveals stay hidden.
                Grid detailDevice = null;

                if (!string.IsNullOrEmpty(Gem2GoHttpConnection.AppUniqueDeviceId))
                {
                    var gridDevice = new Grid();
                    gridDevice.HorizontalOptions = LayoutOptions.FillAndExpand;
                    gridDevice.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                    gridDevice.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    gridDevice.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    detailDevice = gridDevice;

                    detailDevice.IsVisible = false;

                    TextLabel lblDevice = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    lblDevice.Text = AppResourceTexts.lblDevice;


                    TextLabel lblDeviceDetail = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    lblDeviceDetail.Text = Gem2GoHttpConnection.AppUniqueDeviceId;
                    lblDeviceDetail.HorizontalTextAlignment = TextAlignment.End;

                    // Tapping the device id copies it to the clipboard.
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    tapGestureRecognizer.Tapped += (s, e) =>
                    {
                        CopyToClipboard(lblDeviceDetail.Text);
                    };

                    lblDeviceDetail.GestureRecognizers.Add(tapGestureRecognizer);

                    detailDevice.Children.Add(lblDevice, 0, 0);
                    detailDevice.Children.Add(lblDeviceDetail, 1, 0);

                    addContainer(ContainerType.Content, detailDevice);
                }
                #endregion

                #region ClearCache

                var gridClearCache = new Grid();
                gridClearCache.HorizontalOptions = LayoutOptions.FillAndExpand;
                gridClearCache.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                gridClearCache.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                gridClearCache.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Hidden by default; outside kiosk mode the tap handler never reveals it, while
                // the kiosk password path does.
                gridClearCache.IsVisible = false;

                TextLabel lblClearCache = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                lblClearCache.Text = "Cache automatisch löschen";
                lblClearCache.VerticalOptions = LayoutOptions.Center;
                gridClearCache.Children.Add(lblClearCache, 0, 0);

                PushSwitch swEnableClearCache = new PushSwitch("Cache automatisch löschen", null);
                swEnableClearCache.VerticalOptions = LayoutOptions.Start;
                swEnableClearCache.HorizontalOptions = LayoutOptions.End;
                swEnableClearCache.IsSwitchOn = SqlDatabase.getSetting(0, userSetting.SettingType.ClearCacheAutomatically, false) ? itemBase.SwitchStatus.On : itemBase.SwitchStatus.Off;
                swEnableClearCache.OnSwitchStatusChanged += (s, e) =>
                {
                    // Only stores the flag; nothing on this page acts on it.
                    SqlDatabase.setSetting(0, userSetting.SettingType.ClearCacheAutomatically, e.NewState);
                };

                gridClearCache.Children.Add(swEnableClearCache, 1, 0);

                addContainer(ContainerType.Content, gridClearCache);
                #endregion
                #region TestUrl
                var gridTestUrl = new Grid();
                gridTestUrl.HorizontalOptions = LayoutOptions.FillAndExpand;
                gridTestUrl.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                gridTestUrl.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                gridTestUrl.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Revealed only after many taps on the version row (see the tap handler below).
                gridTestUrl.IsVisible = false;

                TextLabel lblDetailTextTestUrl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                lblDetailTextTestUrl.VerticalOptions = LayoutOptions.Center;
                lblDetailTextTestUrl.Text = "Verbindung über Testsystem";
                gridTestUrl.Children.Add(lblDetailTextTestUrl, 0, 0);

                PushSwitch swEnableTestUrl = new PushSwitch("Verbindung über Testsystem", null);
                swEnableTestUrl.VerticalOptions = LayoutOptions.Start;
                swEnableTestUrl.HorizontalOptions = LayoutOptions.End;
                swEnableTestUrl.IsSwitchOn = SqlDatabase.getSetting(0, userSetting.SettingType.UseTestserverUrl, false) ? itemBase.SwitchStatus.On : itemBase.SwitchStatus.Off;
                swEnableTestUrl.OnSwitchStatusChanged += (s, e) =>
                {
                    // Only the stored flag changes here; this page does not switch the active
                    // connection.
                    SqlDatabase.setSetting(0, userSetting.SettingType.UseTestserverUrl, e.NewState);
                    swEnableTestUrl.ForceLayout();
                };

                gridTestUrl.Children.Add(swEnableTestUrl, 1, 0);
                addContainer(ContainerType.Content, gridTestUrl);
                #endregion
                #region BatteryOptimization

                if (App.KioskGnr == 0)
                {
                    // Shown only on Android API level 23 or higher outside kiosk mode; the text
                    // takes the app title as its format argument.
                    if (Device.RuntimePlatform == "Android" && App.SDKVersion() >= 23)
                    {
                        var lblBatteryOptimization = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                        lblBatteryOptimization.Text = string.Format(AppResourceTexts.lblBatteryOptimization, AppResourceTexts.appTitle);

                        addContainer(ContainerType.Content, lblBatteryOptimization, null, null, null);

                        var btnBattOptim = LayoutSettings.getLayoutButton();
                        btnBattOptim.Text = AppResourceTexts.btnBatterieOptimierung;

                        btnBattOptim.Clicked += async (sender, e) =>
                        {
                            App.RedirectToBatteryOptimization();
                        };

                        addContainer(ContainerType.Content, btnBattOptim, null, null, null);
                    }
                }
                #endregion
                // The rest of the page, from here to the update button, exists only in kiosk mode
                // on Android and starts hidden.
                TextLabel lblKioskStats = null;
                if (App.KioskGnr > 0 && Device.RuntimePlatform == "Android")
                {
                    lblKioskStats = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    // The text is built once at load, so the player number and aliveTrigger show
                    // their values at that moment and are not updated later.
                    lblKioskStats.Text = "Playeronr: " + SqlDatabase.getSetting<int>(0, userSetting.SettingType.KioskPlayerOnr, 0).ToString() + ", Service running: " + Tools.aliveTrigger.ToString();
                    lblKioskStats.HorizontalTextAlignment = TextAlignment.Start;
                    lblKioskStats.IsVisible = false;
                    addContainer(ContainerType.Content, lblKioskStats, null, null, null);
                }
                Button btnClearCache = null;
                #region Cache löschen
                if (App.KioskGnr > 0 && Device.RuntimePlatform == "Android")
                {
                    btnClearCache = LayoutSettings.getLayoutButton();
                    btnClearCache.IsVisible = false;
                    btnClearCache.Text = "Cache löschen";
                    // Clears the file cache when clicked; the visibility rules are the same as for
                    // the kiosk stats label.
                    btnClearCache.Clicked += async (sender, e) => FileInfo.ClearCache();
                    addContainer(ContainerType.Content, btnClearCache, null, null, null);
                }
                #endregion

                #region update app
                // Opens the app update page; it is created only in kiosk mode on Android and
                // becomes visible only after the password is entered.
                Button btnUpdateApp = null;
                if (App.KioskGnr > 0 && Device.RuntimePlatform == "Android")
                {
                    btnUpdateApp = LayoutSettings.getLayoutButton();
                    btnUpdateApp.IsVisible = false;
                    btnUpdateApp.Text = "App aktualisieren";
                    btnUpdateApp.Clicked += async (sender, e) => App.RedirectToUpdateApp();
                    addContainer(ContainerType.Content, btnUpdateApp, null, null, null);
                }
                #endregion

                // Tap counter shared by the handler below; it counts taps on the version row for
                // the whole life of this page build.
                int clicked = 0;
                TapGestureRecognizer gRecSecretFunctions = new TapGestureRecognizer();
                // The device check runs on every tap before the counter is raised. Trace: taps 1
                // to 4 raise clicked to 4, so tap 5 sees clicked greater than 3 and reveals the
                // device rows. On tap 20, clicked is 19, which is greater than 18, so the test URL
                // row is shown and the counter is not raised on that tap.
                gRecSecretFunctions.Tapped += (object sender, EventArgs ev) =>
                {
                    // It fires only while the device row is still hidden, so in kiosk mode every
                    // tap from the fifth on opens the password dialog until the password is
                    // accepted.
                    if (detailDevice != null && detailDevice.IsVisible == false && clicked > 3)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // In kiosk mode a password guards all hidden rows; outside kiosk mode
                            // only the cache and device rows are shown, with no prompt.
                            if (App.KioskGnr > 0)
                            {
                                // The buttons depend on the platform (Yes|No on the first two,
                                // Cancel|Ok on the third), and only an Ok result is acted on
                                // below.
                                App.GetPasswordDialog(AppResourceTexts.dlgTitleNote, "Geben Sie das Passwort ein", DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Cancel | App.MessageBoxButtons.Ok), (s, e) =>
                                {
                                    if (e.ButtonClicked == App.MessageBoxButtons.Ok)
                                    {
                                        // The entered text must match a fixed string exactly; a
                                        // match reveals every kiosk-only control, and the nullable
                                        // ones are checked because they exist only on Android.
                                        if (e.Text == "<KIOSK_PASSWORD>")
                                        {
                                            gridCache.IsVisible = true;
                                            detailDevice.IsVisible = true;
                                            gridClearCache.IsVisible = true;
                                            if (lblKioskStats != null) lblKioskStats.IsVisible = true;
                                            if (btnClearCache != null) btnClearCache.IsVisible = true;
                                            if (btnUpdateApp != null) btnUpdateApp.IsVisible = true;
                                            _gFilter.IsVisible = true;
                                            gridDarkMode.IsVisible = true;
                                        }
                                        else
                                        {
                                            // Any other text shows an error dialog, and the rows
                                            // stay hidden until a later tap tries again.
                                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, "Das eingegebene Passwort ist ungültig!", App.MessageBoxButtons.Ok);
                                        }
                                    }
                                });
                            }
                            else
                            {
                                gridCache.IsVisible = true;
                                detailDevice.IsVisible = true;
                            }
                        });
                    }

                    // A separate threshold from the device check: the test URL switch needs twenty
                    // taps in total and is shown in both modes.
                    if (gridTestUrl.IsVisible == false && clicked > 18)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            gridTestUrl.IsVisible = true;
                        });
                    }
                    else clicked++;
                };

                // The recognizer is attached to the whole version row, so taps on either the label
                // or the version number are counted.
                containerVersion.GestureRecognizers.Add(gRecSecretFunctions);
            });
        }

        /// <summary>
        /// Returns a handler that accepts a server certificate only when the TLS validation reports
        /// SslPolicyErrors.None and rejects it in every other case.
        /// </summary>
        private HttpClientHandler ClientHandler()
        {
            return new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, cetChain, policyErrors) =>
                {
                    return policyErrors == SslPolicyErrors.None;
                }
            };
        }
    }
}
