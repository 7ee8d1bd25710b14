/*
 * Builds and runs a registration form whose layout and HTML text blocks come from a single
 * "hpcform" record fetched from the server, then submits the entered person, address and contact
 * data through registerHPC. loadDetailData fetches the record, then builds every control on the
 * main thread and wires the submit handler, which validates all fields, the confirmation switches
 * and a displayed random control number before calling the server. The control fields and the
 * optional confirmation rows are kept in fields so the submit handler and ClearForm can read and
 * reset them after the build. OnNavigateTo is shared by every embedded HTML view and routes tapped
 * links to other views.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using Syncfusion.XForms;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms.Xaml;
using XF.Material.Forms.UI;
using XF.Material.Forms.UI.Dialogs;
using ZXing;
using ZXing.QrCode.Internal;
using ZXing.Common;
using Plugin.NFC;
using Newtonsoft.Json;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;


namespace Gem2Go.views
{
    /// <summary>
    /// Detail view for the registration form; the fields below stay null until loadDetailData has
    /// built the form, so the click handler and ClearForm only work after a successful load.
    /// </summary>
    public class hpcloginDetailView : MasterDetailView
    {
        /// <summary>
        /// Connection passed into loadDetailData; the submit handler and the privacy-link branch of
        /// OnNavigateTo both read it, so they depend on the load having run first.
        /// </summary>
        Gem2GoHttpConnection httpConnection = null;

        /// <summary>
        /// Overlay switched on for the duration of a registerHPC call and off again in its finally
        /// block.
        /// </summary>
        busyIndicatorView busyLoader = null;
        //Login Controls
        #region Login Controls

        Grid gNewUser = null;
        TorreviaMaterialTextField entryEMail = null;
        TorreviaMaterialTextField entryVName = null;
        TorreviaMaterialTextField entryNName = null;
        DatePicker datePickerGebDatum = null;
        TorreviaMaterialTextField entryGebDatum = null;
        TorreviaMaterialTextField entryKundennummer = null;

        TorreviaMaterialTextField entryPlz = null;
        TorreviaMaterialTextField entryOrt = null;
        TorreviaMaterialTextField entryStrasse = null;
        TorreviaMaterialTextField entryHnr = null;

        TorreviaMaterialTextField entryTel = null;
        TorreviaMaterialTextField entryControl = null;

        /// <summary>
        /// Set only by the date picker's DateSelected handler and reset by ClearForm; submission
        /// formats this value, not the text shown in entryGebDatum.
        /// </summary>
        DateTime? SelectedGebDate = null;

        /// <summary>
        /// Both switches and their row layouts exist only when the matching HTML text is present;
        /// the rest of the code tests the layout field for null before touching the switch.
        /// </summary>
        PushSwitch swConfirmCorrect = null;
        PushSwitch swConfirmDelivery = null;

        /// <summary>
        /// Row for the first confirmation switch; its background turns red while the switch is
        /// unchecked.
        /// </summary>
        StackLayout slConfirmDelivery = null;
        WebViewRender wvrConfirmDelivery = null;

        StackLayout slConfirmCorrect = null;
        WebViewRender wvrConfirmCorrect = null;

        Grid gridBtnSubmit = null;
        TorreviaButton btnAbsenden = null;



        #endregion

        /// <summary>
        /// Keeps the shared busy indicator supplied by the host; nothing else is built until
        /// loadDetailData runs.
        /// </summary>
        public hpcloginDetailView(busyIndicatorView biv) : base()
        {
            busyLoader = biv;
        }

        /// <summary>
        /// Blocks on the form-definition request, then builds the whole form on the main thread;
        /// when the request yields no list or a list that does not hold exactly one entry, no
        /// controls are added and the view stays empty.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            httpConnection = connection;

            // .Result waits synchronously for the request to finish, so this method blocks its
            // caller until the form definition has arrived.
            var hpcForm = connection.getDataList<jsonHpcRegister>("hpcform").Result;

            if (hpcForm != null && hpcForm.Count == 1)
            {
                // All control creation and container changes run inside this queued main-thread
                // callback, since Xamarin.Forms views must be built and changed on the UI thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The header title is the tapped menu item's Title when the source item is a
                    // menuItem; any other or missing source falls back to the fixed German label.
                    LoadStartElements(null, (data?.SourceItem != null && data.SourceItem is menuItem) ? ((menuItem)data.SourceItem).Title : "Elektronische Zustellung", null, !hasActionBarItems(), false, false, true, null);

                    // The intro HTML block and the hidden StackLayout after it are added only when
                    // the record carries intro text.
                    if (!string.IsNullOrEmpty(hpcForm[0].introhtml))
                    {
                        WebViewRender wvr = new WebViewRender(false, false, false) { AllowLinkKlick = true };
                        wvr.HtmlBodyContent = hpcForm[0].introhtml;
                        wvr.OnNavigateTo += OnNavigateTo;

                        addContainer(ContainerType.FormInput, wvr);

                        addContainer(ContainerType.TextBlock, new StackLayout()
                        {
                            IsVisible = false,
                        }, true);

                    }

                    // Outer container for the form grid, the optional HTML before the button, the
                    // button and the optional HTML after it, added to it in that order further
                    // down.
                    StackLayout slContainer = new StackLayout();
                    addContainer(ContainerType.FormInput, slContainer, true);



                    #region Loginframe
                    // Two equal star columns, so fields placed side by side get half the width
                    // each and fields given a column span of 2 stretch across the full width.
                    gNewUser = new Grid()
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection() {
                                new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) },
                                new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star)}
                        },
                        IsVisible = true,
                        ColumnSpacing = 10,
                    };

                    entryVName = new TorreviaMaterialTextField()
                    {
                        Placeholder = AppResourceTexts.frmVorname,
                    };

                    TorreviaPancake pvVorname = entryVName.GetFormInput();

                    // Each new row is appended first and its children are then placed at
                    // RowDefinitions.Count - 1, i.e. the row just added; a second field added
                    // without a new row lands in column 1 of the same row.
                    gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    gNewUser.Children.Add(pvVorname, 0, gNewUser.RowDefinitions.Count - 1);

                    entryNName = new TorreviaMaterialTextField()
                    {
                        Placeholder = AppResourceTexts.frmNachname,
                    };
                    TorreviaPancake pvNachname = entryNName.GetFormInput();
                    gNewUser.Children.Add(pvNachname, 1, gNewUser.RowDefinitions.Count - 1);

                    StackLayout slGebDatum = new StackLayout()
                    {
                        Spacing = 0,

                    };

                    entryGebDatum = new TorreviaMaterialTextField()
                    {
                        Placeholder = AppResourceTexts.lblGeburtsdatum,
                    };

                    TorreviaPancake pvGebDat = entryGebDatum.GetFormInput();

                    // Hidden picker that actually collects the birth date; the visible text field
                    // only displays the picked value.
                    datePickerGebDatum = new DatePicker()
                    {
                        TextColor = Color.Black,
                        Format = "dd.MM.yyyy",
                        IsVisible = false,
                    };

                    // Focusing the birth-date text field is redirected to the hidden picker, so
                    // the user cannot type a date; the swap is queued on the main thread so it
                    // runs after the current focus event has been handled.
                    entryGebDatum.Focused += (object s, FocusEventArgs e) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            entryGebDatum.Unfocus();
                            datePickerGebDatum.Focus();
                        });
                    };

                    // Stores the picked date for submission and mirrors it into the text field,
                    // which is what the required-field check on entryGebDatum later sees.
                    datePickerGebDatum.DateSelected += (object s, DateChangedEventArgs e) =>
                    {
                        SelectedGebDate = e.NewDate;
                        // With the format set above, the text shows the day and the month padded
                        // to two digits and a four-digit year separated by dots; without a format
                        // it falls back to the default DateTime text.
                        entryGebDatum.Text = (!String.IsNullOrEmpty(datePickerGebDatum.Format)) ? e.NewDate.ToString(datePickerGebDatum.Format) : e.NewDate.ToString();
                    };

                    slGebDatum.Children.Add(datePickerGebDatum);
                    slGebDatum.Children.Add(pvGebDat);

                    gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    gNewUser.Children.Add(slGebDatum, 0, gNewUser.RowDefinitions.Count - 1);

                    entryKundennummer = new TorreviaMaterialTextField()
                    {
                        Placeholder = AppResourceTexts.lblKundennummer,
                    };

                    TorreviaPancake pvKundennummer = entryKundennummer.GetFormInput();

                    gNewUser.Children.Add(pvKundennummer, 1, gNewUser.RowDefinitions.Count - 1);

                    entryEMail = new TorreviaMaterialTextField()
                    {
                        Placeholder = AppResourceTexts.frmEMail,
                        InputType = MaterialTextFieldInputType.Email
                    };
                    TorreviaPancake pvEMail = entryEMail.GetFormInput();
                    gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    gNewUser.Children.Add(pvEMail, 0, gNewUser.RowDefinitions.Count - 1);
                    // E-mail takes a row of its own across both columns.
                    Grid.SetColumnSpan(pvEMail, 2);

                    entryPlz = new TorreviaMaterialTextField()
                    {
                        Placeholder = AppResourceTexts.frmPlz,
                    };

                    TorreviaPancake pvPlz = entryPlz.GetFormInput();

                    gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    gNewUser.Children.Add(pvPlz, 0, gNewUser.RowDefinitions.Count - 1);


                    entryOrt = new TorreviaMaterialTextField()
                    {
                        Placeholder = AppResourceTexts.frmOrt,
                    };

                    TorreviaPancake pvOrt = entryOrt.GetFormInput();

                    gNewUser.Children.Add(pvOrt, 1, gNewUser.RowDefinitions.Count - 1);


                    entryStrasse = new TorreviaMaterialTextField()
                    {
                        Placeholder = AppResourceTexts.frmStrasse,
                    };
                    TorreviaPancake pvStrasse = entryStrasse.GetFormInput();

                    gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    gNewUser.Children.Add(pvStrasse, 0, gNewUser.RowDefinitions.Count - 1);


                    entryHnr = new TorreviaMaterialTextField()
                    {
                        Placeholder = AppResourceTexts.frmHnr,
                    };
                    TorreviaPancake pvHnr = entryHnr.GetFormInput();

                    gNewUser.Children.Add(pvHnr, 1, gNewUser.RowDefinitions.Count - 1);


                    entryTel = new TorreviaMaterialTextField()
                    {
                        Placeholder = AppResourceTexts.frmLoginTelefon,
                        InputType = MaterialTextFieldInputType.Telephone,
                    };
                    TorreviaPancake pvTel = entryTel.GetFormInput(false);

                    gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    // The telephone field sits alone in column 0 of its row; it is the only
                    // optional field in the form.
                    gNewUser.Children.Add(pvTel, 0, gNewUser.RowDefinitions.Count - 1);



                    // Optional first confirmation row: an HTML text next to a switch, spanning
                    // both columns; when the record has no such HTML, slConfirmDelivery and
                    // swConfirmDelivery stay null and the submit check skips it.
                    if (!string.IsNullOrEmpty(hpcForm[0].confirmdeliveryhtml))
                    {
                        slConfirmDelivery = new StackLayout()
                        {
                            Spacing = 6,
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0, 0, 5 * LayoutSettings.reduzeFaktor, 0)
                        };

                        swConfirmDelivery = new PushSwitch(hpcForm[0].confirmdeliveryhtml, null, false)
                        {
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.End,
                            MinimumWidthRequest = LayoutSettings.appContainerHeight * 0.041,
                        };

                        wvrConfirmDelivery = new WebViewRender(false, false, false) { AllowLinkKlick = true };
                        wvrConfirmDelivery.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundEven)));                        
                        wvrConfirmDelivery.HtmlBodyContent = hpcForm[0].confirmdeliveryhtml;                        
                        wvrConfirmDelivery.OnNavigateTo += OnNavigateTo;

                        slConfirmDelivery.Children.Add(wvrConfirmDelivery);

                        slConfirmDelivery.Children.Add(swConfirmDelivery);

                        gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        gNewUser.Children.Add(slConfirmDelivery, 0, gNewUser.RowDefinitions.Count - 1);
                        Grid.SetColumnSpan(slConfirmDelivery, 2);

                        // Live feedback: an unchecked switch paints its row red with a white icon,
                        // and checking it restores the neutral look; the submit handler applies
                        // the same colours.
                        swConfirmDelivery.OnSwitchStatusChanged += (object s, PushSwitchSwitchedEventArgs e) =>
                        {
                            if (!e.NewState)
                            {
                                slConfirmDelivery.BackgroundColor = ThemeColor.Instance.ColorRed;
                                swConfirmDelivery.pushImg.TextColor = Color.White;
                            }
                            else
                            {
                                slConfirmDelivery.BackgroundColor = Color.Transparent;
                                swConfirmDelivery.pushImg.TextColor = ThemeColor.Instance.ColorAction;
                            }
                        };
                    }


                    // Second optional confirmation row, built the same way as the first but tested
                    // with IsNullOrWhiteSpace, so text made only of whitespace also leaves it out.
                    if (!string.IsNullOrWhiteSpace(hpcForm[0].confirmcorrecthtml))
                    {
                        slConfirmCorrect = new StackLayout()
                        {
                            Spacing = 6,
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(0, 0, 5 * LayoutSettings.reduzeFaktor, 0),
                        };

                        swConfirmCorrect = new PushSwitch(hpcForm[0].confirmcorrecthtml, null, false)
                        {
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.End,
                            MinimumWidthRequest = LayoutSettings.appContainerHeight * 0.041,
                        };

                        wvrConfirmCorrect = new WebViewRender(false, false, false) { AllowLinkKlick = true };
                        wvrConfirmCorrect.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundEven)));                        
                        wvrConfirmCorrect.HtmlBodyContent = hpcForm[0].confirmcorrecthtml;                        
                        wvrConfirmCorrect.OnNavigateTo += OnNavigateTo;

                        slConfirmCorrect.Children.Add(wvrConfirmCorrect);

                        slConfirmCorrect.Children.Add(swConfirmCorrect);

                        gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                        gNewUser.Children.Add(slConfirmCorrect, 0, gNewUser.RowDefinitions.Count - 1);
                        Grid.SetColumnSpan(slConfirmCorrect, 2);

                        // Same red-while-unchecked feedback as for the first confirmation switch.
                        swConfirmCorrect.OnSwitchStatusChanged += (object s, PushSwitchSwitchedEventArgs e) =>
                        {
                            if (!e.NewState)
                            {
                                slConfirmCorrect.BackgroundColor = ThemeColor.Instance.ColorRed;
                                swConfirmCorrect.pushImg.TextColor = Color.White;
                            }
                            else
                            {
                                slConfirmCorrect.BackgroundColor = Color.Transparent;
                                swConfirmCorrect.pushImg.TextColor = ThemeColor.Instance.ColorAction;
                            }
                        };
                    }

                    // Caption row above the control number the user has to copy.
                    StackLayout slControlInput = new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.End,
                        Spacing = 0
                    };

                    Label lblControlInput = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFormInputLabel);
                    lblControlInput.Text = AppResourceTexts.frmControlNumberInput;
                    slControlInput.Children.Add(lblControlInput);

                    gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    gNewUser.Children.Add(slControlInput, 0, gNewUser.RowDefinitions.Count - 1);
                    Grid.SetColumnSpan(slControlInput, 2);



                    // Shows the control number that the user must type into entryControl before
                    // submission is allowed.
                    TextLabel lblControlNumber = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFormInputLabel);
                    lblControlNumber.CustomFont = TextLabel.FontStyle.OpenSansBold;
                    // Random.Next excludes its upper bound, so the number is always five digits,
                    // from 10000 to 99998.
                    lblControlNumber.Text = new Random().Next(10000, 99999).ToString() ?? "";

                    gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    gNewUser.Children.Add(lblControlNumber, 0, gNewUser.RowDefinitions.Count - 1);
                    Grid.SetColumnSpan(lblControlNumber, 2);


                    entryControl = new TorreviaMaterialTextField()
                    {
                        Placeholder = AppResourceTexts.lblKontrollnummer,
                    };
                    TorreviaPancake pvControl = entryControl.GetFormInput();

                    gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    gNewUser.Children.Add(pvControl, 0, gNewUser.RowDefinitions.Count - 1);
                    Grid.SetColumnSpan(pvControl, 2);

                    // Submit button; its click handler holds the whole validation and registration
                    // flow.
                    btnAbsenden = new TorreviaButton(AppResourceTexts.frmSend)
                    {
                        Text = AppResourceTexts.frmSend
                    };


                    // Runs all checks in order, collecting messages in strErrors; the control
                    // number is compared only when every other check passed, and registerHPC is
                    // called only when nothing failed.
                    btnAbsenden.Clicked += new TorreviaButton.TappedHandler(async (object sender, EventArgs e) =>
                    {
                        // Stays true throughout; the hasErrors |= valid lines below therefore
                        // always set hasErrors to true.
                        bool valid = true;

                        string strErrors = "";

                        // Captures the number shown at the moment of the click, before any branch
                        // below replaces the label with a new one.
                        string controlnummer = lblControlNumber.Text;

                        bool hasErrors = false;

                        string email;
                        // Each field check appends its message followed by a blank line and sets
                        // hasErrors; the out value is what later goes to registerHPC for e-mail,
                        // names and customer number.
                        if (entryEMail.isInputInvalid(ContactData.emailValidationRegex, out email))
                        {
                            strErrors += String.Format(AppResourceTexts.frmErrorEmail, entryEMail.Placeholder) + "\r\n\r\n";
                            hasErrors = true;
                        }

                        string vname;
                        // The pattern \w+ acts as a required-field check here: the field fails
                        // when it holds no word character.
                        if (entryVName.isInputInvalid(@"\w+", out vname))
                        {
                            strErrors += String.Format(AppResourceTexts.frmErrorRequiredField, entryVName.Placeholder) + "\r\n\r\n";
                            hasErrors = true;
                        }

                        string nname;
                        if (entryNName.isInputInvalid(@"\w+", out nname))
                        {
                            strErrors += String.Format(AppResourceTexts.frmErrorRequiredField, entryNName.Placeholder) + "\r\n\r\n";
                            hasErrors = true;
                        }

                        // The text read here is only checked for presence; gebDatum is overwritten
                        // with the ISO form of SelectedGebDate before it is sent.
                        string gebDatum;
                        if (entryGebDatum.isInputInvalid(@"\w+", out gebDatum))
                        {
                            strErrors += String.Format(AppResourceTexts.frmErrorRequiredField, entryGebDatum.Placeholder) + "\r\n\r\n";
                            hasErrors = true;
                        }

                        string Kundennummer;
                        if (entryKundennummer.isInputInvalid(@"\w+", out Kundennummer))
                        {
                            strErrors += String.Format(AppResourceTexts.frmErrorRequiredField, entryKundennummer.Placeholder) + "\r\n\r\n";
                            hasErrors = true;
                        }


                        string plz;
                        if (entryPlz.isInputInvalid(@"\w+", out plz))
                        {
                            strErrors += String.Format(AppResourceTexts.frmErrorRequiredField, entryPlz.Placeholder) + "\r\n\r\n";
                            hasErrors = true;
                        }

                        string ort;
                        if (entryOrt.isInputInvalid(@"\w+", out ort))
                        {
                            strErrors += String.Format(AppResourceTexts.frmErrorRequiredField, entryOrt.Placeholder) + "\r\n\r\n";
                            hasErrors = true;
                        }

                        string strasse;
                        if (entryStrasse.isInputInvalid(@"\w+", out strasse))
                        {
                            strErrors += String.Format(AppResourceTexts.frmErrorRequiredField, entryStrasse.Placeholder) + "\r\n\r\n";
                            hasErrors = true;
                        }

                        string hnr;
                        if (entryHnr.isInputInvalid(@"\w+", out hnr))
                        {
                            strErrors += String.Format(AppResourceTexts.frmErrorRequiredField, entryHnr.Placeholder) + "\r\n\r\n";
                            hasErrors = true;
                        }

                        // Flags an error without adding a message; if this is the only failure,
                        // strErrors stays empty, no sheet is shown, the control number is not
                        // checked and the click ends without visible feedback.
                        if (SelectedGebDate == null)
                        {
                            hasErrors |= valid;
                        }

                        // Telephone is optional: an empty value passes, a non-empty one must
                        // satisfy ContactData.isTelefonValid, and the field is coloured red or
                        // reset accordingly.
                        string tel = (entryTel.Text ?? "").Trim();
                        if (!string.IsNullOrEmpty(tel) && !ContactData.isTelefonValid(tel))
                        {
                            strErrors += String.Format(AppResourceTexts.frmErrorTelNumber, entryTel.Placeholder) + "\r\n\r\n";
                            entryTel.SetInputBackgroundColor("ColorRed", "White");
                            hasErrors |= valid;
                        }
                        else
                        {
                            entryTel.SetInputBackgroundColor("ColorBackgroundOdd");
                        }



                        // Each present confirmation switch must be in the Checked state; an
                        // unchecked one is coloured red and blocks submission without adding text
                        // to strErrors.
                        if (slConfirmDelivery != null)
                        {
                            if (swConfirmDelivery.IsSwitchOn != zentero.data.sql.itemBase.SwitchStatus.Checked)
                            {
                                slConfirmDelivery.BackgroundColor = ThemeColor.Instance.ColorRed;
                                swConfirmDelivery.pushImg.TextColor = Color.White;
                                hasErrors |= valid;
                            }
                            else
                            {
                                slConfirmDelivery.BackgroundColor = Color.Transparent;
                                swConfirmDelivery.pushImg.TextColor = ThemeColor.Instance.ColorAction;
                            }
                        }

                        if (slConfirmCorrect != null)
                        {
                            if (swConfirmCorrect.IsSwitchOn != zentero.data.sql.itemBase.SwitchStatus.Checked)
                            {
                                slConfirmCorrect.BackgroundColor = ThemeColor.Instance.ColorRed;
                                swConfirmCorrect.pushImg.TextColor = Color.White;
                                hasErrors |= valid;
                            }
                            else
                            {
                                slConfirmCorrect.BackgroundColor = Color.Transparent;
                                swConfirmCorrect.pushImg.TextColor = ThemeColor.Instance.ColorAction;
                            }
                        }

                        // The error sheet appears only when at least one check contributed text;
                        // the control number is compared only when no error at all was flagged.
                        if (hasErrors && !string.IsNullOrEmpty(strErrors))
                        {
                            ShowMessageInfoSheet(strErrors, true, LoadBottomInfoSheetEventArgs.Status.Red);
                        }
                        else if (!hasErrors)
                        {
                            string ctrlTypedIn;

                            // An empty control entry flags an error here; the comparison below
                            // still runs and then decides whether a message is shown.
                            hasErrors |= entryControl.isInputInvalid(@"\w+", out ctrlTypedIn);

                            // On a mismatch the entry turns red and a new number is shown, so the
                            // user must copy the fresh value; the sheet appears only if the entry
                            // itself was not already flagged, e.g. a wrong but filled-in number
                            // shows the message while an empty one only turns red.
                            if (controlnummer != ctrlTypedIn)
                            {
                                entryControl.SetInputBackgroundColor("ColorRed", "White");

                                lblControlNumber.Text = new Random().Next(10000, 99999).ToString() ?? "";

                                if (!hasErrors)
                                {
                                    ShowMessageInfoSheet(AppResourceTexts.frmControlNumberWrong, true, LoadBottomInfoSheetEventArgs.Status.Red);

                                    hasErrors = true;
                                }
                            }
                        }

                        // Reached only with no flagged errors; the busy indicator is shown for the
                        // duration of the request.
                        if (!hasErrors)
                        {
                            try
                            {
                                busyLoader.setLoading(true);

                                // Formats the picked date as year-month-day with a four-digit year
                                // and two-digit month and day; a null value formats as an empty
                                // string, though the earlier check stops that case from reaching
                                // here.
                                gebDatum = String.Format("{0:yyyy-MM-dd}", SelectedGebDate);


                                // Postcode, city, street and house number are sent from the raw
                                // Text properties rather than the validated out values; tel is the
                                // trimmed value checked above.
                                var result = await httpConnection.registerHPC(email, vname, nname, entryPlz.Text, entryOrt.Text, entryStrasse.Text, entryHnr.Text, tel, Kundennummer, gebDatum);

                                // A null result shows the generic registration error, a first
                                // entry with negative status shows the server's own response text
                                // as an error, and any other result counts as success.
                                if (result == null)
                                {
                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.errRegisterError, App.MessageBoxButtons.Ok, null);
                                }
                                else if (result[0].status < 0)
                                {
                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, result[0].response, App.MessageBoxButtons.Ok, null);
                                }
                                else
                                {
                                    // On success the form is cleared and the control entry
                                    // emptied, since ClearForm does not reset entryControl, before
                                    // the server's response is shown as a notice.
                                    ClearForm();

                                    entryControl.Text = "";
                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitelHinweis, result[0].response, App.MessageBoxButtons.Ok, null);
                                }
                            }
                            catch (Exception)
                            {
                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.errRegisterError, App.MessageBoxButtons.Ok, null);
                            }
                            finally
                            {
                                // Runs after success, failure and exception alike, so every
                                // attempt leaves a fresh control number and the busy indicator
                                // hidden.
                                lblControlNumber.Text = new Random().Next(10000, 99999).ToString() ?? "";
                                busyLoader.setLoading(false);
                            }
                        }
                    });

                    // Single full-width column that holds the submit button.
                    gridBtnSubmit = new Grid()
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection() {
                            new ColumnDefinition() { Width = GridLength.Star }
                        },
                        IsVisible = true,
                        ColumnSpacing = 10,
                    };

                    gridBtnSubmit.Children.Add(btnAbsenden, 0, 0);

                    // Order of the outer container: form grid, optional HTML before the button,
                    // button, optional HTML after it.
                    slContainer.Children.Add(gNewUser);

                    // Extra HTML above the button, added only when the record carries
                    // non-whitespace text.
                    if (!string.IsNullOrWhiteSpace(hpcForm[0].submitbeginhtml))
                    {
                        StackLayout slSubmitBegin = new StackLayout() { Orientation = StackOrientation.Vertical };

                        WebViewRender wvrBegin = new WebViewRender(false, false, false) { AllowLinkKlick = true };
                        wvrBegin.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundEven)));                        
                        wvrBegin.HtmlBodyContent = hpcForm[0].submitbeginhtml;                        
                        wvrBegin.OnNavigateTo += OnNavigateTo;

                        slSubmitBegin.Children.Add(wvrBegin);

                        slContainer.Children.Add(slSubmitBegin);
                    }

                    slContainer.Children.Add(gridBtnSubmit);


                    // Extra HTML below the button, added only when the record carries
                    // non-whitespace text.
                    if (!string.IsNullOrWhiteSpace(hpcForm[0].submitendhtml))
                    {
                        StackLayout slSubmitEnd = new StackLayout() { Orientation = StackOrientation.Vertical };

                        WebViewRender wvrEnd = new WebViewRender(false, false, false) { AllowLinkKlick = true };
                        wvrEnd.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundEven)));                        
                        wvrEnd.HtmlBodyContent = hpcForm[0].submitendhtml;                        
                        wvrEnd.OnNavigateTo += OnNavigateTo;

                        slSubmitEnd.Children.Add(wvrEnd);

                        slContainer.Children.Add(slSubmitEnd);
                    }

                    #endregion
                });
            }
        }

        /// <summary>
        /// Shared link handler for every embedded HTML view; http(s), mailto and tel links are
        /// handed to other views and yield true, while any other address yields true unless it is
        /// about:blank.
        /// </summary>
        private bool OnNavigateTo(object sender, Uri to)
        {
            // The prefix tests below are case-sensitive, while the page-name tests lowercase the
            // address first.
            string url = to.ToString();

            // "http" as prefix matches https addresses too.
            if (url.StartsWith("http") || url.StartsWith("mailto:") || url.StartsWith("tel:"))
            {
                // Links to either image handler open the image in the fullscreen photo view
                // instead of the browser action.
                if (url.ToLower().Contains("getimage.ashx") || url.ToLower().Contains("getremoteimage.ashx"))
                {
                    OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.FullscreenFotoView, SourceItemData = new fotogalerieItem() { Foto = url } });
                    return true;
                }
                else if (url.ToLower().Contains("datenschutz.aspx"))
                {
                    // Links to the privacy page open the generic view with a privacy item built
                    // from the app configuration and the connection's Gnr, which needs
                    // httpConnection to be set already.
                    this.OnSwitchContent(sender, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.GetZustl, SourceItemData = new datenschutzItem() { Bezeichnung = Tools.instanceConfig.Title.Trim(), Text = AppResourceTexts.txtDatenschutzInfo, Gnr = httpConnection.Gnr, onrgnr = httpConnection.Gnr.ToString(), HasApp = Tools.instanceConfig.HasApp } });
                    return true;
                }
                // Every other http, mailto or tel link is passed on as a web action with the full
                // address.
                OnSwitchContent(this, new ActionLoadEventArgs() { TypeOfAction = ActionType.Web, ActionValue = url });
                return true;
            }

            // Addresses with any other scheme never switch content; the result is false only for
            // about:blank.
            return (url != "about:blank");
        }


        /// <summary>
        /// Resets every data field and both confirmation switches to the unchecked,
        /// neutral-coloured state; the control entry and the control number are left to the caller.
        /// </summary>
        void ClearForm()
        {
            // Clearing the stored date matters because submission sends SelectedGebDate, not the
            // text of entryGebDatum.
            SelectedGebDate = null;

            entryKundennummer.Text = "";
            entryEMail.Text = "";
            entryVName.Text = "";
            entryNName.Text = "";
            entryPlz.Text = "";
            entryOrt.Text = "";
            entryStrasse.Text = "";
            entryHnr.Text = "";
            entryTel.Text = "";
            entryGebDatum.Text = "";

            // Confirmation rows are reset only when they were built; the layout field being
            // non-null implies the matching switch exists.
            if (slConfirmDelivery != null)
            {
                swConfirmDelivery.IsSwitchOn = zentero.data.sql.itemBase.SwitchStatus.Unchecked;
                slConfirmDelivery.BackgroundColor = Color.Transparent;
                swConfirmDelivery.pushImg.TextColor = ThemeColor.Instance.ColorAction;
            }

            if (slConfirmCorrect != null)
            {
                swConfirmCorrect.IsSwitchOn = zentero.data.sql.itemBase.SwitchStatus.Unchecked;
                slConfirmCorrect.BackgroundColor = Color.Transparent;
                swConfirmCorrect.pushImg.TextColor = ThemeColor.Instance.ColorAction;
            }
        }
    }
}
