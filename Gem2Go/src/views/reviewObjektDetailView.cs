/*
 * Builds a detail screen that lists the visitor ratings of a point or route and lets this device
 * post or delete its own ratings. loadDetailData fetches the ratings and converts them into
 * ratingItem objects kept in the ratings field, then builds the input form and one block per
 * rating on the main thread. AddRating renders each block, and the submit and delete handlers both
 * call connection.setRating. After either call succeeds they update ratings, slReviews and the
 * visibility of slForm in place instead of reloading. The form and the delete icons appear only
 * while HttpRequest.EnableCaching is false, which the constructor sets and OnBackButtonPressed
 * restores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using zentero.data;
using zentero.data.sql;
using zentero.data.json;
using Syncfusion.SfRating.XForms;

namespace Gem2Go.views
{
    /// <summary>
    /// Detail page whose form and per-review delete actions depend on the shared
    /// HttpRequest.EnableCaching flag staying false while the page is open.
    /// </summary>
    public class reviewObjektDetailView : MasterDetailView
    {
        private busyIndicatorView biv;
        private EditorRender editorRatingText;
        /// <summary>
        /// slForm holds the rating input and is shown or hidden as this device's ratings change;
        /// slReviews holds one block per rating, newest local submissions at the top.
        /// </summary>
        private StackLayout slForm, slReviews;
        /// <summary>
        /// Loaded ratings plus any posted or minus any deleted here; it is read to find this
        /// device's latest rating when deciding whether the form is shown.
        /// </summary>
        private List<ratingItem> ratings;

        public reviewObjektDetailView(busyIndicatorView biv)
        {
            // Turned off so that loadDetailData and AddRating, which both test this flag, show the
            // form and delete icons.
            HttpRequest.EnableCaching = false;
            this.biv = biv;
        }

        public override bool OnBackButtonPressed()
        {
            // Restores the global flag from the stored showSales setting, with true as the default
            // when the setting is absent, before the page is left.
            HttpRequest.EnableCaching = SqlDatabase.getSetting<bool>(0, userSetting.SettingType.showSales, true);
            return base.OnBackButtonPressed();
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            if (data != null && data.SourceItem != null)
            {
                // The endpoint depends on the item type: routes use getroutereview and everything
                // else uses getpoireview. The call blocks on Result until the list arrives.
                List<jsonRating> jsonRatingList = connection.getDataList<jsonRating>((data.SourceItem is routeItem) ? "getroutereview" : "getpoireview",
                    new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(Gem2GoHttpConnection.AppUniqueDeviceId)),
                    new KeyValuePair<string, string>("detailonr", data.SourceItem.onrAsInt.ToString()),
                    new KeyValuePair<string, string>("onrgnr", data.SourceItem.onrGnrAsInt.ToString())).Result;
                // A null list builds nothing, so the page stays without a form or reviews.
                if (jsonRatingList != null)
                {
                    // Reviews get the same padding as the review text frames in AddRating.
                    slReviews = new StackLayout()
                    {
                        Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                            LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
                    };

                    ratings = new List<ratingItem>();
                    foreach (jsonRating jsr in jsonRatingList)
                    {
                        ratingItem ri = new ratingItem();
                        // Each JSON entry is converted into a ratingItem here so AddRating and the
                        // visibility checks work on one model.
                        ri.loadFromJson(connection.Gnr, true, jsr);
                        ratings.Add(ri);
                    }

                    // All control creation and container changes run on the main thread because
                    // this method may run off it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LoadStartElements(null,
                                  data.SourceItem.Title, null, false, true, true, false);

                        // Finds this device's most recent rating by datum, comparing against the
                        // escaped device id, which is the form stored in deviceId for local
                        // submissions.
                        ratingItem lastElement = ratings.Where((ratingItem w) => w.deviceId.Equals(Uri.EscapeDataString(Gem2GoHttpConnection.AppUniqueDeviceId)))
                            .OrderByDescending((ratingItem o) => o.datum).FirstOrDefault();

                        slForm = new StackLayout();
                        // The form is shown only with caching off and when this device has no
                        // rating yet or its newest one is not locked. Because a new submission is
                        // stored with locked set, posting hides the form until that rating is
                        // deleted.
                        slForm.IsVisible = (!HttpRequest.EnableCaching) && (lastElement == null || (lastElement != null && !lastElement.locked));
                        addContainer(ContainerType.FormInput, slForm, true, true);

                        // Five whole stars starting at one; the value is cast to int when sent.
                        SfRating sfRating = new SfRating()
                        {
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            ItemCount = 5, ItemSize = 25, Value = 1, Precision = Precision.Standard,
                            RatingSettings = new SfRatingSettings()
                            {
                                RatedFill = Color.FromRgb(255, 195, 0),
                                UnRatedFill = Color.FromHex("#FFFFFF"),
                                RatedStroke = Color.FromRgb(255, 195, 0),
                                UnRatedStroke = Color.FromRgb(255, 195, 0),
                            }
                        };
                        sfRating.ValueChanged += (object sender, ValueEventArgs e) =>
                        {
                            // Clearing the control would give zero stars, so the value is put back
                            // to one on the next main-thread pass, keeping the sent rating between
                            // 1 and 5.
                            if( e.Value == 0 )
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    sfRating.Value = 1;
                                });
                        };
                        slForm.Children.Add(sfRating);

                        editorRatingText = new EditorRender()
                        {
                            HeightRequest = 180
                        };
                        slForm.Children.Add(editorRatingText);

                        Button btnSend = LayoutSettings.getLayoutButton();
                        btnSend.Text = AppResourceTexts.frmSend;
                        slForm.Children.Add(btnSend);
                        slForm.Children.Add(LayoutSettings.getLayoutLine());

                        // Reviews go into slReviews before it is attached below the form, so they
                        // appear in server order beneath the input.
                        foreach (ratingItem ri in ratings)
                            AddRating(connection, data, ri);

                        btnSend.Clicked += async (object sender, EventArgs e) =>
                        {
                            // The buttons differ by platform. On the platform given the Cancel/Ok
                            // pair, Ok confirms; elsewhere Yes confirms, and any other choice does
                            // nothing.
                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.frmSubmitBewerten,
                            DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Cancel | App.MessageBoxButtons.Ok),
                            async (object s, App.MessageBoxResult eb) =>
                            {
                                if( eb.ButtonClicked == DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok) )
                                {
                                    // The busy indicator is always cleared in finally, whether the
                                    // send succeeds, fails or throws.
                                    biv.setLoading(true);
                                    try
                                    {
                                        String licNrStr = "";
                                        // Each setting is a semicolon-separated string. Only its
                                        // second part is used, taken from global scope 0 or from
                                        // the connection's Gnr depending on App.ApplicationRunAs.
                                        String[] licNr = SqlDatabase.getSetting<String>((App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa) ? 0 : connection.Gnr, userSetting.SettingType.licancaNo, "").Split(new Char[]{ ';' }),
                                            licKey = SqlDatabase.getSetting<String>((App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa) ? 0 : connection.Gnr, userSetting.SettingType.licancaKey, "").Split(new Char[]{ ';' }),
                                            hash = SqlDatabase.getSetting<String>(0, userSetting.SettingType.hashKey, "").Split(new Char[]{ ';' });
                                        // The credential string is built only when all three
                                        // settings have at least two parts, for example "x;k" for
                                        // the key gives "k". Otherwise an empty string is sent.
                                        if (licNr.Length > 1 && licKey.Length > 1 && hash.Length > 1)
                                            licNrStr = licKey[1] + ";" + licNr[1] + ";" + hash[1] + ";";

                                        int value = (int)sfRating.Value;
                                        
                                        // Sends a new rating. The zero argument and false flag
                                        // separate this from the delete call below, which passes
                                        // the review's onr and true.
                                        int ret = await connection.setRating(data.SourceItem.onrGnrAsInt, value, editorRatingText.Text, licNrStr, 0, data.SourceItem.onrAsInt, false,
                                            (data.SourceItem is routeItem) ? "setroutereview" : "setpoireview");
                                        // A positive return is treated as the new review's onr;
                                        // zero or a negative value shows the error dialog.
                                        if (ret > 0)
                                        {
                                            // Builds a local copy so the page updates without
                                            // reloading. It carries the escaped device id so the
                                            // delete icon and form checks recognise it as this
                                            // device's, and it is locked so the form stays hidden.
                                            ratingItem sni = new ratingItem()
                                            {
                                                onr = ret.ToString(),
                                                Gnr = connection.Gnr,
                                                onrgnr = data.SourceItem.onrgnr,
                                                deviceId = Uri.EscapeDataString(Gem2GoHttpConnection.AppUniqueDeviceId), 
                                                rating = (int)sfRating.Value,
                                                ratingText = editorRatingText.Text,
                                                datum = DateTime.UtcNow,
                                                gesperrt = true,
                                                locked = true
                                            };
                                            ratings.Add(sni);
                                            // The new block is inserted at the top, and the input
                                            // is hidden and reset to empty text and one star.
                                            Device.BeginInvokeOnMainThread(() =>
                                            {
                                                AddRating(connection, data, sni, true);
                                                slForm.IsVisible = false;
                                                editorRatingText.Text = "";
                                                sfRating.Value = 1;
                                            });

                                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.frmSubmitBewertenConfirmed, App.MessageBoxButtons.Ok, null);
                                        }
                                        else
                                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.frmSubmitBewertungErr, App.MessageBoxButtons.Ok, null);
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Log(ex.ToString());
                                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.frmSubmitBewertungErr, App.MessageBoxButtons.Ok, null);
                                    }
                                    finally
                                    {
                                        biv.setLoading(false);
                                    }
                                }
                            });
                        };

                        addContainer(ContainerType.Content, slReviews, true, true);
                    });
                }
            }
        }

        /// <summary>
        /// Appends, or with insertFirst puts at the top, one review block for item into slReviews.
        /// The block holds stars, date, an optional delete icon, the possibly shortened text and
        /// any reply. slReviews must already exist.
        /// </summary>
        private void AddRating(Gem2GoHttpConnection connection, DetailLoadingData data, ratingItem item, Boolean insertFirst = false)
        {
            TextLabel lblRatingStarFG = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFontAwesomeSolidSubList),
                      lblRatingStarBG = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFontAwesomeRegularSubList),
                      lblRatingDate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);

            // Two labels in the same colour draw the stars: the solid font shows earned stars and
            // the regular font shows the rest.
            lblRatingStarFG.TextColor = Color.FromRgb(255, 195, 0);
            lblRatingStarFG.Text = "";
            lblRatingStarBG.TextColor = Color.FromRgb(255, 195, 0);
            lblRatingStarBG.Text = "";

            // Splits five stars by item.rating, so a rating of 3 gives three solid and two outline
            // stars. Values above 5 show five solid and values of 0 or less show five outline.
            for (int i = 0; i < 5; i++)
                if (i < item.rating)
                    lblRatingStarFG.Text += FontAwesome.FAStar;
                else lblRatingStarBG.Text += FontAwesome.FAStar;

            // Uses the item's local date, formatted day.month.year in parentheses after the stars.
            lblRatingDate.Text = " (" + item.localDate.ToString("dd.MM.yyyy") + ")";

            StackLayout sl = new StackLayout(), slRating = new StackLayout() { Spacing = 0, Orientation = StackOrientation.Horizontal, Padding = new Thickness(0, 0, 0, 0) };
            Frame fReviewTextUser = new Frame() { HasShadow = false, BackgroundColor = Color.LightGray, Padding =
                new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)) };
            // When there is a reply, the user's text frame is pulled in on the right and the reply
            // frame further down is pushed in on the left by the same amount, staggering the two.
            if(!String.IsNullOrEmpty(item.answerText))
                fReviewTextUser.Margin = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) * 2, 0);

            slRating.Children.Add(lblRatingStarFG);
            slRating.Children.Add(lblRatingStarBG);
            slRating.Children.Add(lblRatingDate);

            // The delete icon is offered only for reviews stored with this device's escaped id and
            // only while caching is off, matching the form's visibility rule.
            if (!HttpRequest.EnableCaching && item.deviceId.Equals(Uri.EscapeDataString(Gem2GoHttpConnection.AppUniqueDeviceId)))
            {
                FontAwesomeIconTextLabel lblDelReview = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIconLarge);
                lblDelReview.Text = FontAwesome.FATimesCircle;
                lblDelReview.CustomFontSize = lblRatingDate.CustomFontSize * 2;
                lblDelReview.AltText = AppResourceTexts.sprcleartextfield;

                TapGestureRecognizer tgr = new TapGestureRecognizer();
                // The review is stored on the recognizer and read back on confirmation, so the
                // handler deletes exactly the review this block shows.
                tgr.CommandParameter = item;
                tgr.Tapped += (object ts, EventArgs e) =>
                {
                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.frmDeleteBewerten,
                    DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Cancel | App.MessageBoxButtons.Ok),
                    async (object s, App.MessageBoxResult eb) =>
                    {
                        // Uses the same platform-dependent confirming button as the submit dialog.
                        if (eb.ButtonClicked == DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
                        {
                            biv.setLoading(true);
                            try
                            {
                                ratingItem delItem = (ratingItem)tgr.CommandParameter;
                                int oder = delItem.onrAsInt;

                                // Deletion reuses setRating with rating 0, empty text and
                                // credentials, the review's onr and the true flag, on the same
                                // route or point endpoint.
                                int ret = await connection.setRating(data.SourceItem.onrGnrAsInt, 0, "", "", oder, data.SourceItem.onrAsInt, true,
                                        (data.SourceItem is routeItem) ? "setroutereview" : "setpoireview");
                                if (ret > 0)
                                {
                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.frmDeleteBewertenConfirmed, App.MessageBoxButtons.Ok, null);
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        // The sender is the icon label; its parent is the star row
                                        // and its grandparent is the whole review block, which is
                                        // emptied and hidden rather than removed from slReviews.
                                        FontAwesomeIconTextLabel flThis = (FontAwesomeIconTextLabel)ts;
                                        if (flThis.Parent != null && flThis.Parent.Parent != null)
                                        {
                                            StackLayout ParentStart = (StackLayout)flThis.Parent.Parent;
                                            ParentStart.Children.Clear();
                                            ParentStart.IsVisible = false;
                                        }
                                        // Removes the review from ratings so the next lookup finds
                                        // the device's next newest rating, if any.
                                        ratings.Remove(delItem);

                                        ratingItem lastElement = ratings.Where((ratingItem w) => w.deviceId.Equals(Uri.EscapeDataString(Gem2GoHttpConnection.AppUniqueDeviceId)))
                                            .OrderByDescending((ratingItem o) => o.datum).FirstOrDefault();
                                        // This can only show the form, never hide it. The form
                                        // reappears when no locked rating from this device remains
                                        // as its newest.
                                        if (lastElement == null || (lastElement != null && !lastElement.locked))
                                            slForm.IsVisible = !HttpRequest.EnableCaching;
                                    });
                                }
                                else App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.frmDeleteBewertungErr, App.MessageBoxButtons.Ok, null);
                            }
                            catch (Exception ex)
                            {
                                Logger.Log(ex.ToString());
                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.frmDeleteBewertungErr, App.MessageBoxButtons.Ok, null);
                            }
                            finally
                            {
                                biv.setLoading(false);
                            }
                        }
                    });
                };
                lblDelReview.GestureRecognizers.Add(tgr);
                // EndAndExpand pushes the icon to the far end of the star row.
                lblDelReview.HorizontalOptions = LayoutOptions.EndAndExpand;

                slRating.Children.Add(lblDelReview);
            }

            sl.Children.Add(slRating);

            // The text frame is added only when there is text; otherwise the block shows stars,
            // date and any reply.
            if (!String.IsNullOrEmpty(item.ratingText))
            {
                sl.Children.Add(fReviewTextUser);
                TextLabel lblReviewTextUser = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                lblReviewTextUser.LineBreakMode = LineBreakMode.WordWrap;

                String subText = item.ratingText;
                Boolean needMore = false;

                // Keeps the first 200 characters. Reaching exactly 200 marks the text as
                // shortened, which also happens for a text of exactly 200 characters.
                subText = subText.Substring(0, Math.Min(200, subText.Length));
                int cutIndex = subText.LastIndexOfAny(new char[] { ' ', '!', '.', '?', '-' }) + 1;
                if (needMore = (subText.Length == 200))
                    subText = subText.Substring(0, (cutIndex > 0) ? cutIndex : subText.Length) + "... >" + AppResourceTexts.lblMehr + "<";

                lblReviewTextUser.Text = subText;
                if (needMore)
                {
                    TapGestureRecognizer t = new TapGestureRecognizer();
                    // The full text travels as the tap parameter and replaces the shortened label
                    // text on tap; the recognizer stays attached, so later taps set the same full
                    // text again.
                    t.CommandParameter = item.ratingText;
                    t.Tapped += (object sender, EventArgs e) => {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            lblReviewTextUser.Text = (String)((TappedEventArgs)e).Parameter;
                        });
                    };
                    lblReviewTextUser.GestureRecognizers.Add(t);
                }
                fReviewTextUser.Content = lblReviewTextUser;
            }

            // A reply is drawn in its own indented frame below the user's text.
            if (!String.IsNullOrEmpty(item.answerText))
            {
                Frame fAnswerTextUser = new Frame() { HasShadow = false, BackgroundColor = Color.LightSkyBlue, Padding =
                    new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
                    Margin = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) * 2, 0, 0, 0) };
                StackLayout slAnswerTextUser = new StackLayout();
                TextLabel lblAnswerTextHeaderUser = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                lblAnswerTextHeaderUser.Text = item.answerUser;
                TextLabel lblAnswerTextUser = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                lblAnswerTextUser.LineBreakMode = LineBreakMode.WordWrap;
                lblAnswerTextUser.Text = item.answerText;

                // The bold header with the reply's author is added only when an author is present,
                // so a reply can show its text alone.
                if (!String.IsNullOrEmpty(item.answerUser)) slAnswerTextUser.Children.Add(lblAnswerTextHeaderUser);
                slAnswerTextUser.Children.Add(lblAnswerTextUser);

                fAnswerTextUser.Content = slAnswerTextUser;
                sl.Children.Add(fAnswerTextUser);
            }

            sl.Children.Add(LayoutSettings.getLayoutLine());

            // insertFirst puts a freshly posted review above the ones loaded from the server.
            if( insertFirst )
                slReviews.Children.Insert(0, sl);
            else slReviews.Children.Add(sl);
        }
    }
}
