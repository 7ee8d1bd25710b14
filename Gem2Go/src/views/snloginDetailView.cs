/*
 * Builds a sign-in form that checks a nickname and an e-mail, stores both as local profile
 * settings, and switches between the entry fields and a signed-in label with a sign-out button.
 * loadDetailData creates every control inside one main-thread callback and picks the starting
 * state from the saved nickname. The sign-in handler validates both fields through isInputInvalid,
 * saves them, restarts a running hunt task and then switches to the start view. ToggleForm is the
 * only place that shows or hides the two control groups, and it reads fields that exist only once
 * loading has built them.
 */
using System;
using System.Text.RegularExpressions;
using zentero.data;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class snloginDetailView : MasterDetailView
    {
        #region Fields

        private Gem2GoHttpConnection httpConnection;
        private busyIndicatorView busyLoader;
        private EntryRender entryNickName;
        private EntryRender entryEmail;
        private Button btn;
        private Button btnLogout;
        /// <summary>
        /// lbl is the caption of the nickname entry and lblNickName is the caption of the e-mail
        /// entry; both are hidden together with the entries once the user is signed in.
        /// </summary>
        private TextLabel lbl;
        private TextLabel lblNickName;
        private TextLabel lblLoggedInUser;

        #endregion

        /// <summary>
        /// The caller supplies the busy indicator, and it is only switched on and off around the
        /// save step of sign-in.
        /// </summary>
        public snloginDetailView(busyIndicatorView biv)
        {
            busyLoader = biv;
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            httpConnection = connection;
            // All controls are created inside this main-thread callback, so every control field
            // stays null until the callback has run.
            Device.BeginInvokeOnMainThread(() =>
            {
                StackLayout layFormInput = new StackLayout();

                addContainer(ContainerType.FormInput, layFormInput);

                entryNickName = new EntryRender() { Placeholder = "" };
                entryNickName.TextColor = Color.Black;
                entryEmail = new EntryRender() { Placeholder = "max@mustermann.at" };
                entryEmail.TextColor = Color.Black;

                //Label
                lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFormInputLabel);
                lbl.Text = "Nickname*:";
                layFormInput.Children.Add(lbl);
                layFormInput.Children.Add(entryNickName);

                //Label
                lblNickName = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFormInputLabel);
                lblNickName.Text = "Email*:";
                layFormInput.Children.Add(lblNickName);
                layFormInput.Children.Add(entryEmail);

                btnLogout = LayoutSettings.getLayoutButton();
                btnLogout.Text = AppResourceTexts.frmLogout;
                btnLogout.IsVisible = false;

                btn = LayoutSettings.getLayoutButton();
                btn.Text = AppResourceTexts.frmLogin;
                btn.Clicked += async (sender, e) =>
                {
                    bool error = false;
                    string NickName = entryNickName.Text;
                    string Email = entryEmail.Text;

                    // The non-short-circuiting | runs both checks every time, so both fields get
                    // coloured even when the first one is already invalid. The out values replace
                    // the raw texts with trimmed ones.
                    error = error | isInputInvalid(entryNickName, "\\w+", out NickName);
                    error = error | isInputInvalid(entryEmail, ContactData.emailValidationRegex, out Email);

                    if (!error)
                    {
                        busyLoader.setLoading(true);
                        try
                        {
                            // Both values are stored under id 0, which is the same id that the
                            // ranking list reads back for the nickname and e-mail.
                            SqlDatabase.setSetting(0, userSetting.SettingType.SNUser, NickName);
                            SqlDatabase.setSetting(0, userSetting.SettingType.SNEmail, Email);

                            // lblLoggedInUser is only assigned further down in this same callback,
                            // but the handler cannot fire before that has happened, so the field
                            // is set by the time it is used.
                            lblLoggedInUser.Text = AppResourceTexts.frmLoggedIn + " " + NickName;

                            ToggleForm(true);

                            if (App.taskSchnitzelJagd != null)
                            {// Wenn loginView aufgerufen wird und SJ-Task läuft, wird neuer User gesetzt
                                // The restart passes the current App.ScannerGnr and
                                // App.SchnitzeljagdOnr again, so only the profile behind the task
                                // changes.
                                App.StopSchnitzelJagdTask();
                                App.StartSchnitzelJagdTask(App.ScannerGnr, App.SchnitzeljagdOnr);
                            }

                            OnSwitchContent(sender, new LoadContentEventArgs()
                            {
                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagdDetail,
                                SourceItemData = data.SourceItem
                            });
                        }
                        catch (Exception ex)
                        {
                            // A failure at any save or restart step is logged and shown in an
                            // error dialog, and the finally block still hides the busy indicator.
                            Logger.Log(ex.ToString());
                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.frmLoggedInError, App.MessageBoxButtons.Ok, null);
                        }
                        finally { busyLoader.setLoading(false); }
                    }
                    else
                    {
                        // On invalid input nothing is saved, and scrolling to the top brings the
                        // red-marked fields into view.
                        await scrollView.ScrollToAsync(0, 0, true);
                    }
                };
                layFormInput.Children.Add(btn);

                btnLogout.Clicked += async (sender, e) =>
                {
                    // Sign-out writes empty strings instead of removing the settings; an empty
                    // nickname is what the load step here and the ranking list treat as not signed
                    // in.
                    SqlDatabase.setSetting(0, userSetting.SettingType.SNUser, "");
                    SqlDatabase.setSetting(0, userSetting.SettingType.SNEmail, "");

                    if (App.taskSchnitzelJagd != null)
                        App.StopSchnitzelJagdTask();

                    OnSwitchContent(sender, new LoadContentEventArgs()
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagdDetail,
                        SourceItemData = data.SourceItem
                    });
                };

                lblLoggedInUser = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                lblLoggedInUser.IsVisible = false;
                layFormInput.Children.Add(lblLoggedInUser);
                layFormInput.Children.Add(btnLogout);

                string savedNickName = SqlDatabase.getSetting<string>(0, userSetting.SettingType.SNUser, "");
                if (!string.IsNullOrEmpty(savedNickName))
                {
                    lblLoggedInUser.Text = AppResourceTexts.frmLoggedIn + " " + savedNickName;
                }
                // For a saved nickname "Max", the label reads the signed-in text followed by "
                // Max" and the sign-out button shows; an empty nickname shows the form instead.
                ToggleForm(!string.IsNullOrEmpty(savedNickName));
            });
        }

        private void ToggleForm(bool loggedIn)
        {
            // The update is posted to the main thread, so when it is called from loadDetailData it
            // runs only after the current callback has finished.
            Device.BeginInvokeOnMainThread(() =>
            {
                lblLoggedInUser.IsVisible = btnLogout.IsVisible = loggedIn;
                lbl.IsVisible = lblNickName.IsVisible = btn.IsVisible = entryNickName.IsVisible = entryEmail.IsVisible = !loggedIn;
            });
        }

        /// <summary>
        /// Returns true for invalid input and marks the control red. Value gets the trimmed text
        /// for EditorRender or EntryRender controls, and it stays null for any other control type
        /// or for empty text, which counts as invalid.
        /// </summary>
        private bool isInputInvalid(Xamarin.Forms.InputView input, string validationExpression, out string Value)
        {
            Value = null;
            if (input is EditorRender && !String.IsNullOrEmpty(((EditorRender)input).Text))
            {
                Value = ((EditorRender)input).Text.Trim();
            }
            if (input is EntryRender && !String.IsNullOrEmpty(((EntryRender)input).Text))
            {
                Value = ((EntryRender)input).Text.Trim();
            }

            // Regex.IsMatch searches anywhere in the text, so with the pattern \w+ an input of "
            // Max! " is trimmed to "Max!" and passes because it contains a word character.
            if (String.IsNullOrEmpty(Value) || !Regex.IsMatch(Value, validationExpression))
            {
                input.BackgroundColor = ThemeColor.Instance.ColorRed;
                return true;
            }
            else
            {
                input.BackgroundColor = Color.Transparent;
                return false;
            }
        }

    }
}
