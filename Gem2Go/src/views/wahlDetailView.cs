/*
 * Builds the detail page for one election from a server record. loadDetailData blocks on a list
 * request for the given function and detail ids and keeps only the first entry, as itemData. It
 * then builds all UI inside one main-thread action, in a fixed order: optional HTML text, a
 * turnout table, a per-party result table, and a list of polling districts. Both tables pair a
 * fixed left grid with a horizontally scrolling grid of figures. The result table reuses the
 * turnout table's date labels as its column captions, so the turnout section must be built first.
 * Tapping a district goes through DoSwitchContent, and getListItemTemplate supplies the
 * alternating row templates for that list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Essentials;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace Gem2Go.views
{
    /// <summary>
    /// Detail page whose content comes entirely from the loadDetailData override; the constructor
    /// adds nothing beyond the base.
    /// </summary>
    public class wahlDetailView : MasterDetailView
    {
        /// <summary>
        /// Election record shown on the page. It stays null until loadDetailData's main-thread
        /// action has parsed the first server entry, and each later load replaces it with a new
        /// instance.
        /// </summary>
        wahlItem itemData { get; set; }

        public wahlDetailView() : base()
        {

        }

        /// <summary>
        /// Always reports that this page can be shared.
        /// </summary>
        public override bool CanShare()
        {
            return true;
        }

        /// <summary>
        /// Turns a tap into a content switch. Only ItemTappedEventArgs are acted on, and any other
        /// event type is ignored silently. Its Item must be an itemBase, because it is cast to
        /// become SourceItemData for a GenericView target with the given function. The district
        /// list calls this with ItemTappedEventArgs it builds itself from the selection.
        /// </summary>
        protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoHttpConnection.Gem2GoFunktion fnkt)
        {
            if (e is Xamarin.Forms.ItemTappedEventArgs)
                OnSwitchContent(sender, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = fnkt, SourceItemData = (itemBase)((Xamarin.Forms.ItemTappedEventArgs)e).Item });
        }

        /// <summary>
        /// Fetches the election record and, on the main thread, builds the whole page from it.
        /// Nothing is drawn when the request returns null or an empty list.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // The function name and both detail ids go out as query pairs. .Result makes the
            // calling thread wait until the list has arrived.
            var wahllist = connection.getDataList<jsonWahlListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            // Only wahllist[0] is ever used; any further entries are ignored.
            if (wahllist != null && wahllist.Count > 0)
            {
                //get the data                 
                Device.BeginInvokeOnMainThread(() =>
                {
                    // first records that the text block has been placed. The district section
                    // checks it to decide whether to put a separator line before its heading.
                    bool first = false;
                    // Parsing and every view change happen inside this main-thread action, since
                    // Xamarin.Forms elements have to be built and attached on the UI thread.
                    itemData = new wahlItem();
                    itemData.loadFromJson(connection.Gnr, false, (jsonDataItem)wahllist[0]);
                    //Detail Überschrift
                    LoadStartElements(null, itemData.Title, null, !hasActionBarItems(), false, true, false);
                    addActionsGrid(false);
                    //der Medieninhalt


                    if (!string.IsNullOrEmpty(itemData.Text))
                    {
                        if (first)
                            this.addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine());
                        first = true;

                        // The record's HTML text is rendered full width above the tables and only
                        // when it is non-empty.
                        WebViewRender veranstaltungszahlweb = new WebViewRender(false, false, true);
                        veranstaltungszahlweb.HtmlBodyContent = itemData.Text;
                          
                        this.addContainer(MasterDetailView.ContainerType.FullWidth, veranstaltungszahlweb);
                      
                    }

                    //Wahlbeteiligung
                    TextLabel lblUeberschriftBeteiligung = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                    lblUeberschriftBeteiligung.Text = "Wahlbeteiligung";
                    lblUeberschriftBeteiligung.AltText = lblUeberschriftBeteiligung.Text + " " + AppResourceTexts.lblUeberschrift;
                    this.addContainer(MasterDetailView.ContainerType.Content, lblUeberschriftBeteiligung);

                    // The turnout table is split in two. grdBeteiligung, the date column, sits in
                    // grdWahl's Auto-width left column and stays put. grdBeteiligungWahldaten sits
                    // inside this scroll view in the Star column and scrolls sideways when its six
                    // figure columns are wider than the screen.
                    ScrollView sBeteiligungView = new ScrollView();
                    sBeteiligungView.HorizontalOptions = LayoutOptions.FillAndExpand;
                    sBeteiligungView.Orientation = ScrollOrientation.Horizontal;

                    Grid grdWahl = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection {
                                                new ColumnDefinition { Width = GridLength.Auto },
                                                new ColumnDefinition { Width = GridLength.Star }
                                            },
                        ColumnSpacing = 0
                    };

                    StackLayout grdWahlCenter = new StackLayout { Padding = new Thickness(0, 0, 0, 0), HorizontalOptions = LayoutOptions.FillAndExpand };

                    StackLayout slDataBeteiligung = new StackLayout
                    {
                        Padding = new Thickness(0, 0, 0, 0),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Orientation = StackOrientation.Horizontal
                    };


                    // The white backgrounds of the holders sit behind the black-backed grids,
                    // whose 1-unit padding and spacing show as thin lines around the cells.
                    StackLayout sBeteiligung = new StackLayout { HorizontalOptions = LayoutOptions.EndAndExpand, Padding = new Thickness(0, 0, 0, 0) };
                    sBeteiligung.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                    StackLayout sErgebnis = new StackLayout { HorizontalOptions = LayoutOptions.StartAndExpand, Padding = new Thickness(0, 0, 0, 0) };
                    sErgebnis.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));

                    // Single column: row 0 holds the Datum title, row 1 the current date, and an
                    // optional row 2 the reference date. Rows line up with the figures grid
                    // because both use Auto rows of the same label layouts.
                    Grid grdBeteiligung = new Grid { ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Auto } }, Padding = new Thickness(1, 1, 1, 1), HorizontalOptions = LayoutOptions.CenterAndExpand, RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } }, ColumnSpacing = 1, RowSpacing = 1 };
                    grdBeteiligung.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));

                    // Row 0 holds the titles and row 1 the current election's figures. The columns
                    // are 0 Berechtigt, 1 Abgegeben with the turnout percentage, 2 Gültig, 3
                    // Ungültig, 4 Fremd Wahlkarten and 5 Wahlkarten.
                    Grid grdBeteiligungWahldaten = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection
                        {
                                                new ColumnDefinition { Width = GridLength.Auto },
                                                new ColumnDefinition { Width = GridLength.Auto },
                                                new ColumnDefinition { Width = GridLength.Auto },
                                                new ColumnDefinition { Width = GridLength.Auto },
                                                new ColumnDefinition { Width = GridLength.Auto },
                                                new ColumnDefinition { Width = GridLength.Auto }
                                            },
                        Padding = new Thickness(1, 1, 1, 1),
                        RowDefinitions = new RowDefinitionCollection {
                                                new RowDefinition { Height = GridLength.Auto }, //label
                                                new RowDefinition { Height = GridLength.Auto }, //values
                                            },
                        ColumnSpacing = 1,
                        RowSpacing = 1
                    };
                    grdBeteiligungWahldaten.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));

                    // A reference election adds a third row to both turnout grids, so its figures
                    // line up under the current ones.
                    if (itemData.Refwahl != null && itemData.Refwahl.Count > 0)
                    {
                        grdBeteiligungWahldaten.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); //values
                        grdBeteiligung.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto }); //values
                    }

                    TextLabel lblBeteiligungDate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                    lblBeteiligungDate.Text = " Datum ";
                    grdBeteiligung.Children.Add(lblBeteiligungDate, 0, 0);

                    TextLabel lblBeteiligungBerecht = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                    lblBeteiligungBerecht.Text = " Berechtigt ";
                    grdBeteiligungWahldaten.Children.Add(lblBeteiligungBerecht, 0, 0);
                    TextLabel lblBeteiligungAbge = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                    lblBeteiligungAbge.Text = " Abgegeben ";
                    grdBeteiligungWahldaten.Children.Add(lblBeteiligungAbge, 1, 0);
                    TextLabel lblBeteiligungGueltig = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                    lblBeteiligungGueltig.Text = " Gültig ";
                    grdBeteiligungWahldaten.Children.Add(lblBeteiligungGueltig, 2, 0);
                    TextLabel lblBeteiligungUngueltig = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                    lblBeteiligungUngueltig.Text = " Ungültig ";
                    grdBeteiligungWahldaten.Children.Add(lblBeteiligungUngueltig, 3, 0);
                    // When ShowFremdWahlkarten is false, column 4 stays empty but Wahlkarten still
                    // goes into column 5, so the column indices never shift.
                    if (itemData.ShowFremdWahlkarten)
                    {
                        TextLabel lblBeteiligungFremdwkarte = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                        lblBeteiligungFremdwkarte.Text = " Fremd Wahlkarten ";
                        grdBeteiligungWahldaten.Children.Add(lblBeteiligungFremdwkarte, 4, 0);
                    }
                    TextLabel lblBeteiligungWahlkarten = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                    lblBeteiligungWahlkarten.Text = " Wahlkarten ";
                    grdBeteiligungWahldaten.Children.Add(lblBeteiligungWahlkarten, 5, 0);





                    TextLabel lblBeteiligungDateValue = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                    // DateTime.MinValue and MaxValue mean no date and give an empty label.
                    // Otherwise the date is converted to local time and shown as dd.MM.yyyy. The
                    // result table later copies this text as the caption above the current
                    // election's columns.
                    lblBeteiligungDateValue.Text = (itemData.Datum != DateTime.MinValue && itemData.Datum != DateTime.MaxValue) ? " " + itemData.Datum.ToLocalTime().ToString("dd.MM.yyyy") + " " : "";
                    grdBeteiligung.Children.Add(lblBeteiligungDateValue, 0, 1);


                    TextLabel lblBeteiligungBerechtValue = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                    // Int32.MinValue marks a missing number here and in every figure below, and
                    // such a number is shown as a dash.
                    lblBeteiligungBerechtValue.Text = itemData.Berechtigt != Int32.MinValue ? itemData.Berechtigt.ToString() : "-";
                    grdBeteiligungWahldaten.Children.Add(lblBeteiligungBerechtValue, 0, 1);

                    TextLabel lblBeteiligungAbgeValue = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                    // The turnout percentage is Abgegeben divided by Berechtigt times 100, in
                    // fixed-point format. For example, 1500 cast out of 2000 eligible gives 75, so
                    // the cell reads " 1500 (75.00%) " (the decimal separator follows the current
                    // culture). wert stays "-" when Abgegeben is missing, Berechtigt is missing or
                    // zero, or the calculation throws.
                    string wert = "-";
                    if (itemData.Abgegeben != Int32.MinValue && itemData.Berechtigt > 0)
                    {
                        try
                        {
                            wert = string.Format("{0:f}", Convert.ToDouble(itemData.Abgegeben) / Convert.ToDouble(itemData.Berechtigt) * 100) + "%";
                        }
                        catch { wert = "-"; }
                    }
                    // A missing Abgegeben shows a dash for both the count and the percentage.
                    lblBeteiligungAbgeValue.Text = itemData.Abgegeben != Int32.MinValue ? " " + itemData.Abgegeben.ToString() + " (" + wert + ") " : " - (-) ";
                    grdBeteiligungWahldaten.Children.Add(lblBeteiligungAbgeValue, 1, 1);
                    TextLabel lblBeteiligungGueltigValue = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                    lblBeteiligungGueltigValue.Text = itemData.Gueltig != Int32.MinValue ? " " + itemData.Gueltig.ToString() + " " : " - ";
                    grdBeteiligungWahldaten.Children.Add(lblBeteiligungGueltigValue, 2, 1);
                    TextLabel lblBeteiligungUngueltigValue = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                    lblBeteiligungUngueltigValue.Text = itemData.Ungueltig != Int32.MinValue ? " " + itemData.Ungueltig.ToString() + " " : " - ";
                    grdBeteiligungWahldaten.Children.Add(lblBeteiligungUngueltigValue, 3, 1);
                    if (itemData.ShowFremdWahlkarten)
                    {
                        TextLabel lblBeteiligungFremdwkarteValue = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                        lblBeteiligungFremdwkarteValue.Text = itemData.FremdWahlkarten != Int32.MinValue ? " " + itemData.FremdWahlkarten.ToString() + " " : " - ";
                        grdBeteiligungWahldaten.Children.Add(lblBeteiligungFremdwkarteValue, 4, 1);
                    }
                    TextLabel lblBeteiligungWahlkartenValue = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                    lblBeteiligungWahlkartenValue.Text = itemData.Wahlkarten != Int32.MinValue ? " " + itemData.Wahlkarten.ToString() + " " : " - ";
                    grdBeteiligungWahldaten.Children.Add(lblBeteiligungWahlkartenValue, 5, 1);

                    // Created outside the reference branch because the result table reads its Text
                    // as the caption of the reference columns. Without a reference election it is
                    // never placed in a grid.
                    TextLabel lblBeteiligungDateValueRef = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                    // Only the first reference election is compared. Its figures fill row 2 of
                    // both grids, using the same missing-value rules and percentage calculation as
                    // row 1.
                    if (itemData.Refwahl != null && itemData.Refwahl.Count > 0)
                    {
                        //Referendumswahl
                        wahlItem newwahl = itemData.Refwahl[0];

                        lblBeteiligungDateValueRef.Text = (newwahl.Datum != DateTime.MinValue && newwahl.Datum != DateTime.MaxValue) ? " " + newwahl.Datum.ToLocalTime().ToString("dd.MM.yyyy") + " " : "";
                        grdBeteiligung.Children.Add(lblBeteiligungDateValueRef, 0, 2);


                        TextLabel lblBeteiligungBerechtValueRef = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                        lblBeteiligungBerechtValueRef.Text = newwahl.Berechtigt != Int32.MinValue ? " " + newwahl.Berechtigt.ToString() + " " : " - ";
                        grdBeteiligungWahldaten.Children.Add(lblBeteiligungBerechtValueRef, 0, 2);

                        TextLabel lblBeteiligungAbgeValueRef = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                        string wertRef = "-";
                        if (newwahl.Abgegeben != Int32.MinValue && newwahl.Berechtigt > 0)
                        {
                            try
                            {
                                wertRef = string.Format("{0:f}", Convert.ToDouble(newwahl.Abgegeben) / Convert.ToDouble(newwahl.Berechtigt) * 100) + "%";
                            }
                            catch { wertRef = "-"; }
                        }
                        lblBeteiligungAbgeValueRef.Text = newwahl.Abgegeben != Int32.MinValue ? " " + newwahl.Abgegeben.ToString() + " (" + wertRef + ") " : " - (-) ";
                        grdBeteiligungWahldaten.Children.Add(lblBeteiligungAbgeValueRef, 1, 2);
                        TextLabel lblBeteiligungGueltigValueRef = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                        lblBeteiligungGueltigValueRef.Text = newwahl.Gueltig != Int32.MinValue ? " " + newwahl.Gueltig.ToString() + " " : " - ";
                        grdBeteiligungWahldaten.Children.Add(lblBeteiligungGueltigValueRef, 2, 2);
                        TextLabel lblBeteiligungUngueltigValueRef = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                        lblBeteiligungUngueltigValueRef.Text = newwahl.Ungueltig != Int32.MinValue ? " " + newwahl.Ungueltig.ToString() + " " : " - ";
                        grdBeteiligungWahldaten.Children.Add(lblBeteiligungUngueltigValueRef, 3, 2);

                        // The current election's flag decides whether the reference row gets a
                        // Fremd Wahlkarten cell, so both rows always agree on column 4.
                        if (itemData.ShowFremdWahlkarten)
                        {
                            TextLabel lblBeteiligungFremdwkarteValueRef = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                            lblBeteiligungFremdwkarteValueRef.Text = newwahl.FremdWahlkarten != Int32.MinValue ? " " + newwahl.FremdWahlkarten.ToString() + " " : " - ";
                            grdBeteiligungWahldaten.Children.Add(lblBeteiligungFremdwkarteValueRef, 4, 2);
                        }

                        TextLabel lblBeteiligungWahlkartenValueRef = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                        lblBeteiligungWahlkartenValueRef.Text = newwahl.Wahlkarten != Int32.MinValue ? " " + newwahl.Wahlkarten.ToString() + " " : " - ";
                        grdBeteiligungWahldaten.Children.Add(lblBeteiligungWahlkartenValueRef, 5, 2);
                    }

                    // The date grid goes into the fixed left column of grdWahl and the empty
                    // scroll view into its Star column. The figures stack is attached to the
                    // scroll view afterwards.
                    sBeteiligung.Children.Add(grdBeteiligung);
                    grdWahlCenter.Children.Add(sBeteiligung);
                    slDataBeteiligung.Children.Add(grdBeteiligungWahldaten);

                    grdWahl.Children.Add(grdWahlCenter, 0, 0);
                    grdWahl.Children.Add(sBeteiligungView, 1, 0);

                    this.addContainer(MasterDetailView.ContainerType.Content, grdWahl, true, true, true);

                    // The background task only queues another main-thread action. That action runs
                    // after the current one has finished, so the scroll view gets its content only
                    // once addContainer has placed grdWahl.
                    Task.Run(() => Device.BeginInvokeOnMainThread(() => { sBeteiligungView.Content = slDataBeteiligung; }));

                    // The result section is skipped entirely when there are no per-party rows; the
                    // district list below is still built.
                    if (itemData.Ergebniss != null && itemData.Ergebniss.Count > 0)
                    {

                        //Wahlergebniss
                        TextLabel lblUeberschrift = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        // Text is set before AltText here, so the accessible text reads "Ergebnis"
                        // followed by the resource heading suffix.
                        lblUeberschrift.Text = "Ergebnis";
                        lblUeberschrift.AltText = lblUeberschrift.Text + " " + AppResourceTexts.lblUeberschrift;
                        this.addContainer(MasterDetailView.ContainerType.Content, lblUeberschrift);

                        ScrollView sWahlErgView = new ScrollView();
                        sWahlErgView.HorizontalOptions = LayoutOptions.FillAndExpand;
                        sWahlErgView.Orientation = ScrollOrientation.Horizontal;

                        Grid grd = new Grid
                        {
                            ColumnDefinitions = new ColumnDefinitionCollection {
                                                new ColumnDefinition { Width = GridLength.Auto },
                                                new ColumnDefinition { Width = GridLength.Star }
                                            },
                            ColumnSpacing = 0
                        };

                        // Same split as the turnout table. gitter holds grdWahlErgP, with the
                        // party names in the fixed left column, and slWahlErg holds grdWahlErgW,
                        // with the numeric columns, inside the horizontal scroll view.
                        StackLayout gitter = new StackLayout { Padding = new Thickness(0, 0, 0, 0), HorizontalOptions = LayoutOptions.EndAndExpand };

                        StackLayout slWahlErg = new StackLayout
                        {
                            Padding = new Thickness(0, 0, 0, 0),
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            Orientation = StackOrientation.Horizontal
                        };

                        // Both result grids use row 0 for the election date, row 1 for column
                        // titles and rows 2 onward for one party each. A party's name and its
                        // figures therefore share a row index across the two grids.
                        Grid grdWahlErgP = new Grid { Padding = new Thickness(1, 1, 1, 1), HorizontalOptions = LayoutOptions.CenterAndExpand, RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } }, ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Auto } }, ColumnSpacing = 1, RowSpacing = 1 };
                        grdWahlErgP.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
                        Grid grdWahlErgW = new Grid { ColumnDefinitions = new ColumnDefinitionCollection(), Padding = new Thickness(1, 1, 1, 1), HorizontalOptions = LayoutOptions.CenterAndExpand, RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } }, ColumnSpacing = 1, RowSpacing = 1 };
                        grdWahlErgW.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
                        bool isRef = false;
                        // A seats column appears only if at least one party has more than zero
                        // seats. Missing values (Int32.MinValue) and all-zero results both hide
                        // it, and the same holds for the reference seats.
                        bool hasMandate = itemData.Ergebniss.Any(a => a.Mandate > 0);
                        bool hasMandateRef = itemData.Ergebniss.Any(a => a.RefMandate > 0);
                        // The column count has to match the ncol stepping used for headers and
                        // rows below. With a reference election there are current votes, reference
                        // votes and the +/- difference, plus one column per seats kind present.
                        // For example, with both flags true: 0 Stimmen, 1 Mandate, 2 reference
                        // Stimmen, 3 reference Mandate, 4 +/-.
                        if (itemData.Refwahl != null && itemData.Refwahl.Count > 0)
                        {

                            grdWahlErgW.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Auto } };

                            if (hasMandate)
                                grdWahlErgW.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                            if (hasMandateRef)
                                grdWahlErgW.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                            isRef = true;
                        }
                        else
                        {
                            // Without a reference election there is only the votes column,
                            // followed by a seats column when any party holds seats.
                            grdWahlErgW.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Auto } };

                            if (hasMandate)
                                grdWahlErgW.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        }

                        // One row per party on top of the two header rows gives Ergebniss.Count +
                        // 2 rows in each grid; three parties, for example, need rows 0 to 4.
                        foreach (wahlErgebnissItem ergData in itemData.Ergebniss)
                        {
                            grdWahlErgP.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                            grdWahlErgW.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        }

                        // Row 0 of the name grid is a blank spacer, so Partei sits level with the
                        // column titles in row 1 of the figures grid.
                        TextLabel lblErgListHeaderName = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                        lblErgListHeaderName.Text = " ";
                        grdWahlErgP.Children.Add(lblErgListHeaderName, 0, 0);
                        TextLabel lblErgListHeaderParty = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                        lblErgListHeaderParty.Text = " Partei ";
                        grdWahlErgP.Children.Add(lblErgListHeaderParty, 0, 1);

                        TextLabel lblErgListHeaderName1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                        // The current election's date text from the turnout table becomes the
                        // caption above its Stimmen column. When there is no date, the caption is
                        // blank.
                        lblErgListHeaderName1.Text = lblBeteiligungDateValue.Text;
                        grdWahlErgW.Children.Add(lblErgListHeaderName1, 0, 0);
                        // ncol walks the columns in the same order as the ColumnDefinitions built
                        // above. The per-party loop repeats the same stepping, so each value lands
                        // under its title.
                        int ncol = 0;
                        TextLabel lblErgListHeaderStimmen1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                        lblErgListHeaderStimmen1.Text = " Stimmen ";
                        grdWahlErgW.Children.Add(lblErgListHeaderStimmen1, ncol, 1);
                        // Seat captions leave row 0 blank and put Mandate in row 1, next to the
                        // votes column.
                        if (hasMandate)
                        {
                            ncol++;
                            TextLabel lblErgListHeaderSitze1Leer = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                            lblErgListHeaderSitze1Leer.Text = " ";
                            grdWahlErgW.Children.Add(lblErgListHeaderSitze1Leer, ncol, 0);
                            TextLabel lblErgListHeaderSitze1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                            lblErgListHeaderSitze1.Text = " Mandate ";
                            grdWahlErgW.Children.Add(lblErgListHeaderSitze1, ncol, 1);
                        }

                        ncol++;
                        // The reference date captions the reference Stimmen column. A final +/-
                        // column follows after the optional reference Mandate column.
                        if (isRef)
                        {

                            TextLabel lblErgListHeaderRefName = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                            lblErgListHeaderRefName.Text = lblBeteiligungDateValueRef.Text;
                            grdWahlErgW.Children.Add(lblErgListHeaderRefName, ncol, 0);

                            TextLabel lblErgListHeaderRefStimmen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                            lblErgListHeaderRefStimmen.Text = " Stimmen ";
                            grdWahlErgW.Children.Add(lblErgListHeaderRefStimmen, ncol, 1);

                            if (hasMandateRef)
                            {
                                ncol++;
                                TextLabel lblErgListHeaderSitze1RefLeer = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                lblErgListHeaderSitze1RefLeer.Text = " ";
                                grdWahlErgW.Children.Add(lblErgListHeaderSitze1RefLeer, ncol, 0);
                                TextLabel lblErgListHeaderSitze1Ref = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                                lblErgListHeaderSitze1Ref.Text = " Mandate ";
                                grdWahlErgW.Children.Add(lblErgListHeaderSitze1Ref, ncol, 1);
                            }

                            ncol++;
                            TextLabel lblErgListHeaderDiffLeer = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                            lblErgListHeaderDiffLeer.Text = " ";
                            grdWahlErgW.Children.Add(lblErgListHeaderDiffLeer, ncol, 0);
                            TextLabel lblErgListHeaderDiffRef = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTableBold);
                            lblErgListHeaderDiffRef.Text = " +/- ";
                            grdWahlErgW.Children.Add(lblErgListHeaderDiffRef, ncol, 1);
                        }

                        // Party i goes into row i + 2 of both grids, and ncol restarts at 0 for
                        // each party.
                        for (int i = 0; i < itemData.Ergebniss.Count; i++)
                        {
                            ncol = 0;
                            TextLabel lblErgStimmen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                            // The votes cell pairs the count with sProzent exactly as the item
                            // supplies it. A missing count shows " - (-) ".
                            lblErgStimmen.Text = itemData.Ergebniss[i].Stimmen != Int32.MinValue ? " " + itemData.Ergebniss[i].Stimmen.ToString() + " (" + itemData.Ergebniss[i].sProzent + ") " : " - (-) ";
                            lblErgStimmen.VerticalTextAlignment = TextAlignment.Center;
                            grdWahlErgW.Children.Add(lblErgStimmen, ncol, i + 2);
                            TextLabel lblErgPartei = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                            lblErgPartei.Text = " " + itemData.Ergebniss[i].Bezeichnung + " ";
                            lblErgPartei.VerticalTextAlignment = TextAlignment.Center;
                            //check if Partei Name is longer than Width of Content
                            if (App.CalculateTextWidth(lblErgPartei.Text, lblErgPartei.CustomFontSize, null) > LayoutSettings.appContainerWidth / 2.5)
                            {
                                //Truncate the Text when is to long
                                lblErgPartei.WidthRequest = LayoutSettings.appContainerWidth / 2.5;
                            }
                            // A capped name may wrap and grow taller than the figure cells in the
                            // other grid. Copying the name label's height to the votes label makes
                            // that Auto row of grdWahlErgW as tall, which stretches the other
                            // cells of the row too and keeps both grids aligned.
                            lblErgPartei.PropertyChanged += (s, e) => { if (e.PropertyName == VisualElement.HeightProperty.PropertyName) lblErgStimmen.HeightRequest = lblErgPartei.Height; };

                            grdWahlErgP.Children.Add(lblErgPartei, 0, i + 2);

                            // The seats cell is added only when the column exists, so the row
                            // keeps the column layout chosen above.
                            if (hasMandate)
                            {
                                ncol++;
                                TextLabel lblErgMandate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                lblErgMandate.VerticalTextAlignment = TextAlignment.Center;
                                lblErgMandate.Text = itemData.Ergebniss[i].Mandate != Int32.MinValue ? " " + itemData.Ergebniss[i].Mandate.ToString() + " " : " - ";
                                grdWahlErgW.Children.Add(lblErgMandate, ncol, i + 2); ;
                            }

                            // ncol moves past the current columns whether or not there is a
                            // reference election, so the reference cells start right after the
                            // last current column.
                            ncol++;
                            if (isRef)
                            {
                                TextLabel lblErgRefStimmen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                lblErgRefStimmen.VerticalTextAlignment = TextAlignment.Center;
                                // The reference votes use the party's RefStimmen and sRefProzent,
                                // with the same missing-value text as the current votes.
                                lblErgRefStimmen.Text = itemData.Ergebniss[i].RefStimmen != Int32.MinValue ? " " + itemData.Ergebniss[i].RefStimmen.ToString() + " (" + itemData.Ergebniss[i].sRefProzent + ") " : " - (-) ";
                                grdWahlErgW.Children.Add(lblErgRefStimmen, ncol, i + 2); ;

                                if (hasMandateRef)
                                {
                                    ncol++;
                                    TextLabel lblErgRefMandate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                    lblErgRefMandate.VerticalTextAlignment = TextAlignment.Center;
                                    lblErgRefMandate.Text = itemData.Ergebniss[i].RefMandate != Int32.MinValue ? " " + itemData.Ergebniss[i].RefMandate.ToString() + " " : " - ";
                                    grdWahlErgW.Children.Add(lblErgRefMandate, ncol, i + 2); ;
                                }
                                ncol++;
                                TextLabel lblErgDiff = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTable);
                                lblErgDiff.VerticalTextAlignment = TextAlignment.Center;
                                // The +/- cell shows sDiffProzent as the item provides it, with no
                                // missing-value check.
                                lblErgDiff.Text = " " + itemData.Ergebniss[i].sDiffProzent + " ";
                                grdWahlErgW.Children.Add(lblErgDiff, ncol, i + 2);
                            }
                        }

                        gitter.Children.Add(grdWahlErgP);
                        slWahlErg.Children.Add(grdWahlErgW);


                        grd.Children.Add(gitter, 0, 0);
                        grd.Children.Add(sWahlErgView, 1, 0);

                        this.addContainer(MasterDetailView.ContainerType.Content, grd, true, true, true);

                        // As with the turnout table, the scrolling content is attached in a queued
                        // main-thread action after the grid has been placed.
                        Task.Run(() => Device.BeginInvokeOnMainThread(() => { sWahlErgView.Content = slWahlErg; }));
                    }

                    // Districts are shown even without result rows. A separator line comes before
                    // this heading only when the HTML text block was shown.
                    if (itemData.Sprengeln != null && itemData.Sprengeln.Count > 0)
                    {
                        if (first)
                            this.addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine());
                        first = true;

                        TextLabel lblUeberschriftSprengel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lblUeberschriftSprengel.Text = "Wahlsprengel im Detail";
                        lblUeberschriftSprengel.AltText = lblUeberschriftSprengel.Text + " " + AppResourceTexts.lblUeberschrift;
                        this.addContainer(MasterDetailView.ContainerType.Content, lblUeberschriftSprengel);

                        StackLayout sdLayout = new StackLayout
                        {
                            VerticalOptions = LayoutOptions.FillAndExpand
                        };

                        TorreviaColletionView itemList = new TorreviaColletionView(false);
                        // Selection stands in for a tap. The selected item is wrapped in
                        // ItemTappedEventArgs so that DoSwitchContent, which acts only on that
                        // type, opens the district with the Wahlen function. Resetting
                        // SelectedItem to null lets the same district be opened again, and the
                        // null check ignores the change event this raises.
                        itemList.SelectionChanged += (object sender, SelectionChangedEventArgs e) =>
                        {
                            if (itemList.SelectedItem != null)
                            {
                                ItemTappedEventArgs args = new ItemTappedEventArgs(itemList.SelectedItem, itemList.SelectedItem, 0);
                                DoSwitchContent(sender, args, Gem2GoHttpConnection.Gem2GoFunktion.Wahlen);
                                itemList.SelectedItem = null;
                            }
                        };

                        // Rows alternate between the even and odd templates, which differ only in
                        // their theme-bound background colour.
                        var dataSelector = new AlternateColorDataTemplateSelector();
                        dataSelector.EvenTemplate = getListItemTemplate(true);
                        dataSelector.OddTemplate = getListItemTemplate(false);

                        itemList.ItemTemplate = dataSelector;
                        itemList.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
                        itemList.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;

                        // The list is sized to show every district at once, with its own scroll
                        // bars hidden. Its height is 10 * reduzeFaktor plus one ListItem height
                        // per district; for example, ListItem height 50, reduzeFaktor 1 and 4
                        // districts give 210. The row template uses the same ListItem height,
                        // which keeps this sum in step with the rows.
                        itemList.HeightRequest = 10 * LayoutSettings.reduzeFaktor + LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) * itemData.Sprengeln.Count;
                        // The districts are copied into a new ObservableCollection of itemBase,
                        // the type DoSwitchContent casts a tapped item to.
                        itemList.ItemsSource = new ObservableCollection<itemBase>(itemData.Sprengeln.ToList());
                        sdLayout.Children.Add(itemList);

                        this.addContainer(MasterDetailView.ContainerType.ListOnDetail, sdLayout, true, true, true);
                    }
                });
            }
        }

        /// <summary>
        /// Builds the row template for the district list. The even parameter chooses
        /// ColorBackgroundEven or ColorBackgroundOdd as the theme-bound background of each row.
        /// </summary>
        protected DataTemplate getListItemTemplate(bool even)
        {
            return new DataTemplate(() =>
            {

                // Left and right padding come from the content spacing settings, so the row text
                // lines up with the rest of the page.
                Grid grid = new Grid { Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0) };
                grid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                // The row height is fixed at LayoutHeight.ListItem, the same value loadDetailData
                // multiplies by the district count for the list height. The name takes the star
                // column, and a second Auto column stays beside it.
                grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) } };
                grid.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = GridLength.Auto } };
                TextLabel name = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, null, false);
                name.VerticalOptions = LayoutOptions.CenterAndExpand;
                name.LineBreakMode = LineBreakMode.TailTruncation;
                name.Lines = 2;

                // The name is bound to the Bezeichnung property of the row's item, and text beyond
                // two lines is cut off at the end.
                name.SetBinding(Label.TextProperty, "Bezeichnung");
                
                grid.Children.Add(name, 0, 0);
                // AddArrowToList is called on the finished row grid after the name has been
                // placed.
                AddArrowToList(grid);
                return grid;
            });
        }

    }
}
