/*
 * Shows the citizen-card profile linked to the current municipality and lets the user log out of
 * it. loadDetailData reads the citizen id saved in the local settings and fetches that citizen's
 * record, blocking until the request finishes. If a record comes back, it builds the page on the
 * main thread: a header, a contact block, date and card-number labels, and a logout entry in the
 * action bar. Tapping that entry shows a confirmation sheet built by GetLogoutBottomInfoSheet.
 * Confirming ends the server login when a session exists, clears the stored id and reloads the
 * municipality. The connection field is set during loading and read by the confirm handler, so
 * loading must run before a logout can reach the server.
 */
using zentero.data;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Gem2Go.views
{
    /// <summary>
    /// Overrides loadDetailData to fill the page, and keeps the busy indicator and the connection
    /// for the logout flow started from the action bar.
    /// </summary>
    public class gemeindekarteProfilDetailView : MasterDetailView
    {
        /// <summary>
        /// The logout handler switches this on when work starts, and switches it off here only on
        /// failure.
        /// </summary>
        private busyIndicatorView biv;
        /// <summary>
        /// Stays null until loadDetailData has run; the logout handler checks it for null before
        /// using it.
        /// </summary>
        private Gem2GoHttpConnection connection;
        public gemeindekarteProfilDetailView(busyIndicatorView biv)
        {
            this.biv = biv;
        }
        /// <summary>
        /// Adds nothing to the page when no citizen id is stored or the request yields null. All
        /// view changes are queued to the main thread, because the request itself blocks whichever
        /// thread calls this method.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, MasterDetailView.DetailLoadingData data)
        {
            this.connection = connection;
            zentero.data.json.jsonGemeindekarteCitizen gemeindekarte = null;
            // The id is stored per municipality, keyed by the instance's Gnr; the null default
            // means no card is linked.
            var citizenId = zentero.data.SqlDatabase.getSetting<string>(Tools.instanceConfig.Gnr, zentero.data.sql.userSetting.SettingType.GemeindeKarteCitizenId, null);

            if (!String.IsNullOrEmpty(citizenId))
            {
                var citizenIdJson = new GemeindekarteJson();
                // The details flag below is sent as the string "true", not as a bool.
                citizenIdJson.citizenid = citizenId;

                // Details lesen
                citizenIdJson.details = "true";

                // Result waits for the task to finish; if the task faults, its exception is thrown
                // here wrapped in an AggregateException.
                gemeindekarte = Tools.GemeindekarteAccessApiApiInstance.getJson<zentero.data.json.jsonGemeindekarteCitizen>("get-citizen", citizenIdJson).Result;
            }
           
            if(gemeindekarte != null)
            {
                // Xamarin.Forms elements must be changed on the UI thread, so all page building is
                // posted there.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var showSeparator = false;
                    // Each non-empty name part is trimmed and followed by one space, and the
                    // trailing space is removed at the end. For example, prefix "Dr.", first name
                    // " X ", last name "Y" and an empty suffix give "Dr. X Y ", which becomes "Dr.
                    // X Y". A part made only of spaces still adds a space, because IsNullOrEmpty
                    // does not treat whitespace as empty.
                    string name = "";
                    if (!string.IsNullOrEmpty(gemeindekarte.prefix))
                    {
                        name += gemeindekarte.prefix.Trim() + " ";
                    }
                    if (!string.IsNullOrEmpty(gemeindekarte.first_name))
                    {
                        name += gemeindekarte.first_name.Trim() + " ";
                    }
                    if (!string.IsNullOrEmpty(gemeindekarte.last_name))
                    {
                        name += gemeindekarte.last_name.Trim() + " ";
                    }
                    if (!string.IsNullOrEmpty(gemeindekarte.suffix))
                    {
                        name += gemeindekarte.suffix.Trim() + " ";
                    }
                    name = name.TrimEnd(' ');

                    // Passes the record's file_path and the composed name to the base view's
                    // header setup.
                    LoadStartElements(gemeindekarte.file_path, name, null, !hasActionBarItems(), false);

                    addActionsGrid(false);

                    // The email, mobile number and address fields of the record go into the shared
                    // contact block under the heading "Profildaten".
                    var slContact = addContactBlock("Profildaten", new ContactBlockData()
                    {
                        EMail = gemeindekarte.email,
                        Telefon1 = gemeindekarte.mobile,
                        Strasse = gemeindekarte.street,
                        Hausnummer = gemeindekarte.street_number,
                        Ort = gemeindekarte.city,
                        Plz = gemeindekarte.postal_code
                    }, ContactBlockVerwendung.Kontakt);

                    // When no contact block comes back, an empty layout with the detail top
                    // spacing is used instead, so the date and card labels below still have a
                    // container.
                    if (slContact == null)
                    {
                        slContact = new StackLayout() { Spacing = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop) };
                    }

                    if (slContact != null)
                    {
                        if (!String.IsNullOrEmpty(gemeindekarte.birthdate))
                        {
                            DateTime outDate = DateTime.MinValue;
                            // Only the exact yyyy-MM-dd form parses, using the invariant culture.
                            // The label then shows the same day in dd.MM.yyyy form. A value with a
                            // time part or any other format is skipped without a label.
                            if (DateTime.TryParseExact(gemeindekarte.birthdate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out outDate))
                            {
                                TextLabel lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null, false);
                                lblText.Text = "Geburtsdatum: " + outDate.ToString("dd.MM.yyyy");
                                slContact.Children.Add(lblText);
                            }
                        }

                        if (!String.IsNullOrEmpty(gemeindekarte.expires))
                        {
                            DateTime outDate = DateTime.MinValue;
                            // Uses the same exact-format rule as the birth date: a value that does
                            // not parse adds no validity label.
                            if (DateTime.TryParseExact(gemeindekarte.expires, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out outDate))
                            {
                                TextLabel lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null, false);
                                lblText.Text = "Gültig bis: " + outDate.ToString("dd.MM.yyyy");
                                slContact.Children.Add(lblText);
                            }
                        }

                        if (!String.IsNullOrEmpty(gemeindekarte.token))
                        {
                            TextLabel lbltoken = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null, false);
                            // The token is shown unchanged as the card number.
                            lbltoken.Text = "Kartennummer: " + gemeindekarte.token;
                            slContact.Children.Add(lbltoken);
                        }

                        if (showSeparator)
                        {
                            addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        showSeparator = true;

                        // The contact layout is added only after every label has been appended, so
                        // the date and card lines appear inside it.
                        addContainer(ContainerType.Content, slContact, true, true, true);
                    }

                    // The label sits in the star column and the icon in the auto column, so a long
                    // label is truncated in the middle rather than pushing the icon out. The side
                    // padding is 20 scaled by reduzeFaktor.
                    var gLogout = new Grid { RowSpacing = 0, ColumnSpacing = 0, RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Star } }, ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } }, Padding = new Thickness(20 * LayoutSettings.reduzeFaktor, 0, 20 * LayoutSettings.reduzeFaktor, 0), VerticalOptions = LayoutOptions.CenterAndExpand };
                    TextLabel lblLogout = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                    lblLogout.LineBreakMode = LineBreakMode.MiddleTruncation;
                    lblLogout.VerticalTextAlignment = TextAlignment.Center;
                    // Binding to the theme color, rather than assigning it, lets the label follow
                    // theme changes.
                    lblLogout.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));

                    lblLogout.Text = AppResourceTexts.frmLogout;
                    gLogout.Children.Add(lblLogout, 0, 0);

                    var flLogoutIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                    flLogoutIcon.Text = FontAwesome.FASignOut;
                    flLogoutIcon.VerticalTextAlignment = TextAlignment.Center;
                    // The icon is sized to half the height of the top/bottom bar.
                    flLogoutIcon.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
                    // In bonus mode the icon takes the inactive filter highlight color instead of
                    // the action bar text color.
                    if (Tools.IsBonusWorld)
                    {
                        flLogoutIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
                    }
                    else
                    {
                        flLogoutIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                    }

                    // Hiding the label and icon and exposing only the grid, named with the logout
                    // text, makes screen readers announce one element.
                    AutomationProperties.SetIsInAccessibleTree(lblLogout, false);
                    AutomationProperties.SetIsInAccessibleTree(flLogoutIcon, false);

                    AutomationProperties.SetIsInAccessibleTree(gLogout, true);
                    AutomationProperties.SetName(gLogout, lblLogout.Text);

                    gLogout.Children.Add(flLogoutIcon, 1, 0);

                    // Each tap builds a new confirmation sheet and passes the tap's sender on to
                    // OnSwitchContent.
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    tapGestureRecognizer.Tapped += (s, e) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {                            
                            var infoSheetarg = GetLogoutBottomInfoSheet();
                            OnSwitchContent(s, infoSheetarg);
                        });
                    };
                    // The recognizer is attached to slActionBar rather than to gLogout, so a tap
                    // anywhere in the action bar opens the confirmation.
                    slActionBar.GestureRecognizers.Add(tapGestureRecognizer);

                    slActionBar.Children.Add(gLogout);

                    // Reserves bottom padding equal to the bar height, then shows the footer at
                    // its normal horizontal position.
                    stackView.Padding = new Thickness(0, 0, 0, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar));
                    slFooterAction.TranslationX = 0;
                    slFooterAction.IsVisible = true;
                });
            }
        }

        /// <summary>
        /// Builds a red confirmation sheet that does not hide itself, with Yes and No buttons in
        /// two equal-width columns.
        /// </summary>
        private LoadBottomInfoSheetEventArgs GetLogoutBottomInfoSheet()
        {
            var infoSheetarg = new LoadBottomInfoSheetEventArgs()
            {
                Meldung = AppResourceTexts.lblHinweisLogoutConfirm.ToUpper(),
                FAMeldungIcon = FontAwesome.FAExclamationCircle,
                AutoHide = false,
                EStatus = LoadBottomInfoSheetEventArgs.Status.Red,
            };

            var slLogout = new StackLayout() { Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

            Grid logoutGrid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = new ColumnDefinitionCollection{
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new  GridLength(0.5, GridUnitType.Star)},
                },
                RowDefinitions = new RowDefinitionCollection{
                    new RowDefinition { Height = GridLength.Auto },
                },
};
            BottomInfoSheetButton oltJa = new BottomInfoSheetButton(AppResourceTexts.lblJa, FontAwesome.FAChevronRight, "ColorBonusActionRed");
            oltJa.Tapped += (s, e) =>
            {
                // The logout work runs on a background task; every UI update inside it is posted
                // back to the main thread.
                Task.Factory.StartNew(async () =>
                {
                    biv.setLoading(true);
                    try
                    {
                        // The server is contacted only when a connection with a non-empty session
                        // id exists; otherwise only the local id is cleared.
                        if (connection != null && !String.IsNullOrEmpty(connection.SessionId))
                        {
                            await connection.setUserLoggedInForGemeindekarte(null, true);
                        }

                        // With the stored id cleared, the next loadDetailData finds no citizen and
                        // builds no profile.
                        SqlDatabase.setSetting<string>(Tools.instanceConfig.Gnr, zentero.data.sql.userSetting.SettingType.GemeindeKarteCitizenId, null);

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Reloads the current municipality and shows a green success message
                            // that hides itself.
                            OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde, true, new LoadBottomInfoSheetEventArgs()
                            {
                                Meldung = AppResourceTexts.lblLogoutConfirm.ToUpper(),
                                FAMeldungIcon = FontAwesome.FACheckCircle,
                                AutoHide = true,
                                EStatus = LoadBottomInfoSheetEventArgs.Status.Green,
                            });
                        });
                    }
                    catch (Exception ex)
                    {
                        // On failure the busy indicator is turned off and the exception message
                        // appears in a red sheet that hides itself.
                        biv.setLoading(false);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OnSwitchContent(this, new LoadBottomInfoSheetEventArgs()
                            {
                                Meldung = ex.Message,
                                FAMeldungIcon = FontAwesome.FAExclamationCircle,
                                AutoHide = true,
                                EStatus = LoadBottomInfoSheetEventArgs.Status.Red,
                            });
                        });
                    }
                });
            };
            logoutGrid.Children.Add(oltJa, 0, 0);

            BottomInfoSheetButton oltNo = new BottomInfoSheetButton(AppResourceTexts.lblNein, FontAwesome.FAChevronRight, "ColorBonusActionRed");
            oltNo.Tapped += (s, e) =>
            {
                // Declining sends an empty LoadBottomInfoSheetEventArgs instead of a new sheet.
                OnSwitchContent(this, new LoadBottomInfoSheetEventArgs { }); 
            };
            logoutGrid.Children.Add(oltNo, 1, 0);

            slLogout.Children.Add(logoutGrid);
            // The two-button grid becomes the content of the returned sheet.
            infoSheetarg.Content = slLogout;

            return infoSheetarg;

        }
    }
}
