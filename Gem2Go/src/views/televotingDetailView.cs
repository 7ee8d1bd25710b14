/*
 * Shows one televoting entry and, depending on the server data and earlier answers, builds either
 * an identity form or the voting content. loadDetailData fetches the entry, blocking until it
 * arrives, then builds the page on the main thread. When the security level is 5 and the user is
 * not yet logged in, it builds a form for name, address, birth date and security code; otherwise
 * it builds the intro text, the option rows with vote and result buttons, and a result bar chart.
 * The click handlers store the server status and the entered identity in fields, set reload flags
 * and call LoadDetailData again, so the next pass takes a different branch. The back button first
 * closes any open combo dropdown or date picker.
 */
using Gem2Go.Contracts;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.Pickers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace Gem2Go.views;

/// <summary>
/// Detail page for a televoting entry; all content is added through addContainer from the base
/// view, in the order the containers appear on the page.
/// </summary>
public class televotingDetailView : MasterDetailView
{
    /// <summary>
    /// Busy indicator from the constructor. It is switched on before each network request in the
    /// click handlers and switched off again when a request fails or finishes.
    /// </summary>
    private busyIndicatorView busyLoader;

    // Voting Elements
    private StackLayout slValues;

    // Security elements
    private bool ButtonShowResultClicked;
    /// <summary>
    /// Set to true once the server accepts the entered identity (status 0 or -2). After that,
    /// loadDetailData skips both the street list request and the identity form.
    /// </summary>
    private bool afterLogin;
    /// <summary>
    /// Street data loaded only on the security-level-5 path before login. Its first element's
    /// strassen list feeds the street, postcode and place combos.
    /// </summary>
    private List<jsonPushStrassen> strassenList;
    /// <summary>
    /// The four combos stay null until the identity form is built; OnBackButtonPressed checks each
    /// one for null before using it.
    /// </summary>
    private FilterCombo comboBoxStrassen;
    private FilterCombo comboBoxHnr;
    private FilterCombo comboBoxPlz;
    private FilterCombo comboBoxOrt;
    /// <summary>
    /// Date picker that opens when the birth date field gets focus; it is the only way the birth
    /// date text is filled.
    /// </summary>
    private TorreviaDatePicker datePickerGebDatum;
    private TorreviaMaterialTextField entryVName;
    private TorreviaMaterialTextField entryNName;
    private TorreviaMaterialTextField entryGebDatum;
    /// <summary>
    /// Set only by the picker's selection and OK events. Sending the identity form requires a value
    /// here.
    /// </summary>
    private DateTime? SelectedGebDate;
    private TorreviaMaterialTextField entrySecurityCode;
    /// <summary>
    /// Replaced with a new object on every load; CanShare reads its security level.
    /// </summary>
    private televotingItem itemData { get; set; }
    /// <summary>
    /// Position of the last tapped option row inside slValues, -1 until a row is tapped.
    /// </summary>
    private int selectedIndex = -1;
    /// <summary>
    /// Identity values filled when the security form is sent, then passed again with every vote and
    /// show-result request. For entries without the form they keep their initial empty strings.
    /// </summary>
    private string vorname = "", nachname = "", plz = "", ort = "", strasse = "", hnr = "", gebDatum = "", sicherheitscode = "";
    /// <summary>
    /// Stays int.MinValue until a server reply returns -2. On a reload, -2 selects the
    /// already-voted text and any other value selects the success text.
    /// </summary>
    private int votingStatus = int.MinValue;

    /// <summary>
    /// Standardkonstruktor
    /// </summary>
    /// <param name="biv"></param>
    public televotingDetailView(busyIndicatorView biv) : base()
    {
        // Keeps the caller's indicator; no UI is built until loadDetailData runs.
        busyLoader = biv;
    }

    /// <summary>
    /// Kennzeichnet, das Texte, die irgenndwie dienstlichen, nicht geteilt werden können
    /// </summary>
    public override bool CanShare()
    {
        // Before the first load itemData is null, so sharing is allowed; only a loaded entry with
        // level 5 blocks it.
        if (itemData == null || itemData.sicherheitsstufe != 5)
            return true;
        // Wir befinden uns hier im 5er Modus, also keine Sharing zulassen
        return false;
    }

    /// <summary>
    /// Lädt die Detaildaten dieser routine
    /// </summary>
    protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
    {
        // Requests the entry list with its detail number, a ticks value that changes on every
        // call, the escaped device id (falling back to AppDeviceId when AppUniqueDeviceId is null)
        // and the number-group value. .Result blocks this thread until the task completes, and
        // only the first element is used.
        List<jsonTelevotingListItem> televotinglist = connection.getDataList<jsonTelevotingListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("ts", DateTime.Now.Ticks.ToString()), new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(Gem2GoHttpConnection.AppUniqueDeviceId ?? Gem2GoHttpConnection.AppDeviceId)), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
        // A null or empty reply builds nothing, so the page stays as it was.
        if (televotinglist != null && televotinglist.Count > 0)
        {
            // The street list is needed only for the level-5 form, so it is fetched only before
            // login. A null or empty list aborts the whole build, because the form reads
            // strassenList[0] without further checks.
            if (televotinglist[0].sicherheitsstufe == 5 && !afterLogin)
            {
                strassenList = connection.getDataList<jsonPushStrassen>("strassenlistfull", null).Result;
                if (strassenList == null || !strassenList.Any())
                    return;
            }
            // Building the UI must run on the main thread. The lambda reads the fields when it
            // runs, so flags changed by handlers before a reload are seen by that pass.
            Device.BeginInvokeOnMainThread(() => {

                // Zuerst initialisieren wir die Itemdaten
                itemData = new televotingItem();
                // Fills the fresh item from the first JSON element, using the connection's Gnr.
                itemData.loadFromJson(connection.Gnr, false, televotinglist[0]);


                // Header with image and title; an empty datum is passed as null, so no subtitle is
                // shown.
                LoadStartElements(itemData.Image, itemData.Title,
                                  string.IsNullOrEmpty(itemData.datum) ? null : itemData.datum,
                                  coloredBackground: true, headerSubTitleLineWrap: false);


                // Stays null when the page reloads after the show-result button, so no intro text
                // is rendered then.
                string votingElementsText = null;

                // Each content block after the first is preceded by a separator line; this flag
                // records that a block has already been added.
                bool lastElementLine = false;


                // Abfrage mit Security
                if (itemData.sicherheitsstufe == 5 && !_loaderData.PageReload && !afterLogin)
                {
                    StackLayout slSecurityInput = new StackLayout();
                    // The form container is added before the send button container, so the button
                    // appears below all four input rows.
                    addContainer(ContainerType.FormInput, slSecurityInput);


                    // Two equal star columns and one auto-height row. The same layout is used for
                    // the names, street/number, postcode/place and birth date/code rows.
                    Grid gridNames = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection {
                            new ColumnDefinition{ Width = new GridLength(.5, GridUnitType.Star)},
                            new ColumnDefinition{ Width = new GridLength(.5, GridUnitType.Star)}
                        },
                        IsVisible = true,
                        ColumnSpacing = 10,
                        RowDefinitions = new RowDefinitionCollection { new RowDefinition {
                                Height = GridLength.Auto } }

                    };
                    entryVName = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmVorname };
                    // GetFormInput returns the framed input; both first name and last name are
                    // required and validated while typing.
                    var entryVNameCont = entryVName.GetFormInput(isRequired: true, validateInputChange: true);
                    gridNames.Children.Add(entryVNameCont, 0, 0);

                    entryNName = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmNachname };
                    var entryNNameCont = entryNName.GetFormInput(isRequired: true, validateInputChange: true);
                    gridNames.Children.Add(entryNNameCont, 1, 0);


                    Grid gridStreet = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection {
                            new ColumnDefinition{ Width = new GridLength(.5, GridUnitType.Star)},
                            new ColumnDefinition{ Width = new GridLength(.5, GridUnitType.Star)}
                        },
                        IsVisible = true,
                        ColumnSpacing = 10,
                        RowDefinitions = new RowDefinitionCollection { new RowDefinition {
                                Height = GridLength.Auto } }

                    };


                    // Street selector; its entries come from the first street list element.
                    comboBoxStrassen = new FilterCombo(AppResourceTexts.lblStrasse,
                                                  false, false, AppResourceTexts.frmChooseStreet, null, true);

                    // Each combo gets a transparent border, a background bound to the theme's
                    // odd-row color (so it follows theme changes) and a left margin of half the
                    // content spacing.
                    comboBoxStrassen.comboBox.BorderColor = Color.Transparent;
                    comboBoxStrassen.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                    comboBoxStrassen.comboBox.Margin = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, 0, 0, 0);
                    // One entry per street, with onrAsInt as value and bez as text, in the
                    // server's order; Insert at index i here is the same as appending.
                    var SubStreetListAll = new List<ListBoxHelper.ListBoxEntry>();

                    List<jsonMuellkalenderStrassen> streets = strassenList[0].strassen;
                    for (int i = 0; i < streets.Count; i++)
                    {
                        SubStreetListAll.Insert(i, new ListBoxHelper.ListBoxEntry { Value = streets[i].onrAsInt, Text = streets[i].bez });
                    }

                    comboBoxStrassen.ComboBoxSource = SubStreetListAll;
                    // Each combo sits in a frame whose corner radius of 10 is scaled by
                    // reduzeFaktor.
                    var frameStreets = new TorreviaPancake { Content = comboBoxStrassen };
                    frameStreets.CornerRadius = 10 * LayoutSettings.reduzeFaktor;
                    gridStreet.Children.Add(frameStreets, 0, 0);

                    comboBoxHnr = new FilterCombo(AppResourceTexts.lblHausnummer,
                                                  false, false, AppResourceTexts.frmChooseHnrs, null, true);

                    comboBoxHnr.comboBox.BorderColor = Color.Transparent;
                    comboBoxHnr.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                    comboBoxHnr.comboBox.Margin = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, 0, 0, 0);
                    // This single list instance is shared with the house number combo and is
                    // cleared and refilled on every street change.
                    List<ListBoxHelper.ListBoxEntry> houseNr = new List<ListBoxHelper.ListBoxEntry>();

                    jsonMuellkalenderStrassen selectedStreet = null;

                    // When the street changes, the house numbers are rebuilt from the chosen
                    // street's hnrs and assigned as the combo source again. The street is looked
                    // up by its display text, so if two streets share a name, the first one wins.
                    comboBoxStrassen.SelectionChanged += (s, e) => {
                        houseNr.Clear();
                        selectedStreet = streets.First(f => f.bez == comboBoxStrassen.SelectedItem.Text);
                        for (int i = 0; i < selectedStreet.hnrs.Count; i++)
                        {
                            houseNr.Insert(i, new ListBoxHelper.ListBoxEntry { Value = selectedStreet.hnrs[i].onrAsInt, Text = selectedStreet.hnrs[i].bez });
                        }
                        comboBoxHnr.ComboBoxSource = houseNr;
                    };

                    // The house number list is empty until a street is chosen.
                    comboBoxHnr.ComboBoxSource = houseNr;
                    var frameHouserNmbers = new TorreviaPancake { Content = comboBoxHnr };
                    frameHouserNmbers.CornerRadius = 10 * LayoutSettings.reduzeFaktor;
                    gridStreet.Children.Add(frameHouserNmbers, 1, 0);



                    Grid gridPlz = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection {
                            new ColumnDefinition{ Width = new GridLength(.5, GridUnitType.Star)},
                            new ColumnDefinition{ Width = new GridLength(.5, GridUnitType.Star)}
                        },
                        IsVisible = true,
                        ColumnSpacing = 10,
                        RowDefinitions = new RowDefinitionCollection { new RowDefinition {
                                Height = GridLength.Auto } }

                    };

                    comboBoxPlz = new FilterCombo(AppResourceTexts.frmPlz,
                                                  false, false, AppResourceTexts.frmChoosePlz, null, true);

                    comboBoxPlz.comboBox.BorderColor = Color.Transparent;
                    comboBoxPlz.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                    comboBoxPlz.comboBox.Margin = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, 0, 0, 0);
                    List<ListBoxHelper.ListBoxEntry> comboBoxPlzList = new List<ListBoxHelper.ListBoxEntry>();
                    // Distinct non-empty postcodes, sorted by text; for example, streets with
                    // postcodes "4020", "4020" and "" yield the single entry "4020".
                    comboBoxPlzList = strassenList[0].strassen
                                                    .Where(w => !string.IsNullOrEmpty(w.plz))
                                                    .GroupBy(x => new { x.plz })
                                                    .Select(s => new ListBoxHelper.ListBoxEntry() { Text = s.Key.plz, Value = s.Key.plz }).OrderBy(o => o.Text).ToList();

                    comboBoxPlz.ComboBoxSource = comboBoxPlzList;
                    var framePlz = new TorreviaPancake { Content = comboBoxPlz };
                    framePlz.CornerRadius = 10 * LayoutSettings.reduzeFaktor;
                    gridPlz.Children.Add(framePlz, 0, 0);

                    comboBoxOrt = new FilterCombo(AppResourceTexts.frmOrt,
                                                  false, false, AppResourceTexts.frmChooseOrt, null, true);

                    comboBoxOrt.comboBox.BorderColor = Color.Transparent;
                    comboBoxOrt.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
                    comboBoxOrt.comboBox.Margin = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, 0, 0, 0);
                    List<ListBoxHelper.ListBoxEntry> comboBoxOrtList = new List<ListBoxHelper.ListBoxEntry>();
                    // Distinct ort values, taken only from streets that have a non-empty postcode,
                    // sorted by text; text and value are the same string.
                    comboBoxOrtList = strassenList[0].strassen
                                                    .Where(w => !string.IsNullOrEmpty(w.plz))
                                                    .GroupBy(x => new { x.ort })
                                                    .Select(s => new ListBoxHelper.ListBoxEntry() { Text = s.Key.ort, Value = s.Key.ort }).OrderBy(o => o.Text).ToList();

                    comboBoxOrt.ComboBoxSource = comboBoxOrtList;
                    var frameOrt = new TorreviaPancake { Content = comboBoxOrt };
                    frameOrt.CornerRadius = 10 * LayoutSettings.reduzeFaktor;
                    gridPlz.Children.Add(frameOrt, 1, 0);


                    Grid gridGeb = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection {
                            new ColumnDefinition{ Width = new GridLength(.5, GridUnitType.Star)},
                            new ColumnDefinition{ Width = new GridLength(.5, GridUnitType.Star)}
                        },
                        IsVisible = true,
                        ColumnSpacing = 10,
                        RowDefinitions = new RowDefinitionCollection { new RowDefinition {
                                Height = GridLength.Auto } }

                    };


                    // Zero spacing stacks the picker directly above the text field.
                    var slDatum = new StackLayout() { Spacing = 0 };
                    entryGebDatum = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.lblGeburtsdatum };
                    var entryGebDatumCont = entryGebDatum.GetFormInput(isRequired: true, validateInputChange: true);

                    // The first SelectionChanged event only clears this flag and does not fill the
                    // field. The OK button always writes the date and clears the flag as well.
                    bool datePickerInit = true;
                    datePickerGebDatum = new TorreviaDatePicker();
                    datePickerGebDatum.HeaderText = AppResourceTexts.lblGeburtsdatum;
                    // Allowed range is from 150 years before today up to today.
                    datePickerGebDatum.MinimumDate = DateTime.Now.Date.AddYears(-150); // Maximal 150 Jahre
                    datePickerGebDatum.MaximumDate = DateTime.Now.Date;
                    // Focusing the text field removes the focus again and opens the picker
                    // instead, so the birth date is entered only through the picker. The work is
                    // queued on the main thread.
                    entryGebDatum.Focused += (s, e) => Device.BeginInvokeOnMainThread(() =>
                    {
                        entryGebDatum.Unfocus();
                        datePickerGebDatum.IsOpen = true;
                    });
                    datePickerGebDatum.SelectionChanged += (s, e) =>
                    {
                        if (!datePickerInit)
                        {
                            // Stores the picked date and shows it as dd.MM.yyyy; for example, 7
                            // March 1990 becomes "07.03.1990".
                            SelectedGebDate = (DateTime)e.NewValue;
                            entryGebDatum.Text = SelectedGebDate.Value.ToString("dd.MM.yyyy");
                        }
                        datePickerInit = false;
                    };

                    datePickerGebDatum.OkButtonClicked += (s, e) =>
                    {
                        SelectedGebDate = (DateTime)e.NewValue;
                        entryGebDatum.Text = SelectedGebDate.Value.ToString("dd.MM.yyyy");
                        datePickerInit = false;
                    };

                    slDatum.Children.Add(datePickerGebDatum);
                    slDatum.Children.Add(entryGebDatumCont);

                    gridGeb.Children.Add(slDatum, 0, 0);

                    entrySecurityCode = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmSecurityCode };
                    var entrySecurityCodeCont = entrySecurityCode.GetFormInput(isRequired: true, validateInputChange: true);

                    TorreviaPancake frameSecureCode = entrySecurityCodeCont;

                    // Whenever the security code frame changes height, all four combos take that
                    // height, so the combos line up with the text inputs.
                    PropertyChangedEventHandler propertyHandlerHeight = (sender, ev) => {
                        if (ev.PropertyName == VisualElement.HeightProperty.PropertyName)
                        {
                            comboBoxStrassen.HeightRequest = frameSecureCode.Height;
                            comboBoxHnr.HeightRequest = frameSecureCode.Height;
                            comboBoxPlz.HeightRequest = frameSecureCode.Height;
                            comboBoxOrt.HeightRequest = frameSecureCode.Height;
                        }
                    };
                    // The handler stays attached for the lifetime of the frame and fires on every
                    // property change, but it acts only on Height.
                    frameSecureCode.PropertyChanged += propertyHandlerHeight;


                    gridGeb.Children.Add(frameSecureCode, 1, 0);


                    Button securityCheckButton = LayoutSettings.getLayoutButton();
                    securityCheckButton.Text = AppResourceTexts.frmSend;
                    // The send button goes into its own content container, placed after the form
                    // container.
                    addContainer(ContainerType.Content, securityCheckButton);
                    securityCheckButton.Clicked += async (s, e) =>
                    {

                        // Snapshots all inputs into the shared fields; a combo with no selection
                        // yields null.
                        vorname = entryVName.Text;
                        nachname = entryNName.Text;
                        plz = comboBoxPlz.SelectedItem == null ? null : comboBoxPlz.SelectedItem.Text;
                        ort = comboBoxOrt.SelectedItem == null ? null : comboBoxOrt.SelectedItem.Text;
                        strasse = comboBoxStrassen.SelectedItem == null ? null : comboBoxStrassen.SelectedItem.Text;
                        hnr = comboBoxHnr.SelectedItem == null ? null : comboBoxHnr.SelectedItem.Text;
                        gebDatum = entryGebDatum.Text;
                        sicherheitscode = entrySecurityCode.Text;

                        string validatorText = "";
                        bool errors = false;
                        // isInputInvalid also writes its out value into vorname, replacing the
                        // text read above. When it returns true, a required-field message naming
                        // the placeholder is appended.
                        if (entryVName.isInputInvalid(@"\w+", out vorname))
                        {
                            validatorText += String.Format(AppResourceTexts.frmErrorRequiredField, entryVName.Placeholder) + "\r\n\r\n";
                            errors = true;
                        }
                        if (entryNName.isInputInvalid(@"\w+", out nachname))
                        {
                            validatorText += String.Format(AppResourceTexts.frmErrorRequiredField, entryNName.Placeholder) + "\r\n\r\n";
                            errors = true;
                        }

                        // The combo values are required; a null from an empty selection counts as
                        // missing.
                        if (string.IsNullOrEmpty(strasse))
                        {
                            validatorText += String.Format(AppResourceTexts.frmErrorRequiredField, AppResourceTexts.frmStrasse) + "\r\n\r\n";
                            errors = true;
                        }
                        if (string.IsNullOrEmpty(hnr))
                        {
                            validatorText += String.Format(AppResourceTexts.frmErrorRequiredField, AppResourceTexts.frmHnr) + "\r\n\r\n";
                            errors = true;
                        }
                        if (string.IsNullOrEmpty(plz))
                        {
                            validatorText += String.Format(AppResourceTexts.frmErrorRequiredField, AppResourceTexts.frmPlz) + "\r\n\r\n";
                            errors = true;
                        }
                        if (string.IsNullOrEmpty(ort))
                        {
                            validatorText += String.Format(AppResourceTexts.frmErrorRequiredField, AppResourceTexts.frmOrt) + "\r\n\r\n";
                            errors = true;
                        }

                        if (entryGebDatum.isInputInvalid(@"\w+", out gebDatum))
                        {
                            validatorText += String.Format(AppResourceTexts.frmErrorRequiredField, entryGebDatum.Placeholder) + "\r\n\r\n";
                            errors = true;
                        }
                        // A missing picker date blocks sending but adds no message text of its
                        // own.
                        if (!SelectedGebDate.HasValue)
                            errors |= true;

                        if (entrySecurityCode.isInputInvalid(@"\w+", out sicherheitscode))
                        {
                            validatorText += String.Format(AppResourceTexts.frmErrorRequiredField, entrySecurityCode.Placeholder) + "\r\n\r\n";
                            errors = true;
                        }
                        // All collected messages appear in one dialog, each separated by a blank
                        // line.
                        if (errors)
                        {
                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, validatorText, App.MessageBoxButtons.Ok, null);
                        }
                        else
                        {

                            try
                            {
                                busyLoader.setLoading(true);
                                // Sends the identity for this entry and awaits the status list;
                                // only the first status element is evaluated.
                                List<jsonStatusResponse> status = await connection.setTelevotingAccessJson(itemData.onrAsInt, vorname, nachname, plz, ort, strasse, hnr, gebDatum, sicherheitscode);
                                // A null or empty reply shows the generic load error, and the form
                                // stays as it is.
                                if ((status == null) || (status.Count == 0))
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, App.MessageBoxButtons.Ok, null);
                                    });
                                }
                                else
                                {
                                    // Status -1 shows the not-allowed message; no flags change, so
                                    // the form can be filled in again.
                                    if (status[0].status == -1)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.frmNotAllowedToVote, App.MessageBoxButtons.Ok, null);
                                        });
                                    }
                                    else if (status[0].status == -2) // Bereits Voting erfolgt
                                    {
                                        // Stores -2 and sets afterLogin and PageReload before
                                        // reloading. The next pass then shows the already-voted
                                        // text and builds no vote rows, because those require
                                        // PageReload to be false.
                                        votingStatus = status[0].status;
                                        afterLogin = true;
                                        _loaderData.PageReload = true;
                                        LoadDetailData(connection, _loaderData, false);
                                    }
                                    else if (status[0].status == 0) // Voting möglich
                                    {
                                        // With afterLogin set and PageReload still false, the
                                        // reload builds the intro text and the vote rows. The
                                        // stored identity fields are sent with the later vote.
                                        afterLogin = true;
                                        LoadDetailData(connection, _loaderData, isRefresh: true); // Jetzt wird die Liste neu geladen
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Log(ex.ToString());
                                busyLoader.setLoading(false);
                            }
                            finally
                            {
                                // Switches the indicator off on every path, once the reload call
                                // has returned.
                                busyLoader.setLoading(false);
                            }
                        }
                    };

                    // Jetz kommen die Elemente
                    slSecurityInput.Children.Add(gridNames);
                    slSecurityInput.Children.Add(gridStreet);
                    slSecurityInput.Children.Add(gridPlz);
                    slSecurityInput.Children.Add(gridGeb);

                    // Presets the picker to 18 years before now, after it has been placed in the
                    // layout.
                    datePickerGebDatum.Date = DateTime.Now.AddYears(-18);
                }
                else
                {

                    // Text choice: the first load shows itemData.text; a reload shows the
                    // already-voted text when votingStatus is -2 and the success text otherwise; a
                    // reload after show-result shows no text.
                    if (!_loaderData.PageReload)
                        votingElementsText = itemData.text; // Erstmal alle normalen Texte
                    else if (!ButtonShowResultClicked)
                        votingElementsText = votingStatus == -2 ? itemData.textalreadyvoted : itemData.textvotesuccess;

                    if (!string.IsNullOrEmpty(votingElementsText))
                    {
                        if (lastElementLine)
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        lastElementLine = true;
                        // Renders the HTML text left-aligned, with padding and without cookies,
                        // across the full width.
                        WebViewRender wbv = new WebViewRender(center: false, useCookies: false, usePadding: true)
                        {
                            HtmlBodyContent = votingElementsText
                        };
                        addContainer(ContainerType.FullWidth, wbv);
                    }


                    bool VotingPossible = false;
                    // Überprüfen, ob bereits alle Votings da sind
                    if ((itemData.sicherheitsstufe >= 2 && itemData.sicherheitsstufe <= 3) && !itemData.canvote) //  Ja, schon abgestimmt
                    {
                        if (!_loaderData.PageReload)
                        {
                            if (lastElementLine)
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            lastElementLine = true;
                            WebViewRender wbv = new WebViewRender(center: false, useCookies: false, usePadding: true)
                            {
                                HtmlBodyContent = itemData.textalreadyvoted
                            };
                            addContainer(ContainerType.FullWidth, wbv);

                        }
                    }
                    else // Noch nicht abgestimmt
                    {
                        // Vote rows are built only for entries that are not expired and only on a
                        // first load, so every reload after a vote or show-result leaves them out.
                        if (!itemData.abgelaufen && !_loaderData.PageReload)
                        {
                            VotingPossible = true;
                            // Voting ist möglich, also alle Einträge als Buttons anzeigig
                            if (lastElementLine)
                                addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            lastElementLine = true;

                            // One grid per option, in Werte order. The vote handler relies on row
                            // i matching Werte[i].
                            slValues = new StackLayout();
                            addContainer(ContainerType.Content, slValues, true, true);
                            foreach (televotingItemWert itemwert in itemData.Werte)
                            {
                                Grid gridVoting = new Grid();
                                // A 60-unit icon column, with the label taking the remaining
                                // width.
                                gridVoting.ColumnDefinitions.Add(new ColumnDefinition() { Width = 60 });
                                gridVoting.ColumnDefinitions.Add(new ColumnDefinition());
                                FontAwesomeIconTextLabel fontawesomelabel = new FontAwesomeIconTextLabel();
                                fontawesomelabel.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
                                fontawesomelabel.CustomFontSize = LayoutSettings.appContainerHeight * 0.041;
                                // Type 160 uses square icons, all other types use circles. Tag
                                // holds the row's selection state and starts as false.
                                fontawesomelabel.Text = itemData.votingtyp == 160 ? FontAwesome.FASquare : FontAwesome.FACircle;
                                fontawesomelabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));
                                fontawesomelabel.Tag = false;


                                TextLabel votingLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                                votingLabel.Text = itemwert.Bezeichnung;
                                votingLabel.VerticalOptions = LayoutOptions.Center;

                                // The icon is wrapped in an AbsoluteLayout inside column 0. The
                                // tap and vote handlers reach it through Children[0].Children[0],
                                // so this nesting must stay as it is.
                                gridVoting.Children.Add(new AbsoluteLayout { Children = { fontawesomelabel } },
                                                        0,
                                                        0);
                                gridVoting.Children.Add(votingLabel, 1, 0);


                                slValues.Children.Add(gridVoting);

                                TapGestureRecognizer tapVoting = new TapGestureRecognizer();
                                gridVoting.GestureRecognizers.Add(tapVoting);

                                tapVoting.Tapped += (sender, e) => {
                                    selectedIndex = slValues.Children.IndexOf(sender as Grid);
                                    if (itemData.votingtyp == 160) // Mehrfachentscheidung, so tun, als ob es checkbox wären
                                    {
                                        var fal = (((sender as Grid).Children[0] as AbsoluteLayout).Children[0] as FontAwesomeIconTextLabel);
                                        // Flips only the tapped row: a false Tag shows FASquare
                                        // and a true Tag shows FACheckSquare.
                                        fal.Tag = !(bool)fal.Tag;
                                        fal.Text = !(bool)fal.Tag ? FontAwesome.FASquare : FontAwesome.FACheckSquare;
                                    }
                                    else // Radio Auswahl, tim Grunde nur ein Mehrfachauswahlbutton verwendet
                                    {
                                        // Sets every row's Tag to whether it is the tapped grid,
                                        // so exactly one row is checked; for example, tapping row
                                        // 2 of 3 leaves only row 2 checked.
                                        foreach (Grid grid in slValues.Children)
                                        {
                                            var fal = (((grid.Children[0] as AbsoluteLayout).Children[0] as FontAwesomeIconTextLabel));
                                            fal.Tag = (grid == sender);
                                            fal.Text = !(bool)fal.Tag ? FontAwesome.FACircle : FontAwesome.FACheckCircle;
                                        }
                                    }
                                };
                            }

                            Button buttonVoting = LayoutSettings.getLayoutButton();
                            buttonVoting.Text = AppResourceTexts.lblTvVote;
                            buttonVoting.Clicked += async (sender, e) =>
                            {
                                busyLoader.setLoading(true);

                                List<int> votedWerte = new List<int>();

                                // Collects the onrAsInt of every checked row by index; for
                                // example, options 11, 12 and 13 with rows 1 and 3 checked give
                                // [11, 13]. An empty selection is sent as an empty list.
                                for (int i = 0; i < itemData.Werte.Count; i++)
                                {
                                    if ((bool)(((((slValues.Children[i] as Grid).Children[0] as AbsoluteLayout).Children[0] as FontAwesomeIconTextLabel).Tag)))
                                        votedWerte.Add(itemData.Werte[i].onrAsInt);
                                }


                                try
                                {
                                    // Sends the selection together with the stored identity
                                    // fields, which stay empty strings for entries without the
                                    // form.
                                    List<jsonStatusResponse> votingResult = await connection.setTelevotingJson(itemData.onrAsInt, votedWerte, vorname, nachname, plz, ort, strasse, hnr, gebDatum, sicherheitscode);
                                    // A null or empty reply shows the save error; the rows stay so
                                    // the user can vote again.
                                    if ((votingResult == null) || (votingResult.Count == 0))
                                    {
                                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotSaveTv, App.MessageBoxButtons.Ok, null);
                                        busyLoader.setLoading(false);
                                    }
                                    else
                                    {
                                        // Status -1 only switches the indicator off; no message is
                                        // shown and the rows stay.
                                        if (votingResult[0].status == -1)
                                        {
                                            busyLoader.setLoading(false);
                                        }
                                        else if (votingResult[0].status == -2) // Bereits Voting erfolgt
                                        {
                                            // Keeps -2 so the reload shows the already-voted text
                                            // instead of the success text.
                                            votingStatus = votingResult[0].status;
                                            _loaderData.PageReload = true;
                                            LoadDetailData(connection, _loaderData, false);
                                        }
                                        else if (votingResult[0].status == 0) // Voting möglich
                                        {
                                            // The reload shows the success text and, with
                                            // showergebnis, the result chart, since no vote rows
                                            // are built on a reload.
                                            _loaderData.PageReload = true;
                                            LoadDetailData(connection, _loaderData, false);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotSaveTv, App.MessageBoxButtons.Ok, null);
                                    Logger.Log(ex.ToString());
                                    busyLoader.setLoading(false);
                                }
                            };
                            addContainer(ContainerType.Content, buttonVoting);

                            // The show-result button is offered only when results are enabled and
                            // the entry is not level 5.
                            if (itemData.showergebnis && itemData.sicherheitsstufe != 5)
                            {
                                buttonVoting = LayoutSettings.getLayoutButton();
                                buttonVoting.Text = AppResourceTexts.lblTvShowResult;
                                buttonVoting.Clicked += async (sender, e) =>
                                {
                                    busyLoader.setLoading(true);
                                    try
                                    {
                                        // Sends null as the selection and ignores the reply. The
                                        // flags set next make the reload show only the results,
                                        // without an intro text.
                                        await connection.setTelevotingJson(itemData.onrAsInt, null, vorname, nachname, plz, ort, strasse, hnr, gebDatum, sicherheitscode);
                                        _loaderData.PageReload = true;
                                        ButtonShowResultClicked = true;
                                        LoadDetailData(connection, _loaderData, isRefresh: false); // Jetzt wird die Liste neu geladen
                                    }
                                    catch (Exception ex)
                                    {
                                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, App.MessageBoxButtons.Ok, null);
                                        Logger.Log(ex.ToString());
                                        busyLoader.setLoading(false);
                                    }
                                };
                                addContainer(ContainerType.Content, buttonVoting);
                            }
                        }
                    }

                    // Die Ergebnisse beider Stimmen ist andererseits immer da
                    if (itemData.showergebnis && !VotingPossible)
                    {

                        // Results appear whenever showergebnis is set and no vote rows were built
                        // on this pass, so after a vote or show-result reload they take the
                        // buttons' place.
                        if (lastElementLine)
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        lastElementLine = true;


                        TextLabel lblElement;
                        int ergBeziehungRow = 0;

                        // The total is kept as a double, so the shares below divide as fractions.
                        double gesamt = 0;
                        if (itemData.Werte != null)
                        {
                            foreach (televotingItemWert wert in itemData.Werte)
                            {
                                gesamt += wert.Anzahl;
                            }
                        }

                        // A 60-unit column for the percentage and a second column for the bar.
                        var gridNews = new Grid
                        {
                            ColumnDefinitions = new ColumnDefinitionCollection {
                                new ColumnDefinition{ Width = 60 },
                                new ColumnDefinition()
                            },
                            RowSpacing = 2,
                            ColumnSpacing = 2
                        };


                        addContainer(ContainerType.Content, gridNews);

                        // The heading spans both columns in row 0; each row definition is added as
                        // its content is placed.
                        lblElement = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                        lblElement.Text = AppResourceTexts.lblTvErgebnis;
                        gridNews.Children.Add(lblElement, 0, ergBeziehungRow);
                        Grid.SetColumnSpan(lblElement, 2);
                        gridNews.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        ergBeziehungRow++;
                        // Option rows are built only for a total above zero, so no division by
                        // zero occurs; with no votes, only the heading and the total appear.
                        if (gesamt > 0)
                        {
                            foreach (televotingItemWert wert in itemData.Werte)
                            {
                                // Each option uses three rows: a 5-unit spacer, its name spanning
                                // both columns, and a row with percentage and bar.
                                gridNews.RowDefinitions.Add(new RowDefinition { Height = 5 });
                                ergBeziehungRow++;
                                lblElement = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                                lblElement.Text = wert.Bezeichnung;
                                gridNews.Children.Add(lblElement, 0, ergBeziehungRow);
                                Grid.SetColumnSpan(lblElement, 2);
                                gridNews.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                ergBeziehungRow++;


                                lblElement = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                                // The 0% format multiplies by 100 and rounds; for example, 1 of 4
                                // votes gives 0.25, shown as "25%".
                                lblElement.Text = String.Format("{0:0%}", wert.Anzahl / gesamt);
                                gridNews.Children.Add(lblElement, 0, ergBeziehungRow);

                                AbsoluteLayout absLayout = new AbsoluteLayout();
                                BoxView bv = new BoxView();
                                bv.Color = wert.getColor(wert.Farbe);
                                // Proportional bounds: the bar's width is the vote share of the
                                // cell (0.25 fills a quarter) and its height is the full cell.
                                AbsoluteLayout.SetLayoutBounds(bv, new Rectangle(0, 0, wert.Anzahl / gesamt, 1));
                                AbsoluteLayout.SetLayoutFlags(bv, AbsoluteLayoutFlags.All);
                                absLayout.Children.Add(bv);
                                gridNews.Children.Add(absLayout, 1, ergBeziehungRow);
                                gridNews.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                ergBeziehungRow++;
                            }
                        }
                        // The total row comes last and formats gesamt into the localized total
                        // text.
                        lblElement = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                        lblElement.Text = String.Format(AppResourceTexts.lblTvTotal, gesamt);
                        gridNews.Children.Add(lblElement, 0, ergBeziehungRow);
                        Grid.SetColumnSpan(lblElement, 2);
                        gridNews.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        ergBeziehungRow++;
                    }
                }
            });
        }
    }

    /// <summary>
    /// Zurücktaste wurde gedrückt
    /// </summary>
    /// <returns></returns>
    public override bool OnBackButtonPressed()
    {
        // Closes the first open dropdown, checked in the order street, house number, postcode,
        // place, then the date picker, and returns true so the back press is consumed. Controls
        // are null when the form was never built.
        if (comboBoxStrassen != null && comboBoxStrassen.IsDropDownOpen)
        {
            comboBoxStrassen.IsDropDownOpen = false;
            return true;
        }
        if (comboBoxHnr != null && comboBoxHnr.IsDropDownOpen)
        {
            comboBoxHnr.IsDropDownOpen = false;
            return true;
        }
        if (comboBoxPlz != null && comboBoxPlz.IsDropDownOpen)
        {
            comboBoxPlz.IsDropDownOpen = false;
            return true;
        }
        if (comboBoxOrt != null && comboBoxOrt.IsDropDownOpen)
        {
            comboBoxOrt.IsDropDownOpen = false;
            return true;
        }
        if (datePickerGebDatum != null && datePickerGebDatum.IsOpen)
        {
            datePickerGebDatum.IsOpen = false;
            return true;
        }

        // With nothing open, the base class decides what the back press does.
        return base.OnBackButtonPressed();
    }
}
