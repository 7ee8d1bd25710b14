/*
 * Fetches one quiz, builds its fixed page parts once, and then steps through its questions as each
 * is answered correctly. loadDetailData loads the data and builds the intro and a continue button
 * on the main thread. CreateFrage refills the shared slFragen layout for one question and records
 * typId, answers, entries and checkboxes. The button handler grades the visible question by
 * reading those fields, so CreateFrage must have run for the current index first. App.solvingQuiz
 * is set on construction and cleared only after the last question passes, just before the results
 * view is opened.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class quizDetailView : MasterDetailView
    {
        /// <summary>
        /// The question header view, rebuilt by every CreateFrage call.
        /// </summary>
        WebViewRender wvrfrage;
        /// <summary>
        /// The single container that holds the current question; it is added to the page once, and
        /// CreateFrage swaps its children in place.
        /// </summary>
        StackLayout slFragen = new StackLayout();
        /// <summary>
        /// Zero-based position of the displayed question within itemData.Fragen; it only increases,
        /// by one per correctly answered question.
        /// </summary>
        public int index;
        /// <summary>
        /// Expected blank texts, in order of appearance, parsed by CreateFrage from the @{...}
        /// markers of the answer items.
        /// </summary>
        List<String> answers;
        /// <summary>
        /// Entry boxes of the current question in the order their blanks appear, so entries[i] is
        /// checked against answers[i].
        /// </summary>
        List<EntryRender> entries;
        /// <summary>
        /// Switches of the current question; each switch's Value carries whether its answer is
        /// correct.
        /// </summary>
        List<PushSwitch> checkboxes = new List<PushSwitch>();
        /// <summary>
        /// Type of the displayed question, set in CreateFrage and used by the button handler to
        /// choose between blank checking and switch checking.
        /// </summary>
        int typId;

        /// <summary>
        /// Marks a quiz as in progress for the app; only reaching the end of the quiz sets the flag
        /// back to false.
        /// </summary>
        public quizDetailView():base()
        {
            App.solvingQuiz = true;
        }

        #region inherit members

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            App.AppStartParameter startParam = (App.AppStartParameter)data.SourceItem;
            string lgnr = startParam.InstanceId;

            // Blocks on the request with .Result and passes the detail numbers as query pairs; the
            // page is built only if exactly one quiz comes back, so a null result, an empty list
            // or several quizzes leave it empty.
            List<jsonQuiz> quiz = connection.getDataList<jsonQuiz>(data.Funktion.ToString(), new KeyValuePair<String, String>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<String, String>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            if (quiz != null && quiz.Count == 1)
            {
                // All view creation and the button handler are set up on the main thread, because
                // loadDetailData itself blocks on the network call.
                Device.BeginInvokeOnMainThread(() =>
                {
                    quizItem itemData = new quizItem();
                    itemData.loadFromJson(connection.Gnr, false, quiz[0]);

                    bool hasContent = false;

                    // The header shows share but no filter icon, and the last flag is true only
                    // when the view has no action bar items.
                    LoadStartElements(itemData.Foto, itemData.Title, null, hasActionBarItems() == false, headerSubTitleLineWrap: false, ShowHeader: true);

                    if (!String.IsNullOrEmpty(itemData.Text))
                    {
                        if (hasContent == true)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        hasContent = true;
                        WebViewRender wvrBody = new WebViewRender();
                        wvrBody.HtmlBodyContent = itemData.Text;
                        addContainer(ContainerType.FullWidth, wvrBody);
                    }

                    // A divider always separates the intro from the question area, even when there
                    // is no intro text.
                    addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                    // Guards against a quiz with no questions or an index already past the end; in
                    // that case only the button and an empty question area are shown.
                    if (itemData.Fragen.Count > this.index)
                    {
                        CreateFrage(itemData.Fragen[this.index]);
                    }
                    Button weiter = LayoutSettings.getLayoutButton();
                    weiter.Text = AppResourceTexts.lblWeiter;
                    // Grades the visible question and then either shows the next one or leaves for
                    // the results; a wrong answer keeps index unchanged, so the same question
                    // stays on screen.
                    weiter.Clicked += async (sender, e) =>
                    {
                        bool correct = true;
                        // A blank question is compared case-insensitively after trimming, so an
                        // entry of " Sonne " matches the answer "sonne"; an entry that is still
                        // null counts as wrong.
                        if (typId == (int)zentero.data.Gem2GoHttpConnection.Gem2GoEntityTypen.QUIZ_L_FRAGE_LUECKE && entries.Any())
                        {
                            for (int i = 0; i < entries.Count; i++)
                            {
                                string enttext = entries[i].Text;
                                if (enttext == null || !enttext.Trim().ToLower().Equals(answers[i].Trim().ToLower()))
                                {
                                    correct = false;
                                    // Red marks a wrong blank, and a later correct retry resets it
                                    // to transparent, so only the current mistakes stay
                                    // highlighted.
                                    entries[i].BackgroundColor = Color.Red;
                                }
                                else
                                {
                                    entries[i].BackgroundColor = Color.Transparent;
                                }
                            }
                        }
                        else if (checkboxes.Any())
                        {
                            // Each switch must match its own Value exactly: off while Value is
                            // true, or on while Value is false, fails the question. Selecting
                            // every correct answer and no wrong one is therefore required.
                            foreach(PushSwitch s in checkboxes)
                            {
                                if((s.IsSwitchOn == zentero.data.sql.itemBase.SwitchStatus.FALSE && (bool)s.Value) || 
                                    (s.IsSwitchOn == zentero.data.sql.itemBase.SwitchStatus.TRUE && !(bool)s.Value)) {
                                    correct = false;
                                }
                            }
                        }
                        // If neither list has items, correct stays true and the question passes
                        // without input.
                        if(correct)
                        {
                            this.index++;
                            // After the increment, the index is checked again: with three
                            // questions, passing index 2 makes index 3, which is not less than 3,
                            // so the results branch runs.
                            if (itemData.Fragen.Count > this.index)
                            {
                                CreateFrage(itemData.Fragen[this.index]);
                            }
                            else
                            {
                                // Cleared before switching so the app no longer treats the quiz as
                                // in progress once results open.
                                App.solvingQuiz = false;
                                // Opens the results view for the hunt, using the redirect object
                                // number and group from the start parameters as the source item.
                                this.OnSwitchContent(
                                   sender,
                                   new LoadContentEventArgs()
                                   {
                                       Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                       TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.poiDetail,
                                       SenderOnr = startParam.SenderOnr,
                                       Schnitzeljagd = true,
                                       SourceItemData = new poiItem() { onr = startParam.RedirectOnr.ToString(), onrgnr = startParam.onrgnr }
                                   }
                               );
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.lblQuizError, App.MessageBoxButtons.Ok, null);
                            });
                        }

                    };
                    addContainer(ContainerType.FormInput, weiter);

                    // The same slFragen instance that CreateFrage fills, so every later question
                    // appears in this container without rebuilding the page.
                    addContainer(ContainerType.FullWidth, slFragen, true, true, true);
                });
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds the question area for one question; it posts to the main thread, so the new
        /// controls exist only after that queued work runs. A null item leaves the area empty.
        /// </summary>
        private void CreateFrage(quizFrageItem frageItem)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                slFragen.Children.Clear();
                slFragen.ForceLayout();
                if (frageItem != null)
                {
                    this.typId = frageItem.Typ;
                    // The heading is the question label; the text is wrapped in a paragraph unless
                    // it already starts with one, so "Wie alt?" becomes "<h3>Bez</h3><p>Wie
                    // alt?</p>".
                    String content = $"<h3>{frageItem.Bez}</h3>";
                    if (!String.IsNullOrEmpty(frageItem.Text))
                    {
                        if (frageItem.Text.StartsWith("<p>"))
                        {
                            content += frageItem.Text;
                        }
                        else
                        {
                            content += $"<p>{frageItem.Text}</p>";
                        }
                    }

                    this.wvrfrage = new WebViewRender();
                    this.wvrfrage.HtmlBodyContent = content;
                    slFragen.Children.Add(this.wvrfrage);

                    StackLayout slLine = new StackLayout() { Spacing = 0 };
                    slLine.Padding = new Thickness(
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                    0,
                    LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                    0);
                    slLine.Children.Add(LayoutSettings.getLayoutLine());

                    slFragen.Children.Add(slLine);

                    // Fresh lists per question, so the button handler never grades controls that
                    // belong to an earlier question.
                    entries = new List<EntryRender>();
                    checkboxes = new List<PushSwitch>();
                    answers = new List<string>();
                    foreach (quizAntwortItem ai in frageItem.Antworten)
                    {
                        string text = "";
                        text = ai.Antwort;
                        // The markers of this answer item start at offset, so after the loop
                        // answers holds the markers of all items in order.
                        int offset = answers.Count;
                        var groups = new Regex(@"@{(.*?)}", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Matches(text);

                        // Walking the matches from last to first keeps earlier match indices valid
                        // while marker content is cut out, and inserting at offset keeps the
                        // original order. For "Die @{Sonne} ist @{heiß}", answers becomes
                        // ["Sonne", "heiß"] and text becomes "Die @{} ist @{}".
                        for (int i = groups.Count - 1; i >= 0; i--)
                        {
                            answers.Insert(offset, groups[i].Groups[1].Value);
                            text = text.Remove(groups[i].Groups[1].Index, groups[i].Groups[1].Length);
                        }

                        if (frageItem.Typ != (int)zentero.data.Gem2GoHttpConnection.Gem2GoEntityTypen.QUIZ_L_FRAGE_LUECKE)
                        {
                            StackLayout slAntwort = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                            slAntwort.Padding = new Thickness(
                                LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                                0,
                                LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                                0);

                            // The correct flag travels on the switch itself and is read back as
                            // (bool)s.Value when grading.
                            PushSwitch sw = new PushSwitch() { Value = ai.Correct, VerticalOptions = LayoutOptions.CenterAndExpand };
                            checkboxes.Add(sw);
                            // For this question type, any status change on one switch sets every
                            // other switch to FALSE, so at most one stays on.
                            if (frageItem.Typ == (int)zentero.data.Gem2GoHttpConnection.Gem2GoEntityTypen.QUIZ_L_FRAGE_RICHTIGFALSCH)
                            {
                                sw.OnSwitchStatusChanged += (s, e) =>
                                {
                                    foreach (PushSwitch p in checkboxes)
                                    {
                                        if (p != (PushSwitch)s)
                                        {
                                            p.IsSwitchOn = zentero.data.sql.itemBase.SwitchStatus.FALSE;
                                        }
                                    }
                                };
                            }
                            slAntwort.Children.Add(sw);

                            StackLayout slAntwortText = new StackLayout() { Spacing = 0, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                            WebViewRender wvrAnswer = new WebViewRender() {AllowLinkKlick=true, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                            if(Device.RuntimePlatform == "Android")
                            {
                                wvrAnswer.NoWebViewResize = true;
                                wvrAnswer.NoBounces = true;
                            }
                            // Links whose URL starts with http and contains getimage.ashx or
                            // getremoteimage.ashx (any case) open the fullscreen photo view and
                            // return true; about:blank returns false, and any other URL returns
                            // true.
                            wvrAnswer.OnNavigateTo += (s,u) =>
                            {
                                String url = u.ToString();
                                if (url.StartsWith("http"))
                                {
                                    if(url.ToLower().Contains("getimage.ashx") || url.ToLower().Contains("getremoteimage.ashx"))
                                    {
                                        // FOTO GALERIE
                                        this.OnSwitchContent(
                                                this,
                                                new LoadContentEventArgs()
                                                {
                                                    Target = LoadContentEventArgs.SwitchTarget.FullscreenFotoView,
                                                    SourceItemData = new fotogalerieItem() {Foto= url }
                                                }
                                            );
                                        return true;
                                    }
                                }
                                if (url == "about:blank")
                                {
                                    return false;
                                }

                                return true;
                            };
                            wvrAnswer.HtmlBodyContent = text;
                            slAntwortText.Children.Add(wvrAnswer);
                            slAntwort.Children.Add(slAntwortText);
                            slFragen.Children.Add(slAntwort);
                            slAntwortText.ForceLayout();
                            slAntwort.ForceLayout();
                        }
                        else if(answers.Count > offset) // Lückentext
                        {
                            // Splitting on the emptied markers gives the text around each blank.
                            // "Die @{} ist @{}" yields ["Die ", " ist ", ""], so segment j is
                            // followed by blank j.
                            String[] lueckentext = text.Split(new string[] { "@{}" }, StringSplitOptions.None);
                            StackLayout slAntwort = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                            slAntwort.Padding = new Thickness(
                                LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                                0,
                                LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                                0);

                            // The usable row width is the container width minus the left and right
                            // padding; words and blanks are packed into horizontal rows up to this
                            // width.
                            double maxLineWidth = LayoutSettings.appContainerWidth - slAntwort.Padding.Left - slAntwort.Padding.Right;
                            int usedLineWidth = 0;
                            for(int j= 0; j<lueckentext.Length; j++){
                                // Each word becomes its own label. An empty segment still gives
                                // one empty string, so it adds an empty label.
                                String[] lt = lueckentext[j].Trim().Split(' ');
                                foreach (String word in lt)
                                {
                                    string current = word;
                                    if (Device.RuntimePlatform == "iOS")
                                    {
                                        // On iOS each word carries a trailing space, which is also
                                        // included in its measured width.
                                        current += " ";
                                    }
                                    var entry = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                                    entry.Text = current;
                                    int measuredWidth = (int)App.CalculateTextWidth(current, entry.CustomFontSize, null);
                                    entry.VerticalOptions = LayoutOptions.CenterAndExpand;
                                    entry.HorizontalTextAlignment = TextAlignment.Center;

                                    // The fit test is strict, so an item whose width would exactly
                                    // fill the row starts a new one.
                                    if (usedLineWidth + measuredWidth < maxLineWidth)
                                    {
                                        entry.MinimumWidthRequest = entry.WidthRequest = measuredWidth;
                                        slAntwort.Children.Add(entry);
                                        usedLineWidth += measuredWidth;
                                    }
                                    else
                                    {
                                        // The full row is committed to slFragen and a new padded
                                        // row starts with this word. A word wider than the line
                                        // still goes alone into that new row.
                                        usedLineWidth = 0;
                                        slFragen.Children.Add(slAntwort);
                                        slAntwort = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                                        slAntwort.Padding = new Thickness(
                                            LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                                            0,
                                            LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                                            0);
                                        entry.MinimumWidthRequest = entry.WidthRequest = measuredWidth;
                                        slAntwort.Children.Add(entry);
                                        usedLineWidth += measuredWidth;
                                    }
                                }
                                // Only segments with a matching expected answer get a blank after
                                // them; the trailing segment after the last marker gets none.
                                if (this.answers.Count > offset + j)
                                {
                                    EntryRender entryTxt = new EntryRender() { TextColor = Color.Black };
                                    // The blank is sized from the expected answer's text plus 10;
                                    // for example, a measured 52.7 truncates to 52 and gives a
                                    // width of 62.
                                    int measuredWidth = (int)App.CalculateTextWidth(this.answers[offset + j], entryTxt.FontSize, null) + 10;
                                    // Entries are added in blank order, which the button handler
                                    // relies on to pair entries[i] with answers[i].
                                    entries.Add(entryTxt);
                                    entryTxt.MinimumWidthRequest = entryTxt.WidthRequest = measuredWidth;
                                    entryTxt.HorizontalTextAlignment = TextAlignment.Center;

                                    if (usedLineWidth + measuredWidth < maxLineWidth)
                                    {
                                        slAntwort.Children.Add(entryTxt);
                                        usedLineWidth += measuredWidth;
                                    }
                                    else
                                    {
                                        // Same wrapping rule as for words: the current row is
                                        // committed and the blank opens a new row.
                                        usedLineWidth = 0;
                                        slFragen.Children.Add(slAntwort);
                                        slAntwort = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 0, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                                        slAntwort.Padding = new Thickness(
                                            LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                                            0,
                                            LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                                            0);

                                        slAntwort.Children.Add(entryTxt);
                                        usedLineWidth += measuredWidth;
                                    }
                                }
                            }
                            // Commits the last, partly filled row, which the loop never adds
                            // itself.
                            slFragen.Children.Add(slAntwort);
                        }
                    }
                }
                // Forces a layout pass once all rows for the question are in place, including when
                // the area was only cleared.
                slFragen.ForceLayout();
            });
        }
    }
}
