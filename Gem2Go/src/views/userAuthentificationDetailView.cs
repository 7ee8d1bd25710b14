/*
 * Builds a login form from authentification data fetched from the server, fills it in from stored
 * settings, and saves the user's choices when the login button is tapped. loadDetailData fetches
 * the data, retrying after one-second pauses, then builds the whole layout on the main thread. The
 * layout holds guest-type and age-group button filters, a gender filter that only IxraLio mode
 * places on screen, and a municipality combo box when the data lists more than one municipality.
 * The login button's handler re-reads the current selections, writes them back as "id;text"
 * settings and creates a new PiwikTracking instance. It then raises Submit on first start, goes
 * back in IxraLio mode, or raises OnGemeindeSwitch to reload the current municipality.
 */
using Gem2Go.Contracts;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.XForms.Buttons;
using Syncfusion.SfCalendar.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
    /// <summary>
    /// A MasterDetailView whose detail content is the login form; apart from going back in IxraLio
    /// mode, it reports the outcome through the Submit and OnGemeindeSwitch events and leaves
    /// navigation to their subscribers.
    /// </summary>
    public class userAuthentificationDetailView : MasterDetailView
    {
        /// <summary>
        /// Busy indicator handed in by the caller; it is only stored here.
        /// </summary>
        busyIndicatorView busyLoader;

        /// <summary>
        /// Set from the constructor; when true, the login button raises Submit instead of going
        /// back or switching the municipality.
        /// </summary>
        private bool FirstStart;

        public delegate void AuthSubmitDelegate(object sender, EventArgs e);

        /// <summary>
        /// Signature of OnGemeindeSwitch; the login handler passes only the municipality number,
        /// ReloadGemeinde and the reload flag, leaving afterPrepare and Params at null.
        /// </summary>
        public delegate void SwitchGemeinde(int gnr, FavoritenView.GemeindeSwitchMode switchMode, Action afterPrepare = null, App.AppStartParameter Params = null, bool reload = false);

        public event AuthSubmitDelegate Submit;

        public event SwitchGemeinde OnGemeindeSwitch;

        /// <summary>
        /// Counts failed data loads while the app is awake; once it reaches 3, no further retries
        /// are scheduled. It is never reset, so the limit covers every load made by this instance.
        /// </summary>
        int errors;

        /// <summary>
        /// The credentials of a login that asks for a second factor, carried over from the
        /// screen that went back with them (GoBackEventArgs), with the method to preselect.
        /// </summary>
        public string Username { get; set; }
        public string salt { get; set; }
        public string passhash { get; set; }
        public bool Remember { get; set; }
        public int Preselected2FAMethodId { get; set; }
        public int Preselected2FAMethodGnr { get; set; }

        /// <summary>
        /// What a guest submits to be looked up by name or legitimation number.
        /// </summary>
        public class AuthSubmitModel
        {
            public string Name { get; set; }
            public string LastName { get; set; }
            public string LegitimationsNr { get; set; }
            public bool IsCar { get; set; }
            public bool IsBike { get; set; }
            public bool IsMobilityScooter { get; set; }
            public bool HasRoomKey { get; set; }
            public bool IsPoolPass { get; set; }
        }

        /// <summary>
        /// Only stores the arguments; the form itself is built later in loadDetailData.
        /// </summary>
        public userAuthentificationDetailView(busyIndicatorView busyLoader, bool FirstStart = false)
        {
            errors = 0;
            this.busyLoader = busyLoader;
            this.FirstStart = FirstStart;
        }

        /// <summary>
        /// Raises Submit for its subscribers; with none attached, the call does nothing.
        /// </summary>
        protected void OnAuthSubmit(object sender, EventArgs e)
        {
            Submit?.Invoke(sender, e);
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Fetches the authentification lists and builds the form. A failed or empty result is
        /// retried one second later on a task continuation, so this method can run off the main
        /// thread; that is why all view work below is posted through
        /// Device.BeginInvokeOnMainThread.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            List<jsonUserAuthentification> auth = null;

            try
            {
                // No query parameters are sent, so the request is identified only by
                // data.Funktion.
                var p = new List<KeyValuePair<string, string>>
                {

            };

                // .Result blocks the current thread until the request finishes; an exception
                // thrown by the request lands in the catch below.
                auth = connection.getDataList<jsonUserAuthentification>(data.Funktion.ToString(), p.ToArray()).Result;
                // A missing list, an empty list or a first entry without usertyps all count as
                // failure. Trace: the first failure sets errors to 1 and schedules a retry, and
                // the second sets it to 2 and retries. The third sets it to 3 and falls through to
                // the check below, which logs the missing data. While App.appIsSleeping is true
                // the counter is not raised, so retries keep coming every second.
                if (auth == null || auth.Count <= 0 || auth[0].usertyps == null)
                {
                    if (!App.appIsSleeping) errors++;
                    if (errors < 3)
                    {
                        Task.Delay(1000).ContinueWith(t => { loadDetailData(connection, data); });
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Counts the same way as the empty-result path; after the third exception the
                // exception is logged and the method falls through to the check below.
                if (!App.appIsSleeping) errors++;
                if (errors < 3)
                {
                    Task.Delay(1000).ContinueWith(t => { loadDetailData(connection, data); });
                    return;
                }
                Logger.Log.Invoke(ex.ToString());
            }

            // Checked again because the empty-result path falls through to here after its last
            // attempt.
            if (auth != null && auth.Count > 0 && auth[0].usertyps != null)
            { 
                List<ListBoxHelper.ListBoxEntry> gmdFilter = null;
                int lastUsedGnr = 0;
                // Only the first entry's gemeinden are used. Grouping by gnr and bez collapses
                // duplicate pairs. The dropdown is built only when more than one distinct pair
                // remains; otherwise gmdFilter stays null, and neither the municipality control
                // nor the LastGnr write below happens.
                if (auth[0].gemeinden != null && auth[0].gemeinden.Count > 0)
                {
                    var gmd = auth[0].gemeinden.GroupBy(x => new { x.gnr, x.bez });
                    if (gmd != null && gmd.Count() > 1)
                    {
                        // -1 is passed as the fallback argument, and the value is read under
                        // the same key rule used when it is stored: 0 in IxraLio mode,
                        // connection.Gnr otherwise.
                        lastUsedGnr = SqlDatabase.getSetting(App.ApplicationRunAs == App.AppRunAs.IxraLio ? 0 : connection.Gnr, zentero.data.sql.userSetting.SettingType.LastGnr, -1);
                        gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                        // Value 0 stands for no selection and is always the first entry, so it is
                        // the default pick when no stored municipality matches.
                        gmdFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblKeineAuswahl });
                        foreach (var entry in gmd)
                        {
                            // App.IndependentGnr is dropped after the count check. Example: two
                            // distinct pairs, one of them that number, still give a dropdown
                            // holding the no-selection row and one real choice.
                            if (entry.Key.gnr != App.IndependentGnr)
                            {
                                gmdFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = entry.Key.gnr, Text = entry.Key.bez });
                            }
                        }
                    }
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Starts the page with the login title before any containers are added; all
                    // content below is appended after it.
                    LoadStartElements(null, AppResourceTexts.frmLogin, null, false, false, false, true, null);

                    // Stored answers have the form id;text. In IxraLio mode they are kept under 0
                    // instead of the municipality number, so one set of answers applies whichever
                    // municipality is loaded.
                    string gastTypSetting = SqlDatabase.getSetting(App.ApplicationRunAs == App.AppRunAs.IxraLio ? 0 : connection.Gnr, zentero.data.sql.userSetting.SettingType.AuthentificationUser, "");
                    int gastTypSettingId = -1;
                    // Example: "3;Text" splits into two parts and yields 3. A value without ';'
                    // leaves -1, and nothing is preselected. If the first part is not a number,
                    // TryParse sets 0, which is above -1 and so preselects value 0.
                    if (gastTypSetting != null && gastTypSetting.Split(';').Length > 1)
                    {
                        int.TryParse(gastTypSetting.Split(';')[0], out gastTypSettingId);
                    }

                    TextLabel txtUserLoginIntro = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    txtUserLoginIntro.LineBreakMode = LineBreakMode.WordWrap;
                    // Removes literal backslash-n sequences from the resource text; line breaks
                    // come from word wrapping instead.
                    txtUserLoginIntro.Text = AppResourceTexts.userLoginIntro.Replace("\\n", "");

                    this.addContainer(MasterDetailView.ContainerType.Content, txtUserLoginIntro);

                    // Two columns of 55 and 45 percent and five auto rows. Row 0 holds the
                    // guest-type and age headers, row 1 their button groups, rows 2 and 3 the
                    // gender header and buttons in IxraLio mode, and row 3 or 4 the municipality
                    // block.
                    Grid mainAuthgrid = new Grid
                    {
                        Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0),

                        ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = new GridLength(0.55, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(0.45, GridUnitType.Star)}
                    },
                        RowDefinitions =
                   {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                    }
                    };

                    List<TerminFilter.FilterButton> userAges = new List<TerminFilter.FilterButton>();

                    // Same id;text format and key rule as the guest-type setting read above.
                    string alterTypSetting = SqlDatabase.getSetting(App.ApplicationRunAs == App.AppRunAs.IxraLio ? 0 : connection.Gnr, zentero.data.sql.userSetting.SettingType.AuthentificationAlter, "");
                    int alterTypSettingId = -1;
                    if (alterTypSetting != null && alterTypSetting.Split(';').Length > 1)
                    {
                        int.TryParse(alterTypSetting.Split(';')[0], out alterTypSettingId);
                    }


                    // Only auth[0] is read; each userage becomes a button valued by its typid.
                    // IxraLio mode appends a no-selection button with value 0 last, which is also
                    // what the login handler falls back to when nothing is chosen.
                    foreach (var userAuth in auth[0].userages)
                    {
                        userAges.Add(new TerminFilter.FilterButton(userAuth.bez, userAuth.typid));
                    }
                    if (App.ApplicationRunAs == App.AppRunAs.IxraLio)
                    {
                        userAges.Add(new TerminFilter.FilterButton(AppResourceTexts.lblKeineAuswahl, 0));
                    }

                    TextLabel txtLabelAlterTyp = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    txtLabelAlterTyp.Text = AppResourceTexts.lblAlter;
                    txtLabelAlterTyp.AltText = txtLabelAlterTyp.Text + " " + AppResourceTexts.lblUeberschrift;
                    txtLabelAlterTyp.HorizontalTextAlignment = TextAlignment.Start;

                    mainAuthgrid.Children.Add(txtLabelAlterTyp, 1, 0);
                    View radAlterTyp;
                    TerminFilter filterAlterTyp = new TerminFilter();
                    // GetTerminFilter hands the view back through the out parameter; the
                    // TerminFilter object itself remains the source of SelectedValue.
                    filterAlterTyp.GetTerminFilter(userAges, out radAlterTyp);
                    // A stored selection is applied only when its id is 0 or above.
                    if (alterTypSettingId > -1)
                    {
                        filterAlterTyp.SelectedValue = alterTypSettingId;
                    }

                    var gridMainAlterTyp = new Grid
                    {
                        ColumnDefinitions =
                        {
                            new ColumnDefinition {Width = GridLength.Star },
                        },
                        ColumnSpacing = 0,
                        Padding = new Thickness(0, 0, 0, 0)
                    };

                    var gridAlterTyp = new StackLayout
                    {
                        
                        Spacing = 0,
                        Padding = new Thickness(0, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Children = { radAlterTyp },
                    };

                    gridMainAlterTyp.Children.Add(gridAlterTyp, 0, 0);

                    mainAuthgrid.Children.Add(gridMainAlterTyp, 1, 1);
                    // Spans rows 1 and 2 of the right column; in IxraLio mode, row 2 of the left
                    // column holds the gender header.
                    Grid.SetRowSpan(gridMainAlterTyp, 2);


                    //Gastart
                    List<TerminFilter.FilterButton> authTyp = new List<TerminFilter.FilterButton>();
                    // Built like the age list: server entries first, then in IxraLio mode a
                    // trailing no-selection button with value 0.
                    foreach (var userAuth in auth[0].usertyps)
                    {
                        authTyp.Add(new TerminFilter.FilterButton(userAuth.bez, userAuth.typid));
                    }
                    if (App.ApplicationRunAs == App.AppRunAs.IxraLio)
                    {
                        authTyp.Add(new TerminFilter.FilterButton(AppResourceTexts.lblKeineAuswahl, 0));
                    }

                    TextLabel txtLabelGastTyp = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    txtLabelGastTyp.Text = AppResourceTexts.lblGastTyp;
                    txtLabelGastTyp.AltText = txtLabelGastTyp.Text + " " + AppResourceTexts.lblUeberschrift;
                    txtLabelGastTyp.HorizontalTextAlignment = TextAlignment.Start;

                    mainAuthgrid.Children.Add(txtLabelGastTyp, 0, 0);
                    View radGastTyp;
                    TerminFilter filterGastTyp = new TerminFilter();
                    filterGastTyp.GetTerminFilter(authTyp, out radGastTyp);

                    if (gastTypSettingId > -1)
                    {
                        filterGastTyp.SelectedValue = gastTypSettingId;
                    }

                    var gridMainGastTyp = new Grid
                    {
                        ColumnDefinitions =
                        {
                            new ColumnDefinition {Width = GridLength.Star },
                        },
                        ColumnSpacing = 0,
                    };

                    var gridGastTyp = new StackLayout
                    {
                        
                        Spacing = 0,
                        Padding = new Thickness(0, 0, 0, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop)),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Children = { radGastTyp },
                    };

                    gridMainGastTyp.Children.Add(gridGastTyp, 0, 0);

                    mainAuthgrid.Children.Add(gridMainGastTyp, 0, 1);


                    //GESCHLECHT

                    string geschlechtTypSetting = SqlDatabase.getSetting(App.ApplicationRunAs == App.AppRunAs.IxraLio ? 0 : connection.Gnr, zentero.data.sql.userSetting.SettingType.AuthentificationGeschlecht, "");
                    int geschlechtTypSettingId = -1;
                    if (geschlechtTypSetting != null && geschlechtTypSetting.Split(';').Length > 1)
                    {
                        int.TryParse(geschlechtTypSetting.Split(';')[0], out geschlechtTypSettingId);
                    }

                    // The gender values are fixed here rather than taken from the server: 1, 2,
                    // and 0 for no selection. The no-selection button comes last, so it is the
                    // fallback in the login handler.
                    List<TerminFilter.FilterButton> geschlechtTypen = new List<TerminFilter.FilterButton>();
                    geschlechtTypen.Add(new TerminFilter.FilterButton(AppResourceTexts.lblMaennlich, 1));
                    geschlechtTypen.Add(new TerminFilter.FilterButton(AppResourceTexts.lblWeiblich, 2));
                    geschlechtTypen.Add(new TerminFilter.FilterButton(AppResourceTexts.lblKeineAuswahl, 0));

                   

                    TextLabel txtLabelGeschlechtTyp = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    txtLabelGeschlechtTyp.Text = AppResourceTexts.lblGeschlecht;
                    txtLabelGeschlechtTyp.AltText = txtLabelGeschlechtTyp.Text + " " + AppResourceTexts.lblUeberschrift;
                    txtLabelGeschlechtTyp.HorizontalTextAlignment = TextAlignment.Start;

                    // The gender controls are always built but only placed in the grid in IxraLio
                    // mode. Elsewhere filterGeschlechtTyp is off screen, and unless a stored value
                    // preselects it, the login saves its last button, value 0.
                    if (App.ApplicationRunAs == App.AppRunAs.IxraLio)
                    {
                        mainAuthgrid.Children.Add(txtLabelGeschlechtTyp, 0, 2);
                    }

                    View radGeschlechtTyp;
                    TerminFilter filterGeschlechtTyp = new TerminFilter();
                    filterGeschlechtTyp.GetTerminFilter(geschlechtTypen, out radGeschlechtTyp);
                    if (geschlechtTypSettingId > -1)
                    {
                        filterGeschlechtTyp.SelectedValue = geschlechtTypSettingId;
                    }

                    var gridMainGeschlechtTyp = new Grid
                    {
                        ColumnDefinitions =
                        {
                            new ColumnDefinition {Width = GridLength.Star },
                        },
                        ColumnSpacing = 0,
                    };

                    var gridGeschlechtTyp = new StackLayout
                    {
                        Spacing = 0,
                        Padding = new Thickness(0, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Vertical,
                        Children = { radGeschlechtTyp },                        
                    };

                    gridMainGeschlechtTyp.Children.Add(gridGeschlechtTyp, 0, 0);

                    if (App.ApplicationRunAs == App.AppRunAs.IxraLio)
                    {
                        mainAuthgrid.Children.Add(gridMainGeschlechtTyp, 0, 3);
                    }
                    
                    #region Gemeinde-Filter
                    // Created in every mode, but placed on screen only when gmdFilter was built.
                    FilterCombo comboGemeindeFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, false);
                    var headerGemeinde = new StackLayout { Spacing = 0, Orientation = StackOrientation.Horizontal };
                    TextLabel txtGemeindeHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    txtGemeindeHeader.Text = AppResourceTexts.lblGemeinde;
                    var txtGemeindeHeaderA11yName = txtGemeindeHeader.Text;
                    txtGemeindeHeader.VerticalOptions = LayoutOptions.Center;
                    txtGemeindeHeader.HorizontalTextAlignment = TextAlignment.Start;

                    // In Valvolio mode the header is one row of three labels: the text "Meine ", an
                    // icon glyph, then the municipality text with a leading space added.
                    if (App.ApplicationRunAs == App.AppRunAs.Valvolio)
                    {
                        TextLabel txtGemeindeHeaderMy = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        txtGemeindeHeaderMy.Text = "Meine ";
                        txtGemeindeHeaderA11yName = txtGemeindeHeaderMy.Text;
                        txtGemeindeHeaderMy.VerticalOptions = LayoutOptions.Center;
                        txtGemeindeHeaderMy.HorizontalTextAlignment = TextAlignment.Start;
                        headerGemeinde.Children.Add(txtGemeindeHeaderMy);
                        AutomationProperties.SetIsInAccessibleTree(txtGemeindeHeaderMy, false);

                        TextLabel txtGemeindeHeaderMark = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        txtGemeindeHeaderMark.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
                        txtGemeindeHeaderMark.Text = FontAwesome.FAHeart;
                        txtGemeindeHeaderMark.VerticalOptions = LayoutOptions.Center;
                        AutomationProperties.SetIsInAccessibleTree(txtGemeindeHeaderMark, false);
                        headerGemeinde.Children.Add(txtGemeindeHeaderMark);

                        txtGemeindeHeader.Text = " " + txtGemeindeHeader.Text;
                        txtGemeindeHeaderA11yName = txtGemeindeHeader.Text;
                    }
                    // The labels are hidden from the accessibility tree, and the surrounding
                    // StackLayout is exposed as one element named by txtGemeindeHeaderA11yName
                    // plus the heading word, so a screen reader announces a single heading.
                    AutomationProperties.SetIsInAccessibleTree(txtGemeindeHeader, false);
                    AutomationProperties.SetIsInAccessibleTree(headerGemeinde, true);
                    AutomationProperties.SetName(headerGemeinde, txtGemeindeHeaderA11yName + " " + AppResourceTexts.lblUeberschrift);

                    headerGemeinde.Children.Add(txtGemeindeHeader);

                    if (gmdFilter != null)
                    {
                        comboGemeindeFilter.ComboBoxSource = gmdFilter;

                        Grid gemeindeFilterWrapper = new Grid
                        {
                            ColumnDefinitions = { new ColumnDefinition() { Width = GridLength.Star } },
                            ColumnSpacing = 5,
                            RowSpacing = 0,
                            Padding = new Thickness(0, 0, 20, 0)
                        };                        
                        gemeindeFilterWrapper.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        gemeindeFilterWrapper.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });


                        gemeindeFilterWrapper.Children.Add(headerGemeinde, 0, 0);

                        // Valvolio mode adds a third row so the hint text sits between the header
                        // and the combo box.
                        if (App.ApplicationRunAs == App.AppRunAs.Valvolio)
                        {
                            gemeindeFilterWrapper.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                            TextLabel txtGemeindesHint = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailTextErklärung);
                            txtGemeindesHint.Text = AppResourceTexts.lblLoginGemeindeValvolioHinweis;
                            txtGemeindesHint.VerticalOptions = LayoutOptions.Center;
                            txtGemeindesHint.HorizontalTextAlignment = TextAlignment.Start;
                            gemeindeFilterWrapper.Children.Add(txtGemeindesHint, 0, 1);
                            gemeindeFilterWrapper.Children.Add(comboGemeindeFilter, 0, 2);
                        }
                        else
                        {
                            gemeindeFilterWrapper.Children.Add(comboGemeindeFilter, 0, 1);
                        }

                        
                        // Valvolio mode uses row 3 because the gender rows stay empty there; other
                        // modes use row 4, below them. The block spans both columns.
                        mainAuthgrid.Children.Add(gemeindeFilterWrapper, 0, App.ApplicationRunAs == App.AppRunAs.Valvolio ? 3 : 4);

                        Grid.SetColumnSpan(gemeindeFilterWrapper, 2);

                        ListBoxHelper.ListBoxEntry gemeindeItem = null;
                        // Example: a lastUsedGnr of 12 that is in the list selects that entry. A
                        // value of -1 or 0, or a number not in the list, falls back to the first
                        // entry, the no-selection row at index 0.
                        if (lastUsedGnr > 0 && gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
                        {
                            gemeindeItem = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
                        }
                        if (gemeindeItem == null)
                        {
                            gemeindeItem = gmdFilter.FirstOrDefault();
                        }
                        comboGemeindeFilter.SelectedIndex = comboGemeindeFilter.ComboBoxSource.IndexOf(gemeindeItem);
                    }
                    #endregion


                    addContainer(MasterDetailView.ContainerType.Content, mainAuthgrid, true, false, true);


                    //Footer etc
                    var spGeoMapBlock = new StackLayout { Spacing = 0 };
                    // The login button sits in a separate FormInput container, added after the
                    // content grid.
                    addContainer(MasterDetailView.ContainerType.FormInput, spGeoMapBlock, false, false, true);

                    var btnLogin = LayoutSettings.getLayoutButton();
                    btnLogin.Text = AppResourceTexts.frmLogin;

                    // These buttons match the selections at build time. The locals are captured by
                    // both the click handler and defaultTask below, so reassigning them in the
                    // handler changes what the task sees.
                    TerminFilter.FilterButton btnAlterTyp = filterAlterTyp.ItemsSource.FirstOrDefault(w => filterAlterTyp.SelectedValue != null && (int)w.Value == (int)filterAlterTyp.SelectedValue);
                    TerminFilter.FilterButton btnGastTyp = filterGastTyp.ItemsSource.FirstOrDefault(w => filterGastTyp.SelectedValue != null && (int)w.Value == (int)filterGastTyp.SelectedValue);
                    TerminFilter.FilterButton btnGeschlechtTyp = filterGeschlechtTyp.ItemsSource.FirstOrDefault(w => filterGeschlechtTyp.SelectedValue != null && (int)w.Value == (int)filterGeschlechtTyp.SelectedValue);

                    
                    btnLogin.Clicked += async delegate (object sender, EventArgs e)
                    {
                        // Resets the three blocks to white on every tap; nothing in this handler
                        // sets any other color.
                        gridMainGastTyp.BackgroundColor = Color.White;
                        gridMainGeschlechtTyp.BackgroundColor = Color.White;
                        gridMainAlterTyp.BackgroundColor = Color.White;

                        #region NEW FILTERSTUFF FROM OVERLAY

                        int gastTypId = -1;
                        string gastTypBez = "";
                        int geschlechtTypId = -1;
                        string geschlechtTypBez = "";
                        int alterTypId = -1;
                        string alterTypBez = "";

                        // Re-read because the user may have changed the selection since the form
                        // was built.
                        btnGastTyp = filterGastTyp.ItemsSource.FirstOrDefault(w => filterGastTyp.SelectedValue != null && (int)w.Value == (int)filterGastTyp.SelectedValue);
                        btnGeschlechtTyp = filterGeschlechtTyp.ItemsSource.FirstOrDefault(w => filterGeschlechtTyp.SelectedValue != null && (int)w.Value == (int)filterGeschlechtTyp.SelectedValue);
                        btnAlterTyp = filterAlterTyp.ItemsSource.FirstOrDefault(w => filterAlterTyp.SelectedValue != null && (int)w.Value == (int)filterAlterTyp.SelectedValue);

                        // With nothing chosen, the last button is used: in IxraLio mode that is
                        // the added no-selection button with value 0, and elsewhere the last entry
                        // sent by the server.
                        if (btnGastTyp == null)
                        {
                            btnGastTyp = filterGastTyp.ItemsSource.LastOrDefault();
                        }

                        gastTypId = (int)btnGastTyp.Value;
                        gastTypBez = btnGastTyp.Text;

                        if (btnGeschlechtTyp == null)
                        {
                            btnGeschlechtTyp = filterGeschlechtTyp.ItemsSource.LastOrDefault();
                        }

                        geschlechtTypId = (int)btnGeschlechtTyp.Value;
                        geschlechtTypBez = btnGeschlechtTyp.Text;

                        if (btnAlterTyp == null)
                        {
                            btnAlterTyp = filterAlterTyp.ItemsSource.LastOrDefault();
                        }

                        alterTypId = (int)btnAlterTyp.Value;
                        alterTypBez = btnAlterTyp.Text;

                        bool needLoginReload = false;
                        if (gmdFilter != null)
                        {
                            // The no-selection entry gives 0, which is stored like any other
                            // municipality number.
                            int filteredGnr = (int)comboGemeindeFilter.SelectedItem.Value;
                            // True whenever the chosen number differs from the one read at build
                            // time. Example: if getSetting returned the -1 fallback, the
                            // preselected no-selection entry has value 0, so even an untouched
                            // form asks for a reload.
                            if (lastUsedGnr != filteredGnr)
                            {
                                needLoginReload = true;
                            }
                            // Stored under the same key rule as the other answers: 0 in IxraLio
                            // mode, the municipality number otherwise.
                            SqlDatabase.setSetting(App.ApplicationRunAs == App.AppRunAs.IxraLio ? 0 : connection.Gnr, zentero.data.sql.userSetting.SettingType.LastGnr, filteredGnr);
                        }
                        // Each answer is saved as id;text, the format parsed when the form is
                        // built, so the next opening of this view preselects it.
                        SqlDatabase.setSetting(App.ApplicationRunAs == App.AppRunAs.IxraLio ? 0 : connection.Gnr, zentero.data.sql.userSetting.SettingType.AuthentificationUser, gastTypId + ";" + gastTypBez);
                        SqlDatabase.setSetting(App.ApplicationRunAs == App.AppRunAs.IxraLio ? 0 : connection.Gnr, zentero.data.sql.userSetting.SettingType.AuthentificationGeschlecht, geschlechtTypId + ";" + geschlechtTypBez);
                        SqlDatabase.setSetting(App.ApplicationRunAs == App.AppRunAs.IxraLio ? 0 : connection.Gnr, zentero.data.sql.userSetting.SettingType.AuthentificationAlter, alterTypId + ";" + alterTypBez);
                        // Stored under 0 in every mode.
                        SqlDatabase.setSetting(0, zentero.data.sql.userSetting.SettingType.UserIsUsingApp, true);


                        // Each tap replaces Tools.piwikTracker with a new instance; the first
                        // argument is true only in IxraLio and Valvolio modes.
                        Tools.piwikTracker = new PiwikTracking((App.ApplicationRunAs == App.AppRunAs.IxraLio || App.ApplicationRunAs == App.AppRunAs.Valvolio), connection.Gnr);

                        // On first start the subscriber to Submit decides what comes next; it
                        // receives this view and null event arguments.
                        if (this.FirstStart)
                        {
                            this.OnAuthSubmit(this, null);
                        }
                        else
                        {
                            // IxraLio mode returns to the previous page; every other mode asks
                            // the subscriber to reload the current municipality, passing
                            // needLoginReload as reload.
                            switch(App.ApplicationRunAs)
                            {
                                case App.AppRunAs.IxraLio:
                                    this.OnGoBack(e);
                                    break;
                                default:
                                    OnGemeindeSwitch(connection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde, reload: needLoginReload);
                                    break;
                            }
                        }
                        #endregion
                    };


                    spGeoMapBlock.Children.Add(btnLogin);

                    // A Task built from an async lambda counts as finished at its first await, so
                    // Start does not wait for the delay. After 250 ms the lambda posts to the main
                    // thread once for each filter that had a selection when the form was built.
                    var defaultTask = new Task(async () =>
                    {
                        await Task.Delay(250);
                        if (btnGastTyp != null)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                            });
                        }

                        if (btnGeschlechtTyp != null)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                            });
                        }

                        if (btnAlterTyp != null)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                            });
                        }
                    });
                    defaultTask.Start();

                });
            }
            else
            {
                // Reached when the retries above ran out without usable data.
                Logger.Log.Invoke("NO Authentification DATA");
            }

        }
    }
}
