/*
 * Builds the offline-settings panel and runs the background download that fills the caches for
 * offline use. CreateView makes the switches, the progress bar and the start and stop buttons. A
 * start tap creates ctsMapDownload, calls Start and polls UpdateProgress; a stop tap or a finished
 * run ends in Stop, which restores the panel and the saved offline setting. Start's task works
 * through four stacks, one entry per pass: base map tiles, map items, filtered tile lists and map
 * icons. Map items and lists go through DownloadListData, which fetches each list or detail,
 * preloads its images through LoadImage and recurses into linked entries, with the shared
 * iterations counter limiting the depth.
 */
using FFImageLoading;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Gem2Go.views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// One instance holds the panel controls, the state of the running download and the connection
    /// the panel was built for. CreateView must run before Start, because Start uses connection and
    /// ctsMapDownload without checking them for null.
    /// </summary>
    public class OfflineDownloader
    {
        /// <summary>
        /// Fraction of the run that is done, from 0 to 1. Start's task writes it and UpdateProgress
        /// copies it to the bar. UpdateProgress treats a value of 1 or more as a finished run.
        /// </summary>
        public float progress;
        /// <summary>
        /// True from a start tap until Stop. While it is set, the offline switch cannot turn
        /// offline mode on, and CreateView keeps the photo switch hidden.
        /// </summary>
        public bool isRunning;
        public StackLayout slMain;
        /// <summary>
        /// Refers to the first grid only until CreateView reassigns it. After CreateView returns,
        /// it holds the second grid with the title, the progress row and the start frame.
        /// </summary>
        public Grid gridMap;
        PushSwitch swEnableFotos;
        TextLabel lblEnableFotos;

        public StackLayout slDownloadMapdata;
        public Grid gridProgress;
        public Frame frame;
        TextLabel tlDownloadMapdata;
        GradientProgressBar progressBar;

        /// <summary>
        /// One token is shared by the download loop, the progress interval and every
        /// DownloadListData call, so cancelling it ends all three. Each start tap replaces it with
        /// a fresh source.
        /// </summary>
        public CancellationTokenSource ctsMapDownload;
        /// <summary>
        /// When this is false, LoadImage fetches only for calls that pass forceDownload, which the
        /// loop does for map icons, so photos are skipped. LoadImage reads it on every call, so a
        /// change takes effect mid-run.
        /// </summary>
        public bool DownloadFotos = false;
        /// <summary>
        /// When true, PreFilterFunc keeps only the tile kinds it lists; when false, every stored
        /// tile list is downloaded.
        /// </summary>
        public bool filterKachelList = true;

        /// <summary>
        /// Set in CreateView. Its Gnr and SprachId decide whether an existing panel can be reused,
        /// Start and Stop switch its ForceCaching, and every request in this class goes through it.
        /// </summary>
        zentero.data.Gem2GoHttpConnection connection;

        /// <summary>
        /// Returns the cached panel when it was built for the same Gnr and SprachId; otherwise it
        /// resets state and builds a new panel. The tap and switch handlers attached here close
        /// over this instance's fields, so the returned layout stays tied to this downloader.
        /// </summary>
        public StackLayout CreateView(zentero.data.Gem2GoHttpConnection mainConnection)
        {
            // Reuse needs matching ids and an existing panel. A change of either id always
            // rebuilds the panel.
            if (connection != null && connection.Gnr == mainConnection.Gnr && connection.SprachId == mainConnection.SprachId && slMain != null)
                return slMain;

            // Stop runs while connection still holds the old value, so it restores offline mode
            // and clears ForceCaching on the previous connection before the new one is taken.
            if (ctsMapDownload != null)
                ctsMapDownload.Cancel();

            Stop();

            connection = mainConnection;

            slMain = new StackLayout();

            // First grid: column 0 holds the labels and the auto-width column 1 holds the
            // switches. Only rows 0 and 1 get children.
            gridMap = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            TextLabel tlOfflineVerwenden = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            tlOfflineVerwenden.VerticalOptions = LayoutOptions.Center;
            tlOfflineVerwenden.Text = AppResourceTexts.lblAppOfflineVerwenden;

            gridMap.Children.Add(tlOfflineVerwenden, 0, 0);

            PushSwitch swOfflineVerwenden = new PushSwitch(null, null, false)
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center
            };
            // The offline flag is read from setting 0, not from connection.Gnr, so it is shared
            // across connections. It defaults to false when nothing is stored.
            swOfflineVerwenden.IsSwitchOn = SqlDatabase.getSetting(0, userSetting.SettingType.EnableOfflineMode, false) ? itemBase.SwitchStatus.ON : itemBase.SwitchStatus.OFF;
            swOfflineVerwenden.OnSwitchStatusChanged += delegate(object s, PushSwitchSwitchedEventArgs e)
                {
                    // Every change is saved at once under the same setting 0 that Stop later reads
                    // back.
                    SqlDatabase.setSetting(0, userSetting.SettingType.EnableOfflineMode, e.NewState);
                    // While a download runs, offline mode is kept off so that requests reach the
                    // network. The new choice is still saved, and Stop applies it from the setting
                    // when the run ends.
                    if (isRunning)
                        HttpRequest.EnableOfflineMode = false;
                    else
                        HttpRequest.EnableOfflineMode = e.NewState;
                };
            gridMap.Children.Add(swOfflineVerwenden, 1, 0);

            lblEnableFotos = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            lblEnableFotos.VerticalOptions = LayoutOptions.Center;
            lblEnableFotos.Text = AppResourceTexts.lblOfflineFotosDownload;
            // Hidden at first; the branch below shows it only when no run is active.
            lblEnableFotos.IsVisible = false;

            gridMap.Children.Add(lblEnableFotos, 0, 1);


            swEnableFotos = new PushSwitch(null, null, false) { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center };
            // If the panel is rebuilt during a run, the photo switch and its label stay hidden
            // until Stop or the stop tap shows them again.
            if (isRunning)
                swEnableFotos.IsVisible = lblEnableFotos.IsVisible = false;
            else
            {
                // Reflects the current DownloadFotos value, because the field outlives rebuilt
                // panels.
                swEnableFotos.IsSwitchOn = DownloadFotos ? itemBase.SwitchStatus.ON : itemBase.SwitchStatus.OFF;
                swEnableFotos.IsVisible = lblEnableFotos.IsVisible = true;
            }

            gridMap.Children.Add(swEnableFotos, 1, 1);


            slMain.Children.Add(gridMap);

            // Only the field changes here and nothing is persisted, so the choice lasts only as
            // long as this instance.
            swEnableFotos.OnSwitchStatusChanged += delegate(object s, PushSwitchSwitchedEventArgs e)
                {
                    DownloadFotos = e.NewState;
                };



            // The first grid is already in slMain, so the field can now hold the second grid. Row
            // 0 gets the title, row 1 the progress row and row 2 the start frame.
            gridMap = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition()
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            gridMap.RowSpacing = 20;

            slDownloadMapdata = new StackLayout();
            slDownloadMapdata.Orientation = StackOrientation.Vertical;
            slDownloadMapdata.VerticalOptions = LayoutOptions.Center;
            tlDownloadMapdata = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            tlDownloadMapdata.Text = AppResourceTexts.lblDownloadMapdata;
            TextLabel tlDownloadMapdataDescription = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
            tlDownloadMapdataDescription.Text = AppResourceTexts.lblAppOfflineVerwendenDescription;

            // The last run time is stored per connection.Gnr as UTC ticks. A value of 0 means no
            // run is recorded, and the plain title is kept.
            long lastDownloadTicks = SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.DOWNLOAD_MAP_DATA_TICKS, (long)0);
            if (lastDownloadTicks > 0)
            {
                DateTime dtLastDownload = new DateTime(lastDownloadTicks, DateTimeKind.Utc);
                // The stored UTC ticks are shown in local time. For example, a run recorded at
                // 14:05:09 UTC is shown in a UTC+2 zone as " (" + lblLast + ": dd.MM.yyyy
                // 16:05:09)" after the title.
                tlDownloadMapdata.Text += " (" + AppResourceTexts.lblLast + ": " + dtLastDownload.ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss") + ")";
            }

            slDownloadMapdata.Children.Add(tlDownloadMapdata);
            slDownloadMapdata.Children.Add(tlDownloadMapdataDescription);

            // The star column lets the bar take the remaining width, and the auto column fits the
            // stop icon.
            gridProgress = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            gridProgress.ColumnSpacing = 30;

            StackLayout slProgress = new StackLayout();

            // Percentage holds the same 0–1 fraction as progress; UpdateProgress copies progress
            // into it on each poll.
            progressBar = new GradientProgressBar()
            {
                Percentage = 0,
                BarBackgroundColor = Color.LightGray,
                CornerRadius = 5,
                GradientStartColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ImageBorderColor),
                GradientEndColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ImageBorderColor),
                HeightRequest = 30,
                TextColor = Color.White,
                AlternativeTextColor = Color.Black,
                FontSize = 18,
                VerticalOptions = LayoutOptions.Center,
            };

            slProgress.Children.Add(progressBar);
            gridProgress.Children.Add(progressBar, 0, 0);

            FontAwesomeIconTextLabel faStop = new FontAwesomeIconTextLabel();
            faStop.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
            // The icon size follows the container height. For example, a height of 800 gives 800 *
            // 0.041 = 32.8.
            faStop.CustomFontSize = LayoutSettings.appContainerHeight * 0.041;
            faStop.VerticalOptions = LayoutOptions.Center;
            faStop.Text = FontAwesome.FAStopCircle;
            faStop.TextColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorAction);
            faStop.AltText = AppResourceTexts.lblSnStop;
            gridProgress.Children.Add(faStop, 1, 0);

            slMain.Children.Add(gridProgress);

            // The frame acts as the start button; its tap handler is attached below.
            frame = new Frame();
            frame.BackgroundColor = Color.LightGray;

            StackLayout sl = new StackLayout();
            sl.Orientation = StackOrientation.Horizontal;
            frame.WidthRequest = LayoutSettings.appContainerWidth * 0.95;

            TextLabel lblIcon = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelRatingSolidStar);
            lblIcon.Text = FontAwesome.FADownload;
            // The star label's font size is divided by 1.5 on iOS and by 2 elsewhere, and the
            // download text then reuses that size. For example, 30 becomes 20 on iOS and 15 on
            // other platforms.
            lblIcon.CustomFontSize = lblIcon.CustomFontSize / (Device.RuntimePlatform == "iOS" ? 1.5 : 2);
            sl.Children.Add(lblIcon);

            TextLabel lblDownlaod = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
            lblDownlaod.CustomFontSize = lblIcon.CustomFontSize;
            lblDownlaod.Text = AppResourceTexts.lblDownloadStart;
            sl.Children.Add(lblDownlaod);
            sl.HorizontalOptions = LayoutOptions.Center;
            frame.Content = sl;

            // Idle state: the start frame is shown and the progress row is hidden. The tap
            // handlers and Stop switch these two back and forth.
            frame.IsVisible = true;
            gridProgress.IsVisible = false;

            // Tapped Start


            TapGestureRecognizer tapGestureRecognizerStart = new TapGestureRecognizer();

            // The start handler hides the photo switch, prepares a new token, starts the run and
            // begins polling.
            tapGestureRecognizerStart.Tapped += (s, e) =>
            {
                // A tap during a run does nothing, so two runs cannot be started from the panel at
                // once.
                if (!isRunning)
                {
                    swEnableFotos.IsVisible = lblEnableFotos.IsVisible = false;

                    // Any source left from an earlier run is cancelled before it is replaced, so
                    // its interval and loop stop instead of continuing to write progress.
                    if (ctsMapDownload != null)
                        ctsMapDownload.Cancel();

                    // This must be assigned before Start, because Start's task reads
                    // ctsMapDownload for its token and for its loop test.
                    ctsMapDownload = new CancellationTokenSource();

                    isRunning = true;

                    progressBar.Percentage = 0;

                    // Start runs before the interval is registered, so progress is already back to
                    // 0. Otherwise the 1 left by Stop could be read by UpdateProgress as a
                    // finished run.
                    Start();

                    // UpdateProgress is passed with 500 and the run's token, which is the same
                    // token that ends Start's loop.
                    App.SetIntervalAsync(UpdateProgress, 500, ctsMapDownload.Token);

                    // Visibility changes are posted to the main thread because the tap may end up
                    // on another thread's work.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        frame.IsVisible = false;
                        gridProgress.IsVisible = true;
                    });
                }
            };
            frame.GestureRecognizers.Add(tapGestureRecognizerStart);


            // Tapped Stop

            TapGestureRecognizer tapGestureRecognizerStop = new TapGestureRecognizer();

            // The stop handler works even when no run exists: it cancels whatever source is
            // present and then resets the panel.
            tapGestureRecognizerStop.Tapped += (s, e) =>
            {
                // Cancelling first ends the loop and the progress interval; the panel reset and
                // Stop then run on the main thread.
                if (ctsMapDownload != null)
                    ctsMapDownload.Cancel();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // DownloadFotos is read again here, because the switch may have changed it
                    // before the run started.
                    swEnableFotos.IsSwitchOn = DownloadFotos ? itemBase.SwitchStatus.ON : itemBase.SwitchStatus.OFF;
                    swEnableFotos.IsVisible = lblEnableFotos.IsVisible = true;

                    frame.IsVisible = true;
                    gridProgress.IsVisible = false;

                    Stop();
                });
            };
            faStop.GestureRecognizers.Add(tapGestureRecognizerStop);


            gridMap.Children.Add(slDownloadMapdata, 0, 0);
            gridMap.Children.Add(gridProgress, 0, 1);
            gridMap.Children.Add(frame, 0, 2);


            slMain.Children.Add(gridMap);

            return slMain;
        }

        /// <summary>
        /// Polled during a run. It copies progress into the bar and, once the value reaches 1,
        /// treats the run as finished: it cancels the token, records the finish time for
        /// connection.Gnr and resets the panel through Stop on the main thread. It does nothing
        /// before CreateView has built the bar.
        /// </summary>
        public void UpdateProgress()
        {
            if (progressBar != null)
            {
                progressBar.Percentage = progress;
                // The test reads back the bar rather than the field, so it uses the value that was
                // just assigned.
                if (progressBar.Percentage >= 1)
                {
                    // Cancelling here is what ends Start's loop after that loop has marked
                    // everything done; without this the loop keeps idling.
                    if (ctsMapDownload != null)
                        ctsMapDownload.Cancel();

                    progressBar.Percentage = 0;

                    // The time is stored as UTC ticks under the same setting that CreateView
                    // reads, so the next panel that is built shows this time.
                    SqlDatabase.setSetting<long>(connection.Gnr, userSetting.SettingType.DOWNLOAD_MAP_DATA_TICKS, DateTime.UtcNow.Ticks);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        tlDownloadMapdata.Text = AppResourceTexts.lblDownloadMapdata;

                        // The title is rebuilt the same way CreateView builds it, but from a fresh
                        // UtcNow, so the shown time can differ by a moment from the stored ticks.
                        DateTime dtLastDownload = new DateTime(DateTime.UtcNow.Ticks, DateTimeKind.Utc);
                        tlDownloadMapdata.Text += " (" + AppResourceTexts.lblLast + ": " + dtLastDownload.ToLocalTime().ToString("dd.MM.yyyy HH:mm:ss") + ")";

                        Stop();
                    });
                }
            }
        }

        /// <summary>
        /// Returns the panel and the shared state to idle. Each control is checked for null because
        /// CreateView calls this before any control exists. It does not cancel ctsMapDownload;
        /// callers that end a run cancel the token themselves.
        /// </summary>
        public void Stop()
        {
            if (swEnableFotos != null)
            {
                swEnableFotos.IsSwitchOn = DownloadFotos ? itemBase.SwitchStatus.ON : itemBase.SwitchStatus.OFF;
                swEnableFotos.IsVisible = lblEnableFotos.IsVisible = true;
            }

            if (frame != null)
            {
                frame.IsVisible = true;
            }

            if (gridProgress != null)
            {
                gridProgress.IsVisible = false;
            }

            if (connection != null)
            {
                // Offline mode goes back to the saved setting, which the switch may have changed
                // during the run.
                HttpRequest.EnableOfflineMode = SqlDatabase.getSetting(0, userSetting.SettingType.EnableOfflineMode, false);
                connection.ForceCaching = false;
            }

            isRunning = false;
            // progress is left at 1 and iterations at 0. Start sets progress back to 0 when a new
            // run begins.
            progress = 1;
            iterations = 0;
        }

        /// <summary>
        /// Switches the connection to forced caching with offline mode off, then runs the download
        /// on a long-running task. If showPopup is false, the finish dialog is skipped and the task
        /// calls UpdateProgress itself. When lat and lng are both given and are not NaN, base map
        /// tiles around that point are added. Requires connection and ctsMapDownload to be set.
        /// </summary>
        public void Start(bool showPopup = true, double lat = double.MinValue, double lng = double.MinValue)
        {
            // ForceCaching stays on until Stop. Offline mode is forced off so that every request
            // goes to the network during the run.
            connection.ForceCaching = true;
            HttpRequest.EnableOfflineMode = false;

            isRunning = true;
            progress = 0;

            // The task is started with the run's token, so a source that is already cancelled at
            // this point keeps the body from running at all.
            Task.Factory.StartNew(async () =>
            {
                int count = 0;
                int _downloads = 0;
                // Each source becomes a stack. A Stack built from a list pops its last element
                // first, so each source is handled in reverse order.
                List<zentero.data.json.jsonDataList> _stackPics = new List<zentero.data.json.jsonDataList>();
                Stack<BaseMapTileProvider.Tile> _pointsMapOffline = new Stack<BaseMapTileProvider.Tile>();
                Stack<zentero.data.json.jsonSuche> stackMaps = new Stack<zentero.data.json.jsonSuche>();
                Stack<zentero.data.sql.menuItem> stackLists = new Stack<zentero.data.sql.menuItem>();
                Stack<zentero.data.json.jsonDataList> stackMapIcons = new Stack<zentero.data.json.jsonDataList>();

                #region Fotos

                // MapData
                List<zentero.data.json.jsonSuche> mapItems = connection.getDataList<zentero.data.json.jsonSuche>("suchekarte", null).Result;

                // Map items come from the suchekarte list, fetched synchronously on this task. A
                // null result leaves the map stack and the picture list empty.
                if (mapItems != null)
                {
                    stackMaps = new Stack<zentero.data.json.jsonSuche>(mapItems);

                    // Item photos are added only if photos were enabled when the run started,
                    // while map icons below are always added. Both go into _stackPics as
                    // jsonDataList entries whose foto holds the URL.
                    if (DownloadFotos)
                        _stackPics.AddRange(
                            stackMaps
                                .Where(w => !string.IsNullOrEmpty(w.foto))
                                .Select(s => new jsonDataList() {
                        foto = s.foto
                    }).Distinct().ToList());

                    _stackPics.AddRange(
                        stackMaps
                            .Where(w => !string.IsNullOrEmpty(w.mapicon))
                            .Select(s => new jsonDataList() {
                        foto = s.mapicon
                    }).Distinct().ToList());
                }

                // Lists
                List<zentero.data.sql.menuItem> mapLists = SqlDatabase.gemeindeKachelGetList(connection.Gnr);

                if (mapLists != null)
                {
                    // PreFilterFunc narrows the stored tile lists unless filterKachelList is
                    // false.
                    mapLists = mapLists.Where(w => PreFilterFunc(w)).ToList();
                    stackLists = new Stack<zentero.data.sql.menuItem>(mapLists);
                }

                if (_stackPics.Any())
                {
                    // The icon stack stays empty when no photo or icon URL was found.
                    stackMapIcons = new Stack<zentero.data.json.jsonDataList>(_stackPics);
                }

                #endregion Fotos

                // Base: AppResourceTexts.basemapUrl

                string _baseUrl = AppResourceTexts.basemapUrl;

                _pointsMapOffline = new Stack<BaseMapTileProvider.Tile>();

                // Tiles are computed only when both coordinates were passed and are numbers. The
                // default value double.MinValue means no coordinate, as in the start tap's call to
                // Start.
                if (lat != double.MinValue && !double.IsNaN(lat) && lng != double.MinValue && !double.IsNaN(lng))
                {
                    // Computes two corner points at distance 5 from the center: bearing 45 moves
                    // north-east and bearing 225 moves south-west. For example, from 0,0 each
                    // corner lies about 0.0318 degrees away in both latitude and longitude.
                    var downLeft = MaxLatLongOnBearing(lat, lng, 45, 5);
                    var upRight = MaxLatLongOnBearing(lat, lng, 225, 5);

                    // Each row is a longitude, latitude pair, with the 225-degree point first and
                    // the 45-degree point second. GetTiles receives the array this way, together
                    // with 8 and 16.
                    double[,] latLongRect = { { upRight.Longitude, upRight.Latitude }, { downLeft.Longitude, downLeft.Latitude } };

                    _pointsMapOffline = new Stack<BaseMapTileProvider.Tile>(new BaseMapTileProvider().GetTiles(
                        latLongRect
                        , 8
                        , 16));
                }

                // Total number of steps for progress; a list counts five, as its branch below
                // advances by five. For example, 20 tiles, 3 map items, 2 lists and 5 icons give
                // 38. Every division below follows a pop, so a total of 0 is never divided by.
                _downloads = _pointsMapOffline.Count + stackMaps.Count + stackLists.Count * 5 + stackMapIcons.Count;

                bool blnNotified = false;

                // One entry is handled per pass, in a fixed order: all tiles, then map items, then
                // lists, then icons. The loop checks cancellation between entries, and
                // DownloadListData also checks it on each call.
                while (!ctsMapDownload.IsCancellationRequested)
                {
                    if (_pointsMapOffline != null && _pointsMapOffline.Any())
                    {
                        BaseMapTileProvider.Tile
                            _t = _pointsMapOffline.Pop();

                        // The basemap URL template gets the tile's z, x and y put in place of its
                        // placeholders.
                        string
                            _tileUrl = _baseUrl
                            .Replace("{z}", _t.z.ToString())
                            .Replace("{x}", _t.x.ToString())
                            .Replace("{y}", _t.y.ToString());

                        App.SaveImage(_tileUrl);

                        // count++ yields the value before the increment, so the entry just handled
                        // is not yet counted. For example, with a total of 30 the first tile
                        // reports 0/30 and the tenth 9/30.
                        this.progress = count++ / (float)_downloads;
                    }
                    else if (stackMaps != null && stackMaps.Any())
                    {
                        // Each map item counts as one step, even though DownloadListData may
                        // recurse through many linked entries for it.
                        DownloadMapData(stackMaps.Pop());
                        this.progress = count++ / (float)_downloads;
                    }
                    else if (stackLists != null && stackLists.Any())
                    {
                        DownloadListData(stackLists.Pop());

                        // A list advances count by five, and this branch divides after adding,
                        // unlike the other branches.
                        count += 5;

                        this.progress = count / (float)_downloads;
                    }
                    else if (stackMapIcons != null && stackMapIcons.Any())
                    {
                        // forceDownload makes icons load even when photos are off, and isIcon
                        // gives them the longer cache time.
                        LoadImage(stackMapIcons.Pop().foto, true, true);

                        this.progress = count++ / (float)_downloads;
                    }
                    else
                    {
                        // All stacks are empty: progress is pinned to 1 and the recursion counter
                        // is reset. The loop then idles, repeating this branch, until the token is
                        // cancelled by UpdateProgress or the stop tap.
                        this.progress = 1;

                        iterations = 0;

                        // blnNotified limits the finish dialog to one showing per run, even though
                        // this branch repeats on every pass.
                        if (!blnNotified && showPopup)
                            Device.BeginInvokeOnMainThread(() =>
                                {
                                    // This code will run on the main thread.
                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.lblDownloadFinished, App.MessageBoxButtons.Ok, null);
                                });

                        blnNotified = true;

                        // With showPopup false, the task calls UpdateProgress itself on every idle
                        // pass. If no bar has been built, that call does nothing and the loop
                        // keeps going until the token is cancelled.
                        if (!showPopup)
                            UpdateProgress();
                    }

                    zentero.data.Logger.Log("Download running");
                }

                // Reached only after cancellation. It leaves progress and iterations in the same
                // state that Stop sets.
                this.progress = 1;
                iterations = 0;

                zentero.data.Logger.Log("Download finished!!");
            }, ctsMapDownload.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Keeps a tile list only when its KachelFunktion is one of the kinds listed below; every
        /// other stored tile is dropped from the download.
        /// </summary>
        private bool PreFilterFunc(zentero.data.sql.menuItem w)
        {
            if (!filterKachelList)
                return true;

            return (
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.newslist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.aktuelllist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.amtstafellist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.slidelist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.piclist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.yumeopiclist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gesetzlist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.verordlist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.muellitems ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.muelllist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gemeindeberatunglist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gelbeseitelist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.typgelbeseitelist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteinfolist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.typgelbeseiteinfolist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.poikatlist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.poilist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.routesKatList ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.routeslist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.adressemerkenlist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistKat ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoiKat ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistRoutesKat ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoiRoutes ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoi ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistRoutes ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.amtstafelkatlist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.vereinelist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.jobslist ||
                w.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.typvereinelist
            );
        }

        /// <summary>
        /// Preloads one image URL into the FFImageLoading cache and blocks until the preload ends.
        /// Nothing happens for an empty URL, or when neither forceDownload nor DownloadFotos is
        /// set. Icons are cached for 365 days and other images for 7. It always returns true,
        /// whether or not loading succeeded.
        /// </summary>
        public bool LoadImage(string url, bool isIcon = false, bool forceDownload = false, string resizedUrl = null)
        {

            if (!string.IsNullOrEmpty(url))
            {
                if (forceDownload || DownloadFotos)
                {
                    // The loop repeats until the preload's continuation or an exception clears
                    // loading. cimg is set on the first pass, so the request is made only once.
                    bool loading = true;

                    CachedImageFF cimg = null;

                    while (loading)
                    {
                        try
                        {
                            if (cimg == null)
                            {
                                cimg = new CachedImageFF(false, true);
                                ImageSourceValueConverter isvc = new ImageSourceValueConverter();
                                isvc.PreferedWidth = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage);
                                isvc.PreferedHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListImage);

                                // Relative paths get Tools.instanceRootDomain and a slash in
                                // front, while anything starting with http is kept as it is. For
                                // example, "bilder/a.jpg" becomes instanceRootDomain +
                                // "/bilder/a.jpg".
                                url = (!string.IsNullOrEmpty(url) && !url.StartsWith("http") ? Tools.instanceRootDomain + "/" : "") + url;

                                // A caller's resizedUrl replaces the URL outright. Otherwise the
                                // mode parameter picks the size, tested case-insensitively with
                                // mode=o first: mode=o uses the container width and the detail
                                // image height, and mode=t uses the list image size held in isvc.
                                if (!string.IsNullOrEmpty(resizedUrl))
                                {
                                    url = resizedUrl;
                                }
                                else if (url.ToLower().Contains("mode=o"))
                                {
                                    url = isvc.getResizedImageUrl(url, (int)LayoutSettings.appContainerWidth, (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailImage), true, true);
                                }
                                else if (url.ToLower().Contains("mode=t"))
                                {
                                    url = isvc.getResizedImageUrl(url, isvc.PreferedWidth, isvc.PreferedHeight, true, true);
                                }

                                // PreloadAsync only fills the cache. The continuation runs on
                                // success and on failure alike, which ends the wait either way.
                                var img = FFImageLoading.ImageService.Instance.LoadUrl(url, isIcon ? TimeSpan.FromDays(365) : TimeSpan.FromDays(7)).PreloadAsync().ContinueWith(t =>
                                {
                                    loading = false;
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            loading = false;
                        }
                    }

                    if (cimg != null)
                    {
                        cimg = null;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Turns a map item's link into a menuItem and fetches it through DownloadListData. Items
        /// without a link are skipped.
        /// </summary>
        public void DownloadMapData(zentero.data.json.jsonSuche mapItem)
        {
            if (!string.IsNullOrEmpty(mapItem.link))
            {
                // The link is parsed as an app start URI by putting the app scheme in front of it.
                // The parsed Funktion and ids become the detail request.
                App.AppStartParameter _as = Tools.GetStartParameter("gem2go://" + mapItem.link);
                // onr and onrgnr are filled from Onr and OnrGnr before onrAsInt and onrGnrAsInt
                // are read below.
                _as.onr = _as.Onr.ToString();
                _as.onrgnr = _as.OnrGnr.ToString();

                zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();
                _mi.KachelFunktion = _as.Funktion;
                _mi.DetailOnr = _as.onrAsInt;
                _mi.onr = _as.onrAsInt.ToString();
                _mi.onrgnr = _as.onrGnrAsInt.ToString();

                DownloadListData(_mi);
            }
        }

        /// <summary>
        /// Current depth of DownloadListData's recursion, shared by every call on this instance.
        /// Each call raises it on entry and lowers it on every exit. Start's idle branch and Stop
        /// set it back to 0.
        /// </summary>
        public int iterations = 0;

        /// <summary>
        /// Fetches one list or detail for menuItem, preloads its images and calls itself for each
        /// linked entry, choosing the request by DetailOnr and KachelFunktion. A DetailOnr above 0
        /// means a detail request; otherwise the tile's list is fetched. branchenId carries a
        /// selected branch from one gelbeseite level to the next. jsonDataList results collected in
        /// _listItems are handled together at the end.
        /// </summary>
        public void DownloadListData(zentero.data.sql.menuItem menuItem, int branchenId = int.MinValue)
        {
            iterations++;

            zentero.data.Logger.Log("Iterations: " + iterations.ToString() + ", Funktion: " + menuItem.KachelFunktion + ", DetailOnr: " + menuItem.DetailOnr);

            // Returns at cancellation or at depth 11. The top call is depth 1, so up to ten nested
            // levels run. The counter is lowered before returning so that it stays balanced.
            if ((ctsMapDownload != null && ctsMapDownload.IsCancellationRequested) || iterations > 10)
            {
                zentero.data.Logger.Log("too much recursion: " + iterations.ToString());
                iterations--;
                return;
            }

            List<zentero.data.json.jsonDataList> _listItems = null;

            if (menuItem.DetailOnr > 0)
            {
                // Detail requests get special handling for gemeindeberatung, routesDetail and
                // zeitung, the last only when connection.PlayerOnr is above 0. Every other kind
                // fetches a jsonDataList detail.
                if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gemeindeberatung)
                {
                    List<KeyValuePair<string, string>> kvpParamsgemeindeberatung = new List<KeyValuePair<string, string>>();
                    kvpParamsgemeindeberatung.Add(new KeyValuePair<string, string>("detailonr", menuItem.DetailOnr.ToString()));
                    kvpParamsgemeindeberatung.Add(new KeyValuePair<string, string>("onrgnr", menuItem.onrGnrAsInt.ToString()));

                    List<zentero.data.json.jsonGremiumItem> gremiumDetail = connection.getDataList<zentero.data.json.jsonGremiumItem>(menuItem.KachelFunktion.ToString(), kvpParamsgemeindeberatung.ToArray()).Result;

                    if (gremiumDetail != null && gremiumDetail.Count > 0)
                    {
                        foreach (var item in gremiumDetail)
                        {
                            // Photos of every detail entry are preloaded before the member lists
                            // are fetched.
                            LoadImage(item.foto);
                        }

                        // The member lists use the first detail entry's onr and one type id per
                        // enabled flag, so up to three listmitglieder requests are made. Their
                        // results are combined into one list.
                        List<zentero.data.json.jsonFuehrungsPersonListItem> gremiumItemsPar = new List<jsonFuehrungsPersonListItem>();

                        if (gremiumDetail[0].showmitglieder)
                        {
                            var _tmp = connection.getDataList<zentero.data.json.jsonFuehrungsPersonListItem>(Gem2GoHttpConnection.Gem2GoFunktion.listmitglieder.ToString(),
                                new KeyValuePair<string, string>("detailonr", gremiumDetail[0].onrAsInt.ToString()),
                                new KeyValuePair<string, string>("typ", gremiumDetail[0].mitgliedertypid.ToString()),
                                new KeyValuePair<string, string>("onrgnr", menuItem.onrGnrAsInt.ToString())
                            ).Result;
                            gremiumItemsPar.AddRange(_tmp);
                        }
                        if (gremiumDetail[0].showmitgliederErsatz)
                        {
                            var _tmp = connection.getDataList<zentero.data.json.jsonFuehrungsPersonListItem>(Gem2GoHttpConnection.Gem2GoFunktion.listmitglieder.ToString(),
                                new KeyValuePair<string, string>("detailonr", gremiumDetail[0].onrAsInt.ToString()),
                                new KeyValuePair<string, string>("typ", gremiumDetail[0].ersatzmitgliedertypid.ToString()),
                                new KeyValuePair<string, string>("onrgnr", menuItem.onrGnrAsInt.ToString())
                            ).Result;
                            gremiumItemsPar.AddRange(_tmp);
                        }
                        if (gremiumDetail[0].showmitgliederBerater)
                        {
                            var _tmp = connection.getDataList<zentero.data.json.jsonFuehrungsPersonListItem>(Gem2GoHttpConnection.Gem2GoFunktion.listmitglieder.ToString(),
                                new KeyValuePair<string, string>("detailonr", gremiumDetail[0].onrAsInt.ToString()),
                                new KeyValuePair<string, string>("typ", gremiumDetail[0].beratendemitgliedertypid.ToString()),
                                new KeyValuePair<string, string>("onrgnr", menuItem.onrGnrAsInt.ToString())
                            ).Result;
                            gremiumItemsPar.AddRange(_tmp);
                        }

                        // Each member gets a photo preload and a person detail request one level
                        // deeper.
                        foreach (var item in gremiumItemsPar)
                        {
                            LoadImage(item.foto);

                            zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();
                            _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.person;
                            _mi.DetailOnr = item.onrAsInt;
                            _mi.onr = item.onrAsInt.ToString();
                            _mi.onrgnr = item.onrGnrAsInt.ToString();

                            DownloadListData(_mi);
                        }
                    }
                }
                else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.routesDetail)
                {
                    List<KeyValuePair<string, string>> kvpParamsTourDetail = new List<KeyValuePair<string, string>>();
                    kvpParamsTourDetail.Add(new KeyValuePair<string, string>("detailonr", menuItem.DetailOnr.ToString()));
                    kvpParamsTourDetail.Add(new KeyValuePair<string, string>("onrgnr", menuItem.onrGnrAsInt.ToString()));

                    List<zentero.data.json.jsonRouteListItem> tourDetailItems =
                        connection.getDataList<zentero.data.json.jsonRouteListItem>(menuItem.KachelFunktion.ToString(), kvpParamsTourDetail.ToArray()).Result;

                    // Only the first route entry is used: its photo and map icon, then each of its
                    // POIs.
                    if (tourDetailItems != null && tourDetailItems.Count > 0)
                    {
                        LoadImage(tourDetailItems[0].foto);
                        LoadImage(tourDetailItems[0].mapicon, true);

                        if (tourDetailItems[0].pois != null &&
                            tourDetailItems[0].pois.Any())
                        {
                            foreach (var item in tourDetailItems[0].pois)
                            {
                                LoadImage(item.foto);
                                LoadImage(item.mapicon, true);

                                zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();

                                // A POI that refers to a GELBESEITE object is followed as a
                                // gelbeseiteDetail, using querverweis as the id. All other POIs
                                // are followed as a poiDetail.
                                if (item.querverweis > 0 && item.querverweisobjekttyp == "GELBESEITE")
                                {
                                    _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteDetail;
                                    _mi.DetailOnr = item.querverweis;
                                    _mi.onr = item.querverweis.ToString();
                                    _mi.onrgnr = item.onrGnrAsInt.ToString();
                                }
                                else
                                {
                                    _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.poiDetail;
                                    _mi.DetailOnr = item.onrAsInt;
                                    _mi.onr = item.onrAsInt.ToString();
                                    _mi.onrgnr = item.onrGnrAsInt.ToString();
                                }

                                DownloadListData(_mi);
                            }
                        }
                    }
                }
                else if (connection.PlayerOnr > 0 && menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.zeitung)
                {
                    List<KeyValuePair<string, string>> kvpParamsZeitenDetail = new List<KeyValuePair<string, string>>();
                    kvpParamsZeitenDetail.Add(new KeyValuePair<string, string>("detailonr", menuItem.DetailOnr.ToString()));
                    kvpParamsZeitenDetail.Add(new KeyValuePair<string, string>("onrgnr", menuItem.onrGnrAsInt.ToString()));

                    List<zentero.data.json.jsonZeitungListItem> zeitungDetailitems = connection.getDataList<zentero.data.json.jsonZeitungListItem>(menuItem.KachelFunktion.ToString(), kvpParamsZeitenDetail.ToArray()).Result;

                    // Each item's photo and document are loaded; no recursion follows from here.
                    if (zeitungDetailitems != null)
                    foreach (var itemz in zeitungDetailitems)
                    {
                        LoadImage(itemz.foto);

                        try
                        {
                            // The stream is opened and disposed without being read, so only the
                            // request made by getStreamFromUrl matters. A failure is logged and
                            // the next item still runs.
                            if (!string.IsNullOrEmpty(itemz.datei))
                                using (var stream = connection.getStreamFromUrl(itemz.datei).Result)
                                {

                                }
                        }
                        catch (Exception ex)
                        {
                            zentero.data.Logger.Log("Zeitung Dokument Download Error: " + ex.ToString());
                        }
                    }
                }
                else
                {
                    List<KeyValuePair<string, string>> kvpParamsDetail = new List<KeyValuePair<string, string>>();
                    kvpParamsDetail.Add(new KeyValuePair<string, string>("detailonr", menuItem.DetailOnr.ToString()));
                    kvpParamsDetail.Add(new KeyValuePair<string, string>("onrgnr", menuItem.onrGnrAsInt.ToString()));

                    // Person details also send position, which is 0 when none is set.
                    if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.person)
                        kvpParamsDetail.Add(new KeyValuePair<string, string>("position", menuItem.Position > 0 ? menuItem.Position.ToString() : "0"));

                    // The detail result goes to _listItems for the final step. A kind whose name
                    // contains no "list" only has its photos loaded there.
                    _listItems = connection.getDataList<zentero.data.json.jsonDataList>(menuItem.KachelFunktion.ToString(), kvpParamsDetail.ToArray()).Result;
                }
            }
            else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.muell)
            {
                // The type ids come from the first street entry's first hnrs entry and are joined
                // into a comma list for muellitems. For example, [3, 7] becomes "3,7", and null
                // becomes an empty string.
                List<int> _tmp = connection.getDataList<zentero.data.json.jsonMuellkalenderStrassen>(menuItem.KachelFunktion.ToString(), null).Result?.FirstOrDefault()?.hnrs?.FirstOrDefault()?.muellkalendertypoonrs;

                _listItems = connection.getDataList<zentero.data.json.jsonDataList>(Gem2GoHttpConnection.Gem2GoFunktion.muellitems.ToString()
                    , new KeyValuePair<string, string>("kachelgid", menuItem.KachelGid.ToString())
                    , new KeyValuePair<string, string>("typeids", _tmp != null ? string.Join(",", _tmp) : "")).Result;
            }
            else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.katgelbeseitelist ||
                menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gelbeseitelist ||
                menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.typgelbeseitelist ||
                menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteinfolist ||
                menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.typgelbeseiteinfolist ||
                menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gelbeseitesuche)
            {
                // Gelbeseite lists send kachelgid, kachelid and one typ: TypoOnr if it is above 0,
                // else TypId if it is above 0, else GelbeseiteTypId together with any nonzero
                // branchenId as detailonr.
                List<KeyValuePair<string, string>> kvpParamsGelbeSeiten = new List<KeyValuePair<string, string>>();
                kvpParamsGelbeSeiten.Add(new KeyValuePair<string, string>("kachelgid", menuItem.KachelGid.ToString()));
                kvpParamsGelbeSeiten.Add(new KeyValuePair<string, string>("kachelid", menuItem.KachelId.ToString()));

                if (menuItem.TypoOnr > 0)
                {
                    kvpParamsGelbeSeiten.Add(new KeyValuePair<string, string>("typ", menuItem.TypoOnr.ToString()));
                }
                else if (menuItem.TypId > 0)
                {
                    kvpParamsGelbeSeiten.Add(new KeyValuePair<string, string>("typ", menuItem.TypId.ToString()));
                }
                else
                {
                    kvpParamsGelbeSeiten.Add(new KeyValuePair<string, string>("typ", menuItem.GelbeseiteTypId.ToString()));

                    if (branchenId != int.MinValue && branchenId != 0)
                        kvpParamsGelbeSeiten.Add(new KeyValuePair<string, string>("detailonr", branchenId.ToString()));
                }

                List<zentero.data.json.jsonGelbeSeiteListItem> gelbeSeiteItems =
                    connection.getDataList<zentero.data.json.jsonGelbeSeiteListItem>(menuItem.KachelFunktion.ToString(), kvpParamsGelbeSeiten.ToArray()).Result;

                if (gelbeSeiteItems != null && gelbeSeiteItems.Any())
                {
                    foreach (var item in gelbeSeiteItems)
                    {
                        // Each entry's photo is preloaded before its child request is built.
                        LoadImage(item.foto);

                        // The child kind defaults to gelbeseiteDetail. The later checks override
                        // it in order, so a typid above 2 wins over every earlier choice.
                        zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();
                        _mi.GelbeseiteTypId = item.imenuAsInt;
                        _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteDetail;

                        if (item.isgmdbetrieb)
                            _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gmdbetriebDetail;

                        // Under katgelbeseitelist, or when the item has a nonzero branchenid, the
                        // child becomes gelbeseitelist.
                        if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.katgelbeseitelist || (item.branchenid != int.MinValue && item.branchenid != 0))
                            _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gelbeseitelist;

                        // For example, typid "4" sets TypId 4 and gelbeseiteinfolist. "2" or an
                        // unparsable value keeps the earlier kind, with TypId 2 or 0.
                        if (item.typid != "")
                        {
                            int typId = 0;
                            int.TryParse(item.typid, out typId);
                            _mi.TypId = typId;

                            if (typId > 2)
                                _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteinfolist;
                        }

                        _mi.Position = menuItem.Position;

                        // Detail children carry the item's onr ids. List children inherit the
                        // parent's KachelId, so their next request goes through the gelbeseite
                        // branch again.
                        if (_mi.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteDetail ||
                            _mi.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gmdbetriebDetail)
                        {
                            _mi.DetailOnr = item.onrAsInt;
                            _mi.onr = item.onrAsInt.ToString();
                            _mi.onrgnr = item.onrGnrAsInt.ToString();
                        }
                        else
                        {
                            _mi.KachelId = menuItem.KachelId;
                        }

                        // A nonzero branchenid is passed down so that the child list can send it
                        // as detailonr.
                        DownloadListData(_mi, item.branchenid != int.MinValue && item.branchenid != 0 ? item.branchenid : int.MinValue);
                    }
                }
            }
            else
            {
                // A general list request always sends kachelgid; kachelid and typ are added
                // depending on the kind.
                List<KeyValuePair<string, string>> kvpParamsGeneralList = new List<KeyValuePair<string, string>>();
                kvpParamsGeneralList.Add(new KeyValuePair<string, string>("kachelgid", menuItem.KachelGid.ToString()));

                if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.muellitems ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.muelllist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.katgelbeseitelist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.amtstafellist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.slidelist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.menuitemlist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.adreslist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.poikatlist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.poilist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.routesKatList ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.routeslist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.adressemerkenlist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistKat ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoiKat ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistRoutesKat ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoiRoutes ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoi ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistRoutes ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischeliste ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischeListeList ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.vereinelist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.jobslist)
                {
                    kvpParamsGeneralList.Add(new KeyValuePair<string, string>("kachelid", menuItem.KachelId.ToString()));

                    // When connection.PlayerOnr is above 0, amtstafellist and slidelist replace
                    // kachelgid with isslideshow=true. Remove finds the entry because KeyValuePair
                    // equality compares both key and value.
                    if (connection.PlayerOnr > 0)
                    {
                        if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.amtstafellist ||
                            menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.slidelist)
                        {
                            kvpParamsGeneralList.Remove(new KeyValuePair<string, string>("kachelgid", menuItem.KachelGid.ToString()));
                            kvpParamsGeneralList.Add(new KeyValuePair<string, string>("isslideshow", "true"));
                        }
                    }
                }

                if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.dokumentelist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.typdokumentelist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.typzeitunglist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.typamtstafellist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.fuehrunglist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.typfuehrunglist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.newslist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.aktuelllist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.veranstaltungslist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.gesetzlist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.verordlist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.piclist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.yumeopiclist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.routelist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.typroutelist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischeliste ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischeListeList ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.zeitunglist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.radiolist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.vereinelist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.jobslist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.baulist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.typbaulist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.adreslist)
                {
                    // These kinds filter by TypoOnr.
                    kvpParamsGeneralList.Add(new KeyValuePair<string, string>("typ", menuItem.TypoOnr.ToString()));
                }
                else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.personlistfromkat ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.poikatlist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.poilist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.routesKatList ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.routeslist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistKat ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoiKat ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistRoutesKat ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoiRoutes ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoi ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistRoutes)
                {
                    if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.personlistfromkat)
                        kvpParamsGeneralList.Add(new KeyValuePair<string, string>("position", menuItem.Position > 0 ? menuItem.Position.ToString() : "0"));

                    // These kinds filter by TypId, which the category steps below set from each
                    // category's katid.
                    kvpParamsGeneralList.Add(new KeyValuePair<string, string>("typ", menuItem.TypId.ToString()));
                }
                else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.muellitems ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.muelllist)
                {
                    // Muell lists send an empty typ when TypoOnr is not above 0.
                    kvpParamsGeneralList.Add(new KeyValuePair<string, string>("typ", menuItem.TypoOnr > 0 ? menuItem.TypoOnr.ToString() : ""));
                }

                // Category lists: each category becomes a poilist or routeslist request. Its TypId
                // comes from katid (0 when unparsable), and Position and KachelId are carried
                // over.
                if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.poikatlist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.routesKatList)
                {
                    List<zentero.data.json.jsonPoiKatListItem> katItems = connection.getDataList<zentero.data.json.jsonPoiKatListItem>(menuItem.KachelFunktion.ToString(), kvpParamsGeneralList.ToArray()).Result;

                    foreach (var item in katItems)
                    {
                        LoadImage(item.icon);

                        zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();

                        if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.routesKatList)
                            _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.routeslist;
                        else
                            _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.poilist;

                        int katId = 0;
                        int.TryParse(item.katid, out katId);
                        _mi.TypId = katId;
                        _mi.Position = menuItem.Position;
                        _mi.KachelId = menuItem.KachelId;

                        DownloadListData(_mi);
                    }
                }
                else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistKat ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoiKat ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistRoutesKat)
                {
                    // Each theme category maps to its matching list kind: thematischelistKat to
                    // PoiRoutes, PoiKat to Poi and RoutesKat to Routes.
                    List<zentero.data.json.jsonThemaKatListItem> themaKatItems = connection.getDataList<zentero.data.json.jsonThemaKatListItem>(menuItem.KachelFunktion.ToString(), kvpParamsGeneralList.ToArray()).Result;

                    foreach (var item in themaKatItems)
                    {
                        LoadImage(item.icon);

                        zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();

                        if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistKat)
                            _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoiRoutes;
                        else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoiKat)
                            _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoi;
                        else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistRoutesKat)
                            _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.thematischelistRoutes;
                        else
                            _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.routesDetail;

                        int katId = 0;
                        int.TryParse(item.katid, out katId);
                        _mi.Position = menuItem.Position;
                        _mi.TypId = katId;
                        _mi.KachelId = menuItem.KachelId;

                        DownloadListData(_mi);
                    }
                }
                else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoiRoutes ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoi ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.thematischelistRoutes)
                {
                    // Theme lists return items that nest their POIs and routes; each POI and route
                    // is followed to its detail.
                    List<zentero.data.json.jsonThemaKatListItem> themaItems = connection.getDataList<zentero.data.json.jsonThemaKatListItem>(menuItem.KachelFunktion.ToString(), kvpParamsGeneralList.ToArray()).Result;

                    foreach (var item in themaItems)
                    {
                        LoadImage(item.icon);

                        List<zentero.data.json.jsonRoutesListListItem> routes = new List<zentero.data.json.jsonRoutesListListItem>();
                        List<zentero.data.json.jsonPoiListItem> pois = new List<zentero.data.json.jsonPoiListItem>();

                        // Only the first entry of item.items is read. thematischelistRoutes skips
                        // POIs and thematischelistPoi skips routes, while thematischelist and
                        // thematischelistPoiRoutes take both.
                        if (menuItem.KachelFunktion != Gem2GoHttpConnection.Gem2GoFunktion.thematischelistRoutes)
                        {
                            var _pois = item.items[0].pois;
                            if (_pois != null)
                                pois.AddRange(_pois);
                        }

                        if (menuItem.KachelFunktion != Gem2GoHttpConnection.Gem2GoFunktion.thematischelistPoi)
                        {
                            var _routes = item.items[0].routes;
                            if (_routes != null)
                                routes.AddRange(_routes);
                        }

                        if (pois != null && pois.Any())
                        {
                            foreach (var poi in pois)
                            {
                                LoadImage(poi.foto);
                                LoadImage(poi.mapicon, true);

                                zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();

                                // Same GELBESEITE cross-reference rule as in route details.
                                if (poi.querverweis > 0 && poi.querverweisobjekttyp == "GELBESEITE")
                                {
                                    _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteDetail;
                                    _mi.DetailOnr = poi.querverweis;
                                    _mi.onr = poi.querverweis.ToString();
                                    _mi.onrgnr = poi.onrGnrAsInt.ToString();
                                }
                                else
                                {
                                    _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.poiDetail;
                                    _mi.DetailOnr = poi.onrAsInt;
                                    _mi.onr = poi.onrAsInt.ToString();
                                    _mi.onrgnr = poi.onrGnrAsInt.ToString();
                                }

                                DownloadListData(_mi);
                            }
                        }

                        if (routes != null && routes.Any())
                        {
                            // Every route is followed as a routesDetail, which then walks that
                            // route's POIs.
                            foreach (var route in routes)
                            {
                                LoadImage(route.foto);
                                LoadImage(route.mapicon, true);

                                zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();
                                _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.routesDetail;
                                _mi.DetailOnr = route.onrAsInt;
                                _mi.onr = route.onrAsInt.ToString();
                                _mi.onrgnr = route.onrGnrAsInt.ToString();

                                DownloadListData(_mi);
                            }
                        }
                    }
                }
                else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.poilist)
                {
                    // POI lists return categories with nested POIs. Each POI follows the same
                    // cross-reference rule as in route details.
                    List<zentero.data.json.jsonPoiKatListItem> poiKatItems = connection.getDataList<zentero.data.json.jsonPoiKatListItem>(menuItem.KachelFunktion.ToString(), kvpParamsGeneralList.ToArray()).Result;

                    foreach (var item in poiKatItems)
                    {
                        LoadImage(item.icon);

                        if (item.pois != null && item.pois.Any())
                        {
                            foreach (var poi in item.pois)
                            {
                                LoadImage(poi.foto);
                                LoadImage(poi.mapicon, true);

                                zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();

                                if (poi.querverweis > 0 && poi.querverweisobjekttyp == "GELBESEITE")
                                {
                                    _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteDetail;
                                    _mi.DetailOnr = poi.querverweis;
                                    _mi.onr = poi.querverweis.ToString();
                                    _mi.onrgnr = poi.onrGnrAsInt.ToString();
                                }
                                else
                                {
                                    _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.poiDetail;
                                    _mi.DetailOnr = poi.onrAsInt;
                                    _mi.onr = poi.onrAsInt.ToString();
                                    _mi.onrgnr = poi.onrGnrAsInt.ToString();
                                }

                                DownloadListData(_mi);
                            }
                        }
                    }
                }
                else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.routeslist)
                {
                    // Route lists return categories with nested routes, and each route leads to a
                    // routesDetail request.
                    List<zentero.data.json.jsonRoutesKatListItem> routesKatItems = connection.getDataList<zentero.data.json.jsonRoutesKatListItem>(menuItem.KachelFunktion.ToString(), kvpParamsGeneralList.ToArray()).Result;

                    foreach (var item in routesKatItems)
                    {
                        LoadImage(item.icon);

                        if (item.routes != null && item.routes.Any())
                        {
                            foreach (var route in item.routes)
                            {
                                LoadImage(route.foto);
                                LoadImage(route.mapicon, true);

                                zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();
                                _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.routesDetail;
                                _mi.DetailOnr = route.onrAsInt;
                                _mi.onr = route.onrAsInt.ToString();
                                _mi.onrgnr = route.onrGnrAsInt.ToString();

                                DownloadListData(_mi);
                            }
                        }
                    }
                }
                else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.newslist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.aktuelllist)
                {
                    List<zentero.data.json.jsonNewsListItem> newsItems = connection.getDataList<zentero.data.json.jsonNewsListItem>(menuItem.KachelFunktion.ToString(), kvpParamsGeneralList.ToArray()).Result;

                    foreach (var item in newsItems)
                    {
                        LoadImage(item.foto);

                        zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();
                        // A positive objektlink is followed instead of the item itself. The
                        // category, onr and optional typ are read from the URL built for it. For
                        // example, a link containing category=news&onr=123&typ=4 gives kind news,
                        // DetailOnr 123 and TypId 4.
                        string objLink = item.objektlink > 0 ? item.buildObjektlinkUrl() : null;

                        if (!string.IsNullOrEmpty(objLink))
                        {
                            _mi.KachelFunktion = (Gem2GoHttpConnection.Gem2GoFunktion)Enum.Parse(typeof(Gem2GoHttpConnection.Gem2GoFunktion), Regex.Match(objLink, @"category=(\w+)").Groups[1].Value);

                            int intOnrTmp = int.Parse(Regex.Match(objLink, @"onr=(\d+)").Groups[1].Value);
                            _mi.DetailOnr = intOnrTmp;
                            _mi.onr = intOnrTmp.ToString();
                            _mi.onrgnr = item.onrGnrAsInt.ToString();

                            int intTmp = 0;
                            Match typMatch = Regex.Match(objLink, @"typ=(\d+)");

                            if (typMatch.Success && int.TryParse(typMatch.Groups[1].Value, out intTmp))
                            {
                                _mi.TypId = intTmp;
                            }
                        }
                        else
                        {
                            // Without a link, isrss 1 selects GloableCachedIndexNewsRssDetail and
                            // any other value newsDetail, the kinds a tapped row of the news list
                            // asks for.
                            _mi.KachelFunktion = item.isrss == 1 ? Gem2GoHttpConnection.Gem2GoFunktion.GloableCachedIndexNewsRssDetail : Gem2GoHttpConnection.Gem2GoFunktion.newsDetail;
                            _mi.DetailOnr = item.onrAsInt;
                            _mi.onr = item.onrAsInt.ToString();
                            _mi.onrgnr = item.onrGnrAsInt.ToString();
                        }

                        DownloadListData(_mi);
                    }
                }
                else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.personlist)
                {
                    List<zentero.data.json.jsonFuehrungsPersonListItem> personItems = connection.getDataList<zentero.data.json.jsonFuehrungsPersonListItem>(menuItem.KachelFunktion.ToString(), kvpParamsGeneralList.ToArray()).Result;

                    foreach (var item in personItems)
                    {
                        // Only the first person's photo is loaded, and only when the list is
                        // non-empty.
                        if (item.person != null && item.person.Any())
                            LoadImage(item.person[0].foto);

                        zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();
                        _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.person;
                        _mi.DetailOnr = item.onrAsInt;
                        _mi.onr = item.onrAsInt.ToString();
                        _mi.onrgnr = item.onrGnrAsInt.ToString();
                        _mi.Position = menuItem.Position;

                        DownloadListData(_mi);
                    }
                }
                else if (connection.PlayerOnr > 0 && (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.amtstafellist ||
                    menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.slidelist))
                {
                    List<jsonAmtstafelListItem> items = connection.getDataList<jsonAmtstafelListItem>(menuItem.KachelFunktion.ToString(), kvpParamsGeneralList.ToArray()).Result;

                    foreach (var itemz in items)
                    {
                        // Target tile width in pixels: the container width, minus the menu in
                        // kiosk landscape, is split into 3 columns there or 2 otherwise, reduced
                        // by 3 or 2, and multiplied by the density. For example, width 400, not
                        // kiosk landscape and density 2 give (400 / 2 - 2) * 2 = 396, and the
                        // resized height is then 792.
                        int _kachelWidth = (int)(((LayoutSettings.appContainerWidthCurrent - (LayoutSettings.isKioskLandscape ? LayoutSettings.menuFaktor : 0)) / (LayoutSettings.isKioskLandscape ? 3 : 2) - (LayoutSettings.isKioskLandscape ? 3 : 2)) * LayoutSettings.appDisplayDensity);
                        zentero.data.sql.amtstafelItem jai = new zentero.data.sql.amtstafelItem();

                        // The precomputed resized URL replaces LoadImage's own sizing.
                        // forceDownload is false, so the image loads only when photos are enabled.
                        LoadImage(itemz.foto, false, false, jai.getResizedImageUrl(itemz.foto, _kachelWidth, _kachelWidth * 2, false, true));

                        try
                        {
                            // Same document handling as for zeitung: opened unread, with any
                            // failure logged.
                            if (!string.IsNullOrEmpty(itemz.datei))
                                using (var stream = connection.getStreamFromUrl(itemz.datei).Result)
                                {

                                }
                        }
                        catch (Exception ex)
                        {
                            zentero.data.Logger.Log("Amtstafel Dokument Download Error: " + ex.ToString());
                        }

                        var _mi = new zentero.data.sql.menuItem();
                        string objLink = itemz.objektlink > 0 ? itemz.buildObjektlinkUrl() : null;

                        if (!string.IsNullOrEmpty(objLink))
                        {
                            _mi.KachelFunktion = (Gem2GoHttpConnection.Gem2GoFunktion)Enum.Parse(typeof(Gem2GoHttpConnection.Gem2GoFunktion), Regex.Match(objLink, @"category=(\w+)").Groups[1].Value);

                            int intOnrTmp = int.Parse(Regex.Match(objLink, @"onr=(\d+)").Groups[1].Value);
                            _mi.DetailOnr = intOnrTmp;
                            _mi.onr = intOnrTmp.ToString();
                            _mi.onrgnr = itemz.onrGnrAsInt.ToString();

                            int intTmp = 0;
                            Match typMatch = Regex.Match(objLink, @"typ=(\d+)");

                            if (typMatch.Success && int.TryParse(typMatch.Groups[1].Value, out intTmp))
                            {
                                _mi.TypId = intTmp;
                            }
                        }
                        else
                        {
                            // Without a link, the item itself is fetched as an amtstafelDetail.
                            _mi.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.amtstafelDetail;
                            _mi.DetailOnr = itemz.onrAsInt;
                            _mi.onr = itemz.onrAsInt.ToString();
                            _mi.onrgnr = itemz.onrGnrAsInt.ToString();
                        }

                        DownloadListData(_mi);
                    }
                }
                else if (menuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.typo)
                {
                    // Only the stdfoto of the first entry is loaded; no recursion follows.
                    List<jsonGemeindeInfo> gemeindeList = connection.getDataList<zentero.data.json.jsonGemeindeInfo>(menuItem.KachelFunktion.ToString()).Result;

                    if (gemeindeList != null && gemeindeList.Any())
                    {
                        LoadImage(gemeindeList[0].stdfoto);
                    }
                }
                else
                {
                    // Any other kind falls back to a plain jsonDataList fetch, which the final
                    // step handles.
                    _listItems = connection.getDataList<zentero.data.json.jsonDataList>(menuItem.KachelFunktion.ToString(), kvpParamsGeneralList.ToArray()).Result;
                }
            }

            // Final step for jsonDataList results. Each item's photo is loaded, and when the kind
            // name yields a detail kind, each item is also fetched as that detail.
            if (_listItems != null && _listItems.Any())
            {
                Gem2GoHttpConnection.Gem2GoFunktion parsedEnum = Gem2GoHttpConnection.Gem2GoFunktion.undefined;

                // The detail kind is the list name with "typlist", "listfromkat" and "list"
                // removed, in that order. For example, personlistfromkat gives person and newslist
                // gives news. A name without "list" keeps unknown, so detail results end the
                // recursion here.
                if (menuItem.KachelFunktion.ToString().Contains("list"))
                    Enum.TryParse<Gem2GoHttpConnection.Gem2GoFunktion>(menuItem.KachelFunktion.ToString().Replace("typlist", "").Replace("listfromkat", "").Replace("list", ""), out parsedEnum);

                foreach (var item in _listItems)
                {
                    LoadImage(item.foto);

                    if (parsedEnum != Gem2GoHttpConnection.Gem2GoFunktion.undefined)
                    {
                        zentero.data.sql.menuItem _mi = new zentero.data.sql.menuItem();
                        string objLink = item.objektlink > 0 ? item.buildObjektlinkUrl() : null;

                        // Linked items are followed through their objektlink, exactly as in news
                        // lists. Other items take the parsed kind and the parent's Position.
                        if (!string.IsNullOrEmpty(objLink))
                        {
                            _mi.KachelFunktion = (Gem2GoHttpConnection.Gem2GoFunktion)Enum.Parse(typeof(Gem2GoHttpConnection.Gem2GoFunktion), Regex.Match(objLink, @"category=(\w+)").Groups[1].Value);

                            int intOnrTmp = int.Parse(Regex.Match(objLink, @"onr=(\d+)").Groups[1].Value);
                            _mi.DetailOnr = intOnrTmp;
                            _mi.onr = intOnrTmp.ToString();
                            _mi.onrgnr = item.onrGnrAsInt.ToString();

                            int intTmp = 0;
                            Match typMatch = Regex.Match(objLink, @"typ=(\d+)");

                            if (typMatch.Success && int.TryParse(typMatch.Groups[1].Value, out intTmp))
                            {
                                _mi.TypId = intTmp;
                            }
                        }
                        else
                        {
                            _mi.KachelFunktion = parsedEnum;
                            _mi.DetailOnr = item.onrAsInt;
                            _mi.onr = item.onrAsInt.ToString();
                            _mi.onrgnr = item.onrGnrAsInt.ToString();
                            _mi.Position = menuItem.Position;
                        }

                        DownloadListData(_mi);
                    }
                }
            }

            // Balances the increase made at entry; every path that passed the depth check reaches
            // this line.
            iterations--;
        }

        /// <summary>
        /// Latitude and longitude in degrees, as MaxLatLongOnBearing returns them.
        /// </summary>
        public class Coordinate
        {
            public double Latitude;
            public double Longitude;
        }

        /// <summary>
        /// Returns the point reached by going distance from the center along bearing, in degrees
        /// clockwise from north, on a sphere. It uses the standard destination-point formula with
        /// distance / 6371 as the angle. Start calls it with 5 to get two opposite corners of the
        /// tile area.
        /// </summary>
        public static Coordinate MaxLatLongOnBearing(double centerLat, double centerLong, double bearing, double distance)
        {
            double centerLongRad = ConvertToRadians(centerLong);
            double centerLatRad = ConvertToRadians(centerLat);
            double bearingRad = ConvertToRadians(bearing);

            // With bearing 0 the cosine term is 1, so the whole angle goes into latitude; with
            // bearing 90 it is 0, and latitude changes only through the first term.
            double newLat = Math.Asin(Math.Sin(centerLatRad) * Math.Cos(distance / 6371) +
                              Math.Cos(centerLatRad) * Math.Sin(distance / 6371) * Math.Cos(bearingRad));

            // The longitude is not wrapped into -180..180, so a result past the antimeridian stays
            // outside that range.
            double newLong = centerLongRad + Math.Atan2(Math.Sin(bearingRad) * Math.Sin(distance / 6371) * Math.Cos(centerLatRad),
                                     Math.Cos(distance / 6371) - Math.Sin(centerLatRad) * Math.Sin(newLat));

            double newLatDeg = ConvertRadiansToDegrees(newLat);
            double newLongDeg = ConvertRadiansToDegrees(newLong);

            return new Coordinate() { Latitude = newLatDeg, Longitude = newLongDeg };
        }

        public static double ConvertToRadians(double angle)
        {
            // For example, 180 gives π and 45 gives about 0.7854.
            return (Math.PI / 180) * angle;
        }

        public static double ConvertRadiansToDegrees(double radians)
        {
            // For example, π / 2 gives 90.
            return (180.0 / Math.PI) * radians;
        }
    }
}
