/*
 * Loads one card from the server and builds the screen for it. The layout depends on the card's
 * user kind: a web text with logout, a QR image, or the driver's ride controls. The fetched card,
 * the open ride record and the created controls live in fields. The click handlers, SwitchButtons
 * and ShowTransaction later toggle and refill those same controls. Ride records are mirrored into
 * the local SQL store, so an open ride is found again on the next load. Start, stop, cancel, login
 * and logout all end by navigating back or by calling LoadDetailData again with PageReload set and
 * SourceItem cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using ZXing;
using ZXing.QrCode;
using static Gem2Go.LayoutSettings;
using static zentero.data.sql.pcardItem;
using static Gem2Go.App;

namespace Gem2Go.views
{
    /// <summary>
    /// Every control field starts null, and only the branch that matches the card's user kind fills
    /// it. This is why later visibility toggles check each control for null before using it.
    /// </summary>
    public class pcardDetailView : MasterDetailView
    {
        /// <summary>
        /// This is a shared spinner supplied by the caller. Each async handler turns it on before
        /// its network call and turns it off in finally, so a thrown error does not leave it
        /// spinning.
        /// </summary>
        private busyIndicatorView busyLoader;
        /// <summary>
        /// The category list stays null when the card brings no Praemien. The Start handler reads
        /// the chosen category from its SelectedItem.
        /// </summary>
        private TorreviaColletionView lvPraemien;
        /// <summary>
        /// This card is parsed from the first server item and replaced on every load. The button
        /// handlers read it through this field at click time, not at build time.
        /// </summary>
        private pcardItem itemData { get; set; }
        /// <summary>
        /// This is the last selected category. It is used only to decide which row is highlighted.
        /// </summary>
        private praemienItem selPraemie;
        private Button btnStartTranscation;
        private Button btnStopTranscation;
        private Button btnCancelTranscation;
        private AbsoluteLayout alQr;
        private AbsoluteLayout alLogout;
        private TextLabel lblListHeader;
        /// <summary>
        /// This is the open ride, and null means no ride in progress. It comes from the local store
        /// or the server, or is created by Start. Its presence decides whether ride controls or
        /// selection controls are shown.
        /// </summary>
        private transaktionen transaction;
        /// <summary>
        /// When true, a successful stop or cancel opens the scanner for the next customer; this
        /// view is rebuilt without the ride as well.
        /// </summary>
        private bool hasScanView;
        /// <summary>
        /// This grid holds the ride summary. ShowTransaction clears and refills it, so it has to
        /// exist before that call.
        /// </summary>
        private Grid gridTransactionen;
        /// <summary>
        /// This title is passed to LoadStartElements for the card screen. The login screen uses its
        /// own title instead.
        /// </summary>
        private string header;

        /// <summary>
        /// Only the arguments are stored here. All controls are created later in loadDetailData.
        /// </summary>
        public pcardDetailView(busyIndicatorView busyLoader,bool hasScanView = false, string header = null) : base()
        {
            this.busyLoader = busyLoader;
            this.hasScanView = hasScanView;
            this.header = header;
        }

        /// <summary>
        /// The card list is requested and the method waits on Result until it arrives. All control
        /// building is then queued to the main thread, so everything below runs after this method
        /// returns.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, MasterDetailView.DetailLoadingData data)
        {
            // The passenger onr is sent only when a source item with a positive onr exists.
            // Example: a SourceItem with onrAsInt 42 sends fahrgastOnr "42". A null SourceItem, or
            // one with onrAsInt 0, sends an empty value.
            var pcardlist = connection.getDataList<jsonPcardListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("fahrgastOnr", data.SourceItem!=null && data.SourceItem.onrAsInt>0?data.SourceItem.onrAsInt.ToString():""), new KeyValuePair<string, string>("pcardalt", data.PCardId)).Result;

            // Only the first card in the list is used. A null or empty list falls through to the
            // login or error branch.
            if (pcardlist != null && pcardlist.Count > 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The field gets a new object on each load rather than being updated in place.
                    // The driver handlers, which read itemData when clicked, therefore see the
                    // card of the latest load.
                    itemData = new pcardItem();
                    itemData.loadFromJson(connection.Gnr, false, pcardlist[0]);
                    // Header image comes from the card and the title from the constructor's
                    // header. The first flag is true only when no action-bar items exist.
                    LoadStartElements(itemData.Image, header, null, hasActionBarItems() == false, false,true, false, null);
                    addActionsGrid(false);
                    // Each user kind adds a different set of containers. A kind not listed here
                    // gets only the header and the actions grid.
                    switch (itemData.eUser)
                    {
                        case pcardItem.PCardUser.DEFAULT:
                            //Kunde
                            WebViewRender wbCustomer = new WebViewRender(center: true, useCookies: false, usePadding: true);
                            wbCustomer.HtmlBodyContent = itemData.Text;
                            addContainer(MasterDetailView.ContainerType.FullWidth, wbCustomer);

                            // ShowAbmelden creates the logout circle hidden, so the customer
                            // branch has to show it explicitly right after.
                            ShowAbmelden(connection);

                            alLogout.IsVisible = true;

                            break;

                        case pcardItem.PCardUser.GEMEINDEBUERGER:
                            //Begleitung
                            GenerateUser(itemData);

                            //QR-Code (Image)
                            addContainer(MasterDetailView.ContainerType.FullWidth, GenerateQR("gem2go://detailview?category=pcard&gnr=" + itemData.Gnr + "&onr=" + itemData.onrAsInt));
                            break;

                        case pcardItem.PCardUser.FAHRER:
                            //Fahrer
                            transaction = SqlDatabase.transaktionGet(connection.Gnr, itemData.onrAsInt);
                            if (transaction == null && itemData.Transaktion != null && itemData.Transaktion.Any())
                            {
                                transaction = itemData.Transaktion[0];

                                SqlDatabase.transaktionAdd(transaction);
                            }


                            // Only the first passenger is shown. With no passenger, no user block
                            // is added for the driver.
                            if (itemData.Fahrgast != null && itemData.Fahrgast.Any())
                            {
                                var user = itemData.Fahrgast[0];
                                GenerateUser(user);
                            }

                            StackLayout slFahrer = new StackLayout();


                            // The first column is Auto width for labels and the second is star
                            // width for values. Rows are created implicitly by the row indexes
                            // ShowTransaction uses.
                            gridTransactionen = new Grid(){ ColumnDefinitions = { new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) }, new ColumnDefinition() }, ColumnSpacing = 15 };

                            if(transaction!=null)
                            {
                                // The grid is filled before it is added, so an existing ride shows
                                // its start time, duration and category immediately.
                                ShowTransaction(transaction);
                            }
                            

                            // The grid is hidden when there is no ride. SwitchButtons(false) shows
                            // it once a ride starts.
                            gridTransactionen.IsVisible = (transaction!=null);

                            slFahrer.Children.Add(gridTransactionen);


                            // The category list and its header are added as their own container
                            // now. They therefore appear before the driver stack, which is added
                            // only at the end of this branch.
                            getPraemien(AppResourceTexts.lblSelectdKategorie, itemData.Praemien);


                            btnStartTranscation = getLayoutButton();

                            btnStartTranscation.Text = AppResourceTexts.lblTransStart;
                            // Starting needs a selected category and a session id. Without them,
                            // only the select-category error is shown. The passenger onr sent is
                            // the first Fahrgast's onr, or 0 when there is none.
                            btnStartTranscation.Clicked += async (sender, e) =>
                            {
                                if (lvPraemien?.SelectedItem != null && !String.IsNullOrEmpty(connection.SessionId))
                                {
                                    try
                                    {
                                        busyLoader.setLoading(true);

                                        var epraemie = (praemienItem)lvPraemien.SelectedItem;

                                        // A null transaction number is treated as a failed start
                                        // and shows the connection error.
                                        var transactionNr = await connection.setStartTransaktion((itemData.Fahrgast!=null && itemData.Fahrgast.Any()?itemData.Fahrgast[0].onrAsInt:0), epraemie.onrAsInt, epraemie.Betrag);

                                        if (transactionNr != null)
                                        {
                                            // The ride record is built from the returned number,
                                            // the driver card, the chosen category and the
                                            // passenger onr. Its start time comes from the device
                                            // clock.
                                            transaction = new transaktionen()
                                            {
                                                Transaktionsnummer = transactionNr,
                                                UserOnr = itemData.onrAsInt,
                                                Gnr = connection.Gnr,
                                                Praemie = epraemie.onrAsInt,
                                                PraemieBez = epraemie.Bezeichnung,
                                                Transaktionstarted = DateTime.Now,
                                                FahrgastOnr = itemData.Fahrgast != null && itemData.Fahrgast.Any() ? itemData.Fahrgast[0].onrAsInt : 0
                                            };

                                            // SofortBuchen categories are booked at once. The
                                            // record is shown without a duration row, is never
                                            // stored locally, and stop and cancel are hidden
                                            // again. This leaves only the finished notice.
                                            if(epraemie.SofortBuchen)
                                            {
                                                //SofortBuchung, keine Auswahl der Kategorie
                                                ShowTransaction(transaction,false);


                                                // SwitchButtons(false) hides the list and Start and
                                                // shows stop, cancel and the grid. The block below
                                                // then hides stop and cancel again. Both are queued
                                                // to the main thread in this order, so the hiding
                                                // runs last.
                                                SwitchButtons(false);

                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    if (btnCancelTranscation != null)
                                                    {
                                                        btnCancelTranscation.IsVisible = false;
                                                    }
                                                    if (btnStopTranscation != null)
                                                    {
                                                        btnStopTranscation.IsVisible = false;
                                                    }
                                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote,AppResourceTexts.lblTransaktionBeendet);    

                                                });
                                            }
                                            else
                                            {
                                                // The ride is stored before the view switches. A
                                                // later reload then finds it through transaktionGet
                                                // and restores the ride controls.
                                                SqlDatabase.transaktionAdd(transaction);

                                                ShowTransaction(transaction);

                                                SwitchButtons(false);
                                            }

                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(() =>
                                            {
                                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.errorNoConnection);
                                            });

                                        }

                                    }
                                    catch(Exception)
                                    {
                                        // Any exception from the call or from building the record
                                        // shows the same connection error. The spinner is still
                                        // cleared in finally.
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.errorNoConnection);
                                        });
                                    }
                                    finally
                                    {
                                        busyLoader.setLoading(false);
                                    }
                                }
                                else
                                {
                                    // This branch runs when no category is selected or there is no
                                    // session, and no request is made.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.errSelectKategorie);

                                    });
                                }

                            };

                            slFahrer.Children.Add(btnStartTranscation);

                            btnStopTranscation = getLayoutButton();

                            btnStopTranscation.IsVisible = false;

                            btnStopTranscation.Text = AppResourceTexts.lblTransStop;
                            // The open ride is stopped with the second argument false. A result of
                            // zero or more counts as success, and a negative result shows the
                            // connection error. Without a ride or session, only the spinner
                            // toggles.
                            btnStopTranscation.Clicked += async (sender, e) =>
                            {
                               
                                try
                                {
                                    busyLoader.setLoading(true);

                                    if (transaction != null && !String.IsNullOrEmpty(connection.SessionId))
                                    {
                                        var transres = await connection.setStopTransaktion(transaction.Transaktionsnummer, false);

                                        if (transres >= 0)
                                        {
                                            // The local record is removed by Gnr and driver onr,
                                            // the same key transaktionGet uses, so the next load
                                            // starts with no open ride.
                                            SqlDatabase.transaktionDel(transaction.Gnr, transaction.UserOnr);

                                            // Opened from a scan, the scanner opens for the next
                                            // customer; this view is rebuilt without the ride.
                                            if(hasScanView)
                                            {
                                                StartQRScanner();
                                            }
                                            {
                                                // The rebuild reuses the stored loader data with
                                                // SourceItem cleared. No passenger onr is sent, and
                                                // the view comes back in its driver-only state.
                                                _loaderData.PageReload = true;
                                                _loaderData.SourceItem = null;
                                                LoadDetailData(connection, _loaderData);
                                            }

                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(() =>
                                            {
                                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.errorNoConnection);
                                            });
                                        }

                                    }
                                }
                                catch (Exception )
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.errorNoConnection);
                                    });
                                }
                                finally
                                {
                                    busyLoader.setLoading(false);
                                }

                            };

                            slFahrer.Children.Add(btnStopTranscation);

                            btnCancelTranscation = getLayoutButton();

                            btnCancelTranscation.Text = AppResourceTexts.lblTransCancel;

                            btnCancelTranscation.IsVisible = false;

                            // Cancel follows the same flow as stop but passes true as the second
                            // argument. On success it also deletes the local record and leaves the
                            // view the same way.
                            btnCancelTranscation.Clicked += async (sender, e) =>
                            {
                                try
                                {
                                    busyLoader.setLoading(true);
                                    if (transaction != null && !String.IsNullOrEmpty(connection.SessionId))
                                    {
                                        // Here true is passed where stop passes false; everything
                                        // else in this handler matches stop.
                                        var transres = await connection.setStopTransaktion(transaction.Transaktionsnummer, true);

                                        if (transres >= 0)
                                        {
                                            SqlDatabase.transaktionDel(transaction.Gnr, transaction.UserOnr);

                                            if (hasScanView)
                                            {
                                                StartQRScanner();
                                            }
                                            {
                                                _loaderData.PageReload = true;
                                                _loaderData.SourceItem = null;

                                                LoadDetailData(connection, _loaderData);
                                            }

                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(() =>
                                            {
                                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.errorNoConnection);
                                            });
                                        }

                                    }
                                }
                                catch (Exception )
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.errorNoConnection);
                                    });
                                }
                                finally
                                {
                                    busyLoader.setLoading(false);
                                }

                            };


                            slFahrer.Children.Add(btnCancelTranscation);


                            // Tapping the camera circle switches to the QR scanner through
                            // StartQRScanner.
                            var qrTap = new TapGestureRecognizer();
                            qrTap.Tapped += (s, e) =>
                            {
                                StartQRScanner();
                            };


                            // A circle, an icon and a caption are stacked with proportional
                            // positions. The circle is centered, the icon sits at a quarter of the
                            // height and the caption at three quarters. The -1 sizes let each
                            // child size itself.
                            alQr = new AbsoluteLayout();

                            var imgCircle = new CircledImage();
                            setLayoutImage(imgCircle, LayoutImage.ListImage);

                            // The circle diameter is 30 percent of the container width. Example:
                            // with a width of 400 the circle is 120 by 120.
                            imgCircle.WidthRequest = appContainerWidth * 0.3;
                            imgCircle.HeightRequest = appContainerWidth * 0.3;
                            imgCircle.SetBinding(CircledImage.FillColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));


                            AbsoluteLayout.SetLayoutBounds(imgCircle, new Rectangle(0.5, 0.5, -1, -1));
                            AbsoluteLayout.SetLayoutFlags(imgCircle, AbsoluteLayoutFlags.PositionProportional);

                            alQr.Children.Add(imgCircle);


                            var qrIcon = getFontAwesomeIconsLabel(IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
                            qrIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                            qrIcon.Text = FontAwesome.FACamera;


                            AbsoluteLayout.SetLayoutBounds(qrIcon, new Rectangle(0.5, 0.25, -1, -1));
                            AbsoluteLayout.SetLayoutFlags(qrIcon, AbsoluteLayoutFlags.PositionProportional);

                            alQr.Children.Add(qrIcon);



                            var lblQrText = getLayoutLabel(LabelLayout.LabelQrCodeScanner);
                            lblQrText.Text = AppResourceTexts.lblScanQrCode;
                            lblQrText.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                            // The caption is 80 percent of the circle width, so 96 for a circle of
                            // 120, which keeps the text inside the circle.
                            lblQrText.WidthRequest = imgCircle.WidthRequest * 0.8;


                            AbsoluteLayout.SetLayoutBounds(lblQrText, new Rectangle(0.5, 0.75, -1, -1));
                            AbsoluteLayout.SetLayoutFlags(lblQrText, AbsoluteLayoutFlags.PositionProportional);

                            alQr.Children.Add(lblQrText);

                            alQr.GestureRecognizers.Add(qrTap);

                            // The scanner entry is shown only when there is no open ride and the
                            // card's Fahrgast list is null. An empty list counts as present and
                            // hides it.
                            alQr.IsVisible = transaction == null && itemData.Fahrgast == null;



                            slFahrer.Children.Add(alQr);

                            // The whole driver stack is added once as a single Content container,
                            // after the category list.
                            addContainer(MasterDetailView.ContainerType.Content, slFahrer, true, true, true);


                            // The logout circle follows the driver stack and uses the same
                            // visibility rule as the scanner entry.
                            ShowAbmelden(connection);


                            alLogout.IsVisible = transaction == null && itemData.Fahrgast == null;


                            // With an open ride, the ride controls take over. Without one, a null
                            // passenger list or an expired first passenger hides the list, its
                            // header and Start. Otherwise category selection and Start stay
                            // visible.
                            if(transaction!=null)
                            {
                                SwitchButtons(false);
                            }
                            else if(itemData.Fahrgast == null || (itemData.Fahrgast.Any() && itemData.Fahrgast[0].Abgelaufen))
                            {
                                //nicht pcard anzeigen
                                if (lvPraemien != null)
                                {
                                    lvPraemien.IsVisible = false;
                                }

                                if (lblListHeader != null)
                                {
                                    lblListHeader.IsVisible = false;
                                }

                                if (btnStartTranscation != null)
                                {
                                    btnStartTranscation.IsVisible = false;
                                }
                            }


                            break;
                    }

                });
                
            }
            else
            {
                // An empty result without a session means nobody is logged in, so the login form
                // replaces the card. With a session, the empty result is thrown to the caller as
                // an error.
                if(String.IsNullOrEmpty(connection.SessionId))
                {
                    //gehe zu Login
                    ShowLogin(connection);
                }
                else
                {
                    throw new Exception("No Connection");
                }

              
            }

        }

        /// <summary>
        /// Adds a user header, then a row with a framed icon and a stack of name, expiry and, if
        /// known, birth year, then a separator line. The texts come from the pcard argument.
        /// </summary>
        public void GenerateUser(pcardItem pcard)
        {

            #region Benutzer
            var benutzerLabel = getLayoutLabel(LabelLayout.LabelDetailHeaderTitle);
            benutzerLabel.Text = AppResourceTexts.lblBenutzer;
            benutzerLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));

            addContainer(ContainerType.Content, benutzerLabel);


            var gridUser = new Grid() { ColumnDefinitions = { new ColumnDefinition() { Width = getLayoutWidth(LayoutWidth.ListImageWithSpaceing) }, new ColumnDefinition() }, ColumnSpacing = 15 };


            var gridUserData = new Grid() { ColumnDefinitions = { new ColumnDefinition() },
                                            RowSpacing=15,
                                            
                                            VerticalOptions=LayoutOptions.CenterAndExpand};


            var imgIcon = getFontAwesomeIconsLabel(IconTextLabelLayout.IconTextLabelFontAwesomeLightBigIcon);
            // The icon compares the given card's Geschlecht with 521. Equal shows the female icon, and any
            // other value shows the male one.
            imgIcon.Text = pcard.Geschlecht==521?FontAwesome.FAFemale:FontAwesome.FAMale;
            imgIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
            // The icon font is 9 percent and the frame 11 percent of the container height.
            // Example: a height of 700 gives a font of 63 in a 77 by 77 frame.
            imgIcon.CustomFontSize = appContainerHeight * 0.09;
            imgIcon.VerticalOptions = LayoutOptions.Center;
            imgIcon.HorizontalOptions = LayoutOptions.Center;

            var imgFrmUser = new ExtendedFrame() { Content = imgIcon, OutlineColor=Color.Black , BorderWidth=3, BorderRadius=0 ,VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center,Padding=0 };
            imgFrmUser.WidthRequest = (int)(appContainerHeight * 0.11);
            imgFrmUser.HeightRequest = (int)(appContainerHeight * 0.11);


            var lblUser = getLayoutLabel(LabelLayout.LabelListItem);
            lblUser.Text = pcard.Vorname+" "+pcard.Nachname;
            lblUser.VerticalOptions = LayoutOptions.Center;


            var lblAblauf = getLayoutLabel(LabelLayout.LabelListItem);

            // An expired card shows the expired text in red instead of a date. Otherwise the local
            // expiry date is shown as day.month.year.
            if(pcard.Abgelaufen)
            {
                lblAblauf.Text = AppResourceTexts.lblAblaufdatum + ": "+AppResourceTexts.lblAbgelaufen;
                lblAblauf.TextColor = Color.Red;

            }
            else
            {
                lblAblauf.Text = AppResourceTexts.lblAblaufdatum + ": " + pcard.AblaufdatumLocalDate.ToString("dd.MM.yyyy");
            }

            lblAblauf.VerticalOptions = LayoutOptions.Center;



            gridUserData.Children.Add(lblUser, 0, 0);
            gridUserData.Children.Add(lblAblauf, 0, 1);



            // A birth date equal to DateTime.MinValue is treated as absent and its row is skipped.
            // The data grid therefore has two or three rows.
            if (pcard.Geburtsdatum != DateTime.MinValue)
            {
                var lblAge = getLayoutLabel(LabelLayout.LabelListItem);

                // Only the year is shown, taken after conversion to local time.
                lblAge.Text = AppResourceTexts.lblGebJahr + ": " + pcard.Geburtsdatum.ToLocalTime().ToString("yyyy");
                lblAge.VerticalOptions = LayoutOptions.Center;

                gridUserData.Children.Add(lblAge, 0, 2);
            }


            gridUser.Children.Add(imgFrmUser, 0, 0);
            gridUser.Children.Add(gridUserData, 1, 0);

            addContainer(ContainerType.Content, gridUser,true,true,true);

            addContainer(ContainerType.Line, getLayoutLine());
            #endregion
        }

        /// <summary>
        /// Builds the login screen on the main thread. It has a hint web view with a
        /// user-management link, then a form container with user name, password and a login button.
        /// </summary>
        public void ShowLogin(Gem2GoHttpConnection connection)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                //Login
                LoadStartElements(null, AppResourceTexts.frmLogin, null, hasActionBarItems() == false, false,true, false, null);

                WebViewRender wbLoginContent = new WebViewRender(center: true, useCookies: false, usePadding: true);
                // The link is built from the instance root domain and the connection's language
                // id. It is inserted into the hint text through String.Format.
                String LinkToUserMgmt = Tools.instanceRootDomain + "system/web/benutzer.aspx?sprache=" + connection.SprachId.ToString();
                String content = String.Format(AppResourceTexts.lblLoginHinweis, LinkToUserMgmt);
                wbLoginContent.HtmlBodyContent = content;

                addContainer(ContainerType.FullWidth, wbLoginContent);


                StackLayout slLogin = new StackLayout();
                addContainer(ContainerType.FormInput, slLogin, true, true, true);

                EntryRender entryUserName = new EntryRender() { Placeholder = "" }; entryUserName.TextColor = Color.Black;
                EntryRender entryPasswort = new EntryRender() { Placeholder = "" }; entryPasswort.TextColor = Color.Black; entryPasswort.IsPassword = true;


                var lblUssr = getLayoutLabel(LabelLayout.LabelFormInputLabel);
                lblUssr.Text = AppResourceTexts.frmUserName + "*:";
                slLogin.Children.Add(lblUssr);
                slLogin.Children.Add(entryUserName);

                var lblPsw = getLayoutLabel(LabelLayout.LabelFormInputLabel);

                lblPsw.Text = AppResourceTexts.frmPassword + "*:";
                slLogin.Children.Add(lblPsw);
                slLogin.Children.Add(entryPasswort);

                Button btnLogin = getLayoutButton();
                btnLogin.Text = AppResourceTexts.frmLogin;
                btnLogin.Clicked += async (sender, e) =>
                {
                    // The login request is sent only while check is zero. Otherwise the form
                    // scrolls back to the top.
                    int check = 0;

                    String username = entryUserName.Text;
                    String pw = entryPasswort.Text;

                    if (check == 0)
                    {
                        busyLoader.setLoading(true);

                        try
                        {
                            // The push list for the configured Gnr is sent along with the
                            // credentials.
                            var pushlist = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);

                            var resp = await connection.setLogin(username, pw, pushlist);
                            // A reply counts only if it has at least one item with a non-empty
                            // response. Success or a positive onr then means logged in, and
                            // response is stored as the session id.
                            if (resp != null && resp.Count > 0 && !String.IsNullOrEmpty(resp[0].response))
                            {
                                if (resp[0].success || resp[0].onrAsInt > 0)
                                {
                                    //erfolgreich angemeldet
                                    var logintab = new userLoging() { Gnr = connection.Gnr, SessionId = resp[0].response, BenutzerOnr = resp[0].onrAsInt, LastLoggedIn = DateTime.Now, UserName = username };
                                    // The session is saved locally first, then set on the shared
                                    // connection. The reload below therefore uses the new session
                                    // id on the same connection object.
                                    SqlDatabase.userLoginAdd(logintab);

                                    connection.SessionId = logintab.SessionId;
                                    connection.UserOnr = logintab.BenutzerOnr;
                                    _loaderData.PageReload = true;
                                    _loaderData.SourceItem = null;

                                    LoadDetailData(connection, _loaderData);
                                }
                                else
                                {
                                    //login nicht erfolgreich
                                    SqlDatabase.userLoginDel(connection.Gnr);
                                    // A rejected login clears the stored session for this Gnr and
                                    // resets the connection to no session, with onr set to
                                    // int.MinValue. The server's response text becomes the dialog
                                    // title.
                                    connection.SessionId = null;
                                    connection.UserOnr = int.MinValue;

                                    App.GetMessageBoxDialog(resp[0].response, AppResourceTexts.frmLoggedInError);
                                }
                            }
                            else
                            {
                                // A missing or empty reply resets the session the same way as a
                                // rejection, but shows the generic title.
                                SqlDatabase.userLoginDel(connection.Gnr);
                                connection.SessionId = null;
                                connection.UserOnr = int.MinValue;

                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.frmLoggedInError);


                            }


                        }
                        catch (Exception ex)
                        {
                            // An exception is logged in full and only shows the login error. The
                            // stored session is not touched on this path.
                            Logger.Log(ex.ToString());



                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.frmLoggedInError);
                        }
                        finally
                        {
                            busyLoader.setLoading(false);
                        }

                    }
                    else
                    {
                        //1 pflichtfeld leer

                        await scrollView.ScrollToAsync(x: 0, y: 0, animated: true);
                    }
                };

                slLogin.Children.Add(btnLogin);
            });
        }

        /// <summary>
        /// Builds the logout circle in the same way as the scanner circle. It is created hidden and
        /// appended as a Content container, and each caller sets its visibility afterwards.
        /// </summary>
        public void ShowAbmelden(Gem2GoHttpConnection connection)
        {
            //Abmelden
            alLogout = new AbsoluteLayout();

            alLogout.IsVisible = false;

            var imgCircle = new CircledImage();
            setLayoutImage(imgCircle, LayoutImage.ListImage);

            imgCircle.WidthRequest = appContainerWidth * 0.3;
            imgCircle.HeightRequest = appContainerWidth * 0.3;
            imgCircle.SetBinding(CircledImage.FillColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));


            AbsoluteLayout.SetLayoutBounds(imgCircle, new Rectangle(0.5, 0.5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(imgCircle, AbsoluteLayoutFlags.PositionProportional);

            alLogout.Children.Add(imgCircle);


            var logoutIcon = getFontAwesomeIconsLabel(IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
            logoutIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
            logoutIcon.Text = FontAwesome.FASignOut;


            // The icon sits at one third and the caption at two thirds of the circle height.
            AbsoluteLayout.SetLayoutBounds(logoutIcon, new Rectangle(0.5, 0.33, -1, -1));
            AbsoluteLayout.SetLayoutFlags(logoutIcon, AbsoluteLayoutFlags.PositionProportional);

            alLogout.Children.Add(logoutIcon);


            var lblLogoutText = getLayoutLabel(LabelLayout.LabelQrCodeScanner);
            lblLogoutText.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
            lblLogoutText.Text = AppResourceTexts.frmLogout;
            lblLogoutText.WidthRequest = imgCircle.WidthRequest * 0.8;


            AbsoluteLayout.SetLayoutBounds(lblLogoutText, new Rectangle(0.5, 0.66, -1, -1));
            AbsoluteLayout.SetLayoutFlags(lblLogoutText, AbsoluteLayoutFlags.PositionProportional);

            alLogout.Children.Add(lblLogoutText);


            var logoutTap = new TapGestureRecognizer();
            logoutTap.Tapped += (s, ev) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The three OnPlatform values choose Yes and No for the first two platform
                    // slots and Cancel and Ok for the third. The confirmation check uses the same
                    // slots with Yes and Ok.
                    GetMessageBoxDialog(AppResourceTexts.frmLogout, AppResourceTexts.lblHinweisLogoutConfirm, DeviceExtensions.OnPlatform(MessageBoxButtons.Yes | MessageBoxButtons.No, MessageBoxButtons.Yes | MessageBoxButtons.No, MessageBoxButtons.Cancel | MessageBoxButtons.Ok), new MessageBoxButtonCallback((sender, e) =>
                    {
                        if (e.ButtonClicked == DeviceExtensions.OnPlatform(MessageBoxButtons.Yes, MessageBoxButtons.Yes, MessageBoxButtons.Ok))
                        {
                            // Logout runs on a background task: server logout, then local session
                            // delete and connection reset. Only the rebuild is queued back to the
                            // main thread, and it then runs with no session.
                            Task.Factory.StartNew(async () =>
                            {
                                await connection.setLogout();

                                SqlDatabase.userLoginDel(connection.Gnr);
                                connection.SessionId = null;
                                connection.UserOnr = int.MinValue;

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    _loaderData.PageReload = true;
                                    _loaderData.SourceItem = null;

                                    LoadDetailData(connection,_loaderData);
                                });
                                

                            });
                        }

                    }));
                });

            };

            alLogout.GestureRecognizers.Add(logoutTap);

            addContainer(ContainerType.Content, alLogout, true, true, false);

        }

        public void StartQRScanner()
        {
            // An empty menuItem is passed as the source data for the scanner target; with the scanner's
            // function, as the menu opens it, the scanner is built once the camera is allowed.
            OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.QrScanner, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.qrScannerframework, SourceItemData = new menuItem() });
        }

        public void RedirectToLogin()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Switches to a generic view for the pcard function with category as the redirect
                // function. The switch is queued on the main thread.
                OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.pcard, RedirectFunktion = Gem2GoHttpConnection.Gem2GoFunktion.category, SourceItemData = null });
            });
        }

        /// <summary>
        /// Returns a square QR image whose encoding size and requested size are the container width
        /// truncated to int. Example: a width of 360.7 gives a 360 by 360 code. PureBarcode leaves
        /// out any text under the code.
        /// </summary>
        public ZXing.Net.Mobile.Forms.ZXingBarcodeImageView GenerateQR(string codeValue)
        {
            var symbolwidth = (int)appContainerWidth ;
            return new ZXing.Net.Mobile.Forms.ZXingBarcodeImageView() { BarcodeFormat = ZXing.BarcodeFormat.QR_CODE, BarcodeOptions = new QrCodeEncodingOptions() { PureBarcode = true, Height = (int)appContainerWidth, Width = (int)appContainerWidth }, BarcodeValue = codeValue, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand, WidthRequest = symbolwidth, HeightRequest = symbolwidth };
        }

        /// <summary>
        /// Does nothing for a null or empty list, which leaves lvPraemien and lblListHeader null.
        /// Otherwise it resets item colors, wires selection highlighting and adds the list, with a
        /// header label when header text is given.
        /// </summary>
        private void getPraemien(string header, List<praemienItem> praemienlist)
        {
            if (praemienlist != null && praemienlist.Count > 0)
            {
                foreach (var prItem in praemienlist)
                {
                    // Colors are reset on the data items themselves, because the row template
                    // binds its backgrounds to Color.
                    prItem.Color = ThemeColor.Instance.ColorWhite;
                }

                lvPraemien = new TorreviaColletionView(true);

                lvPraemien.SelectionChanged += (sender, e) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        // Each selection recolors every row: the selected item becomes light gray
                        // and all others white, so at most one row is highlighted. A cleared
                        // selection matches no item and leaves every row white.
                        if (selPraemie != (praemienItem)lvPraemien.SelectedItem)
                        {
                            selPraemie = (praemienItem)lvPraemien.SelectedItem;
                        }

                        foreach (var item in lvPraemien.ItemsSource)
                        {
                            if ((praemienItem)item == selPraemie)
                            {
                                ((praemienItem)item).Color = Color.LightGray;
                            }
                            else
                            {
                                ((praemienItem)item).Color = ThemeColor.Instance.ColorWhite;
                            }
                        }
                    });
                };

                lvPraemien.ItemTemplate = getPraemienItemTemplateItem();
                lvPraemien.ItemsSource = praemienlist;

                lvPraemien.BackgroundColor = Color.Transparent;

                // The list height is 30 percent of the container height, for example 210 for a
                // height of 700.
                lvPraemien.HeightRequest = appContainerHeight * 0.3;


                if (!String.IsNullOrEmpty(header))
                {
                    lblListHeader = getLayoutLabel(LabelLayout.LabelDetailHeaderTitle);
                    lblListHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                    lblListHeader.Text = header;

                    // This overload adds the header label together with the list in one Content
                    // container.
                    addContainer(ContainerType.Content, lvPraemien, lblListHeader);

                }
                else
                {
                    addContainer(ContainerType.Content, lvPraemien);
                }


            }
        }

        /// <summary>
        /// Each row is a horizontal stack with an inner stack holding a centered title and
        /// subtitle. Both stacks bind BackgroundColor to Color, so selection highlighting shows on
        /// the whole row. The subtitle's visibility follows SubTitleVisible.
        /// </summary>
        private DataTemplate getPraemienItemTemplateItem()
        {
            return new DataTemplate(() =>
            {
                var mainLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
                mainLayout.SetBinding(StackLayout.BackgroundColorProperty, "Color");


                var nameStackLayout =new StackLayout() { VerticalOptions = LayoutOptions.CenterAndExpand };
                nameStackLayout.SetBinding(StackLayout.BackgroundColorProperty, "Color");


                var titelLabel = getLayoutLabel(LabelLayout.LabelListItem);
                titelLabel.SetBinding(Label.TextProperty, "Title");

                titelLabel.HorizontalTextAlignment = TextAlignment.Center;

                nameStackLayout.Children.Add(titelLabel);


                var subtitleLabel = getLayoutLabel(LabelLayout.LabelListItem);
                subtitleLabel.SetBinding(Label.TextProperty, new Binding() { Path = "SubTitle" });
                subtitleLabel.SetBinding(Label.IsVisibleProperty, new Binding() { Path = "SubTitleVisible" });

                subtitleLabel.HorizontalTextAlignment = TextAlignment.Center;

                nameStackLayout.Children.Add(subtitleLabel);


                mainLayout.Children.Add(nameStackLayout);

                mainLayout.HeightRequest = getLayoutHeight(LayoutHeight.ListItem);

                return mainLayout;
            });
        }

        /// <summary>
        /// Show true is selection mode: scanner, logout, list, header and Start are visible, and
        /// stop, cancel and the ride grid are hidden. Show false inverts both groups. The change is
        /// queued to the main thread, so it applies after the caller's current work.
        /// </summary>
        public void SwitchButtons(bool Show)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (alQr != null)
                {
                    alQr.IsVisible = Show;
                }

                if (alLogout != null)
                {
                    alLogout.IsVisible = Show;
                }

                if (lvPraemien != null)
                {
                    lvPraemien.IsVisible = Show;
                }

                if (lblListHeader != null)
                {
                    lblListHeader.IsVisible = Show;
                }


                if (btnStartTranscation != null)
                {
                    btnStartTranscation.IsVisible = Show;
                }


                if (btnCancelTranscation != null)
                {
                    btnCancelTranscation.IsVisible = !Show;
                }

                if (btnStopTranscation != null)
                {
                    btnStopTranscation.IsVisible = !Show;
                }

                if (gridTransactionen != null)
                {
                    gridTransactionen.IsVisible = !Show;
                }

            });
            
        }

        /// <summary>
        /// Clears and rebuilds the ride grid with the start time in row 0. With showDauer, duration
        /// goes in row 1 and category in row 2; without it, category moves to row 1 so no empty row
        /// remains. Values come from the transaction field, which every caller sets first.
        /// </summary>
        public void ShowTransaction(transaktionen transactionItem, bool showDauer=true)
        {
            gridTransactionen.Children.Clear();
            var lblStartzeit = getLayoutLabel(LabelLayout.LabelListItem);

            lblStartzeit.Text = AppResourceTexts.lblStartzeit;
            lblStartzeit.VerticalOptions = LayoutOptions.Center;

            var lblStartzeitVal = getLayoutLabel(LabelLayout.LabelListItem);

            // The start time is shown as day.month.year hours:minutes in local time.
            lblStartzeitVal.Text = transaction.TransaktionstartedLocalDate.ToString("dd.MM.yyyy HH:mm");
            lblStartzeitVal.VerticalOptions = LayoutOptions.Center;



            var lblDauer = getLayoutLabel(LabelLayout.LabelListItem);

            lblDauer.Text = AppResourceTexts.lblRouteDauer;

            lblDauer.VerticalOptions = LayoutOptions.Center;

            var lblDauerVal = getLayoutLabel(LabelLayout.LabelListItem);

            // The duration is a snapshot taken when the grid is built and does not update
            // afterwards. Example: a ride started 5 minutes 7 seconds ago reads 05:07.
            TimeSpan duration = DateTime.Now - transaction.TransaktionstartedLocalDate;

            lblDauerVal.Text = ((int)duration.TotalMinutes).ToString("00")+":"+ duration.Seconds.ToString("00");
            lblDauerVal.VerticalOptions = LayoutOptions.Center;


            var lblPraemie = getLayoutLabel(LabelLayout.LabelListItem);

            lblPraemie.Text = AppResourceTexts.lblKategorie;

            lblPraemie.VerticalOptions = LayoutOptions.Center;

            var lblPraemieVal = getLayoutLabel(LabelLayout.LabelListItem);

            lblPraemieVal.Text = transaction.PraemieBez;
            lblPraemieVal.VerticalOptions = LayoutOptions.Center;



            gridTransactionen.Children.Add(lblStartzeit, 0, 0);
            gridTransactionen.Children.Add(lblStartzeitVal, 1, 0);

            if(showDauer)
            {
                gridTransactionen.Children.Add(lblDauer, 0, 1);
                gridTransactionen.Children.Add(lblDauerVal, 1, 1);
            }


            if(showDauer)
            {
                gridTransactionen.Children.Add(lblPraemie, 0, 2);
                gridTransactionen.Children.Add(lblPraemieVal, 1, 2);
            }
            else
            {
                gridTransactionen.Children.Add(lblPraemie, 0, 1);
                gridTransactionen.Children.Add(lblPraemieVal, 1, 1);
            }


        }

    }
}
